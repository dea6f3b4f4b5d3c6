/*
 * Edits the current report source's column schema in a modal dialog and applies it as one undoable
 * step. Execute stores the captured changes; Undo and Redo each reverse the stored capture, keep
 * the opposite one it returns and clear their own, so they alternate starting with Undo.
 */
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Text;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdEditSchema : ICommandUndo
	{
		private Form_Main _frmMain;
		private EditCapture _ecUndo;
		private EditCapture _ecRedo;

		private CmdEditSchema() { }

		#region public bool Execute(Target target, object[] aobjParams)
		public bool Execute(Target target, object[] aobjParams)
		{
			bool blnRes = false;
			Control_ViewReport ctlViewReport = (Control_ViewReport)target.Control;
			_frmMain = (Form_Main)target.Control.FindForm();

			using (Form_EditSchema frmEditSchema = new Form_EditSchema())
			{
				ColumnCollection cols = null;
				cols = ctlViewReport.CurrentSource.Source.CopyColumns();
				// The same collection is applied on OK; on Cancel nothing is applied and false is
				// returned.
				frmEditSchema.Schema = cols;

				if (frmEditSchema.ShowDialog(_frmMain) == DialogResult.OK)
				{
					_frmMain.BeginLargeUpdate();
					// Capture brackets only the apply, so _ecUndo holds just the schema change.
					ctlViewReport.CurrentSource.Source.BeginCapture();
					ctlViewReport.CurrentSource.Source.ApplyColumnChanges(cols);
					_ecUndo = ctlViewReport.CurrentSource.Source.EndCapture();
					_frmMain.EndLargeUpdate();
					blnRes = true;
				}
			}
			_frmMain.Activate();
			return blnRes;
		}
		#endregion // public bool Execute(Target target, object[] aobjParams)

		#region public void Undo()
		public void Undo()
		{
			if (_ecUndo != null)
			{
				_frmMain.BeginLargeUpdate();
				_ecRedo = _ecUndo.ReverseChanges();
				// Clearing it makes a repeated Undo do nothing until Redo runs.
				_ecUndo = null;
				_frmMain.EndLargeUpdate();
			}
		}
		#endregion // public void Undo()

		#region public void Redo()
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
		#endregion // public void Redo()
	}
}
