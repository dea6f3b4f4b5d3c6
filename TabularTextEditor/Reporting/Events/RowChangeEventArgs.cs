using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.Events
{
	/// <summary>
	/// Provides data for the RowChange event of a Table.
	/// </summary>
	public class RowChangeEventArgs
	{
		private readonly RowChangeType _ctChange;
		private readonly ReportSource.Row _rowChange;
		/// <summary>
		/// Set to -1 by the short constructor, where no particular row is involved.
		/// </summary>
		private readonly int _intIndex;
		/// <summary>
		/// Creates a new instance of RowChangeEventArgs.
		/// </summary>
		/// <param name="ctChange">Type of row change occuring.</param>
		public RowChangeEventArgs(RowChangeType ctChange)
			: this(ctChange, null, -1)
		{
		}
		/// <summary>
		/// Creates a new instance of RowChangeEventArgs.
		/// </summary>
		/// <param name="ctChange">Type of row change occuring.</param>
		/// <param name="rowChange">Row the change occured in.</param>
		/// <param name="intIndex">Index of the row in the table.</param>
		public RowChangeEventArgs(RowChangeType ctChange, ReportSource.Row rowChange, int intIndex)
		{
			_ctChange = ctChange;
			_rowChange = rowChange;
			_intIndex = intIndex;
		}

		/// <summary>
		/// Gets the type of row change occuring.
		/// </summary>
		public RowChangeType Change
		{
			get
			{
				return (_ctChange);
			}
		}
		/// <summary>
		/// Gets the row the change occured in.
		/// </summary>
		public ReportSource.Row Row
		{
			get
			{
				return (_rowChange);
			}
		}
		/// <summary>
		/// Gets the index of the row in the table.
		/// </summary>
		public int Index
		{
			get
			{
				return (_intIndex);
			}
		}
	}
}
