using System;
using System.IO;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    /// <summary>
    /// Provides a command implementation which saves the report to a local file.
    /// </summary>
    public class CmdSaveReport : ICommand
    {
        /// <summary>
        /// Once set, this flag stays set on the instance, because Execute overwrites it when the
        /// file is missing.
        /// </summary>
        bool _bShowOpenDialog;
        protected CmdSaveReport()
        {
        }
        /// <summary>
        /// Gets or sets if the open dialog should be displayed in all circumstances.
        /// </summary>
        public bool ShowOpenDialog
        {
            get { return _bShowOpenDialog; }
            set { _bShowOpenDialog = value; }
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by displaying the save dialog so the user can specify a file.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Sub command specific parameters.</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            //Convert the target into the expected form. In most cases the UI should be modified
            Form_Main frmCaller = (Form_Main)target.Control.FindForm();
            // Even when the dialog was not requested, a document with no file on disk, such as one
            // never saved, still needs a path from the user.
            if (!_bShowOpenDialog)
            {
                _bShowOpenDialog = !File.Exists(frmCaller.DocumentPath);
            }
            string strDocumentPath = frmCaller.DocumentPath;
            if (_bShowOpenDialog)
            {
                //Create the dialog
                using (SaveFileDialog dlgSaveFile = new SaveFileDialog())
                {
                    //Modify this get the available save extensions
                    dlgSaveFile.Filter = ExecutionContext.Current.AscociatedFiles.MakeSaveFilter(true);
                    // The filter index is chosen from the current document's extension so the
                    // dialog preselects the matching type.
                    dlgSaveFile.FilterIndex = ExecutionContext.Current.AscociatedFiles.GetSaveFilterIndex(Path.GetExtension(frmCaller.DocumentPath));
                    dlgSaveFile.Title = "Save Report";
                    //Show the dialog, and check for cancel
                    if (dlgSaveFile.ShowDialog(frmCaller) == DialogResult.OK)
                    {
                        strDocumentPath = dlgSaveFile.FileName;
                    }
                    else
                    {
                        // An empty path marks a cancel, and the save below is then skipped.
                        strDocumentPath = string.Empty;
                    }
                }
            }
            // The save happens only with a real path; cancelling leaves the document and its
            // styles untouched.
            if (string.IsNullOrEmpty(strDocumentPath) == false)
            {
                //Save the report
                frmCaller.Report_Save(strDocumentPath);
                // Styles are refreshed after the save, which may have changed the path or file
                // type.
                frmCaller.UpdateReportStyles();
            }
            frmCaller.Activate();
            return true;
        }
        #endregion
    }
}
