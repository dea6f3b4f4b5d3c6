/*
 * Deletes the selected rows, or blanks the selected cells, in a report view, and records the edit
 * so it can be undone and redone. Execute wraps the change in a capture on the view's source and
 * keeps the result. Undo and Redo each reverse the held capture and keep that reversal as the
 * opposite entry, so the two calls can only alternate. Both rely on the main form that Execute
 * stores, so Execute must run first.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.GUI;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    public class CmdDelete : ICommandUndo, ICommand
    {
        /// <summary>
        /// Set by Execute and reused by Undo and Redo to bracket their changes in a large update.
        /// </summary>
        Form_Main _frmMain;
        EditCapture _ecUndo;
        EditCapture _ecRedo;
        internal CmdDelete()
        {

        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by deleting views or clearing cells within the selection.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (unused).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            Control_ViewReport ctlCaller = (Control_ViewReport)target.Control;
            _frmMain = (Form_Main)target.Control.FindForm();
            try
            {
                // The finally block clears this again even if the delete throws.
                ctlCaller.HoldUpdates = true;

                ctlCaller.CurrentSource.Source.BeginCapture();
                if (ctlCaller.Selection.IsRows())
                {
                    // The top row is read before deleting so the selection lands on the row that
                    // moves into the first deleted position; deleting rows 3 to 5 selects row 3
                    // afterwards.
                    int newSelPos = ctlCaller.Selection.Bounds.TopRow;
                    _frmMain.BeginLargeUpdate();
                    ctlCaller.CurrentSource.RowsDelete(ctlCaller.Selection);
                    _frmMain.EndLargeUpdate();
                    ctlCaller.SelectRow(newSelPos);
                }
                else
                {
                    // A selection that is not whole rows keeps its rows and only has its cells
                    // blanked.
                    ctlCaller.CurrentSource.RangeBlank(ctlCaller.Selection);
                    ctlCaller.SelectAll(false);
                }
                _ecUndo = ctlCaller.CurrentSource.Source.EndCapture();
            }
            finally
            {
                ctlCaller.HoldUpdates = false;
            }
            return true;
        }
        #endregion
        #region "ICommandUndo Implementation"
        public void Undo()
        {
            if (_ecUndo != null)
            {
                _frmMain.BeginLargeUpdate();
                _ecRedo = _ecUndo.ReverseChanges();
                _ecUndo = null;
                _frmMain.EndLargeUpdate();
            }
        }
        public void Redo()
        {
            if (_ecRedo != null)
            {
                _frmMain.BeginLargeUpdate();
                _ecUndo = _ecRedo.ReverseChanges();
                _ecRedo = null;
                _frmMain.EndLargeUpdate();
            }
        }
        #endregion
        #region can execute
        public static bool CanExecute(Target target)
        {
            Control_ViewReport ctlCaller = target.Control as Control_ViewReport;
            // The check is an ordering on the shape enum, so Single and every shape ordered after
            // it enable the command.
            return (ctlCaller != null && ctlCaller.Selection.BlockShape >= CellBlock.Shape.Single);
        }
        #endregion
    }
}
