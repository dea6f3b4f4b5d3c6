/*
 * Undoes the latest entry on the main form's command broker undo stack. When the current host
 * shows its edit panel, that panel is refreshed from its source so it matches the reverted data.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdUndo :ICommand
	{
		protected CmdUndo()
		{} // CmdUndo
 
		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmTarget = (Form_Main)target.Control.FindForm();

			frmTarget.CommandBroker.UndoStack.Undo();
			if (frmTarget.GetCurrentHost().EditPanelVisible)
				frmTarget.GetCurrentHost().EditPanel.RefreshSource();

			return true;
		} // Execute

		public static bool CanExecute(Target target)
		{
			Form_Main frmTarget = (Form_Main)target.Control.FindForm();
			return frmTarget.CommandBroker.UndoStack.CanUndo();
		} // CanExecute
	} // CmdUndo
} // namespace
