/*
 * Lets the user edit a RowSort, an ordered list of column and direction entries, by picking from a
 * set of available columns. Setting Sort or Columns fills the matching ListView, and each item's
 * Tag holds the RowSort.Property or Column it shows. Add, remove, clear and size-limit changes act
 * on the RowSort first and then rebuild the sort list from it. Moving up or down works the other
 * way: the ListView is reordered and ListToSortColumns rebuilds the RowSort from it. The editing
 * handlers use _rsEdit without a null check, so Sort must be set before the user acts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor
{
    public partial class Form_EditSort : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Form_EditSort()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the sort object that this form edits
        /// </summary>
        public RowSort Sort
        {
            get { return _rsEdit; }
            set 
            {
                // Assigning the same or an equal value does nothing, so the lists are not reloaded
                // and the selection is kept.
                if (!object.Equals(_rsEdit, value))
                {
                    _rsEdit = value;
                    if (_rsEdit != null)
                    {
                        // NumericUpDown throws if SizeLimit falls outside its 1 to 10 range. A
                        // changed value raises ValueChanged, which writes the limit back to the
                        // RowSort and reloads the list.
                        nudMaxSortColumns.Value = _rsEdit.SizeLimit;
                    }

                    LoadSortColumns();
                }
            }
        }
        private RowSort _rsEdit;

        /// <summary>
        /// Gets or sets the columns that can be selected
        /// </summary>
        public IColumnCollection Columns
        {
            get { return _ccSource; }
            set
            {
                if (!object.Equals(_ccSource, value))
                {
                    _ccSource = value;

                    LoadAvailableColumns();
                }
            }
        }
        private IColumnCollection _ccSource;

        private void Form_EditSort_Load(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        private void lvSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        private void lvColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }

        private void tsbMoveUp_Click(object sender, EventArgs e)
        {
            lvSort.BeginUpdate();
            // A selected item moves up only when the item above it is unselected, so a selected
            // block already at the top stays put. For A,B,C with B and C selected: at x=1 B swaps
            // with A, giving B,A,C; at x=2 C swaps with A, giving B,C,A.
            for (int x = 0; x < lvSort.Items.Count; x++)
            {
                bool bMoveUp = false;
                if (x > 0)
                {
                    bMoveUp = !lvSort.Items[x - 1].Selected;
                }

                if (bMoveUp && lvSort.Items[x].Selected)
                {
                    ListViewItem lviMove = lvSort.Items[x];
                    lvSort.Items.RemoveAt(x);
                    // Reinserting the item drops its selection, so it is selected again to keep
                    // repeated clicks moving the same items.
                    lvSort.Items.Insert(x - 1, lviMove);
                    lviMove.Selected = true;
                }
            }
            lvSort.EndUpdate();
            // The new list order becomes the RowSort order.
            ListToSortColumns();
        }

        private void tsbMoveDown_Click(object sender, EventArgs e)
        {
            lvSort.BeginUpdate();
            // This mirrors the move-up loop. Scanning from the bottom keeps a moved item from
            // being reached again in the same pass.
            for (int x = lvSort.Items.Count - 1; x >= 0; x--)
            {
                bool bMoveDown = false;
                if (x < lvSort.Items.Count - 1)
                {
                    bMoveDown = !lvSort.Items[x + 1].Selected;
                }

                if (bMoveDown && lvSort.Items[x].Selected)
                {
                    ListViewItem lviMove = lvSort.Items[x];
                    lvSort.Items.RemoveAt(x);
                    lvSort.Items.Insert(x + 1, lviMove);
                    lviMove.Selected = true;
                }
            }
            lvSort.EndUpdate();
            ListToSortColumns();
        }

        private void tsbAscending_Click(object sender, EventArgs e)
        {
            SetSelectionDirection(RowSort.Direction.Ascending);
        }

        private void tsbDescending_Click(object sender, EventArgs e)
        {
            SetSelectionDirection(RowSort.Direction.Descending);
        }

        private void tsbRemoveAll_Click(object sender, EventArgs e)
        {
            _rsEdit.Clear();
            LoadSortColumns();
            UpdateGUI();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Selected columns are passed to ToggleTop from the last to the first. The list is
            // then rebuilt because the RowSort decides the resulting entries.
            for (int x = lvColumns.Items.Count - 1; x >= 0; x--)
            {
                ListViewItem lviCurrent = lvColumns.Items[x];
                if (lviCurrent.Selected)
                {
                    _rsEdit.ToggleTop((Column)lviCurrent.Tag);
                }
            }

            LoadSortColumns();
            UpdateGUI();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            for (int x = lvSort.Items.Count - 1; x >= 0; x--)
            {
                ListViewItem lviCurrent = lvSort.Items[x];
                if (lviCurrent.Selected)
                {
                    // The Tag of a sort item is its RowSort.Property, and the entry is removed by
                    // that Property's Column.
                    _rsEdit.Remove(((RowSort.Property)lviCurrent.Tag).Column);
                }
            }

            LoadSortColumns();
            UpdateGUI();
        }

        private void nudMaxSortColumns_ValueChanged(object sender, EventArgs e)
        {
            _rsEdit.SizeLimit = (int)nudMaxSortColumns.Value;
            // The list is rebuilt after the limit is applied, so it shows whatever entries the
            // RowSort keeps under the new limit.
            LoadSortColumns();
            UpdateGUI();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

        private void btnDone_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The move buttons are enabled whenever anything is selected in the sort list, even if no
        /// selected item can move.
        /// </summary>
        private void UpdateGUI()
        {
            bool bColumnSelected = lvColumns.SelectedItems.Count > 0;
            bool bSortSelected = lvSort.SelectedItems.Count > 0;
            bool bAnySortItems = lvSort.Items.Count > 0;

            tsbAscending.Enabled = bSortSelected;
            tsbDescending.Enabled = bSortSelected;
            tsbMoveUp.Enabled = bSortSelected;
            tsbMoveDown.Enabled = bSortSelected;
            tsbRemoveAll.Enabled = bAnySortItems;

            btnRemove.Enabled = bSortSelected;
            btnAdd.Enabled = bColumnSelected;
        }

        /// <summary>
        /// Only the direction sub-item text changes; the list is not rebuilt, so order and
        /// selection stay as they are.
        /// </summary>
        private void SetSelectionDirection(RowSort.Direction dirNew)
        {
            for (int x = lvSort.Items.Count - 1; x >= 0; x--)
            {
                ListViewItem lviCurrent = lvSort.Items[x];
                if (lviCurrent.Selected)
                {
                    RowSort.Property rspCurrent = (RowSort.Property)lviCurrent.Tag;

                    _rsEdit.Set(rspCurrent.Column, dirNew);
                    // The text is read back from the Property in the item's Tag after Set, not
                    // taken from dirNew.
                    lviCurrent.SubItems[1].Text = rspCurrent.Direction.ToString();
                }
            }
        }

        /// <summary>
        /// Every column in the source is listed, including ones already in the sort.
        /// </summary>
        private void LoadAvailableColumns()
        {
            lvColumns.BeginUpdate();
            lvColumns.Items.Clear();

            if (_ccSource != null)
            {
                foreach (Column colCurrent in _ccSource)
                {
                    ListViewItem li = new ListViewItem(colCurrent.Name);
                    li.Tag = colCurrent;
                    lvColumns.Items.Add(li);
                }
            }

            lvColumns.EndUpdate();
        }

        /// <summary>
        /// Clearing and refilling the list drops any selection. Sub-item 1 holds the direction text
        /// that SetSelectionDirection rewrites.
        /// </summary>
        private void LoadSortColumns()
        {
            lvSort.BeginUpdate();
            lvSort.Items.Clear();

            if (_rsEdit != null)
            {
                for (int x = 0; x < _rsEdit.Count; x++)
                {
                    RowSort.Property prop = _rsEdit[x];

                    ListViewItem li = new ListViewItem(prop.Column.Name);
                    li.SubItems.Add(prop.Direction.ToString());
                    li.Tag = prop;

                    lvSort.Items.Add(li);
                }
            }

            lvSort.EndUpdate();
        }

        private void ListToSortColumns()
        {
            _rsEdit.Clear();
            // Walking bottom to top with AddTop restores the list order. For a list A,B,C, adding
            // C, then B, then A gives [A,B,C].
            for (int x = lvSort.Items.Count - 1; x >= 0; x--)
            {
                ListViewItem lvi = lvSort.Items[x];
                RowSort.Property property = (RowSort.Property)lvi.Tag;

                _rsEdit.AddTop(property.Column, property.Direction);
                // AddTop makes a new entry; the item holds it, so later direction changes show
                // and are kept by the next move.
                lvi.Tag = _rsEdit[0];
            }
        }
    }
}
