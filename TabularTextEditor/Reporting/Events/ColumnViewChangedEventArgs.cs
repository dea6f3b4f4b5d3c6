/*
 * Carries a column-view change type and the index of the affected column to event handlers; the
 * one-argument form records an index of -1.
 */
using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.Events
{
	public class ColumnViewChangedEventArgs
	{
		public ColumnViewChangedEventArgs(ColumnViewChangeType ctChange)
			:this(ctChange, -1)
		{
		}

		public ColumnViewChangedEventArgs(ColumnViewChangeType ctChange, int nIndex)
		{
			_ctChange = ctChange;
			_nIndex = nIndex;
		}

		private readonly ColumnViewChangeType	_ctChange;
		private readonly int					_nIndex;

		public ColumnViewChangeType Change
		{
			get
			{
				return _ctChange;
			}
		}

		public int Index
		{
			get
			{
				return _nIndex;
			}
		}
	}
}
