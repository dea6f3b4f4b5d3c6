/*
 * Walks the cells of a rectangular block of a cell source one at a time, row by row and left to
 * right. The block comes from the source itself or from a selection's bounds. The current cell
 * keeps its default until MoveFirst, MoveLast or Position sets it. IsValid reports when stepping
 * has left the block.
 */
using System;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

using RSI = GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GUII = GalroRo.Products.TabularTextEditor.GUI.Interfaces;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
    public class SelectionIteratorBlock : GUII.ISelectionIterator
    {
        private RSI.ICellSource _rsSource;
        private Cell _cellCurrent;
        private CellRect _crBounds;

        public SelectionIteratorBlock(RSI.ICellSource rsSource)
        {
            _rsSource = rsSource;
            _crBounds.SetTo(rsSource);
        }

        internal SelectionIteratorBlock(Selection selSource)
        {
            _rsSource = selSource.Source;
            _crBounds = selSource.Bounds;
        }

        #region ISelectionIterator Members

        public RSI.ICellSource Source
        {
            get { return _rsSource; }
        }

        public Cell Position
        {
            get { return _cellCurrent; }
            set { _cellCurrent = _crBounds.WithIn(value); }
        }

        public object  Value
        {
	        // The indexer takes column then row, while GetFormatedValue below takes row then
	        // column.
	        get { return _rsSource[_cellCurrent.Column, _cellCurrent.Row]; }
        }

        public string FormatedValue
        {
	        get { return _rsSource.GetFormatedValue(_cellCurrent.Row, _cellCurrent.Column); }
        }

        public bool IsValid()
        {
            return _crBounds.Contains(_cellCurrent);
        }

        public void MoveFirst()
        {
            _cellCurrent.Column = _crBounds.LeftColumn;
            _cellCurrent.Row = _crBounds.TopRow;
        }

        public void MoveNext()
        {
            // Once the cell is past the right column or the bottom row, this does nothing, so
            // extra calls after the end leave the cell where it is.
            if (_cellCurrent.Column <= _crBounds.RightColumn && _cellCurrent.Row <= _crBounds.BottomRow)
            {
                _cellCurrent.Column++;
                // Example: with columns 1 to 3 and rows 1 to 2, stepping from column 3 row 2 gives
                // column 1 row 3, which is outside the block, so IsValid returns false.
                if (_cellCurrent.Column > _crBounds.RightColumn)
                {
                    _cellCurrent.Column = _crBounds.LeftColumn;
                    _cellCurrent.Row++;
                }
            }
        }

        public void MovePrevious()
        {
            if (_cellCurrent.Column >= _crBounds.LeftColumn && _cellCurrent.Row >= _crBounds.TopRow)
            {
                _cellCurrent.Column--;
                // From the top-left corner this wraps to row TopRow - 1, which IsValid rejects.
                if (_cellCurrent.Column < _crBounds.LeftColumn)
                {
                    _cellCurrent.Column = _crBounds.RightColumn;
                    _cellCurrent.Row--;
                }
            }
        }

        public void MoveLast()
        {
            _cellCurrent.Column = _crBounds.RightColumn;
            _cellCurrent.Row = _crBounds.BottomRow;
        }
        #endregion
    }
}
