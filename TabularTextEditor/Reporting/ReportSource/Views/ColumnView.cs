/*
 * Wraps a column with per-view display settings, a width and a visibility flag, and records the
 * column's ChangeCount so later checks can spot a changed source. Width and visibility changes are
 * reported to the parent collection as a Changed event at the column's index; moves are delegated
 * to the parent.
 */
using System;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Events;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
	/// <summary>
	/// Summary description for ColumnView.
	/// </summary>
	public class ColumnView
	{
		private ColumnViewCollection _cvcParent;
		private Column _colWrap;
		private int _intColumnVersion = 0;
		private int _intWidth = 100;
		private bool _bVisible = true;

		internal ColumnView(ColumnViewCollection cvcParent, Column colWrap)
		{
			_cvcParent = cvcParent;
			_colWrap = colWrap;

			_intColumnVersion = _colWrap.ChangeCount;
		}

		/// <summary>
		/// Copies the column, the recorded version and the visibility; width is not copied, so the
		/// copy starts at 100.
		/// </summary>
		internal ColumnView(ColumnViewCollection cvcParent, ColumnView colvCopy)
		{
			_cvcParent = cvcParent;
			_colWrap = colvCopy._colWrap;
			_intColumnVersion = colvCopy._intColumnVersion;
			_bVisible =  colvCopy._bVisible;
		}

		public Column Column
		{
			get
			{
				return _colWrap;
			}
		}

		public bool Visible
		{
			get
			{
				return _bVisible;
			}
			set
			{
				if (_bVisible != value)
				{
					_bVisible = value;

					_NotifyChange();
				}
			}
		}

		public int Width
		{
			get
			{
				return _intWidth;
			}
			// Clamps to 10 through 1000, so 5 becomes 10, and raises a change only when the
			// clamped value differs.
			set
			{
				value = Math.Max(value, 10);
				value = Math.Min(value, 1000);

				if (_intWidth != value)
				{
					_intWidth = value;

					_NotifyChange();
				}
			}
		}

		/// <summary>
		/// Sets the width directly, with no clamping and no change notification.
		/// </summary>
		public void UpdateWidth(int intNewWidth)
		{
			_intWidth = intNewWidth;
		}

		public bool MoveItem(int nAmount)
		{
			if (_cvcParent != null)
			{
				return _cvcParent._MoveItem(this, nAmount);
			}
			return false;
		}

		public bool CanMoveItem(int nAmount)
		{
			if (_cvcParent != null)
			{
				return _cvcParent._Get_MoveItemPos(this, nAmount) != -1;
			}
			return false;
		}

		private void _NotifyChange()
		{
			if (_cvcParent != null)
			{
				_cvcParent.OnColumnViewChanged(ColumnViewChangeType.Changed, _cvcParent.IndexOf(_colWrap));
			}
		}

		/// <summary>
		/// True when the given column has a different ID, or when either the wrapped column's or
		/// the given column's ChangeCount no longer equals the recorded version.
		/// </summary>
		internal bool HasSourceChanged(Column colCheck)
		{
			return (colCheck.ID != _colWrap.ID || _intColumnVersion != _colWrap.ChangeCount) || /*	Has the column changed	*/
				   (_intColumnVersion != colCheck.ChangeCount); /*	And the version recorded changed	*/ 
		}

		internal void UpdateColumn(Column	colWrap)
		{
			_colWrap = colWrap;
			_intColumnVersion = _colWrap.ChangeCount;
		}
	}
}
