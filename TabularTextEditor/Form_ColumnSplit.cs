/*
 * Runs a dialog where the user picks a column to split, the text to split it on, an ordered list
 * of target columns, and a final column that takes whatever parts remain. Assigning Columns fills
 * the split-column combo and rebuilds the available list and final-column combo through
 * LoadAvailableColumns. The add, remove, reorder and final-column handlers move ListViewItems
 * between the two lists, each finishing with UpdateGUI so that button states follow the
 * selections. After the dialog closes, the caller reads SplitColumn, SplitOn and TargetColumns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor
{
    public partial class Form_ColumnSplit : Form
    {
        #region Private Fields

        /// <summary>
        /// Column set behind the Columns property; null leaves the available list and final-column
        /// combo empty.
        /// </summary>
        private IColumnCollection _ccSource;

        #endregion

        #region Constructor(s)

        public Form_ColumnSplit()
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
                // The combo is rebound and the lists rebuilt only when a different collection
                // arrives, so assigning the same collection again keeps the user's choices.
                if (!object.Equals(_ccSource, value))
                {
                    if (_ccSource != null) cbSplitColumn.DataSource = null;
                    _ccSource = value;
                    if (_ccSource != null)
                    {
                        // The combo is bound to a list built from the collection rather than to
                        // the collection itself, with each Column shown by its Name.
                        List<Column> lstColumns = _ccSource.ToList();
                        cbSplitColumn.DisplayMember = "Name";
                        cbSplitColumn.DataSource = lstColumns;
                    }

                    LoadAvailableColumns();
                }
            }
        }
        public Column SplitColumn{ get { return (Column)cbSplitColumn.SelectedItem; } }
        public string SplitOn { get { return tbSplitOn.Text; } }
        public Column[] TargetColumns
        {
            get
            {
                // One extra slot holds the final column. With two targets the array is [t0, t1,
                // final]. Entries added from the "<New Column>" item have a null Tag, and a final
                // choice of "<New Column>" is a string, so both come back as null.
                Column[] cols = new Column[lvTargetColumns.Items.Count + 1]; int i = 0;
                for (; i < lvTargetColumns.Items.Count; i++)
                {
                    cols[i] = lvTargetColumns.Items[i].Tag as Column;
                }
                cols[i] = cbFinalColumn.SelectedItem as Column;
                return cols;
            }
        }
        #endregion

        #region Event Handler(s)

        private void Form_ColumnSplit_SizeChanged(object sender, EventArgs e)
        {}
        private void cbSplitColumn_SelectedIndexChanged(object sender, EventArgs e)
        { UpdateGUI(); }
        private void tbSplitOn_TextChanged(object sender, EventArgs e)
        { UpdateGUI(); }

        private void lvTargetColumns_SelectedIndexChanged(object sender, EventArgs e)
        { UpdateGUI(); }
        private void lvSourceColumns_SelectedIndexChanged(object sender, EventArgs e)
        { UpdateGUI(); }

        private void cbFinalColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewItem lvi;
            int i = 0;
            lvSourceColumns.BeginUpdate();
            lvTargetColumns.BeginUpdate();
            while (i < lvTargetColumns.Items.Count)
            {
                lvi = lvTargetColumns.Items[i];
                Column col = lvi.Tag as Column;
                // Reference comparison, so it matches only the Column object now chosen as final;
                // "<New Column>" clones never match because their Tag is null.
                if ((object)col == cbFinalColumn.SelectedItem)
                {
                    // A column cannot be both a numbered target and the final column, so it goes
                    // back to the available list at its ordinal position. The index is not
                    // advanced because the next item has shifted into slot i.
                    lvTargetColumns.Items.RemoveAt(i);
                    lvSourceColumns.Items.Insert(GetSourcePosition(col), lvi);
                    lvi.Selected = true;

                }
                else i++;
            }
            lvSourceColumns.EndUpdate();
            lvTargetColumns.EndUpdate();
            UpdateGUI();
        }

        private void tsbMoveUp_Click(object sender, EventArgs e)
        {
            lvTargetColumns.BeginUpdate();
            for (int i = 0; i < lvTargetColumns.Items.Count; i++)
            {
                bool bMove = false;
                // An item moves up only when the item above is unselected. A selected block at the
                // top therefore stays put. Example: A, B*, C* becomes B, A, C after i=1, then B,
                // C, A after i=2.
                if (i > 0) bMove = !lvTargetColumns.Items[i - 1].Selected;
                if (bMove && lvTargetColumns.Items[i].Selected)
                {
                    ListViewItem lvi = lvTargetColumns.Items[i];
                    lvTargetColumns.Items.RemoveAt(i);
                    lvTargetColumns.Items.Insert(i - 1, lvi);
                    lvi.Selected = true;
                }
            }
            lvTargetColumns.EndUpdate();
        }
        private void tsbMoveDown_Click(object sender, EventArgs e)
        {
            lvTargetColumns.BeginUpdate();
            // Walks from the bottom so a selected run shifts down together, which mirrors MoveUp.
            // An item already last never moves.
            for (int i = lvTargetColumns.Items.Count - 1; i >= 0; i--)
            {
                bool bMove = false;
                if (i < lvTargetColumns.Items.Count - 1) bMove = !lvTargetColumns.Items[i + 1].Selected;
                if (bMove && lvTargetColumns.Items[i].Selected)
                {
                    ListViewItem lvi = lvTargetColumns.Items[i];
                    lvTargetColumns.Items.RemoveAt(i);
                    lvTargetColumns.Items.Insert(i + 1, lvi);
                    lvi.Selected = true;
                }
            }
            lvTargetColumns.EndUpdate();
        }
        private void tsbRemoveAll_Click(object sender, EventArgs e)
        {
            lvTargetColumns.Items.Clear();
            // Rebuilding the available list returns every column to it and resets the final combo
            // to "<New Column>".
            LoadAvailableColumns();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            ListViewItem lvi;
            int i = 0;
            lvSourceColumns.BeginUpdate();
            lvTargetColumns.BeginUpdate();
            while (i < lvSourceColumns.Items.Count)
            {
                lvi = lvSourceColumns.Items[i];
                bool bRemove = false;
                if (lvi.Selected)
                {
                    Column col = lvi.Tag as Column;
                    // The column now chosen as final is skipped, even when selected, so it cannot
                    // also become a numbered target.
                    if ((object)col != cbFinalColumn.SelectedItem)
                    {
                        // A real column moves out of the available list. The "<New Column>"
                        // placeholder is cloned instead, so it stays available and can be added
                        // any number of times.
                        if (col != null)
                        {
                            lvSourceColumns.Items.RemoveAt(i);
                            bRemove = true;
                        }
                        else
                            lvi = (ListViewItem)lvi.Clone();
                        lvTargetColumns.Items.Add(lvi);
                        lvi.Selected = true;
                    }
                }
                // After a removal the next item has shifted into index i, so i advances only when
                // nothing was removed.
                if (!bRemove) i++;
            }
            lvSourceColumns.EndUpdate();
            lvTargetColumns.EndUpdate();
            UpdateGUI();
        }
        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListViewItem lvi;
            int i = 0;
            lvSourceColumns.BeginUpdate();
            lvTargetColumns.BeginUpdate();
            while (i < lvTargetColumns.Items.Count)
            {
                lvi = lvTargetColumns.Items[i];
                if (lvi.Selected)
                {
                    lvTargetColumns.Items.RemoveAt(i);
                    Column col = lvi.Tag as Column;
                    // Only real columns return to the available list. Removed "<New Column>"
                    // clones are simply dropped.
                    if (col != null)
                    {
                        lvSourceColumns.Items.Insert(GetSourcePosition(col), lvi);
                        lvi.Selected = true;
                    }
                }
                else i++;
            }
            lvSourceColumns.EndUpdate();
            lvTargetColumns.EndUpdate();
            UpdateGUI();
        }

        #endregion

        #region Private Mehtod(s)

        private void UpdateGUI()
        {
            bool bSourceSelected = lvSourceColumns.SelectedItems.Count > 0;
            bool bTargetSelected = lvTargetColumns.SelectedItems.Count > 0;
            bool bTargetHaveItems = lvTargetColumns.Items.Count > 0;
            bool bTargetHaveCols = lvTargetColumns.Items.Count > 0;
            bool bSplitOn = !string.IsNullOrEmpty(tbSplitOn.Text);

            tsbMoveUp.Enabled = bTargetSelected;
            tsbMoveDown.Enabled = bTargetSelected;
            tsbRemoveAll.Enabled = bTargetHaveCols;

            btnRemove.Enabled = bTargetSelected;
            btnAdd.Enabled = bSourceSelected;
            // Done is enabled only when at least one target exists and the split text is
            // non-empty.
            btnDone.Enabled = bTargetHaveItems && bSplitOn;
        }

        /// <summary>
        /// Returns the index of the first available item whose column has a higher Ordinal than
        /// colPlace, so returned columns keep their original order. The placeholder, with a null
        /// Tag, is skipped. Example: with [&lt;New Column&gt;, ord 0, ord 3], placing ord 2 returns
        /// 2. If no column has a higher Ordinal, it returns Count to append.
        /// </summary>
        private int GetSourcePosition(Column colPlace)
        {
            ListViewItem lvi;
            for (int i = 0; i < lvSourceColumns.Items.Count; i++)
            {
                lvi = lvSourceColumns.Items[i];
                Column col = lvi.Tag as Column;
                if (col != null && (colPlace.Ordinal < col.Ordinal)) return i;
            }
            return lvSourceColumns.Items.Count;
        }
        private void LoadAvailableColumns()
        {
            lvSourceColumns.BeginUpdate();
            cbFinalColumn.BeginUpdate();
            // The target list is not cleared here, so existing targets survive a reload of the
            // available list.
            lvSourceColumns.Items.Clear();
            cbFinalColumn.Items.Clear();
            if (_ccSource != null)
            {
                // The placeholder goes first in both the list and the combo, ahead of the real
                // columns.
                ListViewItem lvi = new ListViewItem("<New Column>");
                lvi.Tag = null;
                lvSourceColumns.Items.Add(lvi);
                cbFinalColumn.Items.Add("<New Column>");
                foreach (Column col in _ccSource)
                {
                    lvi = new ListViewItem(col.Name);
                    lvi.Tag = col;
                    lvSourceColumns.Items.Add(lvi);
                    cbFinalColumn.Items.Add(col);
                }
            }
            // Selecting index 0 makes "<New Column>" the default final column whenever a
            // collection is loaded.
            if (cbFinalColumn.Items.Count > 0) cbFinalColumn.SelectedIndex = 0;
            lvchSourceColumn.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            // The target header copies the source width so both lists line up.
            lvchTargetColumn.Width = lvchSourceColumn.Width;
            lvSourceColumns.EndUpdate();
            cbFinalColumn.EndUpdate();
        }
        #endregion
    }
}
