/*
 * Builds a four-row table in memory and checks how FilterGroup matches rows. Matches lists the
 * names of the rows that IsMatch accepts, in table order. The constructor fixes the data that
 * every test reads, so expected strings such as "Alice,Carol" follow from those rows, and Dispose
 * releases the table after each test. The tests cover each text comparison, typed comparisons and
 * empty cells, the data and field relations with the count of FilterChanged, removal of a column's
 * last filter, and the wording of MakeDescription.
 */
using System;
using System.Linq;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Xunit;

namespace Tests.FilterJobs
{
    /// <summary>
    /// The rules of a filter page: filters on one column join by the data relation, columns join by
    /// the field relation, each comparison against the cell's typed value, and the description the
    /// page header shows.
    /// </summary>
    public class FilterGroupTests : IDisposable
    {
        private readonly Table _tblData = new Table();
        private readonly Column _colName, _colAge, _colJoined, _colActive;

        public FilterGroupTests()
        {
            _tblData.Columns.BeginEdit();
            _colName = _tblData.Columns.Add("Name", Column.ColumnType.Text);
            _colAge = _tblData.Columns.Add("Age", Column.ColumnType.Number);
            _colJoined = _tblData.Columns.Add("Joined", Column.ColumnType.Date);
            _colActive = _tblData.Columns.Add("Active", Column.ColumnType.Boolean);
            _tblData.Columns.EndEdit();
            AddRow("Alice", 34L, new DateTime(2020, 1, 15), true);
            AddRow("Bob", 28L, new DateTime(2021, 3, 1), false);
            AddRow("Carol", 45L, new DateTime(2019, 7, 20), true);
            // A number column holding text: the cell counts as empty.
            AddRow("Dave", "n/a", null, true);
        }

        public void Dispose()
        {
            _tblData.Dispose();
        }

        private void AddRow(string strName, object objAge, object objJoined, bool bActive)
        {
            Row rowNew = _tblData.CreateRow();
            _tblData.Rows.Add(rowNew);
            rowNew[_colName] = strName;
            rowNew[_colAge] = objAge;
            rowNew[_colJoined] = objJoined;
            rowNew[_colActive] = bActive;
        }

        private string Matches(FilterGroup fgTest)
        {
            // Names are joined with commas and no spaces, so a result with no rows is
            // string.Empty, which several asserts test for.
            return string.Join(",", _tblData.Rows.Cast<Row>().Where(fgTest.IsMatch).Select(r => (string)r[_colName]));
        }

        /// <summary>
        /// Text comparisons ignore case: "carol" finds Carol and "a" starts Alice. End_With "E"
        /// inverted keeps the names that do not end in e, so Alice and Dave drop out. Greater_than
        /// and Less_than order by text, so "Bob" splits Alice from Carol and Dave. Between includes
        /// both ends, giving Alice, Bob and Carol, and its inverse gives Dave.
        /// </summary>
        [Theory]
        [InlineData(Filter.Comparison.Equal, "carol", null, false, "Carol")]
        [InlineData(Filter.Comparison.Contain, "o", null, false, "Bob,Carol")]
        [InlineData(Filter.Comparison.Start_With, "a", null, false, "Alice")]
        [InlineData(Filter.Comparison.End_With, "E", null, true, "Bob,Carol")]
        [InlineData(Filter.Comparison.Greater_than, "Bob", null, false, "Carol,Dave")]
        [InlineData(Filter.Comparison.Less_than, "Bob", null, false, "Alice")]
        [InlineData(Filter.Comparison.Between, "Alice", "Carol", false, "Alice,Bob,Carol")]
        [InlineData(Filter.Comparison.Between, "Alice", "Carol", true, "Dave")]
        public void EachComparisonOnText(Filter.Comparison cmpType, string strOne, string strTwo, bool bInvert, string strExpected)
        {
            FilterGroup fgTest = new FilterGroup();
            fgTest[_colName].Add(cmpType, strOne, strTwo, bInvert);

            Assert.Equal(strExpected, Matches(fgTest));
        }

