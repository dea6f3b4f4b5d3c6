using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using GalroRo.Interior.Settings;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using Tests.Shared;
using Xunit;
using ExecutionContext = GalroRo.Products.TabularTextEditor.ExecutionContext;

namespace Tests.PrintJobs
{
    /// <summary>
    /// Page setup, print preview and print of a report of several pages, run through the main
    /// window's broker as its File menu runs them; the dialogs are answered through their own
    /// controls (Mono's page setup and print dialogs are forms of the dialog that owns them).
    /// </summary>
    public class PrintJobsTests : IDisposable
    {
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public PrintJobsTests()
        {
            StringBuilder sbText = new StringBuilder("Id,City,Price\r\n");
            for (int iRow = 1; iRow <= 150; iRow++)
            {
                sbText.AppendFormat("{0},City {0},{1}.25\r\n", iRow, iRow * 3);
            }
            _frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", sbText.ToString()));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        private static Setting Printing
        {
            get { return ExecutionContext.Current.AppSettings.GotoPath("Printing"); }
        }

        /// <summary>
        /// The document of a common dialog's form (Mono keeps the dialog as the form's owner).
        /// </summary>
        private static PrintDocument DialogDocument(Form frmDialog)
        {
            object objDialog = Ui.Field<object>(frmDialog, "owner");
            return (PrintDocument)objDialog.GetType().GetProperty("Document").GetValue(objDialog);
        }

        [Fact]
        public void PageSetupIsSavedUnderPrintingOnlyWhenConfirmed()
        {
            DialogAnswer daSetup = DialogAnswer.Titled("Page Setup", frmSetup =>
            {
                Ui.Find<RadioButton>(frmSetup, rb => rb.Name == "radio_portrait").Checked = true;
                Ui.Find<TextBox>(frmSetup, tb => tb.Name == "textbox_left").Text = "10";
                Ui.Find<TextBox>(frmSetup, tb => tb.Name == "textbox_top").Text = "30";
                Ui.Click(frmSetup, "OK");
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrintSetup)));
            daSetup.Done();

            // The dialog hands back hundredths of an inch (10 mm is 39, 30 mm 118), which the
            // command stores converted as from thousandths of an inch to hundredths of a millimetre.
            Assert.False(Printing.GetValue<bool>("Landscape", true));
            Assert.Equal(99, Printing.GetValue<int>("MarginLeft", 0));
            Assert.Equal(300, Printing.GetValue<int>("MarginTop", 0));

            daSetup = DialogAnswer.Titled("Page Setup", frmSetup =>
            {
                Ui.Find<RadioButton>(frmSetup, rb => rb.Name == "radio_landscape").Checked = true;
                Ui.Click(frmSetup, "Cancel");
            });
            _frmMain.CommandBroker.Execute(typeof(CmdPrintSetup));
            daSetup.Done();
            Assert.False(Printing.GetValue<bool>("Landscape", true));
        }

        [Fact]
        public void PrintDialogGetsTheReportWithTheSavedPageAndCancelPrintsNothing()
        {
            Setting setPrinting = ExecutionContext.Current.AppSettings.AddPath("Printing");
            setPrinting["Landscape"] = false;
            setPrinting["MarginLeft"] = 508;
            PrintDocument pdShown = null;

            DialogAnswer daPrint = DialogAnswer.Titled("Print", frmPrint =>
            {
                pdShown = DialogDocument(frmPrint);
                Ui.Click(frmPrint, "Cancel");
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrint)));
            daPrint.Done();

            Assert.IsType<Printer>(pdShown);
            Assert.Equal("Tabular Data Table - data.csv", pdShown.DocumentName);
            Assert.False(pdShown.DefaultPageSettings.Landscape);
            Assert.Equal(new[] { 200, 100 }, new[] { pdShown.DefaultPageSettings.Margins.Left, pdShown.DefaultPageSettings.Margins.Right });
        }

        [Fact]
        public void PreviewShowsEveryPageInTheViewsFonts()
        {
            Control_View ctlView = _frmMain.GetCurrentView();
            ctlView.HeaderFont = new Font("DejaVu Serif", 12.0F, FontStyle.Bold);
            ctlView.ReportFont = new Font("DejaVu Sans Mono", 9.0F);
            Printer prnShown = null;
            int iPages = 0;

            DialogAnswer daPreview = DialogAnswer.For<PrintPreviewDialog>(dlgPreview =>
            {
                prnShown = (Printer)dlgPreview.Document;
                // The pages the dialog shows, printed again from its document.
                PreviewPrintController ppcPages = new PreviewPrintController();
                prnShown.PrintController = ppcPages;
                prnShown.Print();
                iPages = ppcPages.GetPreviewPageInfo().Length;
                dlgPreview.Close();
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrintPreview)));
            daPreview.Done();

            Assert.Equal("DejaVu Serif", prnShown.HeaderFontName);
            Assert.Equal("DejaVu Sans Mono", prnShown.BodyFontName);
            Assert.True(prnShown.DefaultPageSettings.Landscape);
            Assert.InRange(iPages, 3, 10);
        }
    }
}
