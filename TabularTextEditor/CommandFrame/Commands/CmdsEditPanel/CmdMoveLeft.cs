/*
 * Moves the edit panel's selection left through its ViewEdit. A static check reports whether that
 * move is possible right now.
 */
using System;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel
{
	public class CmdMoveLeft : GalroRo.Interior.Forms.CommandStructure.Interfaces.ICommand
	{
		private CmdMoveLeft()
		{
		}

		public bool Execute(GalroRo.Interior.Forms.CommandStructure.Target target, Object[] aobjParams)
		{
			// The direct cast assumes CanExecute has already confirmed the target is an edit
			// panel; any other control throws here.
			Control_EditPanel ctlEditPanel = (Control_EditPanel)target.Control;
			ctlEditPanel.ViewEdit.SelectionMoveLeft();
			return true;
		}

		public static bool CanExecute(Target target)
		{
			Control_EditPanel ctlEditPanel = target.Control as Control_EditPanel;
			return (ctlEditPanel != null) && ctlEditPanel.ViewEdit.SelectionCanMoveLeft();
		}
	}
}
