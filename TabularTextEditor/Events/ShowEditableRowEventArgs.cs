/*
 * Carries the row to navigate to, set once at construction, for an event that shows an editable
 * row.
 */
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Events
{
	public class ShowEditableRowEventArgs
	{
		readonly Row _rowNavigate;
		
		public ShowEditableRowEventArgs(Row rowNavigate)
		{ _rowNavigate  = rowNavigate; } // ShowEditableRowEventArgs

		public Row Navigate
		{ get{return _rowNavigate;} }
	} // ShowEditableRowEventArgs
} // namespace
