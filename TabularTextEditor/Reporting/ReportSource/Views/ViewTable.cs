using System;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
	/// <summary>
	/// Creates a view cursor for the whole source table.
	/// </summary>
	public class ViewTable : View
	{
		#region -=- Constructor & Destructor -=-

		/// <summary>
		/// Creates a new instance of ViewTable.
		/// </summary>
		/// <param name="tblOwner">Table the view is created for.</param>
		protected internal ViewTable(Table tblOwner)
			: base(tblOwner)
		{
			// The view takes the table's name once at creation; a later rename of the table is not
			// followed here.
			this.Name = tblOwner.Name;
		}

		#endregion

		#region -=- IDisposable Implementation -=-

		/// <summary>
		/// Releases all resources used by this instance, or just unmanaged resources.
		/// </summary>
		/// <param name="bDisposing">True if we are to cleanup managed objects, otherwise false.</param>
		protected override void Dispose(bool bDisposing)
		{
			base.Dispose(bDisposing);
		}

		#endregion

		#region -=- View overrided implementation -=-


		/// <summary>
		/// Specifies whether the view requires an update to its rows when the content of a row is changed.
		/// 
		/// Note: Should return false if the view only intereacts with the content of the row when creating new rows.
		/// </summary>
		/// <returns>True if view will need to resort view content of rows, otherwise false.</returns>
		protected override bool AreRowsContentDependand()
		{
			// The whole table is shown unfiltered, so editing cell content never requires
			// re-sorting or refiltering this view.
			return (false);
		}

		/// <summary>
		/// Filters a row of data with its editting filter and returns whether the row was allowed.
		/// </summary>
		/// <param name="rowFilter">Row to be checked with all the filters.</param>
		/// <returns>True if the row passes its filter, otherwise false.</returns>
		protected override bool FilterRow(Row rowFilter)
		{
			// Every row passes.
			return (true);
		}

		#endregion

	}
}
