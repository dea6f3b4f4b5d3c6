using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.Events
{
	/// <summary>
	/// Provides event information for a column change event from a table.
	/// </summary>
	public class ColumnChangeEventArgs
	{
		private readonly ColumnChangeType _ctChange;
		/// <summary>
		/// -1 means the change is not tied to a single column.
		/// </summary>
		private readonly int _nIndex;
		/// <summary>
		/// Creates a new instance of ColumnChangeEventArgs.
		/// </summary>
		/// <param name="ctChange">Type of column change occuring.</param>
		public ColumnChangeEventArgs(ColumnChangeType ctChange)
			: this(ctChange, -1)
		{
		}
		/// <summary>
		/// Creates a new instance of ColumnChangeEventArgs.
		/// </summary>
		/// <param name="ctChange">Type of column change occuring.</param>
		/// <param name="nIndex">Index of column in table.</param>
		public ColumnChangeEventArgs(ColumnChangeType ctChange, int nIndex)
		{
			_ctChange = ctChange;
			_nIndex = nIndex;
		}

		/// <summary>
		/// Gets the type of column change occuring.
		/// </summary>
		public ColumnChangeType Change
		{
			get
			{
				return (_ctChange);
			}
		}
		/// <summary>
		/// Gets the index of column in table.
		/// </summary>
		public int Index
		{
			get
			{
				return (_nIndex);
			}
		}
	}
}
