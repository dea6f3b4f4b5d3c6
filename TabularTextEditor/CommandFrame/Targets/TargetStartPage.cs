using System.Windows.Forms;

using GalroRo.Interior.Forms.Gui;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Targets
{
	/// <summary>
	/// TargetStartPage implements the command target for the StartPageControl
	/// class.  Routers for normal and verb commands have been added in this
	/// class along with targets for each execution.
	/// </summary>
	public class TargetStartPage : Target
	{
		/// <summary>
		/// Each Add registers a command type this target routes; a command not added here cannot
		/// run while the start page is the target.
		/// </summary>
		public TargetStartPage(Control cntTarget) : base(cntTarget)
		{
			Add(typeof(CmdOpenReport));
			Add(typeof(CmdImportFile));
			Add(typeof(CmdNewReportClipboard));
			Add(typeof(CmdNewReport));
			Add(typeof(CmdNewReportRandom));
		} // TargetStartPage
	} // TargetStartPage
}
