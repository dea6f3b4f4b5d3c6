/*
 * Turns a DataGridView's selection into rows and cells of an ICellSource, using grid row and
 * column indexes directly as source indexes. It can enumerate the selection, build aligned row
 * lists, load a CellBlock, build a column-limited ViewSelection, or pick an iterator. Bounds, cell
 * count and shape are worked out by _CheckRefresh on first use and cached. After the grid's
 * selection changes, callers must call Refresh, or these values stay stale. Rows, Cells,
 * GetRowList and Capture read the grid directly and do not use the cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.GUI.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
	public class Selection : IStoreEnumerator, ICellEnumerator
    {
        private DataGridView _dgvSource = null;
        private ICellSource _rsSource = null;
        private CellRect _crBounds;
        private int _intCellCount;
        /// <summary>
        /// Starts true so the first query computes the cached values.
        /// </summary>
        private bool _bRefresh = true;
        /// <summary>
        /// Holds a base shape together with the Rows and Columns flags that _CheckRefresh adds by
        /// OR.
        /// </summary>
        private CellBlock.Shape _cbsBlockShape = CellBlock.Shape.None;

        public Selection(DataGridView dgvSource, ICellSource rsSource)
        {
            _dgvSource = dgvSource;
            _rsSource = rsSource;
        }

        public ICellSource Source { get { return _rsSource; } }

        public int CellCount
        {
            get { _CheckRefresh(); return _intCellCount; }
        }

        public CellRect Bounds
        {
            get
            {
                _CheckRefresh();
                return _crBounds;
            }
        }

        public CellBlock.Shape Shape
        {
            get { _CheckRefresh(); return _cbsBlockShape; }
        }

        public CellBlock.Shape BlockShape
        {
            // Masking with CellBlock.Shape.Mask lets CreateIterator compare against plain shapes
            // such as Random.
            get { _CheckRefresh(); return _cbsBlockShape & CellBlock.Shape.Mask; }
        }

        public bool IsRows()
        {
            _CheckRefresh();
            return (_cbsBlockShape & CellBlock.Shape.Rows) != 0;
        }

        public bool IsColumns()
        {
            _CheckRefresh();
            return (_cbsBlockShape & CellBlock.Shape.Columns) != 0;
        }

        public IEnumerable<Row> Rows()
        {
            // Yields rows lazily in the grid's SelectedRows order. Only whole-row selections
            // appear here, not selected cells.
            foreach (DataGridViewRow dgvr in _dgvSource.SelectedRows)
            {
                yield return _rsSource.Rows[dgvr.Index];
            }
        }

        public IEnumerable<Cell> Cells()
        {
            Cell csPosition = new Cell();
            // Yields the row and column of each entry in SelectedCells, in the order the grid
            // lists them.
            foreach (DataGridViewCell dgvc in _dgvSource.SelectedCells)
            {
                csPosition.Row = dgvc.RowIndex;
                csPosition.Column = dgvc.ColumnIndex;
                yield return csPosition;
            }
        }

        public List<Row> GetRowList()
        {
            List<Row> listCollect = new List<Row>();
            foreach (DataGridViewRow dgvr in _dgvSource.SelectedRows)
            {
                listCollect.Add(_rsSource.Rows[dgvr.Index]);
            }

            // The list is aligned by the source after collecting.
            _rsSource.AlignContent(listCollect);

            return listCollect;
        }

        public List<Row> GetBoundedRowList()
        {
            List<Row> listCollect = new List<Row>();
            // Takes every row from the top to the bottom of the bounds, inclusive, including rows
            // with no selected cell.
            for (int intRow = Bounds.TopRow; intRow <= Bounds.BottomRow; intRow++)
            {
                listCollect.Add(_rsSource.Rows[intRow]);
            }

            _rsSource.AlignContent(listCollect);

            return listCollect;
        }

        public void Capture(CellBlock cbTarget)
        {
            // Every selected cell is added between BeginLoad and EndLoad, then the block is
            // aligned against the source.
            cbTarget.BeginLoad();
            foreach (DataGridViewCell dgvc in _dgvSource.SelectedCells)
            {
                cbTarget.AddCell(_rsSource, dgvc.RowIndex, dgvc.ColumnIndex);
            }
            cbTarget.EndLoad();
            cbTarget.AlignContent(_rsSource);
        }

        public ViewSelection CreateSelectionView()
        {
            ViewSelection vsCreate = null;

            // Returns null unless the source is a View.
            View vView = _rsSource as View;
            if (vView != null)
            {
                List<Row> listRows = GetBoundedRowList();

                vsCreate = new ViewSelection(vView, listRows.ToArray());

                for (int intIndex = 0; intIndex < vsCreate.ViewColumns.Count; intIndex++)
                {
                    // Hides columns outside the bounds. For example, bounds over columns 2 to 4 of
                    // 6 leave columns 0, 1 and 5 hidden.
                    vsCreate.ViewColumns[intIndex].Visible =
                        (intIndex >= Bounds.LeftColumn && intIndex <= Bounds.RightColumn);
                }

                vsCreate.AlignContent(_rsSource);
            }
            
            return vsCreate;
        }

        public ISelectionIterator CreateIterator()
        {
            // A Random selection is walked cell by cell; every other shape is walked as a block.
            if (BlockShape == CellBlock.Shape.Random)
            {
                return new SelectionIteratorCells(this, true);
            }
            else
            {
                return new SelectionIteratorBlock(this);
            }
        }

        public bool IsRectangle()
        {
            _CheckRefresh();
            // True when the bounds' area equals the selected count. For example, 3 by 2 bounds
            // with 6 selected cells.
            return (_crBounds.Width * _crBounds.Height) == CellCount;
        }

        public void Refresh()
        {
            _bRefresh = true;
        }

        /// <summary>
        /// Checks that every cell inside the cached bounds is selected; only _CheckRefresh calls
        /// it, after the bounds are set.
        /// </summary>
        private bool _BoundsAllSelected()
        {
            for (int intRow = _crBounds.TopRow; intRow <= _crBounds.BottomRow; intRow++)
            {
                for (int intColumn = _crBounds.LeftColumn; intColumn <= _crBounds.RightColumn; intColumn++)
                {
                    if (!_dgvSource[intColumn, intRow].Selected)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Works in order: an empty selection clears the bounds. Then, if all cells are selected,
        /// the bounds span the whole source as a Block. A single selected cell then overrides this
        /// as Single. Otherwise the first and last selected cells are tried as corners, and a full
        /// scan is the fallback. Finally the Rows and Columns flags are added.
        /// </summary>
        private void _CheckRefresh()
        {
            if (_bRefresh)
            {
                _bRefresh = false;

                // Counted from SelectedCells: Mono's GetCellCount leaves out the cells of selected rows.
                _intCellCount = _dgvSource.SelectedCells.Count;
                _cbsBlockShape = CellBlock.Shape.None;

                if (_intCellCount == 0)
                {
                    _crBounds.Clear();
                }
                else
                {
                    // The argument true makes the check include invisible cells.
                    if (_dgvSource.AreAllCellsSelected(true))
                    {
                        _crBounds.TopRow = 0;
                        _crBounds.BottomRow = _rsSource.Rows.Count - 1;
                        _crBounds.LeftColumn = 0;
                        _crBounds.RightColumn = _rsSource.Columns.Count - 1;

                        _cbsBlockShape = CellBlock.Shape.Block;
                    }

                    if (_intCellCount == 1)
                    {
                        DataGridViewCell dgvc = _dgvSource.SelectedCells[0];
                        _crBounds.TopRow = dgvc.RowIndex;
                        _crBounds.BottomRow = dgvc.RowIndex;
                        _crBounds.LeftColumn = dgvc.ColumnIndex;
                        _crBounds.RightColumn = dgvc.ColumnIndex;

                        _cbsBlockShape = CellBlock.Shape.Single;
                    }

                    if (_cbsBlockShape == CellBlock.Shape.None)
                    {
                        if (_intCellCount > 1)
                        {
                            DataGridViewCell dgvcFirst = _dgvSource.SelectedCells[0];
                            // The first and last entries of SelectedCells serve as opposite
                            // corners. The result becomes Block only if the area matches the count
                            // and every cell between them is selected.
                            DataGridViewCell dgvcLast = _dgvSource.SelectedCells[_dgvSource.SelectedCells.Count - 1];

                            _crBounds.TopRow = Math.Min(dgvcFirst.RowIndex, dgvcLast.RowIndex);
                            _crBounds.BottomRow = Math.Max(dgvcFirst.RowIndex, dgvcLast.RowIndex);
                            _crBounds.LeftColumn = Math.Min(dgvcFirst.ColumnIndex, dgvcLast.ColumnIndex);
                            _crBounds.RightColumn = Math.Max(dgvcFirst.ColumnIndex, dgvcLast.ColumnIndex);

                            if (IsRectangle() && _BoundsAllSelected())
                            {
                                _cbsBlockShape = CellBlock.Shape.Block;
                            }
                        }
                    }

                    if (_cbsBlockShape == CellBlock.Shape.None)
                    {
                        // Extreme seeds let the first cell set all four edges.
                        _crBounds.TopRow = int.MaxValue;
                        _crBounds.BottomRow = int.MinValue;
                        _crBounds.LeftColumn = int.MaxValue;
                        _crBounds.RightColumn = int.MinValue;

                        foreach (object obj in _dgvSource.SelectedCells)
                        {
                            DataGridViewCell dgvc = (DataGridViewCell)obj;
                            _crBounds.TopRow = Math.Min(dgvc.RowIndex, _crBounds.TopRow);
                            _crBounds.BottomRow = Math.Max(dgvc.RowIndex, _crBounds.BottomRow);
                            _crBounds.LeftColumn = Math.Min(dgvc.ColumnIndex, _crBounds.LeftColumn);
                            _crBounds.RightColumn = Math.Max(dgvc.ColumnIndex, _crBounds.RightColumn);
                        }

                        // For example, cells (0,0), (0,1) and (1,0) give 2 by 2 bounds of area 4,
                        // which is not 3, so the shape is Random.
                        if (IsRectangle())
                        {
                            _cbsBlockShape = CellBlock.Shape.Block;
                        }
                        else
                        {
                            _cbsBlockShape = CellBlock.Shape.Random;
                        }
                    }

                    if (_dgvSource.SelectedRows.Count > 0)
                    {
                        _cbsBlockShape |= CellBlock.Shape.Rows;
                    }

                    if (_dgvSource.SelectedColumns.Count > 0)
                    {
                        _cbsBlockShape |= CellBlock.Shape.Columns;
                    }
                }
            }
        }
    }
}