        [Fact]
        public void TypedValuesCompareAsTheColumnHoldsThem()
        {
            FilterGroup fgTest = new FilterGroup();
            // Between includes its upper bound: Carol's 45 matches and Bob's 28 does not. Dave's
            // text cell counts as no value, so it matches neither bound.
            fgTest[_colAge].Add(Filter.Comparison.Between, 30L, 45L);
            Assert.Equal("Alice,Carol", Matches(fgTest));

            // A value the column does not hold as its type is no value.
            fgTest = new FilterGroup();
            fgTest[_colAge].Add(Filter.Comparison.Equal, null);
            Assert.Equal("Dave", Matches(fgTest));

            fgTest = new FilterGroup();
            // Alice joined on the bound date, so Greater_than is strict. With the field relation
            // Or, Bob passes both ways, while Alice, Carol and Dave (empty date, true flag) fail
            // both.
            fgTest[_colJoined].Add(Filter.Comparison.Greater_than, new DateTime(2020, 1, 15));
            fgTest[_colActive].Add(Filter.Comparison.Equal, false);
            fgTest.FieldRelation = FilterGroup.Relation.Or;
            Assert.Equal("Bob", Matches(fgTest));

            // A missing second value never matches, and the description refuses it.
            fgTest = new FilterGroup();
            Filter fltHalf = fgTest[_colAge].Add(Filter.Comparison.Between, 30L, null);
            Assert.Equal(string.Empty, Matches(fgTest));
            Assert.Throws<InvalidCastException>(() => fltHalf.MakeDescription());
        }

        [Fact]
        public void ColumnsAndDataRelations()
        {
            FilterGroup fgTest = new FilterGroup();
            int iChanges = 0;
            // Counts FilterChanged events: the three adds here plus three relation changes below
            // make the six asserted.
            fgTest.FilterChanged += delegate { iChanges++; };
            fgTest[_colName].Add(Filter.Comparison.Start_With, "A");
            fgTest[_colName].Add(Filter.Comparison.Contain, "o");
            fgTest[_colActive].Add(Filter.Comparison.Equal, true);

            // Defaults: any filter of a column, every column.
            Assert.Equal("Alice,Carol", Matches(fgTest));
            // With the defaults, the name filters give Alice, Bob and Carol, and the And with
            // Active true drops Bob.
            fgTest.FieldRelation = FilterGroup.Relation.Or;
            Assert.Equal("Alice,Bob,Carol,Dave", Matches(fgTest));
            fgTest.DataRelation = FilterGroup.Relation.And;
            // With both name filters required, no name passes, so Active alone decides: Alice,
            // Carol and Dave.
            Assert.Equal("Alice,Carol,Dave", Matches(fgTest));
            fgTest.FieldRelation = FilterGroup.Relation.And;
            Assert.Equal(string.Empty, Matches(fgTest));
            // Setting the relation it already has raises no FilterChanged, which keeps the count
            // at six.
            fgTest.FieldRelation = FilterGroup.Relation.And;
            Assert.Equal(6, iChanges);

            // The last filter of a column takes the column out of the group, with one change; a
            // filter added again through the same collection, or after a clear, puts it back.
            FilterCollection fcName = fgTest[_colName];
            fcName.Remove(fcName[0]);
            iChanges = 0;
            // Removing the first of two name filters leaves the column in the group; only this
            // second removal takes it out.
            fcName.Remove(fcName[0]);
            Assert.Equal(1, iChanges);
            Assert.False(fgTest.Contains(_colName));
            Assert.Equal("Alice,Carol,Dave", Matches(fgTest));
            // The column returns with the field relation still And, so Start_With "C" keeps only
            // Carol among the active rows.
            fcName.Add(Filter.Comparison.Start_With, "C");
            Assert.Equal("Carol", Matches(fgTest));
            fcName.Clear();
            fcName.Add(Filter.Comparison.Start_With, "D");
            Assert.Equal("Dave", Matches(fgTest));
        }

        [Fact]
        public void DescriptionNamesColumnComparisonAndValues()
        {
            FilterGroup fgTest = new FilterGroup();
            Filter fltNot = fgTest[_colName].Add(Filter.Comparison.Start_With, "A", null, true);
            Filter fltAge = fgTest[_colAge].Add(Filter.Comparison.Between, 30L, 40L);
            Filter fltNone = fgTest[_colJoined].Add(Filter.Comparison.Equal, "");

            Assert.Equal("'Name' Not Start With 'A'", fltNot.MakeDescription());
            Assert.Equal("'Age' Between '30' and '40'", fltAge.MakeDescription());
            // An empty string as a value is described as Nothing, without quotes.
            Assert.Equal("'Joined' Equal Nothing", fltNone.MakeDescription());
        }
    }
}
