using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Events
{
	/// <summary>
	/// Carries the row an edit view should show, given through Navigate.
	/// </summary>
	public class ShowEditableRowEventArgs
	{
		readonly Row _ctChange;
		
		public ShowEditableRowEventArgs(Row ctChange)
		{ _ctChange  = ctChange; } // ShowEditableRowEventArgs

		public Row Navigate
		{ get{return _ctChange;} }
	} // ShowEditableRowEventArgs
} // namespace
