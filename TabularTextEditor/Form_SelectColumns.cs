/*
 * Shows the columns of a view host's current source as a checked list, where a checked row is a
 * visible column. The user can reorder columns, show all of them, reset them, set Visible and
 * Width for the selection in a property grid, highlight names by wildcard, and jump to one column.
 * Assigning ColumnSource binds the form to that source's ViewColumns collection and subscribes to
 * its change events. Each list row's Tag holds its ColumnView, and edits go into those objects.
 * The collection's events then keep the rows in step, so ColumnSource must be set before any
 * toolbar, checkbox or grid handler runs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Forms.Windows;
using GalroRo.Interior.Text;

namespace GalroRo.Products.TabularTextEditor
{
    public class Form_SelectColumns : Form
    {
        #region Member Data Declarations

        /// <summary>
        /// View host whose current source supplies the columns; most handlers dereference it
        /// without a null check.
        /// </summary>
        Control_ViewHost _cvhSource;
        /// <summary>
        /// Column collection being listed; list row index N always mirrors item N of this
        /// collection.
        /// </summary>
        ColumnViewCollection _cvcView;
        /// <summary>
        /// Property set that the property grid shows; its values are read from and written to the
        /// selected rows through the GetValue and SetValue handlers.
        /// </summary>
        PropertyBag _pbEditField;
        /// <summary>
        /// True while a move is running, so selection-change handling is skipped and rows re-added
        /// by the collection come back selected.
        /// </summary>
        bool _bInMove = false;
        /// <summary>
        /// Index returned by SelectedColumn; -1 means no single checked row is selected.
        /// </summary>
        int _nCurrentCol = -1;
        /// <summary>
        /// Compiled highlight pattern, or null when the highlight box is empty.
        /// </summary>
        System.Text.RegularExpressions.Regex _reMaskHighlight;

        #endregion Member Data Declarations

        #region Controls

        Button btnGoto;
        Button btnDone;
        ListView lvColumns;
        ColumnHeader lvchName;
        ColumnHeader lvchType;
        ToolTip toolTip;
        ToolStrip tsMain;
        ToolStripButton tsbMoveUp;
        ToolStripButton tsbMoveDown;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton tsbSelectAll;
        ToolStripButton tsbReset;
        ToolStripSeparator toolStripSeparator2;
        ColumnHeader lvchWidth;
        Label label1;
        TextBox tbHighlight;
        SplitContainer scMain;
        PropertyGrid pgEditField;
        IContainer components;

        #endregion Controls

        #region (De)Constructors

        /// <summary>
        /// Hooks the property set's value callbacks to this form so the grid reads and writes the
        /// selected columns.
        /// </summary>
        public Form_SelectColumns()
        {
            InitializeComponent();

            _pbEditField = new PropertyBag();
            _pbEditField.GetValue += new PropertySpecEventHandler(this.pbEditField_GetValue);
            _pbEditField.SetValue += new PropertySpecEventHandler(this.pbEditField_SetValue);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Going through the property detaches the change handler from the column
                // collection, so the collection no longer calls back into a disposed form.
                ColumnSource = null;
            }

            base.Dispose(disposing);
        }

        #endregion (De)Constructors

        #region Designer

        /// <summary>
        /// Lays out the controls. Goto returns OK and is the Accept button; Close returns Cancel
        /// and is the Cancel button.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new Container();
            this.btnGoto = new Button();
            this.btnDone = new Button();
            this.lvColumns = new ListView();
            this.lvchName = new ColumnHeader();
            this.lvchType = new ColumnHeader();
            this.lvchWidth = new ColumnHeader();
            this.toolTip = new ToolTip(this.components);
            this.tsMain = new ToolStrip();
            this.tsbMoveUp = new ToolStripButton();
            this.tsbMoveDown = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsbSelectAll = new ToolStripButton();
            this.tsbReset = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.label1 = new Label();
            this.tbHighlight = new TextBox();
            this.scMain = new SplitContainer();
            this.pgEditField = new PropertyGrid();
            this.tsMain.SuspendLayout();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGoto
            // 
            this.btnGoto.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnGoto.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnGoto.Location = new Point(551, 311);
            this.btnGoto.Name = "btnGoto";
            this.btnGoto.Size = new Size(80, 22);
            this.btnGoto.TabIndex = 2;
            this.btnGoto.Text = "&Goto";
            this.btnGoto.Click += new EventHandler(this.btnGoto_Click);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDone.Location = new Point(465, 311);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new Size(80, 22);
            this.btnDone.TabIndex = 3;
            this.btnDone.Text = "Close";
            this.btnDone.Click += new EventHandler(this.btnDone_Click);
            // 
            // lvColumns
            // 
            this.lvColumns.Activation = ItemActivation.OneClick;
            this.lvColumns.CheckBoxes = true;
            this.lvColumns.Columns.AddRange(new ColumnHeader[] {
                this.lvchName,
                this.lvchType,
                this.lvchWidth});
            this.lvColumns.Dock = DockStyle.Fill;
            this.lvColumns.FullRowSelect = true;
            this.lvColumns.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvColumns.HideSelection = false;
            this.lvColumns.Location = new Point(0, 0);
            this.lvColumns.Name = "lvColumns";
            this.lvColumns.Size = new Size(344, 247);
            this.lvColumns.TabIndex = 1;
            this.lvColumns.UseCompatibleStateImageBehavior = false;
            this.lvColumns.View = System.Windows.Forms.View.Details;
            this.lvColumns.ItemCheck += new ItemCheckEventHandler(this.lvColumns_ItemCheck);
            this.lvColumns.SelectedIndexChanged += new EventHandler(this.lvColumns_SelectedIndexChanged);
            // 
            // lvchName
            // 
            this.lvchName.Text = "Name";
            this.lvchName.Width = 180;
            // 
            // lvchType
            // 
            this.lvchType.Text = "Type";
            this.lvchType.Width = 80;
            // 
            // lvchWidth
            // 
            this.lvchWidth.Text = "Width";
            this.lvchWidth.Width = 80;
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new ToolStripItem[] {
                this.tsbMoveUp,
                this.tsbMoveDown,
                this.toolStripSeparator1,
                this.tsbSelectAll,
                this.tsbReset,
                this.toolStripSeparator2});
            this.tsMain.Location = new Point(0, 0);
            this.tsMain.Margin = new Padding(0, 0, 0, 2);
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = ToolStripRenderMode.Professional;
            this.tsMain.Size = new Size(643, 25);
            this.tsMain.TabIndex = 4;
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.Image = GalroRo.Products.TabularTextEditor.Properties.Resources.GoToPreviousMessage;
            this.tsbMoveUp.ImageTransparentColor = Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new Size(75, 22);
            this.tsbMoveUp.Text = "Move Up";
            this.tsbMoveUp.ToolTipText = "Move the column up (left)";
            this.tsbMoveUp.Click += new EventHandler(this.tsbMoveUp_Click);
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.Image = GalroRo.Products.TabularTextEditor.Properties.Resources.GoToNextMessage;
            this.tsbMoveDown.ImageTransparentColor = Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new Size(91, 22);
            this.tsbMoveDown.Text = "Move Down";
            this.tsbMoveDown.ToolTipText = "Move the column down (right)";
            this.tsbMoveDown.Click += new EventHandler(this.tsbMoveDown_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tsbSelectAll
            // 
            this.tsbSelectAll.Image = GalroRo.Products.TabularTextEditor.Properties.Resources.CheckBoxHS;
            this.tsbSelectAll.ImageTransparentColor = Color.Magenta;
            this.tsbSelectAll.Name = "tsbSelectAll";
            this.tsbSelectAll.Size = new Size(73, 22);
            this.tsbSelectAll.Text = "Show All";
            this.tsbSelectAll.ToolTipText = "Set all the columns to visible";
            this.tsbSelectAll.Click += new EventHandler(this.tsbSelectAll_Click);
            // 
            // tsbReset
            // 
            this.tsbReset.Image = GalroRo.Products.TabularTextEditor.Properties.Resources.LegendHS;
            this.tsbReset.ImageTransparentColor = Color.Magenta;
            this.tsbReset.Name = "tsbReset";
            this.tsbReset.Size = new Size(55, 22);
            this.tsbReset.Text = "Reset";
            this.tsbReset.ToolTipText = "Reset the columns to their origional position";
            this.tsbReset.Click += new EventHandler(this.tsbReset_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 35);
            this.label1.Name = "label1";
            this.label1.Size = new Size(48, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Highlight";
            // 
            // tbHighlight
            // 
            this.tbHighlight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbHighlight.Location = new Point(66, 32);
            this.tbHighlight.Name = "tbHighlight";
            this.tbHighlight.Size = new Size(565, 20);
            this.tbHighlight.TabIndex = 0;
            this.tbHighlight.TextChanged += new EventHandler(this.tbHighlight_TextChanged);
            // 
            // scMain
            // 
            this.scMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.scMain.Location = new Point(15, 58);
            this.scMain.Name = "scMain";
            this.scMain.Panel1.Controls.Add(this.lvColumns);
            this.scMain.Panel2.Controls.Add(this.pgEditField);
            this.scMain.Size = new Size(616, 247);
            this.scMain.SplitterDistance = 344;
            this.scMain.TabIndex = 8;
            // 
            // pgEditField
            // 
            this.pgEditField.Dock = DockStyle.Fill;
            this.pgEditField.LineColor = SystemColors.ScrollBar;
            this.pgEditField.Location = new Point(0, 0);
            this.pgEditField.Name = "pgEditField";
            this.pgEditField.Size = new Size(268, 247);
            this.pgEditField.TabIndex = 14;
            // 
            // Form_SelectColumns
            // 
            this.AcceptButton = this.btnGoto;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.btnDone;
            this.ClientSize = new Size(643, 345);
            this.Controls.Add(this.scMain);
            this.Controls.Add(this.tbHighlight);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.btnGoto);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(284, 228);
            this.Name = "Form_SelectColumns";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Columns";
            this.Activated += new EventHandler(this.Form_SelectColumns_Activated);
            this.Deactivate += new EventHandler(this.Form_SelectColumns_Deactivate);
            this.Load += new EventHandler(this.Form_SelectColumns_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer

        #region Fields

        /// <summary>
        /// Gets and sets the associated source file which has columns.
        /// </summary>
        public Control_ViewHost ColumnSource
        {
            get { return _cvhSource; }

            // Removes the handler from the old source before switching. The new collection is
            // loaded before the handler is added, so ReloadAll never runs alongside change events
            // from that source.
            set
            {
                if (_cvhSource != null)
                {
                    // Re-reads ViewColumns from the old host, so the handler is removed from the
                    // collection the host exposes now.
                    _cvcView = _cvhSource.ReportView.CurrentSource.ViewColumns;
                    _cvcView.ColumnViewChanged -= new GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangedEventHandler(this.cvcView_ColumnViewChanged);
                    _cvcView = null;
                }

                _cvhSource = value;

                if (_cvhSource != null)
                {
                    _cvcView = _cvhSource.ReportView.CurrentSource.ViewColumns;
                    ReloadAll();
                    _cvcView.ColumnViewChanged += new GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangedEventHandler(this.cvcView_ColumnViewChanged);
                }

            }
        }

        /// <summary>
        /// Gets the selected column in the view.
        /// </summary>
        public int SelectedColumn
        {
            get { return _nCurrentCol; }
        }

        #endregion Fields

        #region Events

        /// <summary>
        /// Builds the property specs before the grid can show them, then fills the list and sets
        /// the button states.
        /// </summary>
        void Form_SelectColumns_Load(object sender, EventArgs e)
        {
            UpdateEditableValues();
            ReloadAll();
            UpdateControls();
        }

        void Form_SelectColumns_Activated(object sender, EventArgs e)
        {
            Opacity = 1.0;
        }

        /// <summary>
        /// Dims the window to 70% opacity while another window is active.
        /// </summary>
        void Form_SelectColumns_Deactivate(object sender, EventArgs e)
        {
            Opacity = 0.7;
        }

        void lvColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A move changes rows through collection events; reacting to each intermediate
            // selection would repeatedly refresh the grid.
            if (_bInMove)
            {
                return;
            }

            // Passes the row only when exactly one is selected; that row is already selected here.
            SetCurrentField(SelectedField());

            if
            (
                lvColumns.SelectedItems.Count > 0
            )
            {
                // Rebuilding the specs makes the grid read fresh values for the new selection;
                // with nothing selected the grid is emptied instead.
                UpdateEditableValues();
                pgEditField.SelectedObject = _pbEditField;
            }
            else
            {
                pgEditField.SelectedObject = null;
            }

            UpdateControls();
        }

        void tsbMoveUp_Click(object sender, EventArgs e)
        {
            _bInMove = true;
            _cvhSource.ReportView.BeginLargeUpdate();
            lvColumns.BeginUpdate();

            // A selected row moves up only when the row above is unselected, so row 0 never moves.
            // A selected block that starts at the top, such as rows 0 and 1, stays where it is
            // instead of swapping within itself.
            for (int nIndex = 0; nIndex < lvColumns.Items.Count; nIndex++)
            {
                bool bMoveSelected = false;

                if (nIndex > 0)
                {
                    bMoveSelected = !lvColumns.Items[nIndex - 1].Selected;
                }

                if (bMoveSelected && lvColumns.Items[nIndex].Selected)
                {
                    // The list row index is used directly as the collection index, which relies on
                    // the two staying aligned.
                    _cvcView[nIndex].MoveItem(-1);
                }
            }

            lvColumns.EndUpdate();
            _cvhSource.ReportView.EndLargeUpdate();
            _bInMove = false;
        }

        void tsbMoveDown_Click(object sender, EventArgs e)
        {
            _bInMove = true;
            _cvhSource.ReportView.BeginLargeUpdate();
            lvColumns.BeginUpdate();

            // Walks from the bottom for the same reason the upward move walks from the top: a
            // selected row moves only past an unselected neighbour, and the last row never moves.
            for (int nIndex = lvColumns.Items.Count - 1; nIndex >= 0; nIndex--)
            {
                bool bMoveSelected = false;

                if (nIndex < lvColumns.Items.Count - 1)
                {
                    bMoveSelected = !lvColumns.Items[nIndex + 1].Selected;
                }

                if (bMoveSelected && lvColumns.Items[nIndex].Selected)
                {
                    _cvcView[nIndex].MoveItem(1);
                }
            }

            lvColumns.EndUpdate();
            _cvhSource.ReportView.EndLargeUpdate();
            _bInMove = false;
        }

        void tsbSelectAll_Click(object sender, EventArgs e)
        {
            // Setting Checked raises ItemCheck for each row, which makes its column visible.
            for (int nIndex = lvColumns.Items.Count - 1; nIndex >= 0; nIndex--)
            {
                lvColumns.Items[nIndex].Checked = true;
            }
        }

        void tsbReset_Click(object sender, EventArgs e)
        {
            _cvhSource.ReportView.BeginLargeUpdate();
            lvColumns.BeginUpdate();

            // Rebuilds the collection's columns; the rows follow through the change events.
            // UpdateControls runs before EndUpdate, so the button states match the new selection.
            _cvcView.SyncAll();
            UpdateControls();

            lvColumns.EndUpdate();
            _cvhSource.ReportView.EndLargeUpdate();
        }

        void tbHighlight_TextChanged(object sender, EventArgs e)
        {
            // An empty box clears the pattern, and Highlight_Update then gives every row the
            // list's normal background.
            if (tbHighlight.Text.Length > 0)
            {
                _reMaskHighlight = GalroRo.Interior.Text.Common.Search.WildcardToRegex(tbHighlight.Text, true, true);
            }
            else
            {
                _reMaskHighlight = null;
            }

            Highlight_Update();
        }

        void lvColumns_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the checkbox changes, so the new state comes from NewValue
            // rather than from the row.
            _cvcView[e.Index].Visible = e.NewValue == CheckState.Checked;
        }

        void btnGoto_Click(object sender, EventArgs e)
        {
            // The list also holds the hidden columns and a move leaves the last index behind; the
            // grid column is the selected column's place among the shown ones.
            _nCurrentCol = _cvhSource.ReportView.CurrentSource.Columns.IndexOf(((ColumnView)SelectedField().Tag).Column);
            // DialogResult is set explicitly because closing through Close() would not otherwise
            // carry OK back to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        void btnDone_Click(object sender, EventArgs e)
        {
            Close();
        }

        void cvcView_ColumnViewChanged(object sender, GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangedEventArgs e)
        {
            switch (e.Change)
            {
                case GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangeType.Added:
                {
                    // The row is built from the column just inserted at e.Index and placed at that
                    // same index, keeping rows aligned with the collection.
                    ColumnView cvInsert = _cvcView[e.Index];
                    ListViewItem lviItem = new ListViewItem(cvInsert.Column.DataName);
                    lviItem.SubItems.Add(string.Empty);
                    lviItem.SubItems.Add(string.Empty);

                    // During a move the re-inserted row keeps its selection, so a column stays
                    // selected as it travels and the next click can move it again.
                    lviItem.Selected = _bInMove;

                    lviItem.Tag = cvInsert;
                    // UpdateField replaces the first cell's text with Column.Name, so the row ends
                    // up showing Name, not DataName.
                    UpdateField(lviItem);

                    lvColumns.Items.Insert(e.Index, lviItem);
                    break;
                }
                case GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangeType.Removing:
                {
                    // Removing arrives before the item leaves the collection, and the row at the
                    // same index is dropped to stay aligned.
                    lvColumns.Items.RemoveAt(e.Index);
                    break;
                }
                case GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangeType.Changed:
                {
                    UpdateField(lvColumns.Items[e.Index]);
                    break;
                }

                case GalroRo.Products.TabularTextEditor.Reporting.Events.ColumnViewChangeType.Reset:
                {
                    ReloadAll();
                    break;
                }
                default:
                {
                    break;
                }
            }
        }

        void pbEditField_GetValue(object sender, PropertySpecEventArgs e)
        {
            e.Value = GetSelectionValue(e.Property.Name);
        }

        void pbEditField_SetValue(object sender, PropertySpecEventArgs e)
        {
            SetSelectionValue(e.Property.Name, e.Value);
        }

        #endregion Events

        #region Interface

        /// <summary>
        /// Move buttons need at least one selected row. Goto needs exactly one selected row, and
        /// that row must be checked.
        /// </summary>
        void UpdateControls()
        {
            bool bAnySelected = (lvColumns.SelectedItems.Count > 0);
            bool bOneSelected = (lvColumns.SelectedItems.Count == 1);

            tsbMoveUp.Enabled = bAnySelected;
            tsbMoveDown.Enabled = bAnySelected;

            if (bOneSelected)
            {
                if (lvColumns.SelectedItems[0].Checked)
                {
                    // Records the row's index in the full list, hidden columns included; Goto
                    // later replaces it with its own lookup.
                    _nCurrentCol = lvColumns.SelectedIndices[0];
                }
                else
                {
                    _nCurrentCol = -1;
                }
            }
            else
            {
                _nCurrentCol = -1;
            }

            btnGoto.Enabled = (_nCurrentCol != -1);
        }

        /// <summary>
        /// Rebuilds every row from the collection and applies the current highlight. A null
        /// collection leaves the list empty.
        /// </summary>
        void ReloadAll()
        {
            lvColumns.Items.Clear();

            if (_cvcView != null)
            {
                ListViewItem lviItem;

                foreach (ColumnView cvInsert in _cvcView)
                {
                    lviItem = new ListViewItem(cvInsert.Column.Name);
                    lviItem.SubItems.Add(string.Empty);
                    lviItem.SubItems.Add(string.Empty);

                    lviItem.Tag = cvInsert;
                    UpdateField(lviItem);

                    if (Highlight_IsMatch(lviItem.Text))
                    {
                        lviItem.BackColor = Color.Yellow;
                    }

                    lvColumns.Items.Add(lviItem);
                }
            }
        }

        void Highlight_Update()
        {
            foreach (ListViewItem lvItem in lvColumns.Items)
            {
                // Non-matching rows are reset to the list background, so clearing or changing the
                // pattern removes earlier yellow marks.
                lvItem.BackColor = Highlight_IsMatch(lvItem.Text) ? Color.Yellow : lvColumns.BackColor;
            }
        }

        bool Highlight_IsMatch(
                              string strTest
                              )
        {
            // No pattern means no match, so nothing is highlighted.
            if (_reMaskHighlight != null && _reMaskHighlight.IsMatch(strTest))
            {
                return true;
            }

            return false;
        }

        void SetCurrentField(ListViewItem lviSelect)
        {
            // Only sets Selected when needed, because changing it raises SelectedIndexChanged
            // again.
            if (lviSelect != null && !lviSelect.Selected)
            {
                lviSelect.Selected = true;
            }
        }

        void UpdateEditableValues()
        {
            // Refreshes the grid, then rebuilds all four specs from scratch; the grid reads the
            // values through pbEditField_GetValue.
            pgEditField.Refresh();

            _pbEditField.Properties.Clear();

            // Name and Type are marked read-only, so only Visible and Width reach
            // SetSelectionValue.
            PropertySpec psReadOnly = new PropertySpec
                (
                    "Name",
                    typeof(string),
                    "Column",
                    "The  name of the column in the table."
                );
            psReadOnly.Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            _pbEditField.Properties.Add(psReadOnly);

            psReadOnly = new PropertySpec
                (
                    "Type",
                    typeof(GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Column.ColumnType),
                    "Column",
                    "The type of data this column contains."
                );
            psReadOnly.Attributes = new Attribute[] { new System.ComponentModel.ReadOnlyAttribute(true) };
            _pbEditField.Properties.Add(psReadOnly);

            _pbEditField.Properties.Add
                (
                    new PropertySpec
                    (
                        "Visible",
                        typeof(bool),
                        "Display",
                        "Weather or not to show the column."
                    )
                );

            _pbEditField.Properties.Add
                (
                    new PropertySpec
                    (
                        "Width",
                        typeof(int),
                        "Display",
                        "The width of the displayed column."
                    )
                );
        }

        void UpdateField(ListViewItem lviField)
        {
            // Copies name, output type, width and visibility from the row's ColumnView into its
            // three cells and checkbox.
            ColumnView cvField = (ColumnView)lviField.Tag;

            lviField.SubItems[0].Text = cvField.Column.Name;
            lviField.SubItems[1].Text = cvField.Column.OutputType.ToString();
            lviField.SubItems[2].Text = cvField.Width.ToString();
            lviField.Checked = cvField.Visible;
        }

        ListViewItem SelectedField()
        {
            // Returns null for zero or several selected rows, so callers must handle
            // multi-selection themselves.
            if (lvColumns.SelectedItems.Count == 1)
                return lvColumns.SelectedItems[0];
            else
                return null;
        }

        /// <summary>
        /// Applies the value to every selected column in one large update. Names other than Visible
        /// and Width are ignored.
        /// </summary>
        void SetSelectionValue(string strName, object objValue)
        {
            _cvhSource.ReportView.BeginLargeUpdate();

            foreach (ListViewItem lviItem in lvColumns.SelectedItems)
            {
                ColumnView cvEdit = (ColumnView)lviItem.Tag;

                switch (strName)
                {
                    case "Visible":
                        {
                            cvEdit.Visible = (bool)objValue;
                            break;
                        }
                    case "Width":
                        {
                            cvEdit.Width = (int)objValue;
                            break;
                        }
                }
            }

            _cvhSource.ReportView.EndLargeUpdate();
        }

        /// <summary>
        /// Returns a value only if all selected columns agree on it. For example, widths 80 and 80
        /// give 80, while 80 and 120 give null, so the grid shows a blank for mixed values.
        /// </summary>
        object GetSelectionValue(string strName)
        {
            List<object> objectList = new List<object>();

            foreach (ListViewItem lviItem in lvColumns.SelectedItems)
            {
                ColumnView cvEdit = (ColumnView)lviItem.Tag;

                object objValue = null;

                switch (strName)
                {
                    case "Name":
                        {
                            objValue = cvEdit.Column.Name;
                            break;
                        }
                    case "Type":
                        {
                            objValue = cvEdit.Column.OutputType;
                            break;
                        }
                    case "Visible":
                        {
                            objValue = cvEdit.Visible;
                            break;
                        }
                    case "Width":
                        {
                            objValue = cvEdit.Width;
                            break;
                        }
                }

                // Contains compares with Equals, so boxed values such as two widths of 80 count as
                // one entry.
                if (objValue != null && !objectList.Contains(objValue))
                {
                    objectList.Add(objValue);
                }
            }

            if (objectList.Count == 1)
            {
                return objectList[0];
            }

            return null;
        }
        #endregion Interface

    }
}
