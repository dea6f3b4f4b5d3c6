/*
 * Groups edits to a view's report source into one undoable command: the constructor starts
 * capturing, Execute ends it, and Undo and Redo reverse whichever capture is held.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    public class CmdEditCapture : ICommandUndo
    {
        private Control_View _vwTarget;
        private EditCapture _ecUndo;
        private EditCapture _ecRedo;

        private CmdEditCapture()
        {
        }

        public CmdEditCapture(Control_View vwTarget)
        {
            _vwTarget = vwTarget;
            // Edits made after this point and before Execute all belong to this command.
            _vwTarget.CurrentSource.Source.BeginCapture();

            _ecUndo = null;
            _ecUndo = null;
        }

        public bool Execute(Target target, object[] aobjParams)
        {
            _ecUndo = _vwTarget.CurrentSource.Source.EndCapture();
            // A ChangeCount of 0 gives false.
            return _ecUndo.ChangeCount > 0;
        }

        public void Undo()
        {
            if (_ecUndo != null)
            {
                // The reversal returns its own capture, kept for Redo; clearing the undo capture
                // stops a repeated Undo.
                _ecRedo = _ecUndo.ReverseChanges();
                _ecUndo = null;
                _vwTarget.Redraw();
            }
        }

        public void Redo()
        {
            if (_ecRedo != null)
            {
                _ecUndo = _ecRedo.ReverseChanges();
                _ecRedo = null;
                _vwTarget.Redraw();
            }
        }

        public static bool CanExecute(Target target)
        {
            return true;
        }
    }
}
