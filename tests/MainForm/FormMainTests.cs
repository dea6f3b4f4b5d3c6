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
            Form_FindReplace frmFind = _frmMain.OwnedForms.OfType<Form_FindReplace>().Single();
            Assert.True(frmFind.ReplaceMode);

            frmFind.FindText = "A";
            // The replace box is the dialog's second text box.
            frmFind.Controls.OfType<TextBox>().ElementAt(1).Text = "z";
            Assert.Equal(1, frmFind.ReplaceAll());
            Ui.Find<CheckBox>(frmFind, cb => cb.Text.Contains("wildcards")).Checked = true;
            frmFind.FindText = "?";
            Assert.Equal(5, frmFind.ReplaceAll());
            Assert.Equal("z", MainView.CurrentSource[2, 1]);

            _frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("z", MainView.CurrentSource[0, 0]);
            Assert.Equal("3", MainView.CurrentSource[2, 1]);
            Assert.Equal("x,y", MainView.CurrentSource[1, 1]);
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
        public void RecordPageShowsTheCurrentRow()
        {
            MainView.CurrentCell = new Cell(1, 0);
            _frmMain.CommandBroker.Execute(typeof(CmdRowPerPage));

            Form_RowPerPage frmRecord = _frmMain.OwnedForms.OfType<Form_RowPerPage>().Single();
            Assert.Equal("Name\tb" + Environment.NewLine + "Value\tx,y" + Environment.NewLine, Ui.Find<TextBox>(frmRecord).Text);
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
    }
}
