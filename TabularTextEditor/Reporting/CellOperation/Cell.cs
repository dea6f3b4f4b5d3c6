/*
 * Represents a row/column position as a value type that orders by row, then column, and reserves a
 * sentinel value meaning no cell.
 */
using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.CellOperation
{
    public struct Cell : IComparable
    {
        /// <summary>
        /// Both coordinates are set to int.MinValue, and IsEmpty tests exactly this pair, so a cell
        /// with only one coordinate at int.MinValue is not empty.
        /// </summary>
        public static readonly Cell Empty = new Cell(int.MinValue, int.MinValue);

        private int _nRow;
        private int _nColumn;

        public Cell(int nRow, int nColumn)
        {
            _nRow = nRow;
            _nColumn = nColumn;
        }

        public int Row
        {
            get { return _nRow; }
            set { _nRow = value; }
        }

        public int Column
        {
            get { return _nColumn; }
            set { _nColumn = value; }
        }

        public bool IsEmpty()
        {
            return (this._nRow == int.MinValue && this._nColumn == int.MinValue);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Cell)) return false;
            Cell cellOther = (Cell)obj;
            return _nRow == cellOther._nRow && _nColumn == cellOther._nColumn;
        }

        public override int GetHashCode()
        {
            // XOR of the coordinates, so mirrored cells collide: (2,3) and (3,2) both hash to 1.
            return _nRow ^ _nColumn;
        }

        public override string ToString()
        {
            return string.Format("Cell: {0},{1}", _nRow, _nColumn);
        }
        #region IComparable Members

        /// <summary>
        /// Orders by row, then column, so (1,5) sorts before (2,0).
        /// </summary>
        public int CompareTo(Cell obj)
        {
            int nRet = _nRow.CompareTo(obj._nRow);
            if (nRet == 0)
            {
                nRet = _nColumn.CompareTo(obj._nColumn);
            }
            return nRet;
        }
        /// <summary>
        /// Unboxes the argument, so a non-Cell argument throws instead of returning a result.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            return this.CompareTo((Cell)obj);
        }
        #endregion
    }
}
