using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.ApplicationCore.Forms.SettingsSpecialised;
using GalroRo.ApplicationCore.Forms.Dialogs;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    /// <summary>
    /// Provides a command implementation which shows a print preview of the current view.
    /// </summary>
    public class CmdPrintPreview : ICommand
    {
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        CmdPrintPreview()
        {
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by displaying the print preview dialog for the current view.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (unused).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            //Convert the target into the expected form. In most cases the UI should be modified
            Form_Main frmCaller = (Form_Main)target.Control.FindForm();
            // The direct cast throws if the target is not a view, so the null check below only
            // handles a null control.
            Control_View ctlView = (Control_View)target.Control;
            if (ctlView != null)
            {
                View vViewDoc = ctlView.CurrentSource;
                using (Printer prnDoc = new Printer(vViewDoc))
                {
                    // Standard config is applied first so that saved printing settings loaded next
                    // can override it.
                    prnDoc.ApplyStandardConfig();
                    //Setup the printer
                    GalroRo.ApplicationCore.Forms.SettingsSpecialised.PrinterSetup.Printing_LoadSettings(ExecutionContext.Current.AppSettings, "Printing", prnDoc);
                    //Create the dialog
                    using (PrintPreviewDialog dlgPrintPreview = new PrintPreviewDialog())
                    {
                        dlgPrintPreview.Icon = frmCaller.Icon;
                        dlgPrintPreview.Document = prnDoc;
                        // The document name is set after assigning the document, so it goes onto
                        // the printer object itself.
                        dlgPrintPreview.Document.DocumentName = "Tabular Data Table - " + vViewDoc.Name;
                        prnDoc.CompanyName = "www.examplestudio.example";
                        // Fonts are copied by name from the view, so the printout uses the same
                        // faces as the screen.
                        prnDoc.HeaderFontName = ctlView.HeaderFont.Name;
                        prnDoc.BodyFontName = ctlView.ReportFont.Name;
                        //Show the dialog, and check for cancel
                        dlgPrintPreview.ShowDialog(frmCaller);
                    }
                }
            }
            frmCaller.Activate();
            return true;
        }
        #endregion
    }
}
