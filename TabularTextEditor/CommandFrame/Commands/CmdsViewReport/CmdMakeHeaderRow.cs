/*
 * Undoable command that turns a row of the current report view into a header row. Execute wraps
 * the change in BeginCapture and EndCapture on the source, keeping the recorded EditCapture. Undo
 * and Redo then alternate: each reverses the capture it holds and keeps the capture that
 * ReverseChanges returns for the opposite direction.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    public class CmdMakeHeaderRow : ICommandUndo, ICommand
    {
        #region Fields

        /// <summary>
        /// Capture to reverse on Undo; null after an Undo until Redo restores it.
        /// </summary>
        private EditCapture _ecUndo;
        private EditCapture _ecRedo;

        #endregion


        #region Constructors

        protected CmdMakeHeaderRow()
        {
            ;
        }

        #endregion


        #region ICommand Members

        public bool Execute(Target target, params object[] aobjParams)
        {
            Control_ViewReport ctlViewReport = (Control_ViewReport)target.Control;
            
            // Capture must begin before MakeHeaderRow so every change it makes is recorded.
            ctlViewReport.CurrentSource.Source.BeginCapture();

            ctlViewReport.CurrentSource.MakeHeaderRow();
            
            _ecUndo = ctlViewReport.CurrentSource.Source.EndCapture();

            return true;
        }

        #endregion


        #region ICommandUndo Members

        public void Undo()
        {
            // The null guard makes a second Undo without a Redo in between do nothing.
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
                // Reversing the redo capture yields a fresh undo capture, so the cycle can repeat.
                _ecUndo = _ecRedo.ReverseChanges();
                _ecRedo = null;
            }
        }

        #endregion
    }
}
