/*
 * Opens fruit.csv with a typed column file in a test session and drives the main window's editing
 * commands through its CommandBroker, checking the grid's source after each command and after undo
 * and redo. Commands that show a dialog are answered by a DialogAnswer callback registered before
 * the run, which sets the dialog's controls and presses Done or Cancel. Run returns false when a
 * command refuses or has nothing to do. xUnit makes a new instance and session per test, so each
 * test starts from the same four rows.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;

namespace Tests.EditJobs
{
    /// <summary>
    /// The editing commands of the main report, run through the window's broker on a typed report
    /// (Text, Number, Decimal, Date, Boolean). Dialogs are answered by working their controls.
    /// </summary>
    public class EditJobsTests : IDisposable
    {
        /// <summary>
        /// Four rows: Cherry's Qty x7 is no number and stays text, and the last row has an empty
        /// Name.
        /// </summary>
        private const string CSV_TEXT = "Name,Qty,Price,When,Done\r\nApple,3,1.50,2020-01-02,true\r\nBanana,12,0.25,2021-05-06,false\r\nCherry,x7,2.00,2022-03-04,true\r\n,4,3.10,2023-07-08,false";
        /// <summary>
        /// Gives the five columns their types; Price shows two decimals, so 1.50 reads back as
        /// "1.50".
        /// </summary>
        private const string COLUMNS = "<columns><column name=\"Name\" type=\"Text\" /><column name=\"Qty\" type=\"Number\" /><column name=\"Price\" type=\"Decimal\" format=\"0.00\" /><column name=\"When\" type=\"Date\" /><column name=\"Done\" type=\"Boolean\" /></columns>";
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public EditJobsTests()
        {
            // The column file is written first, beside the data file it describes, before that
            // file is opened.
            _tsSession.MakeFile("fruit.csv.columns", COLUMNS);
            _frmMain = _tsSession.Open(_tsSession.MakeFile("fruit.csv", CSV_TEXT));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        #region Helpers
        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        /// <summary>
        /// Runs a command type with its parameters through the window's broker and passes back its
        /// bool result.
        /// </summary>
        private bool Run(Type tCommand, params object[] aobjParams) { return _frmMain.CommandBroker.Execute(tCommand, aobjParams); }

        /// <summary>
        /// Row first, then column, the order the source's indexer takes.
        /// </summary>
        private object Value(int iRow, int iColumn) { return MainView.CurrentSource[iRow, iColumn]; }

        private string[] Names() { return MainView.CurrentSource.Columns.Cast<Column>().Select(col => col.Name).ToArray(); }

        private string[] ColumnText(int iColumn)
        {
            // Convert.ToString gives "" for a null cell, so blanked cells and empty text both read
            // as "".
            return Enumerable.Range(0, MainView.CurrentSource.Rows.Count).Select(i => Convert.ToString(Value(i, iColumn))).ToArray();
        }

        private void SelectBlock(int iTop, int iLeft, int iBottom, int iRight)
        {
            // Starts from Empty and sets the four bounds; the parameters come in top, left,
            // bottom, right order.
            CellRect crBlock = CellRect.Empty;
            crBlock.TopRow = iTop; crBlock.BottomRow = iBottom; crBlock.LeftColumn = iLeft; crBlock.RightColumn = iRight;
            MainView.SelectCells(crBlock);
        }


        private static TextBoxBase PanelEditor(Control_EditPanel cepPanel)
        {
            // Looks two levels down in the panel for its text editor; Single throws if there is
            // none or more than one.
            return cepPanel.Controls.Cast<Control>().SelectMany(cnt => cnt.Controls.Cast<Control>()).OfType<TextBoxBase>().Single();
        }

        private static void Pick(ListView lvList, params string[] astrItems)
        {
            // Every item is set, so items not listed lose any earlier selection.
            foreach (ListViewItem lvi in lvList.Items) lvi.Selected = astrItems.Contains(lvi.Text);
        }
        #endregion

        [Fact]
        public void AddRowInsertsAtTheCurrentRowAndAppendRowAtTheEnd()
        {
            // Cell takes row, then column: the current row is 1, Banana, so the new blank row goes
            // in at 1.
            MainView.CurrentCell = new Cell(1, 1);
            Assert.True(Run(typeof(CmdAddRow)));
            Assert.Equal(new[] { "Apple", "", "Banana", "Cherry", "" }, ColumnText(0));
            // The undo takes away the row being edited; the grid still moves on after it.
            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Apple", "Banana", "Cherry", "" }, ColumnText(0));
            // The current cell moves before the redo, yet the redo still brings back the inserted
            // row, five rows in all.
            MainView.CurrentCell = new Cell(3, 2);
            Run(typeof(CmdRedo));
            Assert.Equal(5, MainView.CurrentSource.Rows.Count);

            Assert.True(Run(typeof(CmdAddRowEnd)));
            // The appended row is index 5, the sixth row, and the cursor lands on its first cell.
            Assert.Equal(new Cell(5, 0), MainView.CurrentCell);
            // A value typed into the new row and not yet written is kept when the next row comes.
            DataGridView dgvGrid = Ui.Grid(MainView);
            ((IDataGridViewEditingControl)dgvGrid.EditingControl).EditingControlFormattedValue = "Kiwi";
            dgvGrid.NotifyCurrentCellDirty(true);
            // Kiwi is first written into row 5, then a blank row is inserted at the current row 5,
            // which pushes Kiwi to row 6.
            Assert.True(Run(typeof(CmdAddRow)));
            Assert.Equal(new[] { "Apple", "", "Banana", "Cherry", "", "", "Kiwi" }, ColumnText(0));
            Run(typeof(CmdUndo));
            // The first undo removes the inserted row; the second takes back the Kiwi edit, so
            // writing it was a step of its own.
            Assert.Equal(new[] { "Apple", "", "Banana", "Cherry", "", "Kiwi" }, ColumnText(0));
            Run(typeof(CmdUndo));
            Assert.Equal("", ColumnText(0)[5]);
        }

        [Fact]
        public void DeleteRemovesSelectedRowsOrBlanksACellBlock()
        {
            // Removes Banana and Cherry, leaving Apple and the unnamed row.
            MainView.SelectRows(1, 2);
            Assert.True(Run(typeof(CmdDelete)));
            Assert.Equal(new[] { "Apple", "" }, ColumnText(0));
            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Apple", "Banana", "Cherry", "" }, ColumnText(0));

            // Rows 0 to 1 of Qty and Price become null; Name lies outside the block.
            SelectBlock(0, 1, 1, 2);
            Assert.True(Run(typeof(CmdDelete)));
            Assert.Null(Value(1, 1));
            Assert.Null(Value(0, 2));
            Assert.Equal("Apple", Value(0, 0));
            Run(typeof(CmdUndo));
            Assert.Equal(12, Convert.ToInt32(Value(1, 1)));
            Run(typeof(CmdRedo));
            Assert.Null(Value(1, 1));
            // The one step is already redone, so a second redo has nothing and returns false.
            Assert.False(Run(typeof(CmdRedo)));
        }

        [Fact]
        public void HarmlessMistakesAreRefused()
        {
            // Nothing selected: delete does nothing and no undo step is kept.
            Run(typeof(CmdSelect));
            Assert.False(Run(typeof(CmdDelete)));
            // The refused delete kept no undo step, so undo refuses too.
            Assert.False(Run(typeof(CmdUndo)));
            // An empty clipboard: nothing to paste.
            Clipboard.Clear();
            Assert.False(Run(typeof(CmdPaste)));
            // Merge without a column chosen: Done stays off, so only Cancel ends the dialog.
            bool bDoneEnabled = true;
            DialogAnswer.For<Form_ColumnMerge>(frm =>
            {
                bDoneEnabled = Ui.Field<Button>(frm, "btnDone").Enabled;
                Ui.Field<Button>(frm, "btnCancel").PerformClick();
            });
            // The dialog ended by Cancel, so the command returns false and the column count stays
            // five.
            Assert.False(Run(typeof(CmdColumnMerge)));
            Assert.False(bDoneEnabled);
            Assert.Equal(5, MainView.CurrentSource.Columns.Count);
        }

        [Fact]
        public void CopyWritesACellBlockUnicodeTextAndCsv()
        {
            SelectBlock(0, 0, 1, 2);
            Assert.True(Run(typeof(CmdCopy)));

            IDataObject dioClip = Clipboard.GetDataObject();
            CellBlock cbCopied = (CellBlock)dioClip.GetData(typeof(CellBlock));
            // Two rows by three columns.
            Assert.Equal(6, cbCopied.CellCount);
            // The text form puts the column names first and uses the column format, so Price reads
            // 1.50; TrimEnd drops any line end after the last row.
            Assert.Equal("Name\tQty\tPrice\r\nApple\t3\t1.50\r\nBanana\t12\t0.25", ((string)dioClip.GetData(DataFormats.UnicodeText)).TrimEnd());
            // The CSV form quotes every field.
            Assert.Equal("\"Name\",\"Qty\",\"Price\"\r\n\"Apple\",\"3\",\"1.50\"\r\n\"Banana\",\"12\",\"0.25\"", ((string)dioClip.GetData(DataFormats.CommaSeparatedValue)).TrimEnd());
        }

        [Fact]
        public void CutRowsThenPasteThemBackAsNewRows()
        {
            MainView.SelectRow(1);
            Assert.True(Run(typeof(CmdCut)));
            Assert.Equal(new[] { "Apple", "Cherry", "" }, ColumnText(0));

            MainView.SelectRow(2);
            // The cut row goes in as a new row before the selected row 2, the unnamed one, not
            // over it.
            Assert.True(Run(typeof(CmdPaste)));
            Assert.Equal(new[] { "Apple", "Cherry", "Banana", "" }, ColumnText(0));
            Assert.True(MainView.Selection.IsRows());
            // Price comes back as a decimal, not as text.
            Assert.Equal(0.25m, Value(2, 2));

            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Apple", "Cherry", "" }, ColumnText(0));
            Run(typeof(CmdRedo));
            Assert.Equal(new[] { "Apple", "Cherry", "Banana", "" }, ColumnText(0));
        }

        [Fact]
        public void PasteTakesACellBlockOrTabSeparatedTextAtTheCurrentCell()
        {
            SelectBlock(0, 1, 1, 2);
            Run(typeof(CmdCopy));
            MainView.CurrentCell = new Cell(2, 1);
            Assert.True(Run(typeof(CmdPaste)));
            // The 2 by 2 block lands at row 2, column 1, writing 3 and 12 over Cherry's x7 and the
            // last row's 4.
            Assert.Equal(new[] { "3", "12", "3", "12" }, ColumnText(1));
            Assert.Equal(12, Convert.ToInt32(Value(3, 1)));

            Clipboard.SetText("Fig\t8\r\nLime\tlots");
            MainView.CurrentCell = new Cell(0, 0);
            Assert.True(Run(typeof(CmdPaste)));
            // The text is split by tab and line: two rows of two cells, over Name and Qty from row
            // 0.
            Assert.Equal(new[] { "Fig", "Lime", "Cherry", "" }, ColumnText(0));
            // Text is typed by the column: a number fits, other text stays as text (a cell error).
            Assert.Equal(8, Convert.ToInt32(Value(0, 1)));
            Assert.Equal("lots", Value(1, 1));

            Run(typeof(CmdUndo));
            Assert.Equal("Apple", Value(0, 0));
            // One undo reverses the whole paste.
            Assert.Equal(3, Convert.ToInt32(Value(0, 1)));
        }

        [Fact]
        public void PasteAfterACopyTakesTheTextOfAnotherProgramThatAnswersEveryFormat()
        {
            // A copy first registers the editor's own clipboard formats.
            SelectBlock(0, 1, 1, 2);
            Run(typeof(CmdCopy));
            // Pumps pending window messages before another process takes the clipboard.
            Application.DoEvents();
            // The other process holds text with LF-only line ends, and the paste reads it.
            Process prcOwner = Ui.ClipboardOwner("Fig\t8\nLime\t9");
            try
            {
                MainView.CurrentCell = new Cell(1, 0);
                Assert.True(Run(typeof(CmdPaste)));
            }
            finally
            {
                // The helper process is ended even if the paste fails.
                if (!prcOwner.HasExited) prcOwner.Kill();
            }
            // Fig and Lime replace Banana and Cherry from row 1, and Lime's 9 fits the number
            // column.
            Assert.Equal(new[] { "Apple", "Fig", "Lime", "" }, ColumnText(0));
            Assert.Equal(9, Convert.ToInt32(Value(2, 1)));

            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Apple", "Banana", "Cherry", "" }, ColumnText(0));
        }

        [Fact]
        public void FillCopiesTheEdgeRowOverABlockAndNeedsABlock()
        {
            SelectBlock(0, 1, 2, 2);
            // Rows 0 to 2 of Qty and Price take row 0's 3 and 1.50; row 3 lies outside the block
            // and keeps 4 and 3.10.
            Assert.True(Run(typeof(CmdFillDown)));
            Assert.Equal(new[] { "3", "3", "3", "4" }, ColumnText(1));
            // Decimals are reformatted to two places before the comparison.
            Assert.Equal(new[] { "1.50", "1.50", "1.50", "3.10" }, ColumnText(2).Select(s => decimal.Parse(s).ToString("0.00")).ToArray());
            // The undo redraws the cells it puts back.
            DataGridView dgvGrid = Ui.Grid(MainView);
            Rectangle rctRedrawn = Rectangle.Empty;
            // Collects every rectangle the grid invalidates during the undo.
            dgvGrid.Invalidated += (s, e) => rctRedrawn = Rectangle.Union(rctRedrawn, e.InvalidRect);
            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "3", "12", "x7", "4" }, ColumnText(1));
            // Column 1, row 1, Banana's Qty, was filled and put back, so it must lie in the
            // redrawn area.
            Assert.True(rctRedrawn.Contains(dgvGrid.GetCellDisplayRectangle(1, 1, false)));

            SelectBlock(1, 1, 3, 1);
            // Fill up copies the bottom row's 4 from row 3 into rows 1 and 2.
            Assert.True(Run(typeof(CmdFillUp)));
            Assert.Equal(new[] { "3", "4", "4", "4" }, ColumnText(1));
            Run(typeof(CmdUndo));
            Run(typeof(CmdRedo));
            // The redo repeats the fill exactly.
            Assert.Equal(new[] { "3", "4", "4", "4" }, ColumnText(1));

            // One cell is no block: the command is not offered.
            MainView.CurrentCell = new Cell(0, 0);
            Assert.False(Run(typeof(CmdFillDown)));
        }

        [Fact]
        public void SelectionShapesSingleBlockRandomAndRows()
        {
            MainView.CurrentCell = new Cell(0, 0);
            Assert.Equal(CellBlock.Shape.Single, MainView.Selection.BlockShape);
            SelectBlock(0, 1, 1, 2);
            Assert.Equal(CellBlock.Shape.Block, MainView.Selection.BlockShape);
            // A column added to the block makes an uneven shape.
            MainView.SelectColumn(4);
            // A block plus one whole column is no rectangle, hence Random.
            Assert.Equal(CellBlock.Shape.Random, MainView.Selection.BlockShape);
            Assert.False(MainView.Selection.IsRows());
            MainView.SelectRows(1, 2);
            Assert.Equal(CellBlock.Shape.Block | CellBlock.Shape.Rows, MainView.Selection.Shape);
            // Two rows times five columns.
            Assert.Equal(10, MainView.Selection.CellCount);
            MainView.SelectAll(false);
            // SelectAll(false) leaves nothing selected, so the shape is None.
            Assert.Equal(CellBlock.Shape.None, MainView.Selection.BlockShape);
        }

        [Fact]
        public void RowToHeaderNamesEmptyAndDuplicateCellsAndHeaderGoesBackToARow()
        {
            // Row 3 now holds an empty Name, "Done" (a name already in use) and 3.10.
            MainView.CurrentSource[3, 1] = "Done";
            // From the context menu: the row of the cell pressed.
            Ui.Mouse(MainView, 3, 2, MouseButtons.Right);
            // false: the names come from the right-clicked row, row 3.
            Assert.True(Run(typeof(CmdMakeRowHeader), false));
            // Empty and duplicate names become a label with the column's two-digit number, the
            // decimal keeps its 0.00 text, and the row turns into the header, so four rows become
            // three.
            Assert.Equal(new[] { "Empty 01", "Duplicate 02", "3.10" }, Names().Take(3));
            Assert.Equal(3, MainView.CurrentSource.Rows.Count);
            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Name", "Qty", "Price", "When", "Done" }, Names());
            Assert.Equal(4, MainView.CurrentSource.Rows.Count);

            // From the menu: the top row of the selection; with none, and no cell pressed, nothing.
            MainView.SelectRow(1);
            Assert.True(Run(typeof(CmdMakeRowHeader), true));
            Assert.Equal("Banana", Names()[0]);
            Run(typeof(CmdUndo));
            // Column -1 lies outside the cells, so no cell is pressed, and the next line clears
            // the selection.
            Ui.Mouse(MainView, 1, -1, MouseButtons.Right);
            MainView.SelectAll(false);
            Assert.False(Run(typeof(CmdMakeRowHeader), true));

            // The reverse: the names go back into a new row 0, and the columns get numbered names.
            Assert.True(Run(typeof(CmdMakeHeaderRow)));
            Assert.Equal(new[] { "Column 01", "Column 02", "Column 03", "Column 04", "Column 05" }, Names());
            Assert.Equal(new object[] { "Name", "Qty", "Price", "When", "Done" }, Enumerable.Range(0, 5).Select(i => Value(0, i)).ToArray());
            Run(typeof(CmdUndo));
            Assert.Equal("Name", Names()[0]);
            Assert.Equal("Apple", Value(0, 0));
        }

        [Fact]
        public void RowToHeaderTakesTheNamesFromTheRowTheSortedGridShows()
        {
            // Two toggles leave Name sorted so the grid shows Cherry, Banana, Apple, then the
            // empty row.
            MainView.CurrentSource.Rows.Sort.ToggleTop(MainView.CurrentSource.Columns[0]);
            MainView.CurrentSource.Rows.Sort.ToggleTop(MainView.CurrentSource.Columns[0]);
            Assert.Equal(new[] { "Cherry", "Banana", "Apple", "" }, ColumnText(0));
            // Row 2 as shown is Apple, not Cherry from the file's order.
            MainView.SelectRow(2);

            Assert.True(Run(typeof(CmdMakeRowHeader), true));
            Assert.Equal(new[] { "Apple", "3", "1.50" }, Names().Take(3));
            // The remaining rows keep the sorted order.
            Assert.Equal(new[] { "Cherry", "Banana", "" }, ColumnText(0));
        }

        [Fact]
        public void EditSchemaAddsCopiesRemovesAndReordersColumns()
        {
            // Worked order: Add appends New Column 1, Copy puts Qty 2 after Qty, When is removed,
            // and Done moves up above Price.
            DialogAnswer.For<Form_EditSchema>(frm =>
            {
                ListView lvFields = Ui.Field<ListView>(frm, "lvFields");
                Ui.Field<ToolStripButton>(frm, "tbbAdd").PerformClick();
                Pick(lvFields, "Qty");
                Ui.Field<ToolStripButton>(frm, "tbbCopy").PerformClick();
                Pick(lvFields, "When");
                Ui.Field<ToolStripButton>(frm, "tbbRemove").PerformClick();
                Pick(lvFields, "Done");
                Ui.Field<ToolStripButton>(frm, "tbbUp").PerformClick();
                // The property grid writes into the dialog's copy of the columns.
                frm.Schema["Qty"].Name = "Count";
                frm.Schema["New Column 1"].UpdateType(Column.ColumnType.Decimal, true);
                frm.Schema["New Column 1"].Format = "0.000";
                frm.Schema["New Column 1"].Alignment = Column.HAlignment.Center;
                frm.Schema["Qty 2"].Width = 80;
                Ui.Field<Button>(frm, "btnDone").PerformClick();
            });
            Assert.True(Run(typeof(CmdEditSchema)));

            Assert.Equal(new[] { "Name", "Count", "Qty 2", "Done", "Price", "New Column 1" }, Names());
            Column colNew = MainView.CurrentSource.Columns[5];
            Assert.Equal(Column.ColumnType.Decimal, colNew.OutputType);
            Assert.Equal("0.000", colNew.Format);
            Assert.Equal(Column.HAlignment.Center, colNew.Alignment);
            Assert.Equal(80, MainView.CurrentSource.Columns[2].Width);
            // Values follow their columns: Banana's 12 is now under Count, and its false under
            // Done at index 3.
            Assert.Equal(12, Convert.ToInt32(Value(1, 1)));
            Assert.False((bool)Value(1, 3));

            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Name", "Qty", "Price", "When", "Done" }, Names());
            // Undo brings back the removed When column with its dates.
            Assert.Equal(new DateTime(2021, 5, 6), Value(1, 3));
            Run(typeof(CmdRedo));
            Assert.Equal("Count", Names()[1]);
        }

        [Fact]
        public void SplitSendsTheOverflowToTheLastColumn()
        {
            // Only row 0 holds the split character; the other names have none.
            MainView.CurrentSource[0, 0] = "a-b-c-d";
            DialogAnswer.For<Form_ColumnSplit>(frm =>
            {
                Ui.Field<TextBox>(frm, "tbSplitOn").Text = "-";
                Ui.Field<ComboBox>(frm, "cbFinalColumn").SelectedIndex = 4;   // "When"
                // <New Column> adds a new target column, and it is placed after Name.
                Pick(Ui.Field<ListView>(frm, "lvSourceColumns"), "<New Column>");
                Ui.Field<Button>(frm, "btnAdd").PerformClick();
                Ui.Field<Button>(frm, "btnDone").PerformClick();
            });
            Assert.True(Run(typeof(CmdColumnSplit)));

            Assert.Equal(new[] { "Name", "New Split Column 1", "Qty", "Price", "When", "Done" }, Names());
            Assert.Equal("a", Value(0, 1));
            // "-" gives a, b, c and d: the first piece fills the new column, and the rest stays
            // together as b-c-d in the final column, When.
            Assert.Equal("b-c-d", Value(0, 4));
            // Banana has no "-", so the whole name goes to the new column and When keeps its date.
            Assert.Equal("Banana", Value(1, 1));
            Assert.Equal(new DateTime(2021, 5, 6), Value(1, 4));
            Run(typeof(CmdUndo));
            Assert.Equal(5, MainView.CurrentSource.Columns.Count);
            Assert.Equal(new DateTime(2020, 1, 2), Value(0, 3));
        }

        [Fact]
        public void MergeJoinsChosenColumnsIntoANewColumn()
        {
            DialogAnswer.For<Form_ColumnMerge>(frm =>
            {
                ListView lvAvailable = Ui.Field<ListView>(frm, "lvAvailableColumns");
                // Columns join in the order added, Qty then Name, with the separator between them.
                Pick(lvAvailable, "Qty");
                Ui.Field<Button>(frm, "btnAdd").PerformClick();
                Pick(lvAvailable, "Name");
                Ui.Field<Button>(frm, "btnAdd").PerformClick();
                Ui.Field<TextBox>(frm, "tbSeperator").Text = " x ";
                Ui.Field<CheckBox>(frm, "chkDeleteSource").Checked = true;
                Ui.Field<Button>(frm, "btnDone").PerformClick();
            });
            Assert.True(Run(typeof(CmdColumnMerge)));

            // The sources are deleted, so the new column ends up after Done.
            Assert.Equal(new[] { "Price", "When", "Done", "New Merge Column 1" }, Names());
            // Cherry's text x7 is joined as it is, and the empty Name still leaves the separator:
            // "4 x ".
            Assert.Equal(new[] { "3 x Apple", "12 x Banana", "x7 x Cherry", "4 x " }, ColumnText(3));
            Run(typeof(CmdUndo));
            Assert.Equal(new[] { "Name", "Qty", "Price", "When", "Done" }, Names());
            Assert.Equal("Banana", Value(1, 0));
            Run(typeof(CmdRedo));
            Assert.Equal(4, MainView.CurrentSource.Columns.Count);
        }

        [Fact]
        public void EditPanelCommitsAsOneUndoStepAndMovesAndCancels()
        {
            MainView.CurrentCell = new Cell(1, 0);
            // The first run opens the panel on the current cell; the last run in this test closes
            // it.
            Assert.True(Run(typeof(CmdEditPanel)));
            Control_EditPanel cepPanel = _frmMain.GetCurrentHost().EditPanel;
            Assert.NotNull(cepPanel);
            TextBoxBase tbEditor = PanelEditor(cepPanel);
            Assert.Equal("Banana", tbEditor.Text);
            // Committing unchanged text does nothing and returns false.
            Assert.False(Run(typeof(CmdComitEdit)));

            tbEditor.Text = "Blueberry";
            Assert.True(Run(typeof(CmdComitEdit)));
            Assert.Equal("Blueberry", Value(1, 0));
            Run(typeof(CmdUndo));
            Assert.Equal("Banana", Value(1, 0));
            // Undo also puts the cell's old value back into the panel's editor.
            Assert.Equal("Banana", PanelEditor(cepPanel).Text);
            Run(typeof(CmdRedo));
            Assert.Equal("Blueberry", Value(1, 0));

            Assert.True(Run(typeof(CmdMoveDown)));
            Assert.True(Run(typeof(CmdMoveRight)));
            // From (1, 0), down and then right gives (2, 1).
            Assert.Equal(new Cell(2, 1), MainView.CurrentCell);
            Run(typeof(CmdMoveUp));
            Run(typeof(CmdMoveLeft));
            Assert.Equal(new Cell(1, 0), MainView.CurrentCell);

            tbEditor = PanelEditor(cepPanel);
            tbEditor.Text = "Plum";
            // The Delete key in the editor stays with it and does not blank the grid's cells.
            tbEditor.Focus();
            // The Windows key-down message for Delete, sent through the editor's preprocessing as
            // a key press would be.
            Message msgDelete = Message.Create(tbEditor.Handle, 0x0100, (IntPtr)Keys.Delete, IntPtr.Zero);
            tbEditor.PreProcessMessage(ref msgDelete);
            Assert.Equal("Blueberry", Value(1, 0));
            Assert.True(Run(typeof(CmdCancelEdit)));
            // Cancel drops Plum and shows the cell's value again.
            Assert.Equal("Blueberry", PanelEditor(cepPanel).Text);

            Assert.True(Run(typeof(CmdEditPanel)));
            Assert.Null(_frmMain.GetCurrentHost().EditPanel);
        }
    }
}
