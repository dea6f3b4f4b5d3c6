/*
 * Shows the settings dialog modally over the main form. When it closes, whatever the result, the
 * main form reapplies report styles and then report settings, and is activated again.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
	public class CmdOptions : ICommand
	{
		CmdOptions()
		{ } // CmdOptions

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmTarget = (Form_Main)target.Control;

			using (Form_Settings frmSetup = new Form_Settings())
			{
				frmSetup.Icon = frmTarget.Icon;
				frmSetup.ShowDialog(frmTarget);
				frmTarget.UpdateReportStyles();
				frmTarget.UpdateReportSettings();
			}
			frmTarget.Activate();

			return true;
		} // Execute
	} // CmdOptions
} // namespace
