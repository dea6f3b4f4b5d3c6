/*
 * Removes one column's criterion from a filter view and then has the main form drop any filter
 * pages left empty. The view is picked by a key, and the column by its index.
 */
using System.Linq;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	/// <summary>
	/// Remove a filter criterion from a filter view
	/// </summary>
	public class CmdFilterRemove : ICommand
	{
		private CmdFilterRemove() {}

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main parentForm = (Form_Main)target.Control.FindForm();

			Control_ViewFilter filter;

			// Parameter 0 must be a string key and parameter 1 an int column index.
			var viewKey = (string)aobjParams[0];
			var fieldIndex = (int)aobjParams[1];

			// A null or empty key means the current host; any other key looks up that filter page.
			Control_ViewHost host = string.IsNullOrEmpty(viewKey) 
				? parentForm.GetCurrentHost() 
				: parentForm.FindFilterPage(viewKey);

			// A host whose view is not a filter view is skipped, but Execute still returns true.
			if ((filter = host.ReportView as Control_ViewFilter) != null)
			{
				IColumnCollection columns = filter.CurrentSource.Columns;

				filter.CurrentFilter.Remove(columns[fieldIndex]);

				parentForm.RemoveEmptyFilterPages();
			}

			return true;
		}
	}
}
