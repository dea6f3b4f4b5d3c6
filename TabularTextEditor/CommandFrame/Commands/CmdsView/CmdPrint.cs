/*
 * Prints the report source shown by the view control the command was invoked from. Execute wraps
 * that source in a Printer, applies the standard configuration and then the stored "Printing"
 * settings, and prints only after the user confirms a print dialog owned by the main form. Print
 * failures are logged and shown to the user rather than thrown, and the form is reactivated before
 * the method returns true.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Logging;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using GalroRo.Interior.Settings;
using GalroRo.ApplicationCore.Forms.SettingsSpecialised;
using System.Drawing.Printing;
using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Forms;
using GalroRo.ApplicationCore.Common.Contracts;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView {
    /// <summary>
    /// Prints the right-most View panel
    /// </summary>
    public class CmdPrint : ICommand {
        /// <summary>
        /// Constructor
        /// </summary>
        private CmdPrint() { }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="target">Target from which the command was executed.</param>
        /// <param name="aobjParams">Non-specific. Provided for future expansion.</param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool Execute(Target target, object[] aobjParams) {
            // The form serves as owner for the dialog and the error message box, and is
            // reactivated at the end.
            Form_Main frm = (Form_Main)target.Control.FindForm();

            // This is a direct cast, so the target control must already be a Control_View.
            Control_View ctlView = (Control_View)target.Control;
            if (ctlView != null) {
                View vwPrintingSource = ctlView.CurrentSource;

                using (Printer objPrinter = new Printer(vwPrintingSource)) {
                    // The standard configuration is applied before the stored settings are loaded.
                    objPrinter.ApplyStandardConfig();
                    PrinterSetup.Printing_LoadSettings(ExecutionContext.Current.AppSettings, "Printing", objPrinter);

                    using (PrintDialog dlg = new PrintDialog()) {
                        // Assigning the document lets the dialog's printer choices be written to
                        // this printer before Print runs.
                        dlg.Document = objPrinter;
                        dlg.Document.DocumentName = "Tabular Data Table - " + vwPrintingSource.Name;
                        objPrinter.CompanyName = "www.printsite.example";
                        // Any result other than OK skips printing and goes straight to
                        // reactivating the form.
                        if (dlg.ShowDialog(frm) == DialogResult.OK) {
                            try {
                                dlg.Document.Print();
                            } catch (Exception ex) {
                                // The error is only logged and reported, so the command still
                                // returns true.
                                Logging.WriteError("Printing", ex);
                                MessageBox.Show(frm, "The following error occured whilst printing:\n\n" + ex.Message + ".", "Tabular Text Editor Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                }

            }
            frm.Activate();
            return true;
        }
    }
}
