/*
 * Exposes the owning table's cell message store by row and column index, translating the indices
 * into the table's row and column objects that key the store.
 */
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
    public class CellMessagesTable : ICellMessageCollection
    {
        private Table _tblOwner;
        internal CellMessagesTable(Table tblOwner) { _tblOwner = tblOwner; }

        public int Count { get { return _tblOwner._CellMessages.Count; } }
        public CellMessage this[int nRow, int nColumn]
        {
            get { return (_tblOwner._CellMessages[_tblOwner.Rows[nRow], _tblOwner.Columns[nColumn]]); }
            set { _tblOwner._CellMessages[_tblOwner.Rows[nRow], _tblOwner.Columns[nColumn]] = value; }
        }

        public CellMessage this[int nRow, Column column]
        {
            // The column is used as given; only the row index is resolved through the owner.
            get { return (_tblOwner._CellMessages[_tblOwner.Rows[nRow], column]); }
            set { _tblOwner._CellMessages[_tblOwner.Rows[nRow], column] = value; }
        }

        /// <summary>
        /// Clearing and Count act directly on the owner's store, so they reflect every message set
        /// through the table.
        /// </summary>
        public void Clear() { _tblOwner._CellMessages.Clear(); }
    }
}
