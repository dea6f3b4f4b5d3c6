/*
 * Puts the selected cells on the clipboard as a cell block, Unicode text and CSV, then removes
 * them from the source inside an edit capture for undo. Whole-row selections delete the rows and
 * select the row now at the old top position. Other selections are blanked and the selection is
 * cleared. Undo and Redo swap the capture back and forth.
 */
using System.Text;
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdCut : ICommandUndo
	{
		Form_Main _frmMain;

		EditCapture _ecUndo;
		EditCapture _ecRedo;

		CmdCut()
		{ } // CmdCut

		public bool Execute(Target target, object[] aobjParams)
		{
			Control_ViewReport cntView = (Control_ViewReport)target.Control;
			_frmMain			= (Form_Main)target.Control.FindForm();

			// Clipboard data
			string			strToClip;
			IDataObject		dioClip  = new DataObject();
			CellBlock		cbDataCut = new CellBlock();
			cntView.Selection.Capture(cbDataCut);
			cbDataCut.UpdateShape(cntView.Selection.Shape);

			dioClip.SetData(typeof(CellBlock), cbDataCut);
			// A single cell is copied as its formatted value, while larger blocks are written as
			// tab-separated text with display formatting through the text report output.
			if (cbDataCut.CellCount == 1)
				strToClip = cntView.GetCurrentFormatedValue();
			else
			{
				StringBuilder sbClip = new StringBuilder();
				using (System.IO.StringWriter swClip = new System.IO.StringWriter(sbClip))
				{
					GUI.ReportOutput.Text rptText = new GUI.ReportOutput.Text(cbDataCut, swClip, GalroRo.Interior.Text.Parser.TokenArray.CreateTABArray());
					rptText.DisplayDataFormat = true;
					rptText.ProcessInline();
				}
				strToClip = sbClip.ToString();
			} // if

			dioClip.SetData(System.Windows.Forms.DataFormats.UnicodeText, true, strToClip);
			// The CSV form is built from the block and from the text chosen above.
			dioClip.SetData(System.Windows.Forms.DataFormats.CommaSeparatedValue, true, CmdsView.CmdCopy.CsvText(cbDataCut, strToClip));
			// Passing true keeps the data on the clipboard after the application exits.
			System.Windows.Forms.Clipboard.SetDataObject(dioClip, true);

			// Actual Cell Deletion
			cntView.CurrentSource.Source.BeginCapture();
			if (cntView.Selection.IsRows())
			{
				// The top row is read before the rows are deleted, so the row that moves into that
				// position can be selected afterwards.
				int iTopRow = cntView.Selection.Bounds.TopRow;
				_frmMain.BeginLargeUpdate();
				cntView.CurrentSource.RowsDelete(cntView.Selection);
				_frmMain.EndLargeUpdate();
				cntView.SelectRow(iTopRow);
			}
			else
			{
				cntView.CurrentSource.RangeBlank(cntView.Selection);
				cntView.SelectAll(false);
			} // else
				
			_ecUndo = cntView.CurrentSource.Source.EndCapture();

			return true;
		} // Execute
		public void Undo()
		{
			if (_ecUndo != null)
			{
				_frmMain.BeginLargeUpdate();
				_ecRedo = _ecUndo.ReverseChanges();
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
		public static bool CanExecute(Target target)
		{
			Control_ViewReport view = target.Control as Control_ViewReport;
			// Enabled only on report views whose selection has a shape other than None.
			return (view != null) ? view.Selection.BlockShape > CellBlock.Shape.None : false;
		} // CanExecute
	} // CmdCut
} // namespace
