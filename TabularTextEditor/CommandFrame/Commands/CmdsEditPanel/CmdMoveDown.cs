/*
 * Command that moves the edit panel's selection down through its ViewEdit. CanExecute returns
 * false for any target that is not an edit panel and otherwise asks ViewEdit whether a move down
 * is possible.
 */
using FRAME =  GalroRo.Products.TabularTextEditor.CommandFrame.Commands;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel
{
	public class CmdMoveDown : ICommand
	{
		private CmdMoveDown()
		{
		}

		public bool Execute(Target target, object[] aobjParams)
		{
			// The cast is unchecked, so a target that is not an edit panel throws here rather than
			// returning false.
			Control_EditPanel ctlEditPanel = (Control_EditPanel)target.Control;
			ctlEditPanel.ViewEdit.SelectionMoveDown();
			return true;
		}

		public static bool CanExecute(Target target)
		{
			Control_EditPanel ctlEditPanel = target.Control as Control_EditPanel;
			return ctlEditPanel == null ? false : ctlEditPanel.ViewEdit.SelectionCanMoveDown();
		}

	}


}
