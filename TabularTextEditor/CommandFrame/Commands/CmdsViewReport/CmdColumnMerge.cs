/*
 * Undoable command that merges columns chosen in the merge dialog into a target column, with a
 * separator and optional deletion of the sources. Execute brackets the merge with BeginCapture and
 * EndCapture on the source to record an EditCapture. Undo and Redo then trade the two captures,
 * reversing one to get the other. Both use the main form stored by Execute, so they depend on an
 * earlier Execute.
 */
using FRAME =  GalroRo.Products.TabularTextEditor.CommandFrame.Commands;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

using RECS =  GalroRo.Products.TabularTextEditor.Reporting;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdColumnMerge : ICommandUndo, ICommand
	{
		private Form_Main _frmMain;

		/// <summary>
		/// After a confirmed merge only _ecUndo is set; each Undo or Redo moves the capture to the
		/// other field.
		/// </summary>
		private RECS.ReportSource.EditCapture _ecUndo;
		private RECS.ReportSource.EditCapture _ecRedo;

		private CmdColumnMerge()
		{}

		public bool Execute(Target target, object[] aobjParams)
		{
			bool bln = false;
			_frmMain = (Form_Main)target.Control.FindForm();
			using(Form_ColumnMerge frmColMerge = new Form_ColumnMerge()) {
				Control_View ctlView = _frmMain.GetCurrentHost().ReportView;
				frmColMerge.Icon = _frmMain.Icon;
				frmColMerge.Columns = ctlView.CurrentSource.Columns;
				if(frmColMerge.ShowDialog(this._frmMain) == System.Windows.Forms.DialogResult.OK ) {
					// Capture starts before the merge so that all of its changes are recorded for
					// Undo.
					ctlView.CurrentSource.Source.BeginCapture();

					_frmMain.BeginLargeUpdate();
					ctlView.CurrentSource.ColumnsMerge(frmColMerge.SourceColumns,
						frmColMerge.DeleteSource, frmColMerge.Seperator,
						frmColMerge.TargetColumn);
					_frmMain.EndLargeUpdate();

					_ecUndo = ctlView.CurrentSource.Source.EndCapture();
					bln = true;
				}
			}
			_frmMain.Activate();

			// False when the dialog is cancelled, in which case nothing was captured.
			return bln;
		}

		public void Undo()
		{
			if(this._ecUndo != null) {
				this._frmMain.BeginLargeUpdate();

				// Reversing yields the capture that reapplies the merge; clearing _ecUndo makes a
				// repeated Undo do nothing.
				this._ecRedo = this._ecUndo.ReverseChanges();
				this._ecUndo = null;

				this._frmMain.EndLargeUpdate();
			}
		}

		public void Redo()
		{
			if(this._ecRedo != null) {
				this._frmMain.BeginLargeUpdate();
				
				this._ecUndo = this._ecRedo.ReverseChanges();
				this._ecRedo = null;

				this._frmMain.EndLargeUpdate();
			}
		}
	}
}
