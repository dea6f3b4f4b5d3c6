/*
 * Exports the data of the view that issued the command to a text file the user picks. The chosen
 * file name selects a token set from the associations settings. A text writer built on those
 * tokens is run through the main form's background task runner, and the folder holding the file is
 * then opened.
 */
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using System.Windows.Forms;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Text.Parser;
using System.IO;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdExportText : ICommand
	{
		#region Constructors


		/// <summary>
		/// Initializes a new instance of the CmdExportText class.
		/// </summary>
		/// <remarks></remarks>
		private CmdExportText()
		{
		}


		#endregion


		#region Implements ICommand


		/// <summary>
		/// Executes the command
		/// </summary>
		/// <returns>A boolean value indicating the execution result</returns>
		/// <remarks></remarks>
		public bool Execute (Target target, object[] aobjParams)
		{
            Form_Main objTarget;
            Control_View cvSource;
            StreamWriter objWriter = null;
            string strFileName;

            GalroRo.Products.TabularTextEditor.GUI.ReportOutput.Text objOutputText;
            TokenArray tarSpecial;
            SaveFileDialog dlgSave = new SaveFileDialog();

            // The form comes from the control's parent form and the view from the control itself,
            // so the command must target a Control_View placed on a Form_Main, or a cast throws.
            objTarget = (Form_Main)(target.Control.FindForm());
            cvSource = (Control_View)target.Control;
            
            try
            {
                dlgSave.Filter = ExecutionContext.Current.AscociatedFiles.MakeSaveFilter(true);
                // Preselects the txt entry in the filter built from the associated file types.
                dlgSave.FilterIndex = ExecutionContext.Current.AscociatedFiles.GetSaveFilterIndex("txt");
                dlgSave.Title = "Export to Text";

                //Show the dialog
                if (dlgSave.ShowDialog(objTarget) == DialogResult.OK)
                {
                    strFileName = dlgSave.FileName;

                    try
                    {
                        // The token set is looked up under the Associations settings path using
                        // the chosen file name, so it depends on the name picked.
                        tarSpecial = GalroRo.Products.TabularTextEditor.SettingsSpecialised.CSVTokens.GetTokensFromFileName(ExecutionContext.Current.AppSettings.AddPath("Associations"), strFileName);
                        // Passing false overwrites an existing file instead of appending to it.
                        objWriter = new StreamWriter(strFileName, false);


                        objOutputText = new GalroRo.Products.TabularTextEditor.GUI.ReportOutput.Text(cvSource.CurrentSource, objWriter, tarSpecial);
                        objOutputText.DisplayDataFormat = false;



                        // The writer is handed to the task and is closed in the finally below once
                        // this call returns.
                        objTarget.ExecuteBackgroundTask("Exporting to Text", objOutputText);

                        //Open the containing folder
                        System.Diagnostics.Process.Start(Path.GetDirectoryName(strFileName));
                    }
                    finally
                    {
                        // Closing also flushes the writer, and it runs even if the export or
                        // opening the folder throws.
                        if (objWriter != null)
                        {
                            objWriter.Close();
                            objWriter = null;
                        }
                    }
                }
            }
            finally
            {
                if (dlgSave != null)
                {
                    dlgSave.Dispose();
                }
            }


			
            //Exit
			objTarget.Activate();
			// Returns true even if the dialog was cancelled, after giving focus back to the form.
			return true;
		}


		#endregion
	}

}
