using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Attributes;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Toggles the Quick Find page on the host form.
	/// </summary>
	public class CmdQuickFind : ICommand
	{

		/// <summary>
		/// Private constructor; instances come from the command frame.
		/// </summary>
		private CmdQuickFind()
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

			// toggle Quick Find...
			if (host.QuickFindPage_Showing())
			{
				// close
				host.QuickFindPage_Close();
			}
			else
			{
				// open
				host.QuickFindPage_Show();
			}

			// done
			return true;
		}

	}
}
