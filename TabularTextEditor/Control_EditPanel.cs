using System;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;
using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// Edits the current cell of a report view in a larger editor chosen by the column type. A
    /// commit writes the value back as one undo step; moving to another cell or closing the panel
    /// commits a changed value first, as leaving a cell in the grid does.
    /// </summary>
    public class Control_EditPanel : UserControl
    {
        #region Fields

        private Control_View _cvEdit;
        private Cell _cellEdit = Cell.Empty;
        private Column _colEdit;
        private ICellEditor _iceEditor;
        /// <summary>
        /// The editor's value right after loading; the panel holds a change while the editor
        /// returns anything else.
        /// </summary>
        private object _objEditStart;

        private Panel pnlHeader;
        private Label lblCell;
        private Button btnComit;
        private Button btnCancel;
        private Button btnUp;
        private Button btnDown;
        private Button btnLeft;
        private Button btnRight;
        private Button btnClose;
        private Panel pnlEditor;

        #endregion

        #region Constructor

        public Control_EditPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblCell = new Label();
            this.btnComit = new Button();
            this.btnCancel = new Button();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.btnLeft = new Button();
            this.btnRight = new Button();
            this.btnClose = new Button();
            this.pnlEditor = new Panel();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();

            // Right-docked buttons dock last-added first (at the right edge), so they read
            // Commit ... Close.
            Button[] abtnHeader = { btnComit, btnCancel, btnUp, btnDown, btnLeft, btnRight, btnClose };
            string[] astrText = { "Commit", "Cancel", "Up", "Down", "Left", "Right", "X" };
            for (int i = 0; i < abtnHeader.Length; i++)
            {
                abtnHeader[i].Text = astrText[i];
                abtnHeader[i].Dock = DockStyle.Right;
                abtnHeader[i].AutoSize = true;
                abtnHeader[i].AutoSizeMode = AutoSizeMode.GrowAndShrink;
                abtnHeader[i].FlatStyle = FlatStyle.Flat;
                abtnHeader[i].TabStop = false;
                this.pnlHeader.Controls.Add(abtnHeader[i]);
            }
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            this.lblCell.Dock = DockStyle.Fill;
            this.lblCell.TextAlign = ContentAlignment.MiddleLeft;
            this.lblCell.AutoEllipsis = true;
            this.pnlHeader.Controls.Add(this.lblCell);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Height = 24;

            this.pnlEditor.Dock = DockStyle.Fill;

            this.Controls.Add(this.pnlEditor);
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new Size(0, 150);
            this.Name = "Control_EditPanel";
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// The close button of the header was clicked; the host hides the panel.
        /// </summary>
        public event EventHandler CloseClicked;

        #endregion

        #region Properties

        /// <summary>
        /// The view whose current cell is edited. Setting it follows that view's current cell and
        /// registers the panel's commands with the main form; null detaches the panel.
        /// </summary>
        public Control_View ViewEdit
        {
            get { return _cvEdit; }
            set
            {
                if (_cvEdit == value) return;
                if (_cvEdit != null)
                {
                    _cvEdit.CellChanged -= new EventHandler(this.ViewEdit_CellChanged);
                    Commands_Register(false);
                }
                _cvEdit = value;
                if (_cvEdit != null)
                {
                    _cvEdit.CellChanged += new EventHandler(this.ViewEdit_CellChanged);
                    Commands_Register(true);
                }
                RefreshSource();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the editor's value into the edited cell through an edit capture, so the write is
        /// one undo step. With <paramref name="bOnlyIfChanged"/> nothing is written unless the value
        /// differs from the one loaded (the panel closes or moves on).
        /// </summary>
        public void ControlToSource(bool bOnlyIfChanged)
        {
            if (_iceEditor == null || _colEdit == null || (bOnlyIfChanged && !ControlValueDifferentToSource()))
                return;

            object objValue = _iceEditor.CellValue;
            // Built before the write, as in the grid, so that the capture holds the change.
            CmdEditCapture cecCapture = new CmdEditCapture(_cvEdit);
            _cvEdit.CurrentSource.SetValue(_cellEdit.Row, _cellEdit.Column, objValue);
            ((Form_Main)_cvEdit.FindForm()).CommandBroker.Execute(cecCapture);
            _cvEdit.Redraw();
            RefreshSource();
        }

        /// <summary>
        /// True when the editor holds a value other than the one loaded from the cell.
        /// </summary>
        public bool ControlValueDifferentToSource()
        {
            return _iceEditor != null && !object.Equals(_iceEditor.CellValue, _objEditStart);
        }

        /// <summary>
        /// Drops the change in the editor and shows the cell's value again.
        /// </summary>
        public void CancelCurrentEdit()
        {
            RefreshSource();
        }

        /// <summary>
        /// Loads the view's current cell into a new editor for its column (after an undo or redo,
        /// or when the current cell moves). With no cell the panel is empty.
        /// </summary>
        public void RefreshSource()
        {
            View vwSource = _cvEdit == null ? null : _cvEdit.CurrentSource;
            _cellEdit = _cvEdit == null ? Cell.Empty : _cvEdit.CurrentCell;
            _colEdit = null;
            object objValue = null;
            // The grid's new-row line and an empty current cell have no value to edit.
            if (vwSource != null && !_cellEdit.IsEmpty()
                && _cellEdit.Row >= 0 && _cellEdit.Row < vwSource.Rows.Count
                && _cellEdit.Column >= 0 && _cellEdit.Column < vwSource.Columns.Count)
            {
                _colEdit = vwSource.Columns[_cellEdit.Column];
                objValue = vwSource[_cellEdit.Row, _cellEdit.Column];
            }

            Editor_Kill();
            Type tEditor = _colEdit == null ? null : Editor.GetEditorType(_colEdit, objValue);
            if (tEditor != null)
            {
                Control cntEditor = (Control)Activator.CreateInstance(tEditor);
                _iceEditor = (ICellEditor)cntEditor;
                _iceEditor.Initialise(_colEdit);
                EditorText etEditor = _iceEditor as EditorText;
                if (etEditor != null)
                {
                    Form_Main frmMain = _cvEdit.FindForm() as Form_Main;
                    if (frmMain != null) etEditor.CRFormat = frmMain.DocumentCRFormat;
                    // As in the grid, only Text columns edit over several lines.
                    etEditor.SetMultiline(_colEdit.OutputType == Column.ColumnType.Text);
                }
                // Text-editor columns exchange their edit text, as the grid cell does.
                _iceEditor.CellValue = _colEdit.UseTextEditor ? _colEdit.FormatValueForEdit(objValue) : objValue;
                _objEditStart = _iceEditor.CellValue;
                cntEditor.Dock = DockStyle.Fill;
                cntEditor.Enabled = _cvEdit.EnableEditing;
                pnlEditor.Controls.Add(cntEditor);
            }
            lblCell.Text = _colEdit == null ? string.Empty : string.Format("{0}, row {1}", _colEdit.Name, _cellEdit.Row + 1);
        }

        /// <summary>
        /// Registers (or removes) the panel's target and header buttons with the main form's
        /// command broker.
        /// </summary>
        private void Commands_Register(bool bAdd)
        {
            Form_Main frmMain = FindForm() as Form_Main;
            if (frmMain == null) return;
            Button[] abtnSource = { btnComit, btnCancel, btnUp, btnDown, btnLeft, btnRight };
            Type[] atCommand = { typeof(CmdComitEdit), typeof(CmdCancelEdit), typeof(CmdMoveUp), typeof(CmdMoveDown), typeof(CmdMoveLeft), typeof(CmdMoveRight) };
            for (int i = 0; i < abtnSource.Length; i++)
            {
                if (bAdd) frmMain.CommandBroker.Sources.Add(abtnSource[i], atCommand[i]);
                else frmMain.CommandBroker.Sources.Remove(abtnSource[i]);
            }
            if (bAdd) frmMain.CommandBroker.Targets.AddTarget(new TargetEditPanel(this));
            else frmMain.CommandBroker.Targets.Remove(this);
        }

        private void Editor_Kill()
        {
            if (_iceEditor != null)
            {
                pnlEditor.Controls.Clear();
                _iceEditor.Dispose();
                _iceEditor = null;
            }
            _objEditStart = null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A changed value is committed to the cell it was loaded from before the next cell loads.
        /// </summary>
        private void ViewEdit_CellChanged(object sender, EventArgs e)
        {
            ControlToSource(true);
            RefreshSource();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (CloseClicked != null)
            {
                CloseClicked(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
