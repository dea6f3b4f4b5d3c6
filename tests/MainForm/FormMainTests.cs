/*
 * Each test opens a fresh window on a three-row file whose second Value is a quoted "x,y".
 * Commands go through the window's broker, and the find/replace and record dialogs they open are
 * taken from the window's owned forms. The tests cover replace-all counts and one undo step per
 * replace-all, replace of the current match, find-next wrapping to the start, and matching dates
 * by their shown format. They also cover the record page and a report made from clipboard text in
 * an empty window.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using Tests.Shared;
using Xunit;

namespace Tests.MainForm
{
    /// <summary>
    /// The editor's main window, driven as the program joins it: the find/replace dialog, the record
    /// page and a report from the clipboard through the window's broker. The data folders go to a
    /// temporary folder.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// The quoted field keeps its comma, so row 1's Value reads "x,y".
        /// </summary>
        private const string CSV_TEXT = "Name,Value\r\na,1\r\nb,\"x,y\"\r\nc,3";
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public FormMainTests()
        {
            _frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", CSV_TEXT));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        [Fact]
        public void ReplaceAllIsOneUndoStepThroughTheBroker()
        {
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdReplace)));
            // Single requires exactly one find/replace dialog to be owned by the window.
            Form_FindReplace frmFind = _frmMain.OwnedForms.OfType<Form_FindReplace>().Single();
            Assert.True(frmFind.ReplaceMode);

            frmFind.FindText = "A";
            // The replace box is the dialog's second text box.
            TextBox tbReplace = frmFind.Controls.OfType<TextBox>().ElementAt(1);
            tbReplace.Text = "c";
            // "A" matches "a" regardless of case, so one cell changes. The next pass matches both
            // the new "c" at row 0 and the old "c" at row 2.
            Assert.Equal(1, frmFind.ReplaceAll());
            frmFind.FindText = "C";
            tbReplace.Text = "z";
            Assert.Equal(2, frmFind.ReplaceAll());
            Assert.Equal("z", MainView.CurrentSource[2, 0]);

            // One undo reverses only the second replace-all, turning both "z" cells back into "c".
            _frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("c", MainView.CurrentSource[0, 0]);
            Assert.Equal("c", MainView.CurrentSource[2, 0]);
        }

        [Fact]
        public void ReplaceChangesTheCurrentMatchAndAnEmptyFindTextChangesNothing()
        {
            _frmMain.CommandBroker.Execute(typeof(CmdReplace));
            Form_FindReplace frmFind = _frmMain.OwnedForms.OfType<Form_FindReplace>().Single();
            frmFind.Controls.OfType<TextBox>().ElementAt(1).Text = "q";
            MainView.CurrentCell = new Cell(0, 0);
            // An empty find text changes nothing and puts nothing on the undo stack.
            frmFind.FindText = "";
            frmFind.Replace();
            Assert.Equal("a", MainView.CurrentSource[0, 0]);
            Assert.False(_frmMain.CommandBroker.UndoStack.CanUndo());

            frmFind.FindText = "A";
            // The answer is set before Replace because Replace shows a message box; Done comes
            // after the call.
            DialogAnswer daNoMore = DialogAnswer.Message("OK");
            frmFind.Replace();
            daNoMore.Done();
            Assert.Equal("q", MainView.CurrentSource[0, 0]);
        }

        [Fact]
        public void FindNextGoesOnFromTheCurrentCellAndRoundToTheStart()
        {
            // The search starts after (1,1); no later cell holds "a", so it wraps to (0,0).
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
            // The column file beside the data makes When a Date column shown as yyyy-MM-dd, and
            // find and replace work on that shown text.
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
            // Only 2024-01-05 matches; the replaced text "2024-02-05" is stored back as a
            // DateTime.
            Assert.Equal(new DateTime(2024, 2, 5), cvDates.CurrentSource[1, 0]);

            frmFind.FindText = "02-05";
            frmDates.CommandBroker.Execute(typeof(CmdFindNext));
            Assert.Equal(new Cell(1, 0), cvDates.CurrentCell);
        }

        [Fact]
        public void RecordPageShowsTheCurrentRow()
        {
            MainView.CurrentCell = new Cell(1, 0);
            _frmMain.CommandBroker.Execute(typeof(CmdRowPerPage));

            Form_RowPerPage frmRecord = _frmMain.OwnedForms.OfType<Form_RowPerPage>().Single();
            // The record page shows one name, tab, value line for each column of the current row,
            // row 1 here.
            Assert.Equal("Name\tb" + Environment.NewLine + "Value\tx,y" + Environment.NewLine, Ui.Find<TextBox>(frmRecord).Text);
        }

        [Fact]
        public void ClipboardTextBecomesAReportInAnEmptyWindow()
        {
            Clipboard.SetText("Name\tValue\r\nq\t9");
            // Opening with no file gives a window with no report for the clipboard command to
            // fill.
            Form_Main frmEmpty = _tsSession.Open(null);
            Assert.True(frmEmpty.CommandBroker.Execute(typeof(CmdNewReportClipboard)));

            Assert.True(frmEmpty.HaveReport());
            // Two rows with "9" at row 1 means the first clipboard line is kept as a data row, not
            // taken as the header.
            Assert.Equal(2, frmEmpty.GetCurrentView().CurrentSource.Rows.Count);
            Assert.Equal("9", frmEmpty.GetCurrentView().CurrentSource[1, 1]);
        }
    }
}
