/*
 * Opens a six-row CSV as a typed report and drives filter pages, quick find and the summary panel
 * through the window's command broker. Each test checks the rows a view shows and the captions and
 * link texts it writes. The constructor writes a columns file beside data.csv before opening it,
 * so columns read as Number, Currency, Date and the other types rather than plain text. Helpers
 * read the current main view or filter page, fill a Form_Filter that a DialogAnswer registered
 * beforehand answers while it shows, and build filter pages directly from column names and
 * filters.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Tests.Shared;
using Xunit;

namespace Tests.FilterJobs
{
    /// <summary>
    /// Filter pages, quick find and the summary panel, run through the window's broker on a typed
    /// report opened from a file. The filter dialog is answered while it shows; grid mouse events
    /// are raised on the grid itself.
    /// </summary>
    public class FilterJobsTests : IDisposable
    {
        /// <summary>
        /// What the grid's menu passes from a view that is not a filter page.
        /// </summary>
        private const string NEW_PAGE = "<new>";
        /// <summary>
        /// Dave has no Age, Bonus or Start; Eve has no Salary, Rate or Seen; Frank has no Joined.
        /// These empty cells set the Filled and Empty counts in the summary test and decide which
        /// rows the typed filters leave out.
        /// </summary>
        private const string CSV_TEXT =
            "Name,City,Age,Salary,Bonus,Rate,Joined,Start,Seen,Active\n" +
            "Alice,London,34,1200.50,100.00,0.25,2020-01-15,09:30,2020-01-15 09:30,true\n" +
            "Bob,Paris,28,950.00,50.00,0.10,2021-03-01,08:00,2021-03-01 08:00,false\n" +
            "Carol,London,45,2100.75,300.00,0.75,2019-07-20,10:15,2019-07-20 10:15,true\n" +
            "Dave,Berlin,,800.00,,0.05,2022-11-05,,2022-11-05 07:45,true\n" +
            "Eve,Paris,31,,20.00,,2018-02-28,11:00,,true\n" +
            "Frank,Lisbon,52,1500.00,80.00,0.50,,12:00,2023-01-01 12:00,false";
        /// <summary>
        /// One type per header name, matched by position, so it must hold as many entries as the
        /// header has names.
        /// </summary>
        private static readonly string[] TYPES = { "Text", "Text", "Number", "Decimal", "Currency", "Percent", "Date", "Time", "DateTime", "Boolean" };

        private readonly TestSession _tsSession = new TestSession();
        private readonly Form_Main _frmMain;

        public FilterJobsTests()
        {
            // The header is the text before the first newline.
            string[] astrNames = CSV_TEXT.Substring(0, CSV_TEXT.IndexOf('\n')).Split(',');
            // The columns file is named after the data file with .columns appended, and it is
            // written before the data file is opened.
            _tsSession.MakeFile("data.csv.columns", "<columns>" + string.Concat(astrNames.Select((n, i) =>
                "<column name=\"" + n + "\" type=\"" + TYPES[i] + "\" />")) + "</columns>");
            _frmMain = _tsSession.Open(_tsSession.MakeFile("data.csv", CSV_TEXT));
        }

        public void Dispose()
        {
            _tsSession.Dispose();
        }

        #region Helpers
        private Control_View MainView { get { return _frmMain.GetCurrentView(); } }

        private Control_ViewFilter FilterView { get { return (Control_ViewFilter)_frmMain.GetCurrentHost().ReportView; } }

        /// <summary>
        /// Reads Name by row index from the view's current source, so the list follows the order
        /// and count of the rows the view holds; for a filter page, that is only its matches.
        /// </summary>
        private static string Names(Control_View cvView)
        {
            Column colName = cvView.CurrentSource.Columns["Name"];
            return string.Join(",", Enumerable.Range(0, cvView.CurrentSource.Rows.Count).Select(i => cvView.CurrentSource[i, colName]));
        }

        private static Column Col(Control_View cvView, string strName)
        {
            return cvView.CurrentSource.Columns[strName];
        }

        /// <summary>
        /// Picks a field, comparison and polarity, types the values and presses a button.
        /// </summary>
        private static void Fill(Form_Filter frmFilter, Column colField, object objComparison, bool? bNot, string strButton, params string[] astrValues)
        {
            // A null field, comparison or polarity leaves what the dialog already shows, such as
            // the preset taken from a right-clicked cell.
            if (colField != null)
            {
                Ui.Find<ComboBox>(frmFilter, "cbField").SelectedValue = colField;
            }
            if (objComparison != null)
            {
                Ui.Find<ComboBox>(frmFilter, "cbComparison").SelectedValue = objComparison;
            }
            if (bNot.HasValue)
            {
                Ui.Find<ComboBox>(frmFilter, "cbPolarity").SelectedValue = bNot.Value;
            }
            for (int i = 0; i < astrValues.Length; i++)
            {
                // The first value goes to the lower value control and any second value to the
                // upper one, as a Between needs. Text is set through Control, so the same call
                // serves whichever control the field's type shows.
                Ui.Field<Control>(frmFilter, i == 0 ? "cntlValueLower" : "cntlValueUpper").Text = astrValues[i];
            }
            Ui.Find<Button>(frmFilter, strButton).PerformClick();
        }

        /// <summary>
        /// Each tuple names a column of the page's source and a filter for it. Two tuples for one
        /// column are joined by the page's data relation.
        /// </summary>
        private Control_ViewHost FilterPage(params Tuple<string, Filter>[] atplFilters)
        {
            Control_ViewHost vhPage = _frmMain.CreateNewFilterPage();
            Control_ViewFilter cvfPage = (Control_ViewFilter)vhPage.ReportView;
            foreach (Tuple<string, Filter> tplFilter in atplFilters)
            {
                cvfPage.CurrentFilter[Col(cvfPage, tplFilter.Item1)].Add(tplFilter.Item2);
            }
            _frmMain.ShowViewHost(vhPage);
            return vhPage;
        }
        #endregion

        [Fact]
        public void FilterAddFromTheGridOpensAPageAndTheHeaderMenuExtendsIt()
        {
            // Alice's City, right-clicked; the dialog comes preset with "Equal London".
            Ui.Mouse(MainView, 0, 1, MouseButtons.Right);
            // The answer is registered before the command that shows the dialog runs.
            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, null, "btnUpdate"));
            // NEW_PAGE with column 1 asks for a new filter page on City; London matches Alice and
            // Carol.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), NEW_PAGE, 1));
            Control_ViewHost vhPage = _frmMain.GetCurrentHost();
            Assert.Equal("Alice,Carol", Names(FilterView));

            // From the page's header menu the user picks the field.
            DialogAnswer.For<Form_Filter>(f => Fill(f, Col(FilterView, "City"), null, null, "btnUpdate", "Paris"));
            // string.Empty with column -1 is what the page's header menu passes, so the filter
            // joins the current page and the field is picked in the dialog.
            _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), string.Empty, -1);
            DialogAnswer.For<Form_Filter>(f => Fill(f, Col(FilterView, "Age"), Filter.Comparison.Greater_than, null, "btnUpdate", "30"));
            _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), string.Empty, -1);

            Assert.Same(vhPage, _frmMain.GetCurrentHost());
            // City is London or Paris and Age is above 30: Bob at 28 drops out, Alice (34), Carol
            // (45) and Eve (31) stay, and Frank is in Lisbon.
            Assert.Equal("Alice,Carol,Eve", Names(FilterView));
            string strDescription = "( 'City' Equal 'London' Or 'City' Equal 'Paris' ) And ( 'Age' Greater than '30' )";
            // The caption of the host's parent carries the group's description: filters of one
            // column are in parentheses and joined by Or, and the columns are joined by And.
            Assert.Equal("data.csv - filtered by '" + strDescription + "'", vhPage.Parent.Text);
        }

        [Fact]
        public void FilterValuesFromTheDialogHaveTheColumnsType()
        {
            DialogAnswer.For<Form_Filter>(f =>
            {
                Ui.Find<ComboBox>(f, "cbField").SelectedValue = Col(MainView, "Active");
                Ui.Field<ComboBox>(f, "cntlValueLower").SelectedIndex = 2;
                Ui.Find<Button>(f, "btnUpdate").PerformClick();
            });
            _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), NEW_PAGE, -1);
            // The page keeps the four rows whose Active is true.
            Assert.Equal("Alice,Carol,Dave,Eve", Names(FilterView));

            // A date typed into the picker carries the time of day it showed.
            DialogAnswer.For<Form_Filter>(f =>
            {
                Ui.Find<ComboBox>(f, "cbField").SelectedValue = Col(FilterView, "Joined");
                DateTimePicker dtpDate = Ui.Field<DateTimePicker>(f, "cntlValueLower");
                dtpDate.Value = new DateTime(2020, 1, 15, 22, 3, 0);
                dtpDate.Checked = true;
                Ui.Find<Button>(f, "btnUpdate").PerformClick();
            });
            _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), string.Empty, -1);
            // On the same page, the Joined filter leaves only Alice.
            Assert.Equal("Alice", Names(FilterView));

            // A number field picked from the open list after a text comparison that it lacks.
            DialogAnswer daAge = DialogAnswer.For<Form_Filter>(f =>
            {
                ComboBox cbField = Ui.Find<ComboBox>(f, "cbField");
                cbField.SelectedValue = Col(FilterView, "City");
                Ui.Find<ComboBox>(f, "cbComparison").SelectedValue = Filter.Comparison.Contain;
                // The field changes while the list is dropped down and the list then closes; Fill
                // then types 33 into whichever value control Age shows.
                cbField.DroppedDown = true;
                cbField.SelectedValue = Col(FilterView, "Age");
                cbField.DroppedDown = false;
                Fill(f, null, null, null, "btnUpdate", "33");
            });
            _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), string.Empty, -1);
            daAge.Done();
            // Only Alice was left, and the Age filter with 33 leaves no row.
            Assert.Equal(string.Empty, Names(FilterView));
        }

        [Fact]
        public void BetweenWithOneValueMissingIsRefusedAndThePageKeepsInStep()
        {
            FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "London")));
            // London gives two grid rows, Alice and Carol.
            Assert.Equal(2, Ui.Grid(FilterView).RowCount);
            // Right-clicking the Age cell of the first row presets the dialog from that cell.
            Ui.Mouse(FilterView, 0, 2, MouseButtons.Right);
            DialogAnswer.For<Form_Filter>(f => Fill(f, null, Filter.Comparison.Between, null, "btnUpdate", "30"));

            // A Between with only a lower value makes Execute throw InvalidCastException, the same
            // exception MakeDescription throws for such a filter.
            Assert.Throws<InvalidCastException>(() => _frmMain.CommandBroker.Execute(typeof(CmdFilterAdd), string.Empty, 2));
            int iGridRows = Ui.Grid(FilterView).RowCount;
            Assert.Equal(0, FilterView.CurrentSource.Rows.Count);
            // After the failure, the source and the grid agree on zero rows, as for a filter that
            // never matches.
            Assert.Equal(0, iGridRows);
        }

        [Fact]
        public void FilterEditFromTheHeaderLinkCancelsUpdatesAndDeletes()
        {
            FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "London")));
            LinkLabel llFilter = Ui.Find<LinkLabel>(FilterView, "llblFilter");

            // Cancel discards the Not chosen in the dialog, so the London rows stay.
            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, true, "btnCancel"));
            Ui.ClickLink(llFilter);
            Assert.Equal("Alice,Carol", Names(FilterView));

            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, true, "btnUpdate"));
            Ui.ClickLink(llFilter);
            // Not Equal London keeps the other four rows.
            Assert.Equal("Bob,Dave,Eve,Frank", Names(FilterView));
            Assert.Equal("( 'City' Not Equal 'London' )", llFilter.Text);

            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, null, "btnDelete"));
            Ui.ClickLink(llFilter);
            // Delete removes the only filter, which leaves an empty group and all six rows.
            Assert.Equal(0, FilterView.CurrentFilter.Count);
            Assert.Equal(6, FilterView.CurrentSource.Rows.Count);
        }

        [Fact]
        public void HeaderLinksKeepWorkingWhenTheyAreFewer()
        {
            FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "London")),
                Tuple.Create("Age", new Filter(Filter.Comparison.Greater_than, 40L)));
            LinkLabel llFilter = Ui.Find<LinkLabel>(FilterView, "llblFilter");

            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, null, "btnDelete"));
            // Link 1 is the Age filter. Once it is deleted only one link remains, and index 0
            // still reaches the City filter.
            Ui.ClickLink(llFilter, 1);
            DialogAnswer.For<Form_Filter>(f => Fill(f, null, null, true, "btnUpdate"));
            Ui.ClickLink(llFilter, 0);
            Assert.Equal("Bob,Dave,Eve,Frank", Names(FilterView));
        }

        [Fact]
        public void FilterRemoveDropsAColumnAndFilterCloseThePage()
        {
            Control_ViewHost vhPage = FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "London")),
                Tuple.Create("Age", new Filter(Filter.Comparison.Greater_than, 40L)));
            // London and Age above 40 leave only Carol.
            Assert.Equal("Carol", Names(FilterView));

            // Column 2 is Age, so removing its filters leaves the London rows.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdFilterRemove), string.Empty, 2));
            Assert.Equal("Alice,Carol", Names(FilterView));

            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdFilterClose)));
            // Closing disposes the page's host and returns to the main report.
            Assert.True(vhPage.IsDisposed);
            Assert.Same(MainView, _frmMain.GetCurrentHost().ReportView);
        }

        [Fact]
        public void RelationCommandsJoinColumnsAndValues()
        {
            FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "London")),
                Tuple.Create("City", new Filter(Filter.Comparison.Equal, "Paris")),
                Tuple.Create("Active", new Filter(Filter.Comparison.Equal, true)));

            // Both City filters must now hold at once, which no row can, and columns are still
            // joined by And.
            _frmMain.CommandBroker.Execute(typeof(CmdFilterDataAnd));
            Assert.Equal(string.Empty, Names(FilterView));
            _frmMain.CommandBroker.Execute(typeof(CmdFilterColOr));
            // With columns joined by Or, the empty City result no longer blocks, so the four
            // active rows show.
            Assert.Equal("Alice,Carol,Dave,Eve", Names(FilterView));
            _frmMain.CommandBroker.Execute(typeof(CmdFilterDataOr));
            // London or Paris, or active: every row except Frank.
            Assert.Equal("Alice,Bob,Carol,Dave,Eve", Names(FilterView));
            _frmMain.CommandBroker.Execute(typeof(CmdFilterColAnd));
            Assert.Equal("Alice,Carol,Eve", Names(FilterView));
            // The true value appears as 'Yes' in the description.
            Assert.Equal("( 'City' Equal 'London' Or 'City' Equal 'Paris' ) And ( 'Active' Equal 'Yes' )", Ui.Find<LinkLabel>(FilterView, "llblFilter").Text);
        }

        [Fact]
        public void DoubleClickOnAFilterRowShowsItInTheMainReport()
        {
            Control_ViewHost vhPage = FilterPage(Tuple.Create("City", new Filter(Filter.Comparison.Equal, "Paris")));

            // Column -1 is the row header. Double-clicking page row 1, which is Eve, selects her
            // row, row 4, in the main report.
            Ui.Mouse(FilterView, 1, -1, MouseButtons.Left, true);
            Assert.Same(MainView, _frmMain.GetCurrentHost().ReportView);
            Assert.Equal(4, MainView.CurrentCell.Row);

            _frmMain.ShowViewHost(vhPage);
            Ui.Mouse(FilterView, 0, 0, MouseButtons.Left, true);
            Assert.Same(MainView, _frmMain.GetCurrentHost().ReportView);
            // Bob is row 0 of the page and row 1 of the main report.
            Assert.Equal(1, MainView.CurrentCell.Row);
        }

        [Fact]
        public void QuickFindFiltersAsTextIsTypedAndShowsProgress()
        {
            // Over 20000 cells the rows are filtered in blocks while a progress bar fills.
            StringBuilder sbLarge = new StringBuilder("Item,Group\n");
            // 10500 rows of two columns make 21000 cells, above the 20000 at which filtering runs
            // in blocks.
            for (int i = 0; i < 10500; i++)
            {
                sbLarge.Append("Item " + i + "," + (i % 5) + "\n");
            }
            using (Form_Main frmLarge = _tsSession.Open(_tsSession.MakeFile("large.csv", sbLarge.ToString())))
            {
                frmLarge.CommandBroker.Execute(typeof(CmdQuickFind));
                Control_View cvFind = frmLarge.GetCurrentHost().ReportView;
                ProgressBar pbProgress = Ui.Find<ProgressBar>(cvFind, "pbFilter");

                Ui.Find<TextBox>(cvFind, "tbFind").Text = "77";
                // Right after typing, the bar is still at 0 with one step per row, so filtering
                // has not finished inside the Text setter.
                Assert.Equal(0, pbProgress.Value);
                Assert.Equal(10500, pbProgress.Maximum);
                DateTime dtEnd = DateTime.Now.AddSeconds(20);
                // Pumps messages so that the blocks can run, until the bar is full or 20 seconds
                // pass.
                while (pbProgress.Value < pbProgress.Maximum && DateTime.Now < dtEnd)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                // The expected count comes from the same rule: the item numbers whose text
                // contains 77.
                Assert.Equal(Enumerable.Range(0, 10500).Count(i => i.ToString().Contains("77")), cvFind.CurrentSource.Rows.Count);
                Assert.Equal("large.csv - containing '77'", frmLarge.GetCurrentHost().Parent.Text);

                // Cleared again, the box shows every row.
                Ui.Find<TextBox>(cvFind, "tbFind").Text = "";
                dtEnd = DateTime.Now.AddSeconds(20);
                // This time the wait ends when all 10500 rows are back or 20 seconds pass.
                while (cvFind.CurrentSource.Rows.Count < 10500 && DateTime.Now < dtEnd)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.Equal(10500, cvFind.CurrentSource.Rows.Count);
            }
        }

        /// <summary>
        /// The summary of one column on change of City, read from the Paris row (Bob and Eve):
        /// Count, Filled, Empty, then Minimum, Maximum, Average and Total where the type has them.
        /// </summary>
        [Theory]
        [InlineData("Name", "2|2|0|Bob|Eve")]
        [InlineData("Age", "2|2|0|28|31|29.5|59")]
        [InlineData("Salary", "2|1|1|950|950|950|950")]
        [InlineData("Bonus", "2|2|0|20|50|35|70")]
        [InlineData("Rate", "2|1|1|0.1|0.1|0.1|0.1")]
        [InlineData("Joined", "2|2|0|2018-02-28 00:00|2021-03-01 00:00")]
        [InlineData("Start", "2|2|0|0001-01-01 08:00|0001-01-01 11:00")]
        [InlineData("Seen", "2|1|1|2021-03-01 08:00|2021-03-01 08:00")]
        [InlineData("Active", "2|2|0|False|True")]
        public void SummaryRefreshGroupsAndSummarisesEachColumnType(string strColumn, string strExpected)
        {
            // Executing the command shows the summary panel; running it a second time, below,
            // hides it.
            Assert.True(_frmMain.CommandBroker.Execute(typeof(CmdSummary)));
            Control_ViewSummary cvsSummary = _frmMain.GetCurrentHost().SummaryView;
            Ui.Find<ComboBox>(cvsSummary, "cbChangeField").SelectedValue = Col(MainView, "City");
            Ui.Find<ComboBox>(cvsSummary, "cbSummaryField").SelectedValue = Col(MainView, strColumn);
            Ui.Find<Button>(cvsSummary, "btnUpdate").PerformClick();

            var vwResult = cvsSummary.CurrentSource;
            // The change values come sorted, so Paris is row 3 of the result.
            Assert.Equal("Berlin,Lisbon,London,Paris", string.Join(",", Enumerable.Range(0, vwResult.Rows.Count).Select(i => vwResult[i, 0])));
            // Column 0 holds the City; the rest are the statistics, formatted by Show before
            // comparison. For Age, Bob's 28 and Eve's 31 give an average of 29.5 and a total of
            // 59. Salary counts Eve's empty cell, so 950 is its minimum, maximum, average and
            // total.
            Assert.Equal(strExpected, string.Join("|", Enumerable.Range(1, vwResult.Columns.Count - 1).Select(c => Show(vwResult[3, c]))));
            Assert.Equal("Summary of '" + strColumn + "' on change of 'City'", vwResult.Name);

            _frmMain.CommandBroker.Execute(typeof(CmdSummary));
            Assert.False(_frmMain.GetCurrentHost().SummaryViewVisible);
        }

        /// <summary>
        /// Dates print to the minute, so a time-only Start shows year 1. Decimals drop trailing
        /// zeros, turning 950.00 into 950 and 0.10 into 0.1. Any other value converts with the
        /// invariant culture, so booleans print as False and True.
        /// </summary>
        private static string Show(object objValue)
        {
            if (objValue is DateTime)
            {
                return ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            if (objValue is decimal)
            {
                return ((decimal)objValue).ToString("0.####", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(objValue, CultureInfo.InvariantCulture);
        }
    }
}
