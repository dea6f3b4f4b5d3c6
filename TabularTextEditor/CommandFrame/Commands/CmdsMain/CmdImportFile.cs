using System;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure.Extension;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Interior.Data.Gui;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
    /// <summary>
    /// Provides a command implementation which displays a dialog which allows the user to select a file to import.
    /// </summary>
    public class CmdImportFile : ICommand
    {
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        CmdImportFile()
        {
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by displaying an open dialog allowing the user to select a file to open within the applications context.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (FileName).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            //Convert the target into the expected form. In most cases the UI should be modified
            Form_Main frmCaller = (Form_Main)target.Control.FindForm();
            // The file name is optional: parameter 0 if given, otherwise empty, and the dialog
            // starts with no file.
            string strFileName = string.Empty;
            //Get the file name from the parmaters
            strFileName = Parameters.GetParameterAt<string>(aobjParams, 0, string.Empty);
            //Create the dialog
            using (TextDataImportDialog dlgOpenFile = new TextDataImportDialog())
            {
                //Get the columns names from the current view if present.
                Control_View cntViewPresent = frmCaller.GetCurrentView();
                //Load the file open dialog settings
                dlgOpenFile.FileName = strFileName;
                // Uses the same associated-files list as saving, so the types that can be opened
                // match the types that can be saved.
                dlgOpenFile.FileFilter = ExecutionContext.Current.AscociatedFiles.MakeOpenFilter(true);
                //Check if a control is present
                if (cntViewPresent != null)
                {
                    //Move through the views column
                    foreach (GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Column cCol in cntViewPresent.BaseSource.Columns)
                    {
                        //Add a mapping based on name to the current ordinal.
                        dlgOpenFile.Mappings.Add(cCol.Name, cCol.Ordinal);
                    }
                }
                //once settings are loaded, display the dialog
                if (dlgOpenFile.ShowDialog(frmCaller) == DialogResult.OK)
                {
                    // Import is wrapped in a large update so the view is not redrawn for each
                    // imported row.
                    frmCaller.BeginLargeUpdate();
                    //import the report from file
                    frmCaller.Report_Import(dlgOpenFile.FileName, dlgOpenFile.CreateTokenArray(), dlgOpenFile.Mappings.BuildMappingArray(), dlgOpenFile.HasHeader);
                    frmCaller.EndLargeUpdate();
                }
            }
            frmCaller.Activate();
            return true;
        }
        #endregion
    }
}
