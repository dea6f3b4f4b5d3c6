/*
 * Each test gets a fresh TestSession whose window opens data.csv with the rows a/1, b/2 and c/3,
 * and Dispose closes that session. The tests send commands by type through the window's
 * CommandBroker. They check which page's view a command reaches, that a target refuses types it
 * does not hold, and that the Undo menu item follows CanExecute when the idle event is raised.
 * They also check the order of undo and redo, and that CanExecute for a clipboard-reading command
 * is asked only one to three times in half a second of idle message loop.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// The broker's rules, through the editor's own window, targets and commands: which target a
    /// command runs on, refused types, sources disabled by CanExecute and the order of undo and redo
    /// (a LinkLabel's parameter is taken by the filter jobs' header link test).
    /// </summary>
    public class CommandBrokerTests : IDisposable
    {
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public CommandBrokerTests()
        {
            // xUnit builds a new instance for each test, so every test starts from an unchanged
            // file and an empty undo stack.
            _frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", "Name,Value\r\na,1\r\nb,2\r\nc,3"));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        /// <summary>
        /// Read on each use, so it is always the view current in the main window at that moment.
        /// </summary>
        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        /// <summary>
        /// A filter page on the report with one filter on each column.
        /// </summary>
        private Control_ViewFilter ShowFilterPage()
        {
            Control_ViewHost vhFilter = _frmMain.CreateNewFilterPage();
            Control_ViewFilter cvfFilter = (Control_ViewFilter)vhFilter.ReportView;
            // Contains "b" on Name and equals "2" on Value leave only the row b/2, so selecting
            // everything on this page gives two cells.
            cvfFilter.CurrentFilter[cvfFilter.CurrentSource.Columns[0]].Add(new Filter(Filter.Comparison.Contain, "b"));
            cvfFilter.CurrentFilter[cvfFilter.CurrentSource.Columns[1]].Add(new Filter(Filter.Comparison.Equal, "2"));
            _frmMain.ShowViewHost(vhFilter);
            return cvfFilter;
        }

        [Fact]
        public void CommandRunsOnTheViewOfTheShownPage()
        {
            Control_ViewFilter cvfFilter = ShowFilterPage();
            DataGridView dgvFilter = Ui.Find<DataGridView>(cvfFilter);
            DataGridView dgvMain = Ui.Find<DataGridView>(MainView);

            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdSelectAll)));
            Assert.Equal(2, dgvFilter.SelectedCells.Count);
            // At most the main grid's current cell may be selected, which shows the command went
            // to the filter page alone.
            Assert.True(dgvMain.SelectedCells.Count <= 1);

            _frmMain.ShowViewHost(FindHost(MainView));
            _frmMain.CommandBroker.Execute(typeof(CmdSelect));
            // Once the main page is shown, CmdSelect reaches the main grid and leaves no cells
            // selected there, while the filter grid keeps its two cells.
            Assert.Equal(0, dgvMain.SelectedCells.Count);
            Assert.Equal(2, dgvFilter.SelectedCells.Count);
        }

        [Fact]
        public void TypeTheActiveTargetDoesNotAcceptIsRefused()
        {
            Control_ViewFilter cvfFilter = ShowFilterPage();

            // A filter page is read-only: its target takes no editing commands.
            cvfFilter.CurrentCell = new Cell(0, 0);
            // The false result means the broker refused the type, and the main source's Name cell
            // at row 1 still holds "b".
            Assert.False(_frmMain.CommandBroker.Execute(typeof(CmdDelete)));
            Assert.Equal("b", MainView.CurrentSource[1, 0]);

            _frmMain.ShowViewHost(FindHost(MainView));
            // CmdFilterClose is refused while the main page is shown, so the filter page stays
            // open.
            Assert.False(_frmMain.CommandBroker.Execute(typeof(CmdFilterClose)));
            Assert.False(cvfFilter.IsDisposed);
        }

        [Fact]
        public void SourceIsDisabledWhileCanExecuteIsFalse()
        {
            ToolStripItem tsiUndo = Ui.MenuItem(_frmMain, "&Edit", "&Undo");

            // The menu item's Enabled state is only checked after the idle event, which the test
            // raises by hand; with nothing done yet, Undo is disabled.
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(tsiUndo.Enabled);

            MainView.CurrentCell = new Cell(0, 0);
            _frmMain.CommandBroker.Execute(typeof(CmdDelete));
            Application.RaiseIdle(EventArgs.Empty);
            Assert.True(tsiUndo.Enabled);

            // The click runs the undo through the menu source, restoring "a" and emptying the
            // stack again.
            tsiUndo.PerformClick();
            Application.RaiseIdle(EventArgs.Empty);
            Assert.False(tsiUndo.Enabled);
            Assert.Equal("a", MainView.CurrentSource[0, 0]);
        }

        [Fact]
        public void UndoTakesBackTheLatestFirstAndANewCommandEndsRedo()
        {
            MainView.CurrentCell = new Cell(0, 0);
            _frmMain.CommandBroker.Execute(typeof(CmdDelete));
            MainView.CurrentCell = new Cell(2, 1);
            _frmMain.CommandBroker.Execute(typeof(CmdDelete));

            // Undo takes back the second deletion first: (2,1) is "3" again while (0,0) is still
            // empty.
            _frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("3", MainView.CurrentSource[2, 1]);
            // A cleared cell may read as null or as "", so both count as empty.
            Assert.Equal(string.Empty, MainView.CurrentSource[0, 0] ?? string.Empty);
            _frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("a", MainView.CurrentSource[0, 0]);

            // Redo repeats the older of the two undone deletions, clearing (0,0) only and leaving
            // the other one redoable.
            _frmMain.CommandBroker.Execute(typeof(CmdRedo));
            Assert.Equal(string.Empty, MainView.CurrentSource[0, 0] ?? string.Empty);
            Assert.Equal("3", MainView.CurrentSource[2, 1]);
            Assert.True(_frmMain.CommandBroker.UndoStack.CanRedo());

            MainView.CurrentCell = new Cell(1, 0);
            // Executing a new command clears what was left to redo.
            _frmMain.CommandBroker.Execute(typeof(CmdDelete));
            Assert.False(_frmMain.CommandBroker.UndoStack.CanRedo());
        }

        [Fact]
        public void IdleWindowStopsAskingACommandThatReadsTheClipboard()
        {
            _frmMain.CommandBroker.Targets.AddTarget(new TargetReadsClipboard(_frmMain));
            ToolStripButton tsbRead = new ToolStripButton();
            _frmMain.CommandBroker.Sources.Add(tsbRead, typeof(CmdReadsClipboard));
            // The returned process puts "a\tb" on the clipboard, so ContainsText is true during
            // the wait; it is killed afterwards if still running.
            Process prcOwner = Ui.ClipboardOwner("a\tb");
            try
            {
                // The counter is reset just before the wait so that only calls made during the
                // idle loop are counted.
                CmdReadsClipboard.Asked = 0;
                // Half a second of a message loop in which nobody uses the window.
                using (Form frmWait = new Form())
                using (Timer tmrClose = new Timer { Interval = 500 })
                {
                    tmrClose.Tick += delegate { frmWait.Close(); };
                    tmrClose.Start();
                    // ShowDialog runs a modal message loop until the timer closes the form after
                    // 500 ms, which is the idle time being measured.
                    frmWait.ShowDialog();
                }
            }
            finally
            {
                if (!prcOwner.HasExited) prcOwner.Kill();
            }
            // One to three calls over half a second means CanExecute is not asked on every idle
            // event, and the last answer still leaves the button enabled.
            Assert.InRange(CmdReadsClipboard.Asked, 1, 3);
            Assert.True(tsbRead.Enabled);
        }

        /// <summary>
        /// Judges from the clipboard whether it can run, as Paste does, and counts how often it is
        /// asked.
        /// </summary>
        private class CmdReadsClipboard : ICommand
        {
            /// <summary>
            /// Static, because the broker calls the static CanExecute without an instance; the test
            /// resets it before use.
            /// </summary>
            public static int Asked;

            private CmdReadsClipboard() { }

            public bool Execute(Target target, object[] aobjParams) { return true; }

            public static bool CanExecute(Target target)
            {
                Asked++;
                return Clipboard.ContainsText();
            }
        }

        private class TargetReadsClipboard : Target
        {
            /// <summary>
            /// The target wraps the main window and holds this one command type, so the broker has
            /// somewhere to send it.
            /// </summary>
            public TargetReadsClipboard(Control cntTarget) : base(cntTarget) { Add(typeof(CmdReadsClipboard)); }
        }

        /// <summary>
        /// Walks up the parents until it reaches the Control_ViewHost that holds the view, so the
        /// view must sit inside one.
        /// </summary>
        private static Control_ViewHost FindHost(Control cntView)
        {
            Control cnt = cntView;
            while (!(cnt is Control_ViewHost))
            {
                cnt = cnt.Parent;
            }
            return (Control_ViewHost)cnt;
        }
    }
}
