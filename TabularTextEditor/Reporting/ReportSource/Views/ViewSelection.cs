using System;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
	/// <summary>
	/// Summary description for ViewSelection.
	/// </summary>
	public class ViewSelection : View
	{
		/// <summary>
		/// The selection is built against the source view's underlying table, not the view itself.
		/// </summary>
		public ViewSelection(View viewSource, Row[] arowSource)
			:this(viewSource.Source, arowSource)
		{
		}

		// Have array that will contain the index's of the source rows we want to use
		private readonly Row[]			_arowSource = null;

		protected ViewSelection(Table tblSource, Row[] arowSource)
			:base(tblSource)
		{
			_arowSource = arowSource;

			// Add the specified rows from the first 
			for (int x=0; x<arowSource.Length; x++)
			{
				Rows._Add(arowSource[x]);
			}
		}

		#region IDisposable Members

		protected override void Dispose(bool bDisposing)
		{
			if(bDisposing)
			{
			}

			base.Dispose(bDisposing);
		}

		#endregion

		#region View Overrides

		/// <summary>
		/// Returning false means edits to cell content never change which rows the selection holds.
		/// </summary>
		protected override bool AreRowsContentDependand()
		{
			return false;
		}

		/// <summary>
		/// Returning false means no row is ever filtered out, so the chosen rows always stay.
		/// </summary>
		protected override bool FilterRow(Row rowFilter)
		{
			return false;
		}

		#endregion

	}
}
