/*
 * Drives the editor's start-up through a nested subclass of ExecutionContext that sets the command
 * line and calls ApplicationInitialise, so a test gets a live context whose Forms collection holds
 * the main windows without a message loop. xUnit makes a new instance of the class for each fact,
 * so each test gets its own session and a three-line CSV file: the constructor creates them and
 * Dispose removes them. Tests inspect the windows through Window, the Ui helpers and the context's
 * own members. The restart test closes one context through Close before starting a second, which
 * then offers the file the first one opened. The error test sends Application.ThreadException to
 * Error_Handle for the length of one click and answers the error dialog by its title.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Logging;
using GalroRo.Products.TabularTextEditor;
using Tests.Shared;
using Xunit;

namespace Tests.MainForm
{
    /// <summary>
    /// The editor's start-up jobs, run through its own context as the entry point runs it (without
    /// the message loop): the start page, a file on the command line, a later launch, a restart
    /// with the kept settings, and an error inside a command. The data folders go to a temporary
    /// folder.
    /// </summary>
    public class StartUpTests : IDisposable
    {
        /// <summary>
        /// One session per test instance, so the folders and the file below belong to a single
        /// fact.
        /// </summary>
        private readonly TestSession _tsSession = new TestSession(false);
        /// <summary>
        /// Full path of data.csv as MakeFile returns it; the restart and error tests find its
        /// recent-file link by the text data.csv, so renaming the file means changing those lookups
        /// too.
        /// </summary>
        private readonly string _strFile;

        /// <summary>
        /// Wraps the base context's start and close steps so a test can run them in order; Forms,
        /// RecentFiles, UserDataPath and the rest come from the base.
        /// </summary>
        private class EditorContext : ExecutionContext
        {
            public void Start(params string[] astrArgs)
            {
                // The command line is set before ApplicationInitialise runs: in the tests, a file
                // argument opens that file and no argument leaves the start page.
                CommandLine = new CommandLine(astrArgs);
                ApplicationInitialise();
            }

            /// <summary>
            /// The user closes every window; then the program ends.
            /// </summary>
            public void Close()
            {
                // Iterates over a copy, so a window that leaves Forms as it closes does not break
                // the enumeration.
                foreach (Form frmOpen in Forms.ToArray())
                {
                    frmOpen.Close();
                }
                // Runs only after every window is closed, as at the end of a real session; the
                // restart test needs this step for the next context to offer the recent file and
                // the panel height.
                ApplicationClosing();
            }

            /// <summary>
            /// Casts without a check; the tests only pass indexes of main windows that exist.
            /// </summary>
            public Form_Main Window(int iIndex)
            {
                return (Form_Main)Forms[iIndex];
            }
        }

        public StartUpTests()
        {
            // A header and two rows, so cell [0, 0] holds "a", which the shortcut test reads
            // before and after Delete.
            _strFile = _tsSession.MakeFile("data.csv", "Name,Value\r\na,1\r\nb,2");
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        private EditorContext Start(params string[] astrArgs)
        {
            EditorContext ecStart = new EditorContext();
            ecStart.Start(astrArgs);
            return ecStart;
        }

        [Fact]
        public void StartWithoutArgumentsShowsTheStartPage()
        {
            EditorContext ecEditor = Start();

            Assert.Single(ecEditor.Forms);
            Assert.True(ecEditor.Window(0).Visible);
            // No report in the window yet, while the start page control is found in it.
            Assert.False(ecEditor.Window(0).HaveReport());
            Assert.NotNull(Ui.Find<Control_StartPage>(ecEditor.Window(0)));
        }

        [Fact]
        public void FileArgumentOpensInItsWindowAndAMissingOneIsSkipped()
        {
            // The missing path comes first, so the test also shows that a bad argument does not
            // stop the later one, and the file still opens in the single window.
            EditorContext ecEditor = Start(Path.Combine(_tsSession.Root, "missing.csv"), _strFile);

            Assert.Single(ecEditor.Forms);
            Assert.True(ecEditor.Window(0).IsCurrentDocument(_strFile));
            Assert.Null(Ui.Find<Control_StartPage>(ecEditor.Window(0)));
        }

        [Fact]
        public void LaterLaunchOpensItsFileOnceThenBringsThatWindowBack()
        {
            EditorContext ecEditor = Start();

            // Two launches with the same file: the first adds a second window with it, the second
            // must not add a third, and the first window keeps no report.
            ecEditor.ApplicationStartInstance(new[] { _strFile });
            ecEditor.ApplicationStartInstance(new[] { _strFile });

            Assert.Equal(2, ecEditor.Forms.Count);
            Assert.False(ecEditor.Window(0).HaveReport());
            Assert.True(ecEditor.Window(1).IsCurrentDocument(_strFile));
        }

        [Fact]
        public void RestartKeepsTheRecentFilesAndTheEditPanelHeight()
        {
            EditorContext ecFirst = Start(_strFile);
            Control_ViewHost vhFirst = ecFirst.Window(0).GetCurrentHost();
            vhFirst.EditPanelVisible = true;
            // Height - 200 leaves 200 pixels below the splitter for the edit panel; hiding the
            // panel again before closing checks that the height survives while the panel is
            // hidden.
            Ui.Find<SplitContainer>(vhFirst).SplitterDistance = vhFirst.Height - 200;
            vhFirst.EditPanelVisible = false;
            ecFirst.Close();

            EditorContext ecSecond = Start();
            Form_Main frmSecond = ecSecond.Window(0);
            // The recent list shows the file name, not the full path; clicking the link opens the
            // file in this window.
            LinkLabel llRecent = Ui.Find<LinkLabel>(frmSecond, ll => ll.Text == "data.csv");
            Ui.ClickLink(llRecent);

            Assert.True(frmSecond.IsCurrentDocument(_strFile));
            Control_ViewHost vhSecond = frmSecond.GetCurrentHost();
            vhSecond.EditPanelVisible = true;
            // Height minus SplitterDistance must again be 200, the height set in the first
            // context.
            Assert.Equal(200, vhSecond.Height - Ui.Find<SplitContainer>(vhSecond).SplitterDistance);
        }

        [Fact]
        public void ShortcutsRunTheirMenuCommandButEditingKeysStayWithATextBox()
        {
            // The key-down message is built by hand and passed to PreProcessMessage, the step
            // where shortcut keys are taken before the control's own handling.
            const int WM_KEYDOWN = 0x100;
            Form_Main frmMain = Start(_strFile).Window(0);
            Control_ViewHost vhMain = frmMain.GetCurrentHost();
            vhMain.EditPanelVisible = true;
            TextBoxBase tbEdit = Ui.Find<TextBoxBase>(vhMain.EditPanel);
            Message msgDelete = Message.Create(tbEdit.Handle, WM_KEYDOWN, (IntPtr)Keys.Delete, IntPtr.Zero);

            // false means the text box kept Delete for its own editing, so the grid cell is
            // unchanged.
            Assert.False(tbEdit.PreProcessMessage(ref msgDelete));
            Assert.Equal("a", frmMain.GetCurrentView().CurrentSource[0, 0]);

            Control cntGrid = Ui.Find<DataGridView>(frmMain.GetCurrentView());
            // The same message aimed at the grid is taken as the shortcut, which clears cell [0,
            // 0].
            msgDelete.HWnd = cntGrid.Handle;
            Assert.True(cntGrid.PreProcessMessage(ref msgDelete));
            Assert.Null(frmMain.GetCurrentView().CurrentSource[0, 0]);
        }

        [Fact]
        public void ErrorInACommandIsLoggedAndShown()
        {
            // The file's saved column layout was cut short, as when the program was stopped while
            // writing it.
            File.WriteAllText(_strFile + ".columns", "<columns><column name=\"Name\"");
            // A fresh context with the file already in its recent list, so the start page offers
            // its link with no command-line argument.
            EditorContext ecEditor = new EditorContext();
            ecEditor.RecentFiles.Add(_strFile);
            ecEditor.Start();
            string strShown = null;
            System.Threading.ThreadExceptionEventHandler tehRoute = delegate (object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                // As the entry point routes errors of the user interface.
                ecEditor.Error_Handle("Unhandled error in the user interface", e.Exception, false);
            };

            // Subscribed only around the click and removed in finally, because
            // Application.ThreadException is static and would otherwise stay attached for later
            // tests.
            Application.ThreadException += tehRoute;
            try
            {
                // Registered before the click that raises the error; it records the label text and
                // closes the dialog.
                DialogAnswer.Titled(ecEditor.ProductName + " - Error", delegate (Form frmError)
                {
                    strShown = Ui.Find<Label>(frmError).Text;
                    frmError.Close();
                });
                Ui.ClickLink(Ui.Find<LinkLabel>(ecEditor.Window(0), ll => ll.Text == "data.csv"));
            }
            finally
            {
                Application.ThreadException -= tehRoute;
            }

            // The message tells the user they can go on, the log holds the XML error from the
            // cut-short .columns file, a screen capture is written to the user data folder, and
            // the window still has no report.
            Assert.Contains("can go on", strShown);
            Assert.Contains("System.Xml.XmlException", File.ReadAllText(Logging.LogFile));
            Assert.NotEmpty(Directory.GetFiles(ecEditor.UserDataPath, "ScreenCapture-*.png"));
            Assert.False(ecEditor.Window(0).HaveReport());
        }
    }
}
