/*
 * Command that redoes the last undone command through the main form's command broker undo stack.
 * It then refreshes the edit panel, if shown, so the panel reflects the source after the redo.
 * CanExecute queries the same stack.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    public class CmdRedo : ICommand
    {
        #region Constructors

        protected CmdRedo()
        {
            ;
        }

        #endregion


        #region ICommand Members

        public bool Execute(Target target, params object[] aobjParams)
        {
            Form_Main frmMain = (Form_Main)target.Control.FindForm();

            frmMain.CommandBroker.UndoStack.Redo();

            // Only a visible edit panel is refreshed; a hidden one is left as is.
            if (frmMain.GetCurrentHost().EditPanelVisible)
                frmMain.GetCurrentHost().EditPanel.RefreshSource();

            return true;
        }

        public static bool CanExecute(Target target)
        {
            Form_Main frmMain = (Form_Main)target.Control.FindForm();

            return frmMain.CommandBroker.UndoStack.CanRedo();
        }

        #endregion
    }
}
