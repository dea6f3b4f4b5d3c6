/*
 * Selects a whole column in the target view, using the column index from the first command
 * parameter with the current cell's column passed as the fallback.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Extension;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdSelectColumn : ICommand
	{
		protected CmdSelectColumn()
		{ } // CmdSelectColumn
 
		public bool Execute(Target target, object[] aobjParams)
		{
			Control_View cntView = (Control_View)target.Control;
			int          iColumn = aobjParams.GetParameterAt(0, cntView.CurrentCell.Column);

			// A negative index selects nothing, yet Execute still reports success.
			if (iColumn > -1)
				cntView.SelectColumn(iColumn);
			return true;
		} // Execute

		/// <summary>
		/// Enabled only for report views whose current cell is not empty.
		/// </summary>
		public static bool CanExecute(Target target)
		{
			Control_ViewReport view = target.Control as Control_ViewReport;
			return view != null ? !view.CurrentCell.IsEmpty() : false;
		} // CanExecute
	} // CmdSelectColumn
} // namespace
