/*
 * Creates a report from the clipboard when the main form has none, then refreshes its styles and
 * reactivates it; if a report already exists, it asks the execution context for a new report.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
	public class CmdNewReportClipboard : ICommand
	{
		#region Constructors

		private CmdNewReportClipboard()
		{ }

		#endregion

		public bool Execute(Target target, object[] aobjParams)
		{
			var mdiMain = (Form_Main) target.Control.FindForm();

			if (mdiMain.HaveReport())
			{
				ExecutionContext.Current.NewReport(null);
			}
			else
			{
				mdiMain.Report_NewClipboard();

				mdiMain.UpdateReportStyles();

				mdiMain.Activate();
			}

			return true;
		}
	}
}
