/*
 * Closes the view-filter panel by asking the main form to close the host that holds it.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter
{
	public class CmdFilterClose : ICommand
	{
		private CmdFilterClose() {}

		public bool Execute(Target target, object[] aobjParams)
		{
			// The casts throw unless the target control is a Control_ViewFilter placed on a
			// Form_Main.
			Form_Main frmMain = (Form_Main)target.Control.FindForm();
			Control_ViewFilter ctlFilter = (Control_ViewFilter)target.Control;
			frmMain.CloseViewHost(ctlFilter.Host);
			return true;
		}
	}

}
