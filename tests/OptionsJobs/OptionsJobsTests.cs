/*
 * Tests jobs around the main window: each test creates a fresh ExecutionContext and opens a file
 * in the test session, then runs commands through the window's CommandBroker. Each modal window
 * gets a DialogAnswer that is registered before the command and closed off with Done after it. The
 * new context is not kept, so Online_Set and the settings checks reach it through
 * ExecutionContext.Current. The options test uses a second Editor_Open to read back what the first
 * saved. The style test works on a SettingStore of its own, and the error and manager tests build
 * their contexts directly. The class is in the "ExecutionContext" collection, so xUnit does not
 * run it in parallel with other classes of that collection.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Common.ErrorHandlers;
using GalroRo.ApplicationCore.Forms.Dialogs;
using GalroRo.ApplicationCore.Forms.ErrorHandlers;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Logging;
using GalroRo.Interior.Settings;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.SettingsSpecialised;
using Tests.Shared;
using Xunit;
using ExecutionContext = GalroRo.Products.TabularTextEditor.ExecutionContext;
using Manager = GalroRo.Products.TabularTextEditorExtensions;

namespace Tests.OptionsJobs
{
    /// <summary>
    /// The editor's jobs around its main window: Options, About, the contribute link, the answers
    /// to the new-version prompt, the error dialog, and a file whose extension the extensions
    /// manager set up. Modal windows are answered with <see cref="DialogAnswer"/>;
    /// the data folders and the opener's log go to a temporary folder.
    /// </summary>
    [Collection("ExecutionContext")]
    public class OptionsJobsTests : IDisposable
    {
        /// <summary>
        /// The tests compare these addresses with what the dialogs link and what the session
        /// records as opened; the query string with &amp; checks that the address reaches the
        /// opener unchanged.
        /// </summary>
        const string PRODUCT_URL = "http://localhost/product/";
        const string CONTRIBUTE_URL = "http://localhost/contribute?item=1&x=2";

        /// <summary>
        /// One session per test instance, since xUnit builds a new instance for each fact.
        /// </summary>
        readonly TestSession _tsSession = new TestSession(false);
        /// <summary>
        /// Set by Editor_Open; tests that open no file leave it null.
        /// </summary>
        Form_Main _frmMain;

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        #region Helpers

        /// <summary>
        /// A new editor context (it reads the settings files again, as a new start does) and a
        /// window with the file opened, as from the command line.
        /// </summary>
        Form_Main Editor_Open(string strName, string strText)
        {
            // The object is not kept; the code after this line reaches it through
            // ExecutionContext.Current.
            new ExecutionContext();
            _frmMain = _tsSession.Open(_tsSession.MakeFile(strName, strText));
            return _frmMain;
        }

        void Online_Set(string strKey, string strAddress)
        {
            // Writes into the current context's application settings, so it only has an effect
            // after Editor_Open has made that context.
            ExecutionContext.Current.AppSettings.AddPath("Online")[strKey] = strAddress;
        }

        #endregion

        [Fact]
        public void OptionsApplyToEveryOpenViewAndTheNextStartReadsThem()
        {
            Editor_Open("data.csv", "Name,Value\r\na,1\r\nb,2");
            // A second view in the same window; it is expected to take the second style (Tomato)
            // while the main view keeps the first.
            Control_ViewHost vhFilter = _frmMain.CreateNewFilterPage();
            Font fntReport = new Font(FontFamily.GenericSerif, 14f, FontStyle.Bold);

            DialogAnswer daOptions = DialogAnswer.For<Form_Settings>(frm =>
            {
                Control_View cvPreview = Ui.Find<Control_View>(frm, "control_ViewReport");
                ListBox lbStyle = Ui.Find<ListBox>(frm, "lbReportStyle");
                // What the colour and font dialogs give back goes to the preview.
                cvPreview.HeaderBackColor = Color.Aquamarine;
                cvPreview.ReportFont = fntReport;
                // Selecting another style shows that style's colours in the preview (LightGreen
                // for the second); returning to the first brings back Aquamarine, so each style
                // keeps its own edits.
                lbStyle.SelectedIndex = 1;
                Assert.Equal(Color.LightGreen, cvPreview.HeaderBackColor);
                // Set while the second style is selected; the filter view later shows this colour.
                cvPreview.HeaderBackColor = Color.Tomato;
                lbStyle.SelectedIndex = 0;
                Assert.Equal(Color.Aquamarine, cvPreview.HeaderBackColor);

                Ui.Find<CheckBox>(frm, "cbShowLineNumbers").Checked = false;
                // Turning the maximum width on with 50 is checked on both views and again after
                // the next start.
                Ui.Find<RadioButton>(frm, "rbMaxWidthYes").Checked = true;
                Ui.Find<NumericUpDown>(frm, "nudMaxWidthWidth").Value = 50;
                Ui.Find<Button>(frm, "btnDone").PerformClick();
            });
            // The answer registered above handles the modal dialog while Execute runs; Execute
            // returns true, and Done is called once the dialog has closed.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdOptions)));
            daOptions.Done();

            Control_View cvMain = _frmMain.GetCurrentView();
            Assert.Equal(Color.Aquamarine, cvMain.HeaderBackColor);
            Assert.Equal(Color.Tomato, vhFilter.ReportView.HeaderBackColor);
            // The cells take the report font, not only the grid.
            Assert.Equal(fntReport.Size, Ui.Grid(cvMain).DefaultCellStyle.Font.Size);
            Assert.Equal(fntReport.FontFamily.Name, Ui.Grid(cvMain).DefaultCellStyle.Font.FontFamily.Name);
            Assert.All(new[] { cvMain, vhFilter.ReportView }, cv => Assert.False(cv.ShowLineNumbers));
            Assert.All(new[] { cvMain, vhFilter.ReportView }, cv => Assert.Equal(50, cv.MaxColumnWidth));

            // The window is disposed and a new context made, which reads the saved settings as a
            // new start does; the file has one row fewer so it is a separate document.
            _frmMain.Dispose();
            Control_View cvNext = Editor_Open("data.csv", "Name,Value\r\na,1").GetCurrentView();
            Assert.Equal(Color.Aquamarine, cvNext.HeaderBackColor);
            Assert.Equal(fntReport.Size, cvNext.ReportFont.Size);
            Assert.False(cvNext.ShowLineNumbers);
            Assert.Equal(50, cvNext.MaxColumnWidth);
        }

        [Fact]
        public void ReportColoursReachTheCellsOfThePreviewAndTheViews()
        {
            Editor_Open("data.csv", "Name,Value\r\na,1\r\nb,2");
            DialogAnswer daOptions = DialogAnswer.For<Form_Settings>(frm =>
            {
                Control_View cvPreview = Ui.Find<Control_View>(frm, "control_ViewReport");
                // What the colour dialog gives back goes to the preview.
                cvPreview.ReportBackColor = Color.LightCyan;
                cvPreview.ReportFontColor = Color.Red;
                // InheritedStyle is the style the cell actually draws with, so the check sees the
                // colours reach the cells and not only the view's properties.
                DataGridViewCellStyle dgvcsPreview = Ui.Grid(cvPreview).Rows[0].Cells[0].InheritedStyle;
                Assert.Equal(new[] { Color.LightCyan, Color.Red }, new[] { dgvcsPreview.BackColor, dgvcsPreview.ForeColor });
                Ui.Find<Button>(frm, "btnDone").PerformClick();
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdOptions)));
            daOptions.Done();

            DataGridViewCellStyle dgvcsMain = Ui.Grid(_frmMain.GetCurrentView()).Rows[0].Cells[0].InheritedStyle;
            Assert.Equal(new[] { Color.LightCyan, Color.Red }, new[] { dgvcsMain.BackColor, dgvcsMain.ForeColor });
        }

        [Fact]
        public void StylesRoundTripAndMissingValuesGiveTheDefaultsOfEachView()
        {
            // A settings file of its own in the session folder, so this test needs no context or
            // window.
            Setting setRoot = new SettingStore(Path.Combine(_tsSession.Root, "styles.settings"));
            using (Control_ViewReport cvSource = new Control_ViewReport())
            using (Control_ViewReport cvTarget = new Control_ViewReport())
            {
                cvSource.HeaderFont = new Font(FontFamily.GenericSansSerif, 13.5f, FontStyle.Italic);
                cvSource.HeaderFontColor = Color.Navy;
                cvSource.HeaderBackColor = SystemColors.Info;
                cvSource.ReportFont = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);
                cvSource.ReportFontColor = Color.FromArgb(255, 10, 20, 30);
                cvSource.ReportBackColor = Color.Ivory;
                cvSource.ReportAlternatingBackColor = Color.Linen;
                // Saved and loaded under the same section and style name, so every property should
                // come back unchanged.
                ViewStyle.Style_SaveSettings(setRoot, @"Appearance\Reports", "QuickFind", cvSource);
                ViewStyle.Style_LoadSettings(setRoot, @"Appearance\Reports", "QuickFind", cvTarget);

                Assert.Equal(cvSource.HeaderFont, cvTarget.HeaderFont);
                Assert.Equal(cvSource.ReportFont, cvTarget.ReportFont);
                Assert.Equal(Color.Navy, cvTarget.HeaderFontColor);
                Assert.Equal(SystemColors.Info, cvTarget.HeaderBackColor);
                // Compared as ARGB values, because Color equality also looks at how a colour was
                // made, and one built with FromArgb can differ in that from one read back.
                Assert.Equal(cvSource.ReportFontColor.ToArgb(), cvTarget.ReportFontColor.ToArgb());
                Assert.Equal(Color.Ivory, cvTarget.ReportBackColor);
                Assert.Equal(Color.Linen, cvTarget.ReportAlternatingBackColor);

                // Summary was never saved, so loading it gives that style's defaults: Gainsboro
                // headers and alternating rows with black text.
                ViewStyle.Style_LoadSettings(setRoot, @"Appearance\Reports", "Summary", cvTarget);
                Assert.Equal(Color.Gainsboro, cvTarget.HeaderBackColor);
                Assert.Equal(Color.Gainsboro, cvTarget.ReportAlternatingBackColor);
                Assert.Equal(Color.Black, cvTarget.ReportFontColor);

                // The reset writes defaults for each style (MainReport and QuickFind get different
                // header fonts), and QuickFind then loads LightBlue headers and Lavender rows
                // instead of the values saved above.
                ViewStyle.Style_ResetSettings(setRoot, @"Appearance\Reports");
                Assert.Equal("Arial;12;Bold", setRoot.GotoPath(@"Appearance\Reports\MainReport").GetValue<string>("HeaderFont", null));
                Assert.Equal("Arial;12;Regular", setRoot.GotoPath(@"Appearance\Reports\QuickFind").GetValue<string>("HeaderFont", null));
                ViewStyle.Style_LoadSettings(setRoot, @"Appearance\Reports", "QuickFind", cvTarget);
                Assert.Equal(Color.LightBlue, cvTarget.HeaderBackColor);
                Assert.Equal(SystemColors.ControlText, cvTarget.HeaderFontColor);
                Assert.Equal(Color.Lavender, cvTarget.ReportAlternatingBackColor);
            }
        }

        [Fact]
        public void AboutLinksTheProductPageAndTheLogFolder()
        {
            Editor_Open("data.csv", "Name\r\na");
            // Set after the editor opens, so the address goes into the current context that the
            // About dialog reads.
            Online_Set("ProductURL", PRODUCT_URL);

            DialogAnswer daAbout = DialogAnswer.For<AboutDialog>(dlg =>
            {
                LinkLabel llMessage = Ui.Find<LinkLabel>(dlg, "llMessage");
                LinkLabel llLinks = Ui.Find<LinkLabel>(dlg, "llLinks");
                Assert.StartsWith("Thank you for using the " + dlg.AboutText.Name + " utility.", llMessage.Text);
                // Both links in the message point to the product page; the second label adds the
                // user data folder after the product page.
                Assert.Equal(new object[] { PRODUCT_URL, PRODUCT_URL }, llMessage.Links.Cast<LinkLabel.Link>().Select(l => l.LinkData));
                Assert.Equal(new object[] { PRODUCT_URL, ExecutionContext.Current.UserDataPath }, llLinks.Links.Cast<LinkLabel.Link>().Select(l => l.LinkData));
                Assert.NotNull(dlg.AboutLogo);
                dlg.Close();
            });
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdAbout)));
            daAbout.Done();
        }

        [Fact]
        public void ContributeOpensItsAddressOnlyWhenOneIsSet()
        {
            Editor_Open("data.csv", "Name\r\na");

            // With no address set the command still returns true but nothing is recorded as
            // opened; only the call made after setting the address appears.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPayPal)));
            Online_Set("ContributeURL", CONTRIBUTE_URL);
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdPayPal)));

            Assert.Equal(new[] { CONTRIBUTE_URL }, _tsSession.Opened(1));
        }

        [Fact]
        public void NewVersionAnswersOpenTheProductPageOrPutTheCheckOff()
        {
            Editor_Open("data.csv", "Name\r\na");
            Online_Set("ProductURL", PRODUCT_URL);
            Setting setCheck = ExecutionContext.Current.UserSettings.AddPath("VersionCheck");

            // No moves the next check seven days ahead and Cancel one day ahead, and Yes opens the
            // product page; the final check shows the date still one day ahead after Yes.
            foreach (string strAnswer in new[] { "No", "Cancel", "Yes" })
            {
                // Registered before the call, which shows the prompt modally; the string names the
                // button to press.
                DialogAnswer daPrompt = DialogAnswer.Message(strAnswer);
                ExecutionContext.Current.NewVersionAvailable("1.1.0");
                daPrompt.Done();
                if (strAnswer == "No")
                {
                    Assert.Equal(DateTime.Today.AddDays(7).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), setCheck.GetValue<string>("NextCheck", null));
                }
                else if (strAnswer == "Cancel")
                {
                    Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), setCheck.GetValue<string>("NextCheck", null));
                }
            }
            Assert.Contains(PRODUCT_URL, _tsSession.Opened(1));
            Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), setCheck.GetValue<string>("NextCheck", null));
        }

        [Fact]
        public void ErrorDialogShowsTheLogAndTheScreenCapture()
        {
            // A bare context with the handlers added by hand, so no window opens and only these
            // three handlers run.
            ExecutionContext ecEditor = new ExecutionContext();
            string strDetails = null;
            Image imgCapture = null;

            // The handlers the editor adds at start-up, in its order.
            ecEditor.ErrorHandlers.Add(new EnvironmentCapture());
            ecEditor.ErrorHandlers.Add(new ScreenCapture());
            ecEditor.ErrorHandlers.Add(new ErrorDialog());
            // The error form is found by its title, built from ProductName; the answer reads its
            // single text box and picture box and presses Close.
            DialogAnswer daError = DialogAnswer.Titled(ecEditor.ProductName + " - Error", f =>
            {
                strDetails = Ui.All(f).OfType<TextBox>().Single().Text;
                imgCapture = Ui.All(f).OfType<PictureBox>().Single().Image;
                Ui.Click(f, "Close");
            });
            ecEditor.Error_Handle("Opening the options", new ArgumentOutOfRangeException("value", "out of range"), false);
            daError.Done();

            // Single requires exactly one capture file, and the details text must name its path.
            string strCapture = Directory.GetFiles(ecEditor.UserDataPath, "ScreenCapture-*.png").Single();
            Assert.Contains("Opening the options", strDetails);
            Assert.Contains("Log: " + Logging.LogFile, strDetails);
            Assert.Contains("Screen capture: " + strCapture, strDetails);
            // The captured image is as wide as the primary screen.
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width, imgCapture.Width);
            Assert.Contains("out of range", File.ReadAllText(Logging.LogFile));
        }

        [Fact]
        public void ExtensionSetInTheManagerOpensWithItsTokensAndIsOffered()
        {
            Tests.Extensions.TestRegistry.Isolate();
            new Manager.ExecutionContext();
            using (Manager.Form_Main frmManager = new Manager.Form_Main())
            {
                frmManager.Show();
                TextDelimeterControl tdcTokens = Ui.Find<TextDelimeterControl>(frmManager, "textDelimeterControl");
                // The extension typed here is not written the same way as report.scv, yet that
                // file opens with these tokens and *.scv is offered.
                Ui.Find<ComboBox>(frmManager, "tbExtension").Text = ".Sc-V";
                // Semicolon-separated fields, quoted with double quotes and with a header row, so
                // "x;y" must come back as one cell.
                tdcTokens.RecordClose = @"\r\n";
                tdcTokens.FieldOpen = "\"";
                tdcTokens.FieldClose = "\"";
                tdcTokens.FieldSeparate = ";";
                tdcTokens.HasHeader = true;
                // Set stores the extension with its tokens, Done closes the manager, and the using
                // block disposes it before the editor starts.
                Ui.Find<Button>(frmManager, "btnSet").PerformClick();
                Ui.Find<Button>(frmManager, "btnDone").PerformClick();
            }

            // Opened through a new editor context, which picks up what the manager set.
            Control_View cvOpened = Editor_Open("report.scv", "Name;Note\r\nalpha;\"x;y\"\r\nbeta;plain").GetCurrentView();

            Assert.Equal(new[] { "Name", "Note" }, cvOpened.CurrentSource.Columns.Cast<GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Column>().Select(c => c.Name));
            Assert.Equal("x;y", cvOpened.CurrentSource[0, 1]);
            // The open filter is split on '|', and its second part, split on ';', is the pattern
            // list that must now include *.scv.
            Assert.Contains("*.scv", ExecutionContext.Current.AscociatedFiles.MakeOpenFilter(true).Split('|')[1].Split(';'));
        }
    }
}
