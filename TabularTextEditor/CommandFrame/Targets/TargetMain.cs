/*
 * Registers eight main-window commands on the control given to the base Target, from opening,
 * creating and importing reports to exit, options, about and CmdPayPal.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;

using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using Main = GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
	public class TargetMain : Target
	{
		// insert command
		public TargetMain(Control cntTarget) : base(cntTarget)
		{
			// Both using directives name the same namespace; the Main alias qualifies each type.
			Add(typeof(Main.CmdOpenReport));
			Add(typeof(Main.CmdNewReport));
			Add(typeof(Main.CmdNewReportClipboard));
			Add(typeof(Main.CmdImportFile));
			Add(typeof(Main.CmdExit));
			Add(typeof(Main.CmdOptions));
			Add(typeof(Main.CmdAbout));
			Add(typeof(Main.CmdPayPal));
		}
	}
}
