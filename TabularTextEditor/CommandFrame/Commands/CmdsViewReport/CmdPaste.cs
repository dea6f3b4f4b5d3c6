using System;
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	/// <summary>
	/// Pastes a cell block from this program, or plain text split as a tabbed block, recording the
	/// change for undo.
	/// </summary>
	public class CmdPaste : ICommandUndo
	{
		Form_Main _frmMain;

		EditCapture _ecUndo;
		EditCapture _ecRedo;

		CmdPaste()
		{ } // CmdPaste

		/// <summary>
		/// Reports true for a cell block or any string, which matches the two forms Execute
		/// accepts.
		/// </summary>
		public static bool HaveClipboardData()
		{
			IDataObject dioClip = Form_Main.ClipboardData(); // Mono needs the helper: see there
			if (dioClip != null)
			{
				// It can be either cells or a single piece of text
				if (dioClip.GetDataPresent(typeof(CellBlock)) || dioClip.GetDataPresent(typeof(string)))
					return true;
			} // if
			return false;
		} // HaveClipboardData
		public bool Execute(Target target, object[] aobjParams)
		{
			Control_ViewReport cntView	= (Control_ViewReport)target.Control;
			_frmMain					= (Form_Main)target.Control.FindForm();

			IDataObject dioClip  = Form_Main.ClipboardData(); // Mono needs the helper: see there

			CellBlock	cbData = (CellBlock)dioClip.GetData(typeof(CellBlock));

			// If data is contained, use it
			if(cbData != null)
			{
				cntView.CurrentSource.Source.BeginCapture();
				// A row block is inserted as new rows above the selection's top row, and the
				// inserted rows are selected.
				if (cbData.IsRows())
				{
					int iTopRow = cntView.Selection.Bounds.TopRow;
					_frmMain.BeginLargeUpdate();
					cntView.Selection.IsRows();
					cntView.CurrentSource.RowsInsert(iTopRow, cbData);
					_frmMain.EndLargeUpdate();
					cntView.SelectRows(iTopRow, cbData.Rows.Count);
				}
				else
				{
					// Cell data is inserted at the current cell, and the pasted rectangle is
					// selected.
					cntView.CurrentSource.RangeInsert(cntView.CurrentCell, cbData);
					cntView.SelectCells(new CellRect(cntView.CurrentCell, cbData));
				} // else
				_ecUndo = cntView.CurrentSource.Source.EndCapture();

				return true;
			}
			else
			{
				// If our specific data is not there, try for just text
				string strText;
				// Text is parsed as tab-separated cells before insertion.
				strText = (string)dioClip.GetData(typeof(string));
				if (strText != null)
				{
					// Try text conversion
					cbData = CellBlock.FromTabbedText(strText);

					cntView.CurrentSource.Source.BeginCapture();
					cntView.CurrentSource.RangeInsert(cntView.CurrentCell, cbData);
					_ecUndo = cntView.CurrentSource.Source.EndCapture();

					cntView.SelectCells(new CellRect(cntView.CurrentCell, cbData));
					return true;
				} // if
			} // else
 
			// False when the clipboard holds neither form.
			return false;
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
			return HaveClipboardData();
		} // CanExecute
	}
} // namespace.
