using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// This command toggles the summary view of the host
	/// </summary>
	public class CmdSummary : ICommand
	{
		/// <summary>
		/// Toggles the host's summary view; each run flips it.
		/// </summary>
		CmdSummary()
		{ } // CmdSummary

		public bool Execute(Target target, object[] aobjParams)
		{
			Control_View cntView = (Control_View)target.Control;
			cntView.Host.SummaryViewVisible = !cntView.Host.SummaryViewVisible;
			return true;
		} // Execute
	} // CmdSummary
} // namespace
