/*
 * Shows a page setup dialog for the current view's report source. A Printer built on that source
 * gets the standard configuration and the saved "Printing" settings first, so the dialog opens
 * with them. Settings are saved back only when the user confirms with OK. The main form is
 * reactivated in every case.
 */
using System;
using System.Text;
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Settings;

using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Forms.SettingsSpecialised;

using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.GUI;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using System.Drawing.Printing;


namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdPrintSetup : ICommand
    {
        #region Constructors
	
        private CmdPrintSetup()
        {
        }
	
        #endregion
	
        #region ICommand Members
	
        public bool Execute(Target target, params object[] aobjParams)
        {
            Form_Main frmMain = (Form_Main)target.Control.FindForm();
            Control_View ctlView = (Control_View)target.Control;
            if (ctlView != null)
            {
                Reporting.ReportSource.Views.View vrsViewSource = ctlView.CurrentSource;

                // The Printer is disposed when setup ends, whether or not the dialog was
                // confirmed.
                using (Printer printerToUse = new Printer(vrsViewSource))
                {
                    printerToUse.ApplyStandardConfig();

                    // Loading comes after ApplyStandardConfig, so saved values override the
                    // standard ones.
                    PrinterSetup.Printing_LoadSettings(ExecutionContext.Current.AppSettings, "Printing", printerToUse);

                    using (PageSetupDialog dlgPrint = new PageSetupDialog())
                    {
                        dlgPrint.Document = printerToUse;

                        if (dlgPrint.ShowDialog(frmMain) == DialogResult.OK)
                        {
                            // Converts the dialog's margins from thousandths of an inch to
                            // hundredths of a millimetre before saving, e.g. a 1000 margin (one
                            // inch) becomes 2540.
                            dlgPrint.Document.DefaultPageSettings.Margins = PrinterUnitConvert.Convert(dlgPrint.Document.DefaultPageSettings.Margins, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.HundredthsOfAMillimeter);

                            PrinterSetup.Printing_SaveSettings(ExecutionContext.Current.AppSettings, "Printing", printerToUse);
                        }
                    }
                }
            }

            // Returns focus to the main form whether the dialog was confirmed or cancelled.
            frmMain.Activate();
            return true;
        }
	
        #endregion
    }
}
