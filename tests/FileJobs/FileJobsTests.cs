/*
 * Runs the editor's file jobs end to end through a real main window. It covers opening from the
 * start page, the recent list, the menu and a later launch; editing and undo; save and save as;
 * new empty or random reports; clipboard and file import; refresh; and closing with pending edits.
 * Each test opens its own window from a fresh TestSession and answers any dialog beforehand with
 * DialogAnswer. It then clicks links and menu items, presses keys or executes commands through the
 * window's CommandBroker. The helpers read the current view, its grid, the text editor inside the
 * grid's editing control, and a table of formatted cells for comparing two reports.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Text.Parser;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.GUI.DataGrid;
using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace Tests.FileJobs
{
    /// <summary>
    /// The editor's file jobs as a user runs them: from the start page, the menus and the command
    /// line, with the dialogs they open answered. Each test has its own data folders and files.
    /// </summary>
    public class FileJobsTests : IDisposable
    {
        /// <summary>
        /// Three data rows follow the header: a plain row, one with a quoted comma and doubled
        /// quotes, and one whose quoted Note spans two lines. Rows 0 to 2 are therefore a, b and c.
        /// </summary>
        private const string COMMA = "Name,Value,Note\r\na,1,plain\r\nb,\"x,y\",\"say \"\"hi\"\"\"\r\nc,3,\"line1\r\nline2\"";
        private readonly TestSession _tsSession = new TestSession();

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        private static View Source(Form_Main frmMain)
        {
            return frmMain.GetCurrentView().CurrentSource;
        }

        private static CustomDataGridView Grid(Form_Main frmMain)
        {
            return Ui.Grid(frmMain.GetCurrentView());
        }

        private static EditorText Editor(CustomDataGridView dgvGrid)
        {
            // Single() needs exactly one EditorText among the editing control's controls, so this
            // helper only works while a cell is in edit mode.
            return Ui.All(dgvGrid.EditingControl).OfType<EditorText>().Single();
        }

        /// <summary>
        /// Collects formatted values row by row, so two reports compare as they display.
        /// </summary>
        private static string[][] Cells(View vwSource)
        {
            return Enumerable.Range(0, vwSource.Rows.Count)
                .Select(r => Enumerable.Range(0, vwSource.Columns.Count).Select(c => vwSource.GetFormatedValue(r, vwSource.Columns[c])).ToArray()).ToArray();
        }

        [Fact]
        public void StartPageOpenLinkAsksForTheFile()
        {
            string strPipe = _tsSession.MakeFile("pipe.psv", "Name|Value\r\nb|\"x|y\"");
            Form_Main frmMain = _tsSession.Open(null);

            // The link opens the Open Report dialog, which is answered with the pipe file.
            DialogAnswer.File("Open Report", strPipe);
            Ui.ClickLink(Ui.Find<LinkLabel>(frmMain, "llblOpenFile"));

            Assert.True(frmMain.IsCurrentDocument(strPipe));
            // The .psv file is split on pipes, and the quoted x|y stays one cell.
            Assert.Equal("x|y", Source(frmMain)[0, 1]);
            // The title is the file name, a dash and the product name.
            Assert.Equal("pipe.psv - " + ExecutionContext.Current.ProductName, frmMain.Text);
        }

        [Fact]
        public void RecentFileLinkOpensItsFileWithTheTokensOfItsExtension()
        {
            string strTab = _tsSession.MakeFile("data.tab", "Name\tValue\r\n\"q\"\t2");
            // Added before the window opens, so that the start page lists the file.
            ExecutionContext.Current.RecentFiles.Add(strTab);
            Form_Main frmMain = _tsSession.Open(null);

            Ui.ClickLink(Ui.Find<Panel>(frmMain, "pnlRecentFiles").Controls.OfType<LinkLabel>().Single(l => l.Text == "data.tab"));

            Assert.True(frmMain.IsCurrentDocument(strTab));
            // In the .tab file the quotes stay part of the value.
            Assert.Equal("\"q\"", Source(frmMain)[0, 0]);
        }

        [Fact]
        public void MenuOpensASecondFileInANewWindowAndAnOpenFileComesForward()
        {
            string strComma = _tsSession.MakeFile("data.csv", COMMA);
            string strPipe = _tsSession.MakeFile("pipe.psv", "A|B\r\n1|2");
            Form_Main frmMain = _tsSession.Open(strComma);

            DialogAnswer.File("Open Report", strPipe);
            // With a report already shown, File > Open puts the second file in a new window, not
            // in place of the first.
            Ui.MenuItem(frmMain, "&File", "&Open...").PerformClick();

            Assert.Equal(2, ExecutionContext.Current.Forms.Count);
            Assert.True(((Form_Main)ExecutionContext.Current.Forms[1]).IsCurrentDocument(strPipe));
            Assert.True(frmMain.IsCurrentDocument(strComma));

            // A later launch with files: the open one comes forward, a missing one is left out.
            ExecutionContext.Current.ApplicationStartInstance(new[] { strComma, strPipe, Path.Combine(_tsSession.Root, "missing.csv") });
            Assert.Equal(2, ExecutionContext.Current.Forms.Count);
        }

        [Fact]
        public void MissingFileIsNotOpened()
        {
            Form_Main frmMain = _tsSession.Open(null);

            // Opening a path that does not exist throws, and the window is left with no report and
            // an empty document path.
            Assert.Throws<FileNotFoundException>(() => frmMain.Report_Open(Path.Combine(_tsSession.Root, "missing.csv")));
            Assert.False(frmMain.HaveReport());
            Assert.Equal(string.Empty, frmMain.DocumentPath);
        }

        [Fact]
        public void CellEditInTheGridIsOneUndoStep()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            CustomDataGridView dgvGrid = Grid(frmMain);
            // A plain letter key does not start editing, so F2 is used below.
            Assert.False(dgvGrid.CurrentCell.KeyEntersEditMode(new KeyEventArgs(Keys.Z)));

            Ui.Key(dgvGrid, Keys.F2);
            EditorText etEditor = Editor(dgvGrid);
            etEditor.Text = "zz";
            // Return commits the edit and moves the current cell down to grid row 1.
            Ui.Key(etEditor, Keys.Return);

            Assert.False(dgvGrid.IsCurrentCellInEditMode);
            Assert.Equal(1, dgvGrid.CurrentCell.RowIndex);
            Assert.Equal("zz", Source(frmMain)[0, 0]);
            Ui.Key(dgvGrid, Keys.F2);
            Editor(dgvGrid).Text = "yy";
            // Tab commits the second edit, made on row 1.
            Ui.Key(Editor(dgvGrid), Keys.Tab);
            Assert.Equal("yy", Source(frmMain)[1, 0]);

            // Each committed cell edit is its own undo step: the first undo restores only b, and
            // the second restores a.
            frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("b", Source(frmMain)[1, 0]);
            Assert.Equal("zz", Source(frmMain)[0, 0]);
            frmMain.CommandBroker.Execute(typeof(CmdUndo));
            Assert.Equal("a", Source(frmMain)[0, 0]);
        }

        [Fact]
        public void SaveRewritesTheFileInTheGridsRowOrderWithItsRaggedRowFilledAndReopensEqual()
        {
            // The last row has two fields and a trailing line break; row 1 holds a quoted comma
            // and doubled quotes.
            string strFile = _tsSession.MakeFile("ragged.csv", "A,B,C\r\n1,\"x,\"\"y\"\"\",3\r\n4,5\r\n");
            Form_Main frmMain = _tsSession.Open(strFile);
            // Source row 1 (4,5) becomes four. A row is then added at that cell and filled with
            // new, so in grid order new sits before four.
            Source(frmMain).SetValue(1, 0, "four");
            frmMain.GetCurrentView().CurrentCell = new Cell(1, 0);
            frmMain.CommandBroker.Execute(typeof(CmdAddRow));
            Editor(Grid(frmMain)).Text = "new";
            Ui.Key(Editor(Grid(frmMain)), Keys.Return);

            Assert.True(frmMain.CommandBroker.Execute(typeof(CmdSaveReport)));

            // The saved text follows grid order, pads the short row with an empty third field,
            // quotes only the field that needs it and ends without a line break.
            Assert.Equal("A,B,C\r\n1,\"x,\"\"y\"\"\",3\r\nnew,,\r\nfour,5,", File.ReadAllText(strFile));
            // After saving, the save check returns No.
            Assert.Equal(DialogResult.No, frmMain.Action_CheckSave());
            // Untyped columns write no .columns file beside the data.
            Assert.False(File.Exists(strFile + ".columns"));
            Form_Main frmAgain = _tsSession.Open(null);
            frmAgain.Report_Open(strFile);
            // A second window reading the saved file shows the same formatted cells.
            Assert.Equal(Cells(Source(frmMain)), Cells(Source(frmAgain)));
        }

        [Fact]
        public void SaveAsTakesTheNewNameAndKeepsTypedColumnsBeside()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            ColumnCollection ccColumns = ((Table)frmMain.GetCurrentView().BaseSource).Columns;
            // The type and alignment change between BeginEdit and EndEdit on the table's own
            // columns.
            ccColumns.BeginEdit();
            ccColumns[1].OutputType = Column.ColumnType.Number;
            ccColumns[1].Alignment = Column.HAlignment.Left;
            ccColumns.EndEdit();
            string strNew = Path.Combine(_tsSession.Root, "copy.psv");

            // Save As to a .psv name writes with pipes as delimiters.
            DialogAnswer.File("Save Report", strNew);
            frmMain.CommandBroker.Execute(typeof(CmdSaveReportAs));

            // The new name becomes the document path, the first recent file, and the window and
            // tab titles.
            Assert.Equal(strNew, frmMain.DocumentPath);
            Assert.Equal(strNew, ExecutionContext.Current.RecentFiles[0]);
            Assert.StartsWith("copy.psv - ", frmMain.Text);
            Assert.Equal("copy.psv", frmMain.GetCurrentHost().Parent.Text);
            Assert.StartsWith("Name|Value|Note\r\na|1|plain\r\n", File.ReadAllText(strNew));
            // Typed columns are written to a .columns file next to the data, and the reopened
            // window below reads the type back.
            Assert.True(File.Exists(strNew + ".columns"));
            Form_Main frmAgain = _tsSession.Open(strNew);
            Assert.Equal(Column.ColumnType.Number, Source(frmAgain).Columns[1].OutputType);
            // Left is kept, not replaced by a number's default.
            Assert.Equal(Column.HAlignment.Left, Source(frmAgain).Columns[1].Alignment);
            Assert.Equal(Cells(Source(frmMain)), Cells(Source(frmAgain)));
        }

        [Fact]
        public void StartPageEmptyReportTakesTheSchemaAndTheRowCount()
        {
            Form_Main frmMain = _tsSession.Open(null);
            // Rows and columns are set in the numeric boxes before the link reads them.
            Ui.Find<NumericUpDown>(frmMain, "nudRows").Value = 3;
            Ui.Find<NumericUpDown>(frmMain, "nudColumns").Value = 4;

            // The schema dialog opened by the empty-report link is closed with Done, unchanged.
            DialogAnswer.For<Form_EditSchema>(f => Ui.Find<Button>(f, "btnDone").PerformClick());
            Ui.ClickLink(Ui.Find<LinkLabel>(frmMain, "llblNewEmpty"));

            Assert.Equal(4, Source(frmMain).Columns.Count);
            Assert.Equal(3, Source(frmMain).Rows.Count);
            Assert.StartsWith("New Report - ", frmMain.Text);
        }

        [Fact]
        public void StartPageRandomReportTakesTheRowAndColumnBoxes()
        {
            Form_Main frmMain = _tsSession.Open(null);
            Ui.Find<NumericUpDown>(frmMain, "nudRows").Value = 6;
            Ui.Find<NumericUpDown>(frmMain, "nudColumns").Value = 2;

            Ui.ClickLink(Ui.Find<LinkLabel>(frmMain, "llblNewFilled"));

            Assert.Equal(2, Source(frmMain).Columns.Count);
            Assert.Equal(6, Source(frmMain).Rows.Count);
            // Every generated cell has a value.
            Assert.DoesNotContain(null, Cells(Source(frmMain)).SelectMany(r => r));
        }

        [Fact]
        public void StartPageShownAgainAfterCloseTakesTheTypedRowsAndColumns()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            frmMain.CommandBroker.Execute(typeof(CmdCloseReport));

            // Text typed into the boxes' edit parts, rather than set as Value, is still picked up
            // when the start page returns after a close.
            Ui.Find<TextBox>(Ui.Find<NumericUpDown>(frmMain, "nudRows")).Text = "4";
            Ui.Find<TextBox>(Ui.Find<NumericUpDown>(frmMain, "nudColumns")).Text = "3";
            Ui.ClickLink(Ui.Find<LinkLabel>(frmMain, "llblNewFilled"));

            Assert.Equal(3, Source(frmMain).Columns.Count);
            Assert.Equal(4, Source(frmMain).Rows.Count);
        }

        [Fact]
        public void ClipboardTextOfAnotherProgramBesideAnOpenReportBecomesANewWindowAndNoneLeavesNoWindow()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            // With the clipboard empty, the command shows a message, which is answered with OK,
            // and opens no window.
            Clipboard.Clear();
            DialogAnswer.Message("OK");
            frmMain.CommandBroker.Execute(typeof(CmdNewReportClipboard));
            Assert.Single(ExecutionContext.Current.Forms);

            // A copy first registers the editor's own clipboard formats.
            frmMain.GetCurrentView().CurrentCell = new Cell(0, 0);
            frmMain.CommandBroker.Execute(typeof(CmdCopy));
            Application.DoEvents();
            // The clipboard text now comes from another process, which is killed in finally if it
            // is still running.
            Process prcOwner = Ui.ClipboardOwner("City\tCount\nOslo\t3\n");
            try
            {
                frmMain.CommandBroker.Execute(typeof(CmdNewReportClipboard));
            }
            finally
            {
                if (!prcOwner.HasExited) prcOwner.Kill();
            }

            Form_Main frmNew = (Form_Main)ExecutionContext.Current.Forms[1];
            // The new window holds the pasted table with its first line as column names, while the
            // first report keeps its three rows.
            Assert.Equal(new[] { new[] { "City", "Count" }, new[] { "Oslo", "3" } }, Cells(Source(frmNew)));
            Assert.Equal(3, Source(frmMain).Rows.Count);
        }

        [Fact]
        public void ImportMapsTheFileColumnsOntoTheReportByName()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            // The import file's columns are in another order, and one name differs in case.
            string strImport = _tsSession.MakeFile("more.csv", "Note,Other,name\r\nn1,o1,d\r\n");

            DialogAnswer.For<TextDataImportDialog>(f =>
            {
                f.FileName = strImport;
                Ui.Find<Button>(f, "btnDone").PerformClick();
            });
            frmMain.CommandBroker.Execute(typeof(CmdImportFile));

            // The imported row is appended as row 3: name fills Name despite its case, Note fills
            // Note, and Other matches nothing, so Value stays empty.
            Assert.Equal(new[] { "d", "", "n1" }, Cells(Source(frmMain))[3]);
            // The import marks the table as changed.
            Assert.True(((Table)frmMain.GetCurrentView().BaseSource).IsDirty());
        }

        [Fact]
        public void ImportTakesTheSourceChosenInTheMappingDropDown()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            string strImport = _tsSession.MakeFile("towns.csv", "Town,Pop\r\nParis,2\r\n");

            DialogAnswer.For<TextDataImportDialog>(f =>
            {
                f.FileName = strImport;
                DataGridView dgvMappings = Ui.Find<DataGridView>(f, "dgMappings");
                // Column 2 of the mapping grid's first row is switched to the second drop-down
                // entry, Town.
                dgvMappings.CurrentCell = dgvMappings[2, 0];
                dgvMappings.BeginEdit(false);
                ((ComboBox)dgvMappings.EditingControl).SelectedIndex = 1;
                dgvMappings.CurrentCell = dgvMappings[2, 1];
                // The next row's drop-down opens on its own value, and leaving it keeps that.
                dgvMappings.BeginEdit(false);
                dgvMappings.CurrentCell = dgvMappings[2, 2];
                Assert.Equal("Town", dgvMappings[2, 0].FormattedValue);
                Ui.Find<Button>(f, "btnDone").PerformClick();
            });
            frmMain.CommandBroker.Execute(typeof(CmdImportFile));

            // Only the first report column gets a value, so the other two stay empty.
            Assert.Equal(new[] { "Paris", "", "" }, Cells(Source(frmMain))[3]);
        }

        [Fact]
        public void CloseAndExitAskToSaveACellBeingEditedAndCancelKeepsIt()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            // The typed text is still in the editor, not committed, when the close is requested.
            Ui.Key(Grid(frmMain), Keys.F2);
            Editor(Grid(frmMain)).Text = "edited";

            // Cancel on the save question keeps the report open, with the pending edit now in the
            // source.
            DialogAnswer.Message("Cancel");
            frmMain.CommandBroker.Execute(typeof(CmdCloseReport));
            Assert.True(frmMain.HaveReport());
            Assert.Equal("edited", Source(frmMain)[0, 0]);
            DialogAnswer.Message("Cancel");
            frmMain.CommandBroker.Execute(typeof(CmdExit));
            Assert.True(frmMain.Visible);

            // Answering No exits without saving and closes the only window.
            DialogAnswer.Message("No");
            frmMain.CommandBroker.Execute(typeof(CmdExit));
            Assert.Empty(ExecutionContext.Current.Forms);
        }

        [Fact]
        public void CloseWhileTheFocusIsInAnotherWindowGoesBackToTheStartPage()
        {
            Form_Main frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", COMMA));
            // Find opens another window, and the close still reaches the report.
            frmMain.CommandBroker.Execute(typeof(CmdFind));

            frmMain.CommandBroker.Execute(typeof(CmdCloseReport));

            Assert.False(frmMain.HaveReport());
        }

        [Fact]
        public void ChangeOnDiskIsOfferedAsARefreshOnActivation()
        {
            string strFile = _tsSession.MakeFile("data.csv", COMMA);
            Form_Main frmMain = _tsSession.Open(strFile);
            // The file is rewritten, and its write time is pushed a minute ahead, so the file on
            // disk is newer than the loaded copy.
            File.WriteAllText(strFile, "Name\r\nnew");
            File.SetLastWriteTime(strFile, DateTime.Now.AddMinutes(1));

            DialogAnswer.Message("Yes");
            // Activation is raised through OnActivated, and Yes to the refresh question reloads
            // the file.
            Ui.Call(frmMain, "OnActivated", EventArgs.Empty);

            // The reloaded view holds only the new content.
            Assert.Equal(new[] { new[] { "new" } }, Cells(Source(frmMain)));
        }
    }
}
