/*
 * Adds a filter condition to a filter page, found by the name in the first parameter or taken from
 * the current host when that name is null or empty, and created new when none is found. A second
 * parameter of -1 lets the user pick the column, starting from the last column hit. Any other
 * value fixes that column index and prefills the last value hit. A confirmed dialog adds the
 * filter under its column and shows the host, while a cancel calls RemoveEmptyFilterPages.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	public class CmdFilterAdd : GalroRo.Interior.Forms.CommandStructure.Interfaces.ICommand
	{
		CmdFilterAdd()
		{ } // CmdFilterAdd

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main	 frmTarget	  = (Form_Main)target.Control.FindForm();
			Control_View cntView	  = (Control_View)target.Control;
			string		 strViewName  = (string)aobjParams[0];
			int			 iAddedColumn = (int)aobjParams[1];

			// Find the appropriate view host
			Control_ViewHost	  cntHost;
			Control_ViewFilter cntFilter;
			if (string.IsNullOrEmpty(strViewName))
				cntHost = frmTarget.GetCurrentHost();
			else
				cntHost = frmTarget.FindFilterPage(strViewName);

			if (cntHost == null)
			{
				cntHost = frmTarget.CreateNewFilterPage();
				frmTarget.UpdateReportStyles();
			} // if
			// If the host's report view is not a filter view, no dialog appears and the command
			// still returns true.
			cntFilter = cntHost.ReportView as Control_ViewFilter;

			if (cntFilter != null)
			{
				using (Form_Filter frmFilter = new Form_Filter())
				{
					Reporting.Interfaces.IColumnCollection icColumns = cntFilter.CurrentSource.Columns;

					// Filter Edit context
					Filter       flEdit = null;
					Column       cmColumn;
					object       objValue = string.Empty;

					if (iAddedColumn == -1)
						cmColumn = cntView.LastColumnHit;
					else
					{
						cmColumn = icColumns[iAddedColumn];
						objValue = cntView.LastValueHit;
					} // else
						
					frmFilter.CurrentSource = cntFilter.CurrentSource;
					if (cmColumn != null)
						frmFilter.Column    = cmColumn;
					frmFilter.ColumnEnabled = iAddedColumn == -1;
					frmFilter.FilterEdit    = new Filter(Filter.Comparison.Equal, objValue);

					if (frmFilter.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						flEdit   = frmFilter.FilterEdit;
						cmColumn = frmFilter.Column;
						cntFilter.CurrentFilter[cmColumn].Add(flEdit);
						frmTarget.ShowViewHost(cntHost);
					}
					else
						frmTarget.RemoveEmptyFilterPages();
				} // using
			} // if

			return true;
		} // Execute
	} // CmdFilterAdd
} // namespace
