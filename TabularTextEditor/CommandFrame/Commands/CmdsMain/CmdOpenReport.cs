using System;
using System.IO;
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Attributes;
using GalroRo.Interior.Forms.CommandStructure.Extension;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
	/// <summary>
	/// Execute when the user wants to open a report.
	/// </summary>
	public class CmdOpenReport : ICommand
	{

		/// <summary>
		/// Private constructor; instances come from the command frame through TargetMain.
		/// </summary>
		private CmdOpenReport()
		{ }

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="target">target of command</param>
		/// <param name="aobjParams">parameters of command</param>
		/// <returns></returns>
		public bool Execute(Target target, params object[] aobjParams)
		{
			// get sender
			Form_Main host = (Form_Main)target.Control.FindForm();

			// get the report path...
			string strFileName = String.Empty;

			// ...from parameter...
			strFileName = Parameters.GetParameterAt
				<string>(aobjParams, 0, String.Empty);

			// ...or get it from an OpenFileDialog dialog.
			if (!System.IO.File.Exists(strFileName))
			{
				// init dialog
				using (OpenFileDialog dlgOpenReport = new OpenFileDialog())
				{
					// Filter lists the associated file extensions; the dialog falls back to this
					// list whenever the parameter path is missing or does not exist.
					dlgOpenReport.Filter = ExecutionContext.Current.AscociatedFiles.MakeOpenFilter(true);
					// Cancelling the dialog leaves the name unchanged, so the second existence
					// check fails and nothing opens.
					dlgOpenReport.Title = "Open Report";

					// check
					if (dlgOpenReport.ShowDialog(host) == DialogResult.OK)
					{
						// assign
						strFileName = dlgOpenReport.FileName;
					}
				}
			}

			// was a file specified?
			if (System.IO.File.Exists(strFileName))
			{
				// if the window already has a report...
				if (host.HaveReport())
				{
					// ...delegate this file to the ExecutionContext.
					ExecutionContext.Current.OpenReport(strFileName);
				}
				else
				{
					// load the report
					host.Report_Open(strFileName);

					// check if a custom style should be applied to this report
					host.UpdateReportStyles();

					// make sure we are on top
					host.Activate();
				}
			}

			// done
			return true;
		}

	}
}
