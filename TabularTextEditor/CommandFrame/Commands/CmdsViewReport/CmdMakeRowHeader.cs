using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure.Extension;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    /// <summary>
    /// Implements an undoable command which makes a row of the report the header row.
    /// </summary>
    public class CmdMakeRowHeader : ICommandUndo, ICommand
    {
        /// <summary>
        /// Only one of the two captures is held at a time: Undo turns the undo capture into a redo
        /// capture, and Redo does the reverse.
        /// </summary>
        EditCapture _ecUndo;
        EditCapture _ecRedo;
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        protected CmdMakeRowHeader()
        {
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by making the selected or last hit row the header row.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (use selection).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            Control_ViewReport ctlCaller = (Control_ViewReport)target.Control;
            // -1 means no row has been chosen yet; the selection is tried first, then the last
            // cell hit.
            int intRow = -1;
            // Parameter 0 selects the selection-based mode; it defaults to false, which uses only
            // the last hit cell.
            bool bSelected = Parameters.GetParameterAt<bool>(aobjParams, 0, false);
            if (bSelected)
            {
                CellRect crRange = ctlCaller.Selection.Bounds;
                // An empty selection falls back to the last hit row rather than failing.
                if (!crRange.IsEmpty())
                {
                    intRow = ctlCaller.Selection.Bounds.TopRow;
                }
            }
            // An empty hit cell (no cell pressed) leaves -1, which returns false below.
            if (intRow == -1 && !ctlCaller.LastCellHit.IsEmpty())
            {
                intRow = ctlCaller.LastCellHit.Row;
            }
            if (intRow != -1)
            {
                // The change is recorded between BeginCapture and EndCapture so it can be undone
                // as one unit.
                ctlCaller.CurrentSource.Source.BeginCapture();
                ctlCaller.CurrentSource.MakeRowHeader(intRow);
                _ecUndo = ctlCaller.CurrentSource.Source.EndCapture();
                return true;
            }
            else
            {
                // Returning false when no row is known means no undo state is recorded.
                return false;
            }
        }
        #endregion
        #region "ICommandUndo Implementation"
        public void Undo()
        {
            // The null checks make a second Undo without a Redo, or the reverse, do nothing.
            if (_ecUndo != null)
            {
                _ecRedo = _ecUndo.ReverseChanges();
                _ecUndo = null;
            }
        }
        public void Redo()
        {
            if (_ecRedo != null)
            {
                _ecUndo = _ecRedo.ReverseChanges();
                _ecRedo = null;
            }
        }
        #endregion
    }
}
