/*
 * Copies the current view, or only its multi-cell selection, to the clipboard as an HTML table
 * report. Execute picks the source view and configures an HTMLTable report with the view's header
 * and body font names. The main form runs that report as a background task writing into a
 * StringWriter. The resulting markup is stored as Unicode text and handed with the same data
 * object to a shared helper before the object goes to the clipboard.
 */
using System;
using System.Windows.Forms;
using System.IO;
using FRAME = GalroRo.Products.TabularTextEditor.CommandFrame.Commands;
using IFRM = GalroRo.Interior.Forms;
using AFRM = GalroRo.ApplicationCore.Forms;
using GUI  = GalroRo.Products.TabularTextEditor.GUI;
using TTE  = GalroRo.Products.TabularTextEditor;
using RECS = GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdCopyHTML : ICommand
	{
		private CmdCopyHTML()
		{
		}

		public bool Execute(Target target, object[] aobjParams)
		{
			Form_Main frmMain = (Form_Main)target.Control.FindForm();
			Control_View viewRpt = (Control_View)target.Control;

			View viewSelection;
			// Only a selection larger than Single gets its own view; a single cell copies the
			// whole current source.
			if(viewRpt.Selection.BlockShape >
				RECS.CellOperation.CellBlock.Shape.Single) {
				viewSelection = viewRpt.Selection.CreateSelectionView();
			}else {
				viewSelection = viewRpt.CurrentSource;
			}

			StringWriter swr = null;
			GUI.ReportOutput.HTMLTable rptHTML = null;
			string strHTML;
			IDataObject dataObject = new DataObject();
			try {

				swr = new StringWriter();
				rptHTML = new GUI.ReportOutput.HTMLTable(viewSelection, swr);
				rptHTML.HeaderFontName = viewRpt.HeaderFont.Name;
				rptHTML.BodyFontName = viewRpt.ReportFont.Name;
				rptHTML.DisplayDataFormat = true;

				// strHTML holds whatever the report has written by the time this call returns.
				frmMain.ExecuteBackgroundTask("Compiling Report", rptHTML);

				strHTML = swr.GetStringBuilder().ToString();

				dataObject.SetData(DataFormats.UnicodeText, true, strHTML);

				AFRM.Windows.Functions.CopyHtmlToDataObject(strHTML, dataObject);

			}finally {
				if(swr != null) {
					swr.Close();
					swr = null;
				}
			}

			// Runs after the writer is closed; the markup is already held in strHTML.
			Clipboard.SetDataObject(dataObject, true);
			return true;
		}


		public static bool CanExecute(Target target)
		{
			Control_View viewRpt = (Control_View)target.Control;

			if(viewRpt == null) {
				return false;
			}
			// Shapes ordered below Single leave nothing to copy, so the command is disabled.
			if(viewRpt.Selection.BlockShape < 
				RECS.CellOperation.CellBlock.Shape.Single) {
				return false;
			}

			return true;
		}
	}
}
