using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.Events
{
	/// <summary>
	/// Provides information about a RowBlockChange event.
	/// </summary>
	public class RowBlockChangeEventArgs
	{
		private readonly RowBlockChangeType _ctChange;
		/// <summary>
		/// The array is kept as given, so changes made to it by the caller show through Rows.
		/// </summary>
		private readonly ReportSource.Row[] _arowChanged;

		/// <summary>
		/// Creates a new instance of RowBlockChangeEventArgs.
		/// </summary>
		/// <param name="ctChange">Type of block change.</param>
		/// <param name="arowChanged">Rows affected by the block change.</param>
		public RowBlockChangeEventArgs(RowBlockChangeType ctChange, ReportSource.Row[] arowChanged)
		{
			_ctChange = ctChange;
			_arowChanged = arowChanged;
		}

		/// <summary>
		/// Gets the type of block change that occurred.
		/// </summary>
		public RowBlockChangeType Change
		{
			get
			{
				return (_ctChange);
			}
		}

		/// <summary>
		/// Gets the rows which were affected by the block change.
		/// </summary>
		public ReportSource.Row[] Rows
		{
			get
			{
				return (_arowChanged);
			}
		}
	}
}
