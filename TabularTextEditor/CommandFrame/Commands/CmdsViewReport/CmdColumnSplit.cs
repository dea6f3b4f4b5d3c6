/*
 * Splits one column into target columns chosen in a dialog and records the edit for undo. Execute
 * brackets the split between BeginCapture and EndCapture on the source. Undo and Redo each reverse
 * the stored capture, and that reversal becomes the capture for the opposite direction, so the two
 * alternate. Each change is wrapped in a large update on the main form.
 */
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdColumnSplit : ICommandUndo
	{
		Form_Main _frmMain;

		EditCapture _ecUndo;
		EditCapture _ecRedo;

		CmdColumnSplit()
		{ } // CmdColumnSplit

		public bool Execute(Target target, object[] aobjParams)
		{
			// Stays false when the dialog is cancelled, in which case no capture is begun and
			// _ecUndo keeps its previous value.
			bool fRetVal = false;

			_frmMain = (Form_Main)target.Control.FindForm();
			using (Form_ColumnSplit frmColSplit = new Form_ColumnSplit())
			{
				Control_View cntView = _frmMain.GetCurrentHost().ReportView;
				frmColSplit.Icon	 = _frmMain.Icon;
				frmColSplit.Columns = cntView.CurrentSource.Columns;
				if (frmColSplit.ShowDialog(_frmMain) == DialogResult.OK)
				{
					cntView.CurrentSource.Source.BeginCapture();
					_frmMain.BeginLargeUpdate();
					cntView.CurrentSource.ColumnSplit(frmColSplit.SplitColumn, frmColSplit.SplitOn, frmColSplit.TargetColumns);
					_frmMain.EndLargeUpdate();
					_ecUndo = cntView.CurrentSource.Source.EndCapture();
					fRetVal = true;
				} // if
			} // using
			_frmMain.Activate();

			return fRetVal;
		} // Execute
		public void Undo()
		{
			if (_ecUndo != null)
			{
				_frmMain.BeginLargeUpdate();
				_ecRedo = _ecUndo.ReverseChanges();
				// Clearing the field makes a second Undo do nothing until Redo has run.
				_ecUndo = null;
				_frmMain.EndLargeUpdate();
			} // if
		} // Undo
		public void Redo()
		{
			if (_ecRedo != null)
			{
				_frmMain.BeginLargeUpdate();
				_ecUndo = _ecRedo.ReverseChanges();
				_ecRedo = null;
				_frmMain.EndLargeUpdate();
			} // if
		} // Redo
	} // CmdColumnSplit
} // namespace
