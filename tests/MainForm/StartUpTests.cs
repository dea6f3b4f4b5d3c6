using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Logging;
using GalroRo.Products.TabularTextEditor;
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
        private readonly string _strRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _strFile;
        private readonly List<EditorContext> _lstStarted = new List<EditorContext>();

        private class EditorContext : ExecutionContext
        {
            public void Start(params string[] astrArgs)
            {
                CommandLine = new CommandLine(astrArgs);
                ApplicationInitialise();
            }

            /// <summary>
            /// The user closes every window; then the program ends.
            /// </summary>
            public void Close()
            {
                foreach (Form frmOpen in Forms.ToArray())
                {
                    frmOpen.Close();
                }
                ApplicationClosing();
            }

            public Form_Main Window(int iIndex)
            {
                return (Form_Main)Forms[iIndex];
            }
        }

        public StartUpTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_strRoot, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_strRoot, "data"));
            Directory.CreateDirectory(_strRoot);
            _strFile = Path.Combine(_strRoot, "data.csv");
            File.WriteAllText(_strFile, "Name,Value\r\na,1\r\nb,2");
        }

        public void Dispose()
        {
            foreach (EditorContext ecStarted in _lstStarted)
            {
                foreach (Form frmOpen in ecStarted.Forms.ToArray())
                {
                    frmOpen.Dispose();
                }
            }
            Directory.Delete(_strRoot, true);
        }

        private EditorContext Start(params string[] astrArgs)
        {
            EditorContext ecStart = new EditorContext();
            _lstStarted.Add(ecStart);
            ecStart.Start(astrArgs);
            return ecStart;
        }

        [Fact]
        public void StartWithoutArgumentsShowsTheStartPage()
        {
            EditorContext ecEditor = Start();

            Assert.Single(ecEditor.Forms);
            Assert.True(ecEditor.Window(0).Visible);
            Assert.False(ecEditor.Window(0).HaveReport());
            Assert.NotNull(WindowDriver.Find<Control_StartPage>(ecEditor.Window(0)));
        }

        [Fact]
        public void FileArgumentOpensInItsWindowAndAMissingOneIsSkipped()
        {
            EditorContext ecEditor = Start(Path.Combine(_strRoot, "missing.csv"), _strFile);

            Assert.Single(ecEditor.Forms);
            Assert.True(ecEditor.Window(0).IsCurrentDocument(_strFile));
            Assert.Null(WindowDriver.Find<Control_StartPage>(ecEditor.Window(0)));
        }

        [Fact]
        public void LaterLaunchOpensItsFileOnceThenBringsThatWindowBack()
        {
            EditorContext ecEditor = Start();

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
            WindowDriver.Find<SplitContainer>(vhFirst).SplitterDistance = vhFirst.Height - 200;
            vhFirst.EditPanelVisible = false;
            ecFirst.Close();

            EditorContext ecSecond = Start();
            Form_Main frmSecond = ecSecond.Window(0);
            LinkLabel llRecent = WindowDriver.Find<LinkLabel>(frmSecond, ll => ll.Text == "data.csv");
            WindowDriver.ClickLink(llRecent, 0);

            Assert.True(frmSecond.IsCurrentDocument(_strFile));
            Control_ViewHost vhSecond = frmSecond.GetCurrentHost();
            vhSecond.EditPanelVisible = true;
            Assert.Equal(200, vhSecond.Height - WindowDriver.Find<SplitContainer>(vhSecond).SplitterDistance);
        }

        [Fact]
        public void ShortcutsRunTheirMenuCommandButEditingKeysStayWithATextBox()
        {
            const int WM_KEYDOWN = 0x100;
            Form_Main frmMain = Start(_strFile).Window(0);
            Control_ViewHost vhMain = frmMain.GetCurrentHost();
            vhMain.EditPanelVisible = true;
            TextBoxBase tbEdit = WindowDriver.Find<TextBoxBase>(vhMain.EditPanel);
            Message msgDelete = Message.Create(tbEdit.Handle, WM_KEYDOWN, (IntPtr)Keys.Delete, IntPtr.Zero);

            Assert.False(tbEdit.PreProcessMessage(ref msgDelete));
            Assert.Equal("a", frmMain.GetCurrentView().CurrentSource[0, 0]);

            Control cntGrid = WindowDriver.Find<DataGridView>(frmMain.GetCurrentView());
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
            EditorContext ecEditor = new EditorContext();
            _lstStarted.Add(ecEditor);
            ecEditor.RecentFiles.Add(_strFile);
            ecEditor.Start();
            string strShown = null;
            System.Threading.ThreadExceptionEventHandler tehRoute = delegate (object sender, System.Threading.ThreadExceptionEventArgs e)
            {
                // As the entry point routes errors of the user interface.
                ecEditor.Error_Handle("Unhandled error in the user interface", e.Exception, false);
            };

            Application.ThreadException += tehRoute;
            try
            {
                WindowDriver.AnswerWhenShown<Form>(frm => frm.Text.EndsWith(" - Error"), delegate (Form frmError)
                {
                    strShown = WindowDriver.Find<Label>(frmError).Text;
                    frmError.Close();
                });
                WindowDriver.ClickLink(WindowDriver.Find<LinkLabel>(ecEditor.Window(0), ll => ll.Text == "data.csv"), 0);
            }
            finally
            {
                Application.ThreadException -= tehRoute;
            }

            Assert.Contains("can go on", strShown);
            Assert.Contains("System.Xml.XmlException", File.ReadAllText(Logging.LogFile));
            Assert.NotEmpty(Directory.GetFiles(ecEditor.UserDataPath, "ScreenCapture-*.png"));
            Assert.False(ecEditor.Window(0).HaveReport());
        }
    }
}
