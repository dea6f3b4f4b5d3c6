/*
 * Clears cell error messages from the view shown in the target control, either across the whole
 * current source or only inside the current selection, and then redraws what changed. The derived
 * command sets All in its constructor and has its own enabling check, which looks only at whether
 * any messages exist.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdClearErrors : ICommand
    {
        /// <summary>
        /// Chooses the path in Execute: true clears every message of the current source, false
        /// clears only those inside the selection.
        /// </summary>
        private bool _bAll;


        protected CmdClearErrors()
        {
        }


        public bool All
        {
            get { return this._bAll; }
            set { this._bAll = value; }
        }


        public bool Execute(Target target, object[] aobjParams)
        {
            Form_Main oForm = (Form_Main)target.Control.FindForm();
            Control_View oControl = (Control_View)target.Control;
            if (oControl != null)
            {
                // The whole-source path empties CellMessages directly, so the whole control is
                // redrawn rather than a cell range.
                if (this._bAll)
                {
                    View oView = oControl.CurrentSource;
                    oView.CellMessages.Clear();
                    oControl.Redraw();
                }
                else
                {
                    // With no selection block there is nothing to clear, so nothing is redrawn.
                    if (oControl.Selection.BlockShape != Reporting.CellOperation.CellBlock.Shape.None)
                    {
                        View oView = oControl.CurrentSource;
                        oView.RangeClearErrors(oControl.Selection);
                        oControl.RedrawCells(oControl.Selection);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Enabled only when the selection covers at least a single cell and the current source
        /// holds at least one message.
        /// </summary>
        public static bool CanExecute(Target target)
        {
            Control_View oControl = (Control_View)target.Control;
            return oControl != null && (
                oControl.Selection.BlockShape >= Reporting.CellOperation.CellBlock.Shape.Single &&
                oControl.CurrentSource.CellMessages.Count > 0);
        }
    }


    public class CmdClearAllErrors : CmdClearErrors
    {
        protected CmdClearAllErrors()
        {
            All = true;
        }


        /// <summary>
        /// Hides the base check with new, so clearing all errors needs only one or more messages
        /// and no selection.
        /// </summary>
        new public static bool CanExecute(Target target)
        {
            Control_View oControl = (Control_View)target.Control;
            return oControl != null && (oControl.CurrentSource.CellMessages.Count > 0);
        }
    }
}
