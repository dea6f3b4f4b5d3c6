using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GalroRo.Interior.Settings;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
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
        private readonly string _strRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Form_Main _frmMain;

        public PrintJobsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_strRoot, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_strRoot, "data"));
            Directory.CreateDirectory(_strRoot);
            new ExecutionContext();
            StringBuilder sbText = new StringBuilder("Id,City,Price\r\n");
            for (int iRow = 1; iRow <= 150; iRow++)
            {
                sbText.AppendFormat("{0},City {0},{1}.25\r\n", iRow, iRow * 3);
            }
            string strFile = Path.Combine(_strRoot, "data.csv");
            File.WriteAllText(strFile, sbText.ToString());
            _frmMain = new Form_Main();
            _frmMain.Show();
            _frmMain.DocumentPath = strFile;
        }

        public void Dispose()
        {
            _frmMain.Dispose();
            Directory.Delete(_strRoot, true);
        }

        private static Setting Printing
        {
            get { return ExecutionContext.Current.AppSettings.GotoPath("Printing"); }
        }

        /// <summary>
        /// Runs the answer on the next visible dialog with this title (or of this type) once it is
        /// shown (a timer of the user-interface thread ticks inside the dialog's loop); a failed
        /// answer closes the dialog and is thrown by the returned check.
        /// </summary>
        private static Action Answer(string strTitle, Action<Form> actAnswer)
        {
            return Answer(frm => frm.Text == strTitle, strTitle, actAnswer);
        }

        private static Action Answer(Func<Form, bool> fnMatch, string strTitle, Action<Form> actAnswer)
        {
            Exception exFault = null;
            bool bAnswered = false;
            Timer tmrAnswer = new Timer { Interval = 50 };
            tmrAnswer.Tick += delegate
            {
                Form frmDialog = Application.OpenForms.Cast<Form>().FirstOrDefault(frm => frm.Visible && fnMatch(frm));
                if (frmDialog == null) return;
                tmrAnswer.Dispose();
                bAnswered = true;
                try { actAnswer(frmDialog); }
                catch (Exception ex) { exFault = ex; }
                if (!frmDialog.IsDisposed && frmDialog.Visible) frmDialog.Close();
            };
            tmrAnswer.Start();
            return delegate
            {
                Assert.True(bAnswered, strTitle + " was not shown");
                if (exFault != null) throw new Exception("Answering " + strTitle + " failed", exFault);
            };
        }

        private static T Find<T>(Control ctlParent, Func<T, bool> fnMatch) where T : Control
        {
            foreach (Control ctlChild in ctlParent.Controls)
            {
                T tFound = (ctlChild as T != null && fnMatch((T)ctlChild)) ? (T)ctlChild : Find(ctlChild, fnMatch);
                if (tFound != null) return tFound;
            }
            return null;
        }

        private static void Click(Form frmDialog, string strText)
        {
            Find<Button>(frmDialog, btn => btn.Text.Replace("&", string.Empty) == strText).PerformClick();
        }

        /// <summary>
        /// The document of a common dialog's form (Mono keeps the dialog as the form's owner).
        /// </summary>
        private static PrintDocument DialogDocument(Form frmDialog)
        {
            FieldInfo fiOwner = frmDialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            object objDialog = fiOwner.GetValue(frmDialog);
            return (PrintDocument)objDialog.GetType().GetProperty("Document").GetValue(objDialog);
        }

        [Fact]
        public void PageSetupIsSavedUnderPrintingOnlyWhenConfirmed()
        {
            Action actDone = Answer("Page Setup", frmSetup =>
            {
                Find<RadioButton>(frmSetup, rb => rb.Name == "radio_portrait").Checked = true;
                Find<TextBox>(frmSetup, tb => tb.Name == "textbox_left").Text = "10";
                Find<TextBox>(frmSetup, tb => tb.Name == "textbox_top").Text = "30";
                Click(frmSetup, "OK");
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrintSetup)));
            actDone();

            // The dialog hands back hundredths of an inch (10 mm is 39, 30 mm 118), which the
            // command stores converted as from thousandths of an inch to hundredths of a millimetre.
            Assert.False(Printing.GetValue<bool>("Landscape", true));
            Assert.Equal(99, Printing.GetValue<int>("MarginLeft", 0));
            Assert.Equal(300, Printing.GetValue<int>("MarginTop", 0));

            actDone = Answer("Page Setup", frmSetup =>
            {
                Find<RadioButton>(frmSetup, rb => rb.Name == "radio_landscape").Checked = true;
                Click(frmSetup, "Cancel");
            });
            _frmMain.CommandBroker.Execute(typeof(CmdPrintSetup));
            actDone();
            Assert.False(Printing.GetValue<bool>("Landscape", true));
        }

        [Fact]
        public void PrintDialogGetsTheReportWithTheSavedPageAndCancelPrintsNothing()
        {
            Setting setPrinting = ExecutionContext.Current.AppSettings.AddPath("Printing");
            setPrinting["Landscape"] = false;
            setPrinting["MarginLeft"] = 508;
            PrintDocument pdShown = null;

            Action actDone = Answer("Print", frmPrint =>
            {
                pdShown = DialogDocument(frmPrint);
                Click(frmPrint, "Cancel");
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrint)));
            actDone();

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

            Action actDone = Answer(frm => frm is PrintPreviewDialog, "Print preview", frmPreview =>
            {
                PrintPreviewDialog dlgPreview = (PrintPreviewDialog)frmPreview;
                prnShown = (Printer)dlgPreview.Document;
                // The pages the dialog shows, printed again from its document.
                PreviewPrintController ppcPages = new PreviewPrintController();
                prnShown.PrintController = ppcPages;
                prnShown.Print();
                iPages = ppcPages.GetPreviewPageInfo().Length;
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPrintPreview)));
            actDone();

            Assert.Equal("DejaVu Serif", prnShown.HeaderFontName);
            Assert.Equal("DejaVu Sans Mono", prnShown.BodyFontName);
            Assert.True(prnShown.DefaultPageSettings.Landscape);
            Assert.InRange(iPages, 3, 10);
        }
    }
}
