using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Threading.Managment;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;

namespace Tests.MainForm
{
    /// <summary>
    /// The editor's main window, driven as the program joins it: a file opened in a new window,
    /// its pages, the find/replace dialog and the record page through the window's broker, saving,
    /// closing, and background tasks. The data folders go to a temporary folder.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        private const string CSV_TEXT = "Name,Value\r\na,1\r\nb,\"x,y\"\r\nc,3";
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;
        private readonly string _strFile;

        private class RecordingOperation : DataOperation
        {
            public List<string> Calls = new List<string>();
            public Exception Fault;

            public override void Initialise() { Calls.Add("Initialise"); }
            public override void Process(IMonitor monProgress)
            {
                Calls.Add(monProgress != null && monProgress.IsExecuting() ? "Process" : "Process without monitor");
                if (Fault != null) throw Fault;
            }
            public override void Finalise(bool bSucessful) { Calls.Add("Finalise " + bSucessful); }
        }

        public FormMainTests()
        {
            _strFile = _tsSession.MakeFile("data.csv", CSV_TEXT);
            _frmMain = _tsSession.Open(_strFile);
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        [Fact]
        public void OpenedFileShowsAsTheMainPageAndSavesBackEqual()
        {
            Assert.True(_frmMain.HaveReport());
            Assert.True(_frmMain.IsCurrentDocument(_strFile));
            Assert.StartsWith("data.csv - ", _frmMain.Text);
            Assert.Equal(3, MainView.CurrentSource.Rows.Count);
            Assert.Equal("x,y", MainView.CurrentSource[1, 1]);
            Assert.Equal(_strFile, ExecutionContext.Current.RecentFiles[0]);

            string strCopy = Path.Combine(_tsSession.Root, "copy.csv");
            _frmMain.Report_Save(strCopy);
            Assert.Equal(CSV_TEXT, File.ReadAllText(strCopy));
            Assert.Equal(strCopy, _frmMain.DocumentPath);
            Assert.Equal(DialogResult.No, _frmMain.Action_CheckSave());
        }

        [Fact]
        public void ReplaceAllIsOneUndoStepThroughTheBroker()
        {
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdReplace)));
            Form_FindReplace frmFind = _frmMain.OwnedForms.OfType<Form_FindReplace>().Single();
            Assert.True(frmFind.ReplaceMode);

            frmFind.FindText = "A";
            // The replace box is the dialog's second text box.
            TextBox tbReplace = frmFind.Controls.OfType<TextBox>().ElementAt(1);
            tbReplace.Text = "c";
            Assert.Equal(1, frmFind.ReplaceAll());
            frmFind.FindText = "C";
            tbReplace.Text = "z";
            Assert.Equal(2, frmFind.ReplaceAll());
            Assert.Equal("z", MainView.CurrentSource[2, 0]);

            _frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("c", MainView.CurrentSource[0, 0]);
            Assert.Equal("c", MainView.CurrentSource[2, 0]);
        }

        [Fact]
        public void FindNextGoesOnFromTheCurrentCellAndRoundToTheStart()
        {
            MainView.CurrentCell = new Cell(1, 1);
            _frmMain.CommandBroker.Execute(typeof(CmdFind));
            Form_FindReplace frmFind = _frmMain.OwnedForms.OfType<Form_FindReplace>().Single();
            Assert.False(frmFind.ReplaceMode);
            frmFind.FindText = "a";

            _frmMain.CommandBroker.Execute(typeof(CmdFindNext));
            Assert.Equal(new Cell(0, 0), MainView.CurrentCell);
        }

        [Fact]
        public void FindAndReplaceMatchADateAsTheGridShowsIt()
        {
            _tsSession.MakeFile("dates.csv.columns", "<columns><column name=\"When\" type=\"Date\" format=\"yyyy-MM-dd\" /></columns>");
            Form_Main frmDates = _tsSession.Open(_tsSession.MakeFile("dates.csv", "When\r\n2023-12-31\r\n2024-01-05"));
            Control_View cvDates = frmDates.GetCurrentView();
            frmDates.CommandBroker.Execute(typeof(CmdReplace));
            Form_FindReplace frmFind = frmDates.OwnedForms.OfType<Form_FindReplace>().Single();

            frmFind.FindText = "2024-01";
            frmFind.Controls.OfType<TextBox>().ElementAt(1).Text = "2024-02";
            DialogAnswer daCount = DialogAnswer.Message("OK");
            Ui.Click(frmFind, "Replace All");
            daCount.Done();
            Assert.Equal(new DateTime(2024, 2, 5), cvDates.CurrentSource[1, 0]);

            frmFind.FindText = "02-05";
            frmDates.CommandBroker.Execute(typeof(CmdFindNext));
            Assert.Equal(new Cell(1, 0), cvDates.CurrentCell);
        }

        [Fact]
        public void FilterAndQuickFindPagesOpenAndClose()
        {
            Control_ViewHost vhFilter = _frmMain.CreateNewFilterPage();
            Control_ViewFilter cvfFilter = (Control_ViewFilter)vhFilter.ReportView;
            Column colName = cvfFilter.CurrentSource.Columns[0];
            cvfFilter.CurrentFilter[colName].Add(new Filter(Filter.Comparison.Equal, "b"));
            _frmMain.ShowViewHost(vhFilter);
            string strKey = vhFilter.Parent.Name;

            Assert.Same(vhFilter, _frmMain.FindFilterPage(strKey));
            Assert.Same(vhFilter, _frmMain.GetCurrentHost());
            Assert.Equal(1, cvfFilter.CurrentSource.Rows.Count);

            _frmMain.CommandBroker.Execute(typeof(CmdQuickFind));
            Assert.True(_frmMain.QuickFindPage_Showing());
            _frmMain.CommandBroker.Execute(typeof(CmdQuickFind));
            Assert.False(_frmMain.QuickFindPage_Showing());

            cvfFilter.CurrentFilter.Remove(colName);
            _frmMain.RemoveEmptyFilterPages();
            Assert.Null(_frmMain.FindFilterPage(strKey));
            Assert.True(vhFilter.IsDisposed);
        }

        [Fact]
        public void RecordPageShowsTheCurrentRow()
        {
            MainView.CurrentCell = new Cell(1, 0);
            _frmMain.CommandBroker.Execute(typeof(CmdRowPerPage));

            Form_RowPerPage frmRecord = _frmMain.OwnedForms.OfType<Form_RowPerPage>().Single();
            Assert.Equal("Name\tb" + Environment.NewLine + "Value\tx,y" + Environment.NewLine, Ui.Find<TextBox>(frmRecord).Text);
        }

        [Fact]
        public void RefreshReadsTheChangedFileAgain()
        {
            File.WriteAllText(_strFile, "Name,Value\r\nd,4");
            _frmMain.CommandBroker.Execute(typeof(CmdRefreshReport));

            Assert.Equal(1, MainView.CurrentSource.Rows.Count);
            Assert.Equal("d", MainView.CurrentSource[0, 0]);
            Assert.True(_frmMain.IsCurrentDocument(_strFile));
        }

        [Fact]
        public void CloseReportGoesBackToTheStartPage()
        {
            _frmMain.CommandBroker.Execute(typeof(CmdCloseReport));

            Assert.False(_frmMain.HaveReport());
            Assert.Equal(string.Empty, _frmMain.DocumentPath);
            Assert.Equal(ExecutionContext.Current.ProductName, _frmMain.Text);
            Assert.Null(_frmMain.GetCurrentHost());
        }

        [Fact]
        public void ClipboardTextBecomesAReportInAnEmptyWindow()
        {
            Clipboard.SetText("Name\tValue\r\nq\t9");
            Form_Main frmEmpty = _tsSession.Open(null);
            Assert.True(frmEmpty.CommandBroker.Execute(typeof(CmdNewReportClipboard)));

            Assert.True(frmEmpty.HaveReport());
            Assert.Equal(2, frmEmpty.GetCurrentView().CurrentSource.Rows.Count);
            Assert.Equal("9", frmEmpty.GetCurrentView().CurrentSource[1, 1]);
        }

        [Fact]
        public void BackgroundTaskRunsInOrderAndAFailureEndsWithFinaliseFalse()
        {
            RecordingOperation roGood = new RecordingOperation();
            _frmMain.ExecuteBackgroundTask("Good", roGood);
            Assert.Equal(new[] { "Initialise", "Process", "Finalise True" }, roGood.Calls);

            RecordingOperation roBad = new RecordingOperation { Fault = new InvalidDataException("bad row") };
            Assert.Throws<InvalidDataException>(() => _frmMain.ExecuteBackgroundTask("Bad", roBad));
            Assert.Equal(new[] { "Initialise", "Process", "Finalise False" }, roBad.Calls);
        }
    }
}
