/*
 * Exposes the source table's cell messages through a view's coordinates: row and column positions
 * are translated through the owning view's Rows and Columns into the table's own objects before
 * lookup. Count and Clear act on the whole table's message store, not just the rows this view
 * shows.
 */
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
	/// <summary>
	/// Summary description for CellMessagesView.
	/// </summary>
	public class CellMessagesView : ICellMessageCollection
	{
		private View		_viewOwner;
		private Table		_tblSource;

		internal CellMessagesView(View viewOwner)
		{
			_viewOwner	= viewOwner;
			_tblSource	= _viewOwner.Source;
		}

		public int Count
		{
			get
			{
				return _tblSource._CellMessages.Count;
			}
		}

		public CellMessage this[int nRow, int nColumn]
		{
			get
			{
				return _tblSource._CellMessages[_viewOwner.Rows[nRow], _viewOwner.Columns[nColumn]];
			}
			set
			{
				_tblSource._CellMessages[_viewOwner.Rows[nRow], _viewOwner.Columns[nColumn]] = value;
			}
		}

		/// <summary>
		/// Only the row position is translated here; the column object is used directly.
		/// </summary>
		public CellMessage this[int nRow, Column column]
		{
			get
			{
				return _tblSource._CellMessages[_viewOwner.Rows[nRow], column];
			}
			set
			{
				_tblSource._CellMessages[_viewOwner.Rows[nRow], column] = value;
			}
		}

		public void Clear()
		{
			_tblSource._CellMessages.Clear();
		}
	}
}
