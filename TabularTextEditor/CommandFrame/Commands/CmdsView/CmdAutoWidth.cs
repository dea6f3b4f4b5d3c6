/*
 * Command that makes the target view size its columns through AutoWidthColumns and always reports
 * success; it has no CanExecute of its own.
 */
using FRAME =  GalroRo.Products.TabularTextEditor.CommandFrame.Commands;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdAutoWidth : ICommand
	{
		private CmdAutoWidth()
		{
		}

		public bool Execute(Target target, object[] aobjParams)
		{
			Control_View viewRpt = (Control_View)target.Control;

			viewRpt.AutoWidthColumns();

			return true;
		}



	}
}
