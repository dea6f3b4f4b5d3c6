/*
 * Edits a ColumnCollection in a dialog. A list view mirrors the collection, and each item's Tag
 * holds its Column. A PropertyGrid shows a PropertyBag whose values are read from and written to
 * every selected column at once. Toolbar buttons call the collection's add, insert, delete and
 * move operations, and the list view is never changed directly by them: it is updated from the
 * collection's ColumnChange event. Schema must be assigned before any toolbar action, because
 * those handlers use the collection field without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using GalroRo.Interior.Forms.Windows;

using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor
{
    public partial class Form_EditSchema : Form
    {
        /// <summary>
        /// The collection being edited; null until Schema is assigned.
        /// </summary>
        private ColumnCollection _etEdit = null;
        /// <summary>
        /// The bag has no backing object; its GetValue and SetValue events route every read and
        /// write to the currently selected columns.
        /// </summary>
        private PropertyBag _pbEditField = null;

        /// <summary>
        /// Counter appended to generated column names; it is only ever incremented, so each
        /// generated name uses a higher number than the last, e.g. "New Column 1" then "New Column
        /// 2".
        /// </summary>
        private int _nNewFieldNum = 1;

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Form_EditSchema()
        {
            InitializeComponent();

            //initialize the property bag
            _pbEditField = new PropertyBag();
            // These handlers make the grid read through GetSelectionValue and write through
            // SetSelectionValue.
            _pbEditField.GetValue += new PropertySpecEventHandler(pbEditField_GetValue);
            _pbEditField.SetValue += new PropertySpecEventHandler(pbEditField_SetValue);
        }

        #endregion

        #region Dialog members

        /// <summary>
        /// Get or set the ColumnCollection this <see cref="Form_EditSchema"/> is editing.
        /// </summary>
        public ColumnCollection Schema
        {
            get { return (_etEdit); }
            set
            {
                // Reassigning the same collection does nothing, so the event handler is never
                // attached twice and the list is not rebuilt needlessly.
                if (!Object.Equals(_etEdit, value))
                {
                    // Detach from the old collection so its later changes no longer reach this
                    // list.
                    if (_etEdit != null) _etEdit.ColumnChange -= 
                        new ColumnChangeEventHandler(Columns_ColumnChanged);
                    _etEdit = value;
                    if (_etEdit != null) _etEdit.ColumnChange += 
                        new ColumnChangeEventHandler(Columns_ColumnChanged);

                    // The list is rebuilt from scratch for the new collection, or simply cleared
                    // when it is null.
                    LoadFields();
                }
            }
        }

        #endregion

        #region Toolbar

        #region Event Handlers

        /// <summary>
        /// Perform the Add Operation.
        /// </summary>
        private void tbbAdd_Click(object sender, EventArgs e)
        {
            // Clearing first means the Added handler's selection of the new item leaves it as the
            // only selected column.
            lvFields.SelectedItems.Clear();

            _etEdit.Add(GetNewFieldName("New Column"));
        }

        /// <summary>
        /// Perform the Copy Operation.
        /// </summary>
        private void tbbCopy_Click(object sender, EventArgs e)
        {
            // The selection is copied up front because each Insert raises Added, which selects the
            // new item and changes SelectedItems during the loop.
            List<Column> aryTemp = GetSelectedColumns();

            lvFields.BeginUpdate();
            foreach (Column fldCur in aryTemp)
            {
                // Each copy goes directly after its source column, with the source passed as the
                // third argument and a name built from the source's name, e.g. "Price" becomes
                // "Price 3" if the counter is at 3.
                _etEdit.Insert(_etEdit.IndexOf(fldCur) + 1, GetNewFieldName(fldCur.Name), fldCur);
            }
            lvFields.EndUpdate();
        }

        /// <summary>
        /// Perform the Remove Operation.
        /// </summary>
        private void tbbRemove_Click(object sender, EventArgs e)
        {
            // Copied up front because each Delete raises Removing, which removes list items and
            // changes SelectedItems while iterating.
            List<Column> aryTemp = GetSelectedColumns();

            lvFields.BeginUpdate();
            foreach (Column fldCur in aryTemp)
            {
                // The list item disappears through the Removing event, not here.
                fldCur.Delete();
            }
            lvFields.EndUpdate();
        }

        /// <summary>
        /// Perform the Move Up Operation.
        /// </summary>
        private void tbbUp_Click(object sender, EventArgs e)
        {
            lvFields.BeginUpdate();
            for (int iCur = 0; iCur < lvFields.Items.Count; iCur++)
            {
                bool bCanMoveUp = false;
                // A selected item moves only if the item above it is not selected; with items 0
                // and 1 selected, item 0 cannot move (it is first) and item 1 is blocked by item
                // 0, so a block at the top stays intact. The same index addresses both list and
                // collection, which relies on their orders matching.
                if (iCur > 0) bCanMoveUp = !lvFields.Items[iCur - 1].Selected;
                if (bCanMoveUp && lvFields.Items[iCur].Selected)
                {
                    _etEdit[iCur].MoveItem(-1);
                }
            }
            lvFields.EndUpdate();
        }

        /// <summary>
        /// Perform the Move Down Operation.
        /// </summary>
        private void tbbDown_Click(object sender, EventArgs e)
        {
            lvFields.BeginUpdate();
            // Mirror of Move Up, scanned from the bottom so a selected block at the end stays
            // intact.
            for (int iCur = lvFields.Items.Count - 1; iCur >= 0; iCur--)
            {
                bool bCanMoveDown = false;
                if (iCur < lvFields.Items.Count - 1)
                    bCanMoveDown = !lvFields.Items[iCur + 1].Selected;
                if (bCanMoveDown && lvFields.Items[iCur].Selected)
                {
                    _etEdit[iCur].MoveItem(1);
                }
            }
            lvFields.EndUpdate();
        }

        #endregion

        #endregion

        #region Schema Editing

        /// <summary>
        /// Perform operations based on a change in the selection of the Schema list.
        /// </summary>
        private void lvFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCurrentField(SelectedField());

            if (lvFields.SelectedItems.Count > 0)
            {
                // The property list is rebuilt before assigning the bag so the grid shows the
                // properties that fit the selection's type.
                UpdateEditableValues();

                pgEditField.SelectedObject = _pbEditField;
            }
            else pgEditField.SelectedObject = null;

            UpdateGUI();
        }

        /// <summary>
        /// Handle the closing of the Form.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            // The button's DialogResult, set to OK in the designer, becomes the dialog's result.
            this.Close();
        }

        /// <summary>
        /// Handle the cancelling of the Form.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer sets this button's DialogResult to Cancel, which becomes the dialog's
            // result.
            this.Close();
        }

        #endregion

        #region ColumnCollection Event Handlers

        /// <summary>
        /// Keeps the list view in step with the collection for additions, edits and pending
        /// removals.
        /// </summary>
        private void Columns_ColumnChanged(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            ListViewItem lviField;
            // The column is read at e.Index before the switch, including for Removing, so the
            // index must still be valid when the event is raised.
            Column colField = _etEdit[e.Index];

            lviField = FindField(colField);

            switch (e.Change)
            {
                case ColumnChangeType.Added:
                    // An existing item is left alone so a column never appears twice.
                    if (lviField == null)
                    {
                        lviField = new ListViewItem();
                        // Three empty sub-items plus the item's own text make the four cells that
                        // UpdateField fills, one per list column.
                        lviField.SubItems.Add(string.Empty);
                        lviField.SubItems.Add(string.Empty);
                        lviField.SubItems.Add(string.Empty);
                        lviField.Tag = colField;
                        UpdateField(lviField);

                        // Inserting at the column's Ordinal keeps list order equal to collection
                        // order, which the move handlers depend on.
                        lvFields.Items.Insert(colField.Ordinal, lviField);

                        // Selecting the new item raises SelectedIndexChanged, which refreshes the
                        // grid and toolbar.
                        SetCurrentField(lviField);
                    }
                    break;
                case ColumnChangeType.Changed:
                    if (lviField != null)
                    {
                        UpdateField(lviField);

                        SetCurrentField(lviField);
                    }
                    break;
                case ColumnChangeType.Removing:
                    if (lviField != null) lviField.Remove();
                    break;
            }

            // Refreshed after every change so Done is enabled only while at least one column
            // exists.
            UpdateGUI();
        }

        #endregion

        #region PropertyBag Event Handlers

        void pbEditField_GetValue(object sender, PropertySpecEventArgs e)
        {
            // The property's display name is the key for the switch in GetSelectionValue, so names
            // added in UpdateEditableValues must match its case labels exactly.
            e.Value = GetSelectionValue(e.Property.Name);
        }

        void pbEditField_SetValue(object sender, PropertySpecEventArgs e)
        {
            SetSelectionValue(e.Property.Name, e.Value);
        }

        #endregion

        #region Private Members

        private void EditSchemaDialog_Load(object sender, EventArgs e)
        {
            // The dialog takes its owner's icon; without an owner it shows no icon at all.
            if (this.Owner != null) this.Icon = Owner.Icon;
            else this.ShowIcon = false;

            UpdateGUI();
        }

        #region Schema Editing

        private void LoadFields()
        {
            ListViewItem lviField;

            lvFields.Items.Clear();

            if (_etEdit != null)
            {
                foreach (Column colField in _etEdit)
                {
                    lviField = new ListViewItem();
                    lviField.SubItems.Add(string.Empty);
                    lviField.SubItems.Add(string.Empty);
                    lviField.SubItems.Add(string.Empty);
                    lviField.Tag = colField;
                    UpdateField(lviField);

                    lvFields.Items.Add(lviField);
                }
            }

            // The first column is selected so the grid opens on it.
            if (lvFields.Items.Count > 0) SetCurrentField(lvFields.Items[0]);
        }

        private void SetCurrentField(ListViewItem lviSelect)
        {
            // Only an unselected item is selected, avoiding a redundant selection change.
            if (lviSelect != null && !lviSelect.Selected) lviSelect.Selected = true;
        }

        private void UpdateEditableValues()
        {
            // Read before the bag is cleared; null when the selected columns differ in type or
            // nothing is selected.
            Column.ColumnType? enmFieldType = (Column.ColumnType?)GetSelectionValue("Type");

            pgEditField.Refresh();

            // Update the display
            _pbEditField.Properties.Clear();
            PropertySpec psName = new PropertySpec("Name", typeof(String), "Data", "The actual name of the column in the table.");
            // With several columns selected, Name is read-only, since a write would give every
            // selected column the same name.
            if (lvFields.SelectedItems.Count > 1) psName.Attributes = new Attribute[] { new ReadOnlyAttribute(true) };
            _pbEditField.Properties.Add(psName);
            _pbEditField.Properties.Add(new PropertySpec("Type", typeof(Column.ColumnType), "Data", "The type of data this column contains."));
            // A mixed-type selection yields null here, so neither Width/Wrap nor Format is
            // offered. Text columns get Width and Wrap; other types get Format.
            if (enmFieldType.HasValue)
            {
                if (enmFieldType == Column.ColumnType.Text && enmFieldType.HasValue)
                {
                    _pbEditField.Properties.Add(new PropertySpec("Width", typeof(Nullable<Int32>), "Display", "The width of the displayed column."));
                    _pbEditField.Properties.Add(new PropertySpec("Wrap", typeof(bool), "Display", "Whether or not to allow the displayed data to wrap."));
                }
                if (enmFieldType != Column.ColumnType.Text || !enmFieldType.HasValue)
                {
                    _pbEditField.Properties.Add(new PropertySpec("Format", typeof(string), "Display", "The formating of the displayed data."));
                }
            }
            _pbEditField.Properties.Add(new PropertySpec("Null Text", typeof(string), "Display", "The text to display of the data is null."));
            _pbEditField.Properties.Add(new PropertySpec("Alignment", typeof(Column.HAlignment), "Display", "The alignment of the data in the column."));
            _pbEditField.Properties.Add(new PropertySpec("Use Text Editor", typeof(bool), "Editing", "Always use a text editor, or use a type specific editor"));
        }

        private void UpdateField(ListViewItem lviField)
        {
            Column colField = (Column)lviField.Tag;

            lviField.SubItems[0].Text = colField.Name;
            lviField.SubItems[1].Text = colField.OutputType.ToString();
            // A width of -1 is shown as "-"; any other value is shown as its number.
            if (colField.Width != -1) lviField.SubItems[2].Text = colField.Width.ToString();
            else lviField.SubItems[2].Text = "-";
            lviField.SubItems[3].Text = colField.UseTextEditor ? "Yes" : "No";
        }

        private string GetNewFieldName(string strBase)
        {
            // Appends a "{0}" placeholder, then takes numbers until the name is unused: " Price "
            // with the counter at 4 gives "Price 4", or "Price 5" if "Price 4" already exists.
            strBase = strBase.Trim() + " {0}";

            string strName = string.Empty;
            do
            {
                strName = string.Format(strBase, _nNewFieldNum++);
            }
            while (_etEdit.Contains(strName));

            return (strName);
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Compares each Tag with the column by reference in a linear scan; returns null when no
        /// item holds that column.
        /// </summary>
        private ListViewItem FindField(Column fldFind)
        {
            foreach (ListViewItem lviCheck in lvFields.Items)
            {
                if (lviCheck.Tag == fldFind) return (lviCheck);
            }
            return (null);
        }

        private ListViewItem SelectedField()
        {
            if (lvFields.SelectedItems.Count == 1)
                return (lvFields.SelectedItems[0]);
            else return (null);
        }

        /// <summary>
        /// Applies one value to every selected column, casting it to the type that the matching
        /// PropertySpec declared.
        /// </summary>
        private void SetSelectionValue(string strName, object objValue)
        {
            bool bChangedType = false;

            foreach (ListViewItem lviCur in lvFields.SelectedItems)
            {
                Column colCur = (Column)lviCur.Tag;

                switch (strName)
                {
                    case "Name":
                        colCur.Name = (string)objValue;
                        break;
                    case "Type":
                        colCur.UpdateType((Column.ColumnType)objValue, true);
                        bChangedType = true;
                        break;
                    case "Width":
                        colCur.Width = (Nullable<int>)objValue;
                        break;
                    case "Format":
                        colCur.Format = (string)objValue;
                        break;
                    case "Null Text":
                        colCur.NullText = (string)objValue;
                        break;
                    case "Alignment":
                        colCur.Alignment = (Column.HAlignment)objValue;
                        break;
                    case "Wrap":
                        colCur.AllowWrap = (bool)objValue;
                        break;
                    case "Use Text Editor":
                        colCur.UseTextEditor = (bool)objValue;
                        break;
                }
            }

            // A type change swaps which of Width/Wrap or Format apply, so the property list is
            // rebuilt and the bag reassigned to show it.
            if (bChangedType)
            {
                UpdateEditableValues();

                pgEditField.SelectedObject = _pbEditField;
            }
        }

        /// <summary>
        /// Collects the distinct non-null values among the selected columns. If exactly one remains
        /// it is returned; otherwise the result is null and the grid shows a blank. Widths 80 and
        /// 80 give 80; 80 and 100 give null. Null values are skipped, so Null Text of null on one
        /// column and "N/A" on another yields "N/A".
        /// </summary>
        private object GetSelectionValue(string strName)
        {
            List<Object> arySelected = new List<Object>();
            object objTemp;

            foreach (ListViewItem lviCur in lvFields.SelectedItems)
            {
                Column colCur = (Column)lviCur.Tag;

                objTemp = null;
                switch (strName)
                {
                    case "Name":
                        objTemp = colCur.Name;
                        break;
                    case "Type":
                        objTemp = colCur.OutputType;
                        break;
                    case "Width":
                        objTemp = colCur.Width;
                        break;
                    case "Format":
                        objTemp = colCur.Format;
                        break;
                    case "Null Text":
                        objTemp = colCur.NullText;
                        break;
                    case "Alignment":
                        objTemp = colCur.Alignment;
                        break;
                    case "Wrap":
                        objTemp = colCur.AllowWrap;
                        break;
                    case "Use Text Editor":
                        objTemp = colCur.UseTextEditor;
                        break;
                }

                // Contains uses Equals, so equal boxed values count only once.
                if (objTemp != null && !arySelected.Contains(objTemp)) arySelected.Add(objTemp);
            }
            if (arySelected.Count == 1) return (arySelected[0]);

            else return (null);
        }

        /// <summary>
        /// Returns a separate list so callers can change the collection while walking it.
        /// </summary>
        private List<Column> GetSelectedColumns()
        {
            List<Column> aryTemp = new List<Column>();

            foreach (ListViewItem lviCur in lvFields.SelectedItems)
            {
                aryTemp.Add((Column)lviCur.Tag);
            }

            return (aryTemp);
        }

        private void UpdateGUI()
        {
            // Copy, Remove and the move buttons need a selection; Done needs at least one column
            // in the list.
            bool bItems = (lvFields.SelectedItems.Count > 0);

            tbbCopy.Enabled = bItems;
            tbbRemove.Enabled = bItems;
            tbbUp.Enabled = bItems;
            tbbDown.Enabled = bItems;

            btnDone.Enabled = (lvFields.Items.Count > 0);
        }

        #endregion

        #endregion
    }
}
