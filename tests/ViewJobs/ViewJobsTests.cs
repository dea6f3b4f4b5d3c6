/*
 * Opens a generated CSV report in a Form_Main through TestSession, then drives view commands
 * through the CommandBroker, menu items or direct calls into the grid, and checks the Control_View
 * and its DataGridView. The constructor opens a fresh 60-row report for each test, and Dispose
 * disposes the session. Commands that open a modal dialog go through RunWithDialog, where a
 * callback works the dialog's own controls. The data repeats Name every 3 rows and City every 2,
 * so sort results fall into predictable groups.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;

namespace Tests.ViewJobs
{
    /// <summary>
    /// The view and navigation jobs of the editor's main window, run through its broker (or its
    /// menu, where a menu item sets the command up) on a report opened from a file: go to, columns,
    /// select, sort, zoom, column widths and row heights. Modal dialogs are answered by driving
    /// their own controls.
    /// </summary>
    public class ViewJobsTests : IDisposable
    {
        /// <summary>
        /// 60 is divisible by 6, so each City and Name pair occurs ROWS / 6 = 10 times, which the
        /// sort test depends on.
        /// </summary>
        private const int ROWS = 60;
        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public ViewJobsTests()
        {
            _frmMain = OpenReport("report.csv", ROWS);
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        #region Helpers
        /// <summary>
        /// Read afresh on each use, so it always follows the window's current view.
        /// </summary>
        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        /// <summary>
        /// Rows "i,name,city" where the name repeats every 3 rows and the city every 2.
        /// </summary>
        private Form_Main OpenReport(string strName, int iRows)
        {
            StringBuilder sbText = new StringBuilder("Id,Name,City");
            for (int i = 0; i < iRows; i++)
            {
                // Row i = 4 becomes "4,n1,c0", because 4 % 3 = 1 and 4 % 2 = 0.
                sbText.Append("\r\n").Append(i).Append(",n").Append(i % 3).Append(",c").Append(i % 2);
            }
            Form_Main frmOpen = _tsSession.Open(_tsSession.MakeFile(strName, sbText.ToString()));
            // A fixed size keeps the view's layout the same from one run to the next.
            frmOpen.Size = new Size(900, 600);
            return frmOpen;
        }

        /// <summary>
        /// Runs the command with the answer to the dialog it opens; a fault in the answer is thrown.
        /// </summary>
        private void RunWithDialog<T>(Type typCommand, Action<T> actAnswer) where T : Form
        {
            // The answer is prepared before Execute opens the dialog; Done then throws any fault
            // raised inside the callback.
            DialogAnswer daAnswer = DialogAnswer.For(actAnswer);
            _frmMain.CommandBroker.Execute(typCommand);
            daAnswer.Done();
        }

        private static void HeaderClick(Control_View cvView, int iColumn, MouseButtons mbButton)
        {
            // Row index -1 addresses the header row, so this calls the grid's handler as a header
            // click with the given button would.
            Ui.Call(Ui.Grid(cvView), "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(iColumn, -1, 5, 5, new MouseEventArgs(mbButton, 1, 5, 5, 0)));
        }

        private string[] Column(int iColumn)
        {
            // Returns the formatted value of one column for every row of the current source, in
            // display order.
            return Enumerable.Range(0, MainView.CurrentSource.Rows.Count).Select(i => MainView.GetFormatedValue(iColumn, i)).ToArray();
        }
        #endregion

        [Fact]
        public void GotoPastTheEndSelectsTheLastRowAndMakesItCurrent()
        {
            RunWithDialog<Form_GotoRow>(typeof(CmdGoto), frmGoto =>
            {
                // The dialog starts at the current row, 0; a target 100 rows past the end must be
                // clamped to the last row.
                Assert.Equal(0, frmGoto.CurrentRow);
                frmGoto.CurrentRow = ROWS + 100;
                ((Button)frmGoto.AcceptButton).PerformClick();
            });

            Assert.Equal(ROWS - 1, MainView.CurrentCell.Row);
            Assert.Equal(new[] { ROWS - 1 }, Ui.Grid(MainView).SelectedRows.Cast<DataGridViewRow>().Select(dgvr => dgvr.Index));
        }

        [Fact]
        public void ColumnsDialogHidesMovesAndGoesToTheShownColumn()
        {
            RunWithDialog<Form_SelectColumns>(typeof(CmdColumns), frmColumns =>
            {
                ListView lvColumns = Ui.Field<ListView>(frmColumns, "lvColumns");
                // Unchecking Id hides it, and selecting City and moving it up places it before
                // Name.
                lvColumns.Items[0].Checked = false;
                lvColumns.Items[2].Selected = true;
                Ui.Field<ToolStripButton>(frmColumns, "tsbMoveUp").PerformClick();
                Ui.Field<Button>(frmColumns, "btnGoto").PerformClick();
            });

            // Id is hidden and City moved before Name: City is the first column shown.
            Assert.Equal(new[] { "City", "Name" }, MainView.CurrentSource.Columns.Cast<Column>().Select(col => col.Name));
            Assert.Equal(0, MainView.CurrentCell.Column);
        }

        [Fact]
        public void ColumnsResetPutsBackTheColumnOfTheCurrentCell()
        {
            RunWithDialog<Form_SelectColumns>(typeof(CmdColumns), frmColumns =>
            {
                // Moves City above Name without hiding anything, so Name ends up in the last
                // position.
                Ui.Field<ListView>(frmColumns, "lvColumns").Items[2].Selected = true;
                Ui.Field<ToolStripButton>(frmColumns, "tsbMoveUp").PerformClick();
                Ui.Field<Button>(frmColumns, "btnDone").PerformClick();
            });
            // Name, now last, holds the current cell; Reset moves it back before City.
            Ui.Mouse(MainView, 5, 2, MouseButtons.Left);
            // Reset must restore the order Id, Name, City while the current cell stays in the Name
            // column.
            RunWithDialog<Form_SelectColumns>(typeof(CmdColumns), frmColumns =>
            {
                Ui.Field<ToolStripButton>(frmColumns, "tsbReset").PerformClick();
                Ui.Field<Button>(frmColumns, "btnDone").PerformClick();
            });

            Assert.Equal(new[] { "Id", "Name", "City" }, MainView.CurrentSource.Columns.Cast<Column>().Select(col => col.Name));
            Ui.Mouse(MainView, 7, 1, MouseButtons.Left);
            Assert.Equal(7, MainView.CurrentCell.Row);
        }

        [Fact]
        public void SelectColumnByMenuAndByHeaderClickWhenHeaderSortIsOff()
        {
            DataGridView dgvGrid = Ui.Grid(MainView);
            // A column is added to the selection, so the current cell's selection goes first.
            _frmMain.CommandBroker.Execute(typeof(CmdSelect));
            _frmMain.CommandBroker.Execute(typeof(CmdSelectColumn), 2);
            // Every row in column 2 is selected and nothing else, so the selection holds 60 cells.
            Assert.Equal(ROWS, dgvGrid.SelectedCells.Count);
            Assert.All(dgvGrid.SelectedCells.Cast<DataGridViewCell>(), dgvc => Assert.Equal(2, dgvc.ColumnIndex));

            _frmMain.CommandBroker.Execute(typeof(CmdSelect));
            // With header sort off, a header click selects the column instead of sorting by it,
            // and the sort stays empty.
            MainView.HeaderModeSort = false;
            HeaderClick(MainView, 1, MouseButtons.Left);
            Assert.Equal(ROWS, dgvGrid.SelectedCells.Count);
            Assert.All(dgvGrid.SelectedCells.Cast<DataGridViewCell>(), dgvc => Assert.Equal(1, dgvc.ColumnIndex));
            Assert.Equal(0, MainView.CurrentSource.Rows.Sort.Count);
        }

        [Fact]
        public void SelectAllThenSelectNone()
        {
            _frmMain.CommandBroker.Execute(typeof(CmdSelectAll));
            // All 60 rows times 3 columns gives 180 selected cells.
            Assert.Equal(ROWS * 3, Ui.Grid(MainView).SelectedCells.Count);

            // With no argument, CmdSelect clears the selection.
            _frmMain.CommandBroker.Execute(typeof(CmdSelect));
            Assert.Equal(0, Ui.Grid(MainView).SelectedCells.Count);
        }

        [Fact]
        public void EditSortKeepsADirectionChangedBeforeAMove()
        {
            RunWithDialog<Form_EditSort>(typeof(CmdEditSort), frmSort =>
            {
                ListView lvColumns = Ui.Field<ListView>(frmSort, "lvColumns");
                ListView lvSort = Ui.Field<ListView>(frmSort, "lvSort");
                lvColumns.Items[1].Selected = true;
                lvColumns.Items[2].Selected = true;
                // Both selected columns are added as sort keys in list order.
                Ui.Field<Button>(frmSort, "btnAdd").PerformClick();
                Assert.Equal(new[] { "Name", "City" }, lvSort.Items.Cast<ListViewItem>().Select(lvi => lvi.Text));

                // City is moved to the top, made descending and moved back down; the direction
                // must stay with City and not with the position.
                lvSort.Items[1].Selected = true;
                Ui.Field<ToolStripButton>(frmSort, "tsbMoveUp").PerformClick();
                Ui.Field<ToolStripButton>(frmSort, "tsbDescending").PerformClick();
                Assert.Equal("Descending", lvSort.Items[0].SubItems[1].Text);
                Ui.Field<ToolStripButton>(frmSort, "tsbMoveDown").PerformClick();
                Ui.Field<Button>(frmSort, "btnDone").PerformClick();
            });

            RowSort rsView = MainView.CurrentSource.Rows.Sort;
            Assert.Equal(new[] { "Name Ascending", "City Descending" }, Enumerable.Range(0, rsView.Count).Select(i => rsView[i].Column.Name + " " + rsView[i].Direction));
            // Row 0 has Name n0 first, and among the n0 rows (i = 0, 3, 6, …) City descending puts
            // c1 (i = 3, 9, …) first.
            Assert.Equal(new[] { "n0", "c1" }, new[] { MainView.GetFormatedValue(1, 0), MainView.GetFormatedValue(2, 0) });
        }

        [Fact]
        public void HeaderClickSortsAndFlipsButARightClickLeavesTheSort()
        {
            // The first click sorts ascending, so n0 leads; a second click flips the sort, so n2
            // leads and the glyph shows descending.
            HeaderClick(MainView, 1, MouseButtons.Left);
            Assert.Equal("n0", Column(1).First());
            HeaderClick(MainView, 1, MouseButtons.Left);
            Assert.Equal("n2", Column(1).First());
            Assert.Equal(SortOrder.Descending, Ui.Grid(MainView).Columns[1].HeaderCell.SortGlyphDirection);

            // A right click on City adds no key, and Name stays the only key.
            HeaderClick(MainView, 2, MouseButtons.Right);
            Assert.Equal(1, MainView.CurrentSource.Rows.Sort.Count);
            Assert.Equal("Name", MainView.CurrentSource.Rows.Sort[0].Column.Name);
        }

        [Fact]
        public void RowSortOrdersByEveryKeyInItsDirection()
        {
            RowSort rsView = MainView.CurrentSource.Rows.Sort;
            Column colId = MainView.CurrentSource.Columns[0];
            Column colName = MainView.CurrentSource.Columns[1];
            Column colCity = MainView.CurrentSource.Columns[2];
            // Without a limit each toggle puts its column on top: City desc, then Name asc.
            rsView.ToggleTop(colName);
            rsView.ToggleTop(colCity);
            rsView.ToggleTop(colCity);
            // Each entry joins City and Name, as in "c1n0".
            string[] astrRows = Enumerable.Range(0, ROWS).Select(i => MainView.GetFormatedValue(2, i) + MainView.GetFormatedValue(1, i)).ToArray();
            string[] astrGroups = { "c1n0", "c1n1", "c1n2", "c0n0", "c0n1", "c0n2" };
            // City descending, then Name ascending, gives six groups of 10 identical rows.
            Assert.Equal(astrGroups.SelectMany(str => Enumerable.Repeat(str, ROWS / 6)), astrRows);

            // A third key fills the limit of 3; a fourth drops the least significant one.
            rsView.ToggleTop(colId);
            // Lowering the limit to 2 keeps the two most significant keys, so Id on top and City,
            // dropping Name.
            rsView.SizeLimit = 2;
            Assert.Equal(new[] { colId, colCity }, new[] { rsView[0].Column, rsView[1].Column });
            // A plain header click keeps only the clicked column, flipped.
            rsView.ToggleTop(colCity, 1);
            Assert.Equal(1, rsView.Count);
            // City was descending, so the flip leaves it ascending.
            Assert.Equal(RowSort.Direction.Ascending, rsView[0].Direction);
        }

        [Fact]
        public void ZoomStepsAndResetsWithinOneTo99Points()
        {
            // CmdZoom returns the report font to 9 points before the stepping starts.
            _frmMain.CommandBroker.Execute(typeof(CmdZoom));
            Assert.Equal(9f, MainView.ReportFont.Size);
            _frmMain.CommandBroker.Execute(typeof(CmdZoomIn));
            Assert.Equal(10f, MainView.ReportFont.Size);
            // The cells follow the grid's font, and the window's own font is left whole.
            Assert.Equal(10f, Ui.Grid(MainView).DefaultCellStyle.Font.Size);
            Assert.True(_frmMain.Font.GetHeight() > 0);

            // Twelve steps down from 10 would reach -2, but the size must stop at 1.
            for (int i = 0; i < 12; i++)
            {
                _frmMain.CommandBroker.Execute(typeof(CmdZoomOut));
            }
            Assert.Equal(1f, MainView.ReportFont.Size);

            // At the upper bound of 99, zooming in leaves the size unchanged, while zooming out
            // still takes a single point off.
            MainView.ReportFont = new Font(MainView.ReportFont.FontFamily, 99f);
            _frmMain.CommandBroker.Execute(typeof(CmdZoomIn));
            Assert.Equal(99f, MainView.ReportFont.Size);
            _frmMain.CommandBroker.Execute(typeof(CmdZoomOut));
            Assert.Equal(98f, MainView.ReportFont.Size);
        }

        [Fact]
        public void FitWidthsWidensANarrowColumn()
        {
            DataGridViewColumn dgvcName = Ui.Grid(MainView).Columns[1];
            // A 5-pixel column is narrower than its contents, so fitting the widths must widen it.
            dgvcName.Width = 5;
            _frmMain.CommandBroker.Execute(typeof(CmdAutoWidth));
            Assert.True(dgvcName.Width > 5);
        }

        [Fact]
        public void RowHeightModeComesFromTheMenuAndIsRefusedAt30000Rows()
        {
            // Each Row Heights menu item sets the matching AutoHeightMode, and Fixed maps to None.
            Ui.MenuItem(_frmMain, "&View", "Row &Heights", "&Single Line").PerformClick();
            Assert.Equal(Control_View.AutoHeightMode.SingleLine, MainView.AutoHeightColumns);
            Ui.MenuItem(_frmMain, "&View", "Row &Heights", "&Fixed").PerformClick();
            Assert.Equal(Control_View.AutoHeightMode.None, MainView.AutoHeightColumns);

            // On a 30000-row report, Measured must be refused and the mode stays None; the using
            // block disposes this second window.
            using (Form_Main frmLarge = OpenReport("large.csv", 30000))
            {
                Ui.MenuItem(frmLarge, "&View", "Row &Heights", "&Measured").PerformClick();
                Assert.Equal(Control_View.AutoHeightMode.None, frmLarge.GetCurrentView().AutoHeightColumns);
            }
        }
    }
}
