using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Attributes;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.Properties;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Toggles the cell edit side panel of the view's host.
	/// </summary>
	public class CmdEditPanel : ICommand
	{

		/// <summary>
		/// Private constructor; instances come from the command frame.
		/// </summary>
		private CmdEditPanel()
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
			Control_View control = (Control_View)target.Control;

			// toggle
			control.Host.EditPanelVisible = !control.Host.EditPanelVisible;

			// done
			return true;
		}

		/// <summary>
		/// Checks if condition is met to execute command.
		/// </summary>
		/// <param name="target">target of command</param>
		/// <returns>status</returns>
		public static bool CanExecute(Target target)
		{
			// Only report views have an edit panel, so the command is offered only when the target
			// is a Control_View hosting a Control_ViewReport; any other control yields false
			// rather than an exception.
			return (target.Control as Control_View) != null
				&& (target.Control as Control_View).Host.ReportView is Control_ViewReport;
		}

	}
}
