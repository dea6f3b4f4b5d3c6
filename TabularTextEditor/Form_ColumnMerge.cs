using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// The mirror of Form_ColumnSplit: picks the columns to join (in order), the text placed
    /// between their values, and the column that receives the result ("&lt;New Column&gt;" makes
    /// one).
    /// </summary>
    public partial class Form_ColumnMerge : Form
    {
        #region Private Fields

        private IColumnCollection _ccSource;

        #endregion

        #region Constructor(s)

        public Form_ColumnMerge()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public IColumnCollection Columns
        {
            get { return _ccSource; }
            set
            {
                if (!object.Equals(_ccSource, value))
                {
                    _ccSource = value;
                    lvSourceColumns.Items.Clear();
                    LoadAvailableColumns();
                }
            }
        }
        /// <summary>
        /// The columns to join, in the order their values are joined.
        /// </summary>
        public Column[] SourceColumns
        {
            get
            {
                Column[] cols = new Column[lvSourceColumns.Items.Count];
                for (int i = 0; i < cols.Length; i++) cols[i] = (Column)lvSourceColumns.Items[i].Tag;
                return cols;
            }
        }
        /// <summary>
        /// Null means "&lt;New Column&gt;": the combo's first entry is a string, so "as Column"
        /// yields null.
        /// </summary>
        public Column TargetColumn { get { return cbTargetColumn.SelectedItem as Column; } }
        public string Seperator { get { return tbSeperator.Text; } }
        public bool DeleteSource { get { return chkDeleteSource.Checked; } }

        #endregion

        #region Event Handler(s)

        private void lvSourceColumns_SelectedIndexChanged(object sender, EventArgs e)
        { UpdateGUI(); }
        private void lvAvailableColumns_SelectedIndexChanged(object sender, EventArgs e)
        { UpdateGUI(); }

        private void tsbMoveUp_Click(object sender, EventArgs e)
        {
            lvSourceColumns.BeginUpdate();
            // As in Form_ColumnSplit: a selected block at the top stays put, and adjacent selected
            // items move together.
            for (int i = 1; i < lvSourceColumns.Items.Count; i++)
            {
                if (!lvSourceColumns.Items[i - 1].Selected && lvSourceColumns.Items[i].Selected)
                {
                    ListViewItem lvi = lvSourceColumns.Items[i];
                    lvSourceColumns.Items.RemoveAt(i);
                    lvSourceColumns.Items.Insert(i - 1, lvi);
                    lvi.Selected = true;
                }
            }
            lvSourceColumns.EndUpdate();
        }
        private void tsbMoveDown_Click(object sender, EventArgs e)
        {
            lvSourceColumns.BeginUpdate();
            for (int i = lvSourceColumns.Items.Count - 2; i >= 0; i--)
            {
                if (!lvSourceColumns.Items[i + 1].Selected && lvSourceColumns.Items[i].Selected)
                {
                    ListViewItem lvi = lvSourceColumns.Items[i];
                    lvSourceColumns.Items.RemoveAt(i);
                    lvSourceColumns.Items.Insert(i + 1, lvi);
                    lvi.Selected = true;
                }
            }
            lvSourceColumns.EndUpdate();
        }
        private void tsbRemoveAll_Click(object sender, EventArgs e)
        {
            lvSourceColumns.Items.Clear();
            LoadAvailableColumns();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            MoveSelected(lvAvailableColumns, lvSourceColumns, false);
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            MoveSelected(lvSourceColumns, lvAvailableColumns, true);
        }

        #endregion

        #region Private Mehtod(s)

        /// <summary>
        /// Moves the selected items from one list to the other: appended to the merge order, or
        /// put back in collection order in the available list.
        /// </summary>
        private void MoveSelected(ListView lvFrom, ListView lvTo, bool bInOrder)
        {
            lvFrom.BeginUpdate();
            lvTo.BeginUpdate();
            foreach (ListViewItem lvi in new List<ListViewItem>(lvFrom.SelectedItems.Cast<ListViewItem>()))
            {
                lvFrom.Items.Remove(lvi);
                if (bInOrder) lvTo.Items.Insert(GetAvailablePosition((Column)lvi.Tag), lvi);
                else lvTo.Items.Add(lvi);
                lvi.Selected = true;
            }
            lvFrom.EndUpdate();
            lvTo.EndUpdate();
            UpdateGUI();
        }

        private void UpdateGUI()
        {
            bool bSourceSelected = lvSourceColumns.SelectedItems.Count > 0;

            tsbMoveUp.Enabled = bSourceSelected;
            tsbMoveDown.Enabled = bSourceSelected;
            tsbRemoveAll.Enabled = lvSourceColumns.Items.Count > 0;

            btnRemove.Enabled = bSourceSelected;
            btnAdd.Enabled = lvAvailableColumns.SelectedItems.Count > 0;
            // Done needs at least one column to merge; the separator may be empty.
            btnDone.Enabled = lvSourceColumns.Items.Count > 0;
        }

        /// <summary>
        /// Inserts before the first column with a higher Ordinal, so the available list keeps
        /// collection order.
        /// </summary>
        private int GetAvailablePosition(Column colPlace)
        {
            for (int i = 0; i < lvAvailableColumns.Items.Count; i++)
            {
                if (colPlace.Ordinal < ((Column)lvAvailableColumns.Items[i].Tag).Ordinal) return i;
            }
            return lvAvailableColumns.Items.Count;
        }
        /// <summary>
        /// Lists every column not chosen for merging as available, and offers "&lt;New Column&gt;"
        /// and every column as the target.
        /// </summary>
        private void LoadAvailableColumns()
        {
            lvAvailableColumns.BeginUpdate();
            cbTargetColumn.BeginUpdate();
            lvAvailableColumns.Items.Clear();
            cbTargetColumn.Items.Clear();
            if (_ccSource != null)
            {
                cbTargetColumn.Items.Add("<New Column>");
                foreach (Column col in _ccSource)
                {
                    ListViewItem lvi = new ListViewItem(col.Name);
                    lvi.Tag = col;
                    lvAvailableColumns.Items.Add(lvi);
                    cbTargetColumn.Items.Add(col);
                }
                cbTargetColumn.SelectedIndex = 0;
            }
            lvchAvailableColumn.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            lvchSourceColumn.Width = lvchAvailableColumn.Width;
            lvAvailableColumns.EndUpdate();
            cbTargetColumn.EndUpdate();
            UpdateGUI();
        }
        #endregion
    }
}
