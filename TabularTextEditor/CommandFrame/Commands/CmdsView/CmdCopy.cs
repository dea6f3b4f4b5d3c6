/*
 * Copies the view's selected cells to the clipboard in three formats: the captured CellBlock
 * object, Unicode text, and CSV. Execute captures the selection into a CellBlock and builds the
 * text in one of two ways. A single cell uses the view's formatted current value; several cells
 * run the text report with TAB tokens over the block. CsvText builds the CSV from that same block
 * and text. CanExecute refuses a selection whose shape is ordered below Single.
 */
using System;
using System.Text;
using System.Windows.Forms;

using FRAME =  GalroRo.Products.TabularTextEditor.CommandFrame.Commands;

using IFRM = GalroRo.Interior.Forms;
using INTR = GalroRo.Interior;
using GUI  = GalroRo.Products.TabularTextEditor.GUI;
using TTE  = GalroRo.Products.TabularTextEditor;
using RECS = GalroRo.Products.TabularTextEditor.Reporting;
using COPS = GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using DOPS = GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using System.IO;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdCopy : ICommand
	{
		private CmdCopy()
		{
		}

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmMain = (Form_Main)target.Control.FindForm();
			Control_View viewRpt = (Control_View)target.Control;

			string strHTML;
			IDataObject dataObject = new DataObject();

			COPS.CellBlock cobBlock = new COPS.CellBlock();
			viewRpt.Selection.Capture(cobBlock);
			// The block takes the selection's shape once Capture has filled its cells.
			cobBlock.UpdateShape(viewRpt.Selection.Shape);

			// Stored under the CellBlock type, so a reader can ask for the block object by that
			// type.
			dataObject.SetData(typeof(RECS.CellOperation.CellBlock), cobBlock);

			// One cell skips the report and copies the value exactly as the view formats it.
			if(cobBlock.CellCount == 1) {

				strHTML = viewRpt.GetCurrentFormatedValue();

			}else {
				GUI.ReportOutput.Text rptText;
				StringBuilder bldHTML = new StringBuilder();
				StringWriter swr = new StringWriter(bldHTML);
				try {

					// The report writes TAB-separated rows into bldHTML; despite the name, strHTML
					// holds plain text.
					rptText = new GUI.ReportOutput.Text(cobBlock, swr, INTR.Text.Parser.TokenArray.CreateTABArray());
					rptText.DisplayDataFormat = true;
					rptText.ProcessInline();

				}finally {
					if(swr != null) {
						swr.Dispose();
					}
				}
				strHTML = bldHTML.ToString();
			}

			dataObject.SetData(DataFormats.UnicodeText, true, strHTML);

			// The same cells are also offered as CSV, with comma-separated, quoted fields.
			dataObject.SetData(DataFormats.CommaSeparatedValue, true, CsvText(cobBlock, strHTML));

			// Passing true keeps the data on the clipboard after the application exits.
			Clipboard.SetDataObject(dataObject, true);

			return true;
		}

		/// <summary>
		/// The CSV form of the clipboard text: one cell's value is quoted whole, and several cells
		/// are written again by the text report with comma-separated, quoted fields.
		/// </summary>
		internal static string CsvText(COPS.CellBlock cobBlock, string strText)
		{
			if(cobBlock.CellCount == 1) {
				// Doubles embedded quotes and wraps the whole value, e.g. a"b becomes "a""b".
				return "\"" + strText.Replace("\"", "\"\"") + "\"";
			}
			// Several cells are formatted again from the block with CSV tokens instead of reusing
			// the TAB text.
			using(StringWriter swrCSV = new StringWriter()) {
				GUI.ReportOutput.Text rptCSV = new GUI.ReportOutput.Text(cobBlock, swrCSV, INTR.Text.Parser.TokenArray.CreateCSVArray());
				rptCSV.DisplayDataFormat = true;
				rptCSV.ProcessInline();
				return swrCSV.ToString();
			}
		}

		public static bool CanExecute(Target target)
		{
			Control_View viewRpt = (Control_View)target.Control;

			if(viewRpt == null) {
				return false;
			}
			// Shapes ordered below Single leave nothing to copy, so the command is disabled.
			if(viewRpt.Selection.BlockShape < 
				COPS.CellBlock.Shape.Single) {
				return false;
			}

			return true;
		}
	}
}
