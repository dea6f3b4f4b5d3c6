/*
 * Exports the view's current source as an HTML table. The user picks a file in a save dialog, and
 * a writer on that file is handed to an HTMLTable report that the main form runs as a background
 * task. The folder holding the file is then opened.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Reporting;
using GalroRo.Interior.Forms.QuickFind;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using GalroRo.Products.TabularTextEditor.GUI;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	/// <summary>
	/// Command class to export to HTML.
	/// </summary>
	public class CmdExportHTML : ICommand
	{
		/// <summary>
		/// Private constructor to inhibit instances.
		/// </summary>
		private CmdExportHTML()
		{
		}

		#region Interface ICommand Members
			public bool Execute(Target target, object[] aobjParams)
			{
				Form_Main frmMain = (Form_Main)target.Control.FindForm();
				Control_View ctlView = (Control_View)target.Control;

				StreamWriter swWriter = null;

				String strFilePath;

				using (SaveFileDialog dlgSaveFile = new SaveFileDialog())
				{
					dlgSaveFile.Filter = "HTML Files (*.htm)|*.htm;*.html|All Files|*.*";
					dlgSaveFile.Title = "Export to HTML";

					// On cancel nothing is written, but the main form is still reactivated and
					// true is returned.
					if (dlgSaveFile.ShowDialog(frmMain) == DialogResult.OK)
					{
						strFilePath = dlgSaveFile.FileName;

						try
						{
							// Passing false overwrites any existing file rather than appending to
							// it.
							swWriter = new StreamWriter(strFilePath, false);
							HTMLTable rptHTML = new HTMLTable(ctlView.CurrentSource, swWriter, true);
							rptHTML.HeaderFontName = ctlView.HeaderFont.Name;
							rptHTML.BodyFontName = ctlView.ReportFont.Name;
							rptHTML.DisplayDataFormat = false;

							frmMain.ExecuteBackgroundTask("Exporting to HTML", rptHTML);

							Process.Start(System.IO.Path.GetDirectoryName(strFilePath));
						}
						finally
						{
							// Closes the file whether the export or the opening of the folder
							// succeeded or threw; any exception still propagates out of Execute.
							if (swWriter != null)
							{
								swWriter.Close();
								swWriter = null;
							}
						}
					}
				}
				frmMain.Activate();
				return true;
			}
		#endregion Interface ICommand Members
	}
}
