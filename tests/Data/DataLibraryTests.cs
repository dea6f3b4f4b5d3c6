/*
 * Runs the data library against the item table through the Test source: commands with parameters;
 * CSV, HTML, string and list-source renderings; the procedure adaptor; row and keyed adaptors with
 * identities and revisions; schema reading; key indexing; and rollback on failure. The constructor
 * resets the table, and xUnit makes a new instance per test, so each test starts from the same
 * three rows with ids 1 to 3.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;

using DataLibraryExample;
using GalroRo.Interior.Data.DataConnectionManager;
using GalroRo.Interior.Data.DataHelper;
using GalroRo.Interior.Data.DataHelper.Specialised;
using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Data.SchemaSQL;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// The data library's jobs against the local PostgreSQL server (examples/db-start.sh), and its rules.
    /// </summary>
    [Collection("Database")]
    public class DataLibraryTests
    {
        private readonly DataFixture _dfData;

        public DataLibraryTests(DataFixture dfData)
        {
            _dfData = dfData;
            _dfData.Reset();
        }

        /// <summary>
        /// With the starting prices only B2 (0.25) and C3 (14) are under 100; A1 at 120.50 is left
        /// out.
        /// </summary>
        private static CommandExecutor Query()
        {
            CommandExecutor ceQuery = new CommandExecutor(DataFixture.SOURCE, "SELECT code AS \"Code\", name AS \"Name\" FROM item WHERE price < @MaxPrice ORDER BY code", CommandType.Text);

            ceQuery.Parameters.Add("MaxPrice", DbType.Decimal, 100m);
            return ceQuery;
        }

        [Fact]
        public void CommandExecutor_RunsNonQueryScalarAndRowsWithParameters()
        {
            CommandExecutor ceUpdate = new CommandExecutor(DataFixture.SOURCE, "UPDATE item SET price = @Price WHERE code = @Code", CommandType.Text);
            ceUpdate.Parameters.Add("Price", DbType.Decimal, 2.5m);
            ceUpdate.Parameters.Add("Code", DbType.String, "A1");
            ceUpdate.ExecuteNonQuery();

            CommandExecutor ceCount = new CommandExecutor(DataFixture.SOURCE, "SELECT count(*) FROM item WHERE price < @MaxPrice", CommandType.Text);
            ceCount.Parameters.Add("MaxPrice", DbType.Decimal, 10m);
            // With A1 now at 2.5, A1 and B2 are under 10 and C3 (14) is not, giving 2; count(*)
            // comes back as a long.
            Assert.Equal(2L, ceCount.ExecuteScalar());

            // A1 is now under 100 too, so all three rows come back; RowIndex counts from zero.
            string[] astrCodes = Query().ExecuteReader().Select(crcRow => crcRow.RowIndex + crcRow.GetValue<string>("Code", null)).ToArray();
            Assert.Equal(new[] { "0A1", "1B2", "2C3" }, astrCodes);
        }

        [Fact]
        public void Conversions_RenderTheSameQuery()
        {
            // The CSV quotes every field, headers included, and puts NewLine between rows with
            // none after the last.
            Assert.Equal("\"Code\",\"Name\"" + Environment.NewLine + "\"B2\",\"Bolt <M6>\"" + Environment.NewLine + "\"C3\",\"Chain\"", new CommandToCSV().ToString(Query()));
            Assert.Contains("<tr><td>B2</td><td>Bolt &lt;M6&gt;</td></tr>", new CommandToHTML().ToString(Query()));
            // The first separator parts the fields, the second parts the rows.
            Assert.Equal("B2|Bolt <M6>;C3|Chain", new CommandToString("|", ";").ToString(Query()));

            IList lstEntries = ((IListSource)new CommandToListSource().ToListSource(Query())).GetList();
            Assert.Equal(new object[] { "B2", "Chain" }, new[] { ((DataRowView)lstEntries[0])["Code"], ((DataRowView)lstEntries[1])["Name"] });
        }

        [Fact]
        public void ProcedureAdaptor_PassesIdsInAndReadsValuesOut()
        {
            ProcedureAdaptor paItem = new ProcedureAdaptor("item", DataManager.Current.Sources[DataFixture.SOURCE]);
            // Id 3 is C3, Chain, from the reset.
            paItem.DataIDs.Add("Id", DbType.Int32, 3);

            Assert.True(paItem.Fetch());
            Assert.Equal("Chain", paItem.DataValues["name"].Value);
            Assert.Equal(DbType.Decimal, paItem.DataValues["price"].DBType);

            paItem.DataValues["name"].Value = "Chain, 2 m";
            Assert.True(paItem.Update());
            // The update lifts revision from its starting 1 to 2.
            Assert.Equal(2, paItem.DataValues["revision"].Value);
            Assert.Equal("Chain, 2 m", _dfData.Scalar("SELECT name FROM item WHERE id = 3"));

            paItem.Delete();
            // The row is gone, so Fetch returns false.
            Assert.False(paItem.Fetch());
        }

        [Fact]
        public void AdaptorUpdate_InsertsWithIdentityUpdatesAndDeletes()
        {
            using (ItemRowAdaptor raRows = new ItemRowAdaptor(_dfData.CreateScope()))
            {
                ItemRows rwsRows = new ItemRows();
                Assert.Equal(3, raRows.Load(rwsRows));

                ItemRow rwNew = new ItemRow("D4", "Drill", 0m);
                rwsRows.Add(rwNew);
                // A row not yet written carries Id -1.
                Assert.Equal(-1, rwNew.Id);
                rwsRows[0].Price = 99m;
                // A1 changed, B2 deleted, D4 added: one Update writes all three.
                rwsRows.Delete(rwsRows[1]);
                raRows.Update(rwsRows);

                // The identity restarted at reset, so after ids 1 to 3 the insert takes 4, and
                // Update writes it back into the row.
                Assert.Equal(4, rwNew.Id);
            }
            Assert.Equal("A1 99.00;C3 14.00;D4 0.00", new CommandToString(" ", ";").ToString(new CommandExecutor(DataFixture.SOURCE, "SELECT code, price FROM item ORDER BY id", CommandType.Text)));
        }

        [Fact]
        public void AdaptorUpdateKeyed_InsertedKeyTakesTheIdentityAndIsFoundByIt()
        {
            using (ItemAdaptor iaItems = new ItemAdaptor(_dfData.CreateScope()))
            {
                Items itsItems = new Items();
                Item itNew = new Item("E5", "Engine", 0m);

                Assert.Equal(3, iaItems.Load(itsItems));
                itsItems.Add(itNew);
                iaItems.Update(itsItems);

                Assert.Equal(4, itNew.Key.Id);
                // The collection is reindexed under the new key, so the old key -1 finds nothing.
                Assert.Same(itNew, itsItems[new ItemKey(4)]);
                Assert.Null(itsItems[new ItemKey(-1)]);

                // Find on a new, empty collection reaches the database through the adaptor.
                Item itFetched = new Items().Find(new ItemKey(4), iaItems);
                Assert.Equal("Engine", itFetched.Name);
            }
        }

        [Fact]
        public void Schema_DescribesTheTableAndMakesSqlThatRuns()
        {
            DataTable dtItem = new CommandExecutor(DataFixture.SOURCE, "SELECT * FROM item", CommandType.Text).ExecuteToTable();
            // The name is set by hand, and the table definition below is built from this
            // DataTable.
            dtItem.TableName = "item";

            Table tblItem = dtItem.ToTableDef();
            Assert.Equal(new[] { "id Integer", "code NVarChar", "name NVarChar", "price Money", "revision Integer" }, Enumerable.Range(0, tblItem.Fields.Count).Select(i => tblItem.Fields[i].Name + " " + tblItem.Fields[i].FieldType).ToArray());

            string strSelect = tblItem.MakeSelectStatment(FieldTypeOrientation.Numeric);
            // Numeric orientation keeps id, price and revision, so the first row by id gives 1,
            // 120.50 and 1.
            Assert.Equal("1,120.50,1", new CommandToString(",", ";").ToString(new CommandExecutor(DataFixture.SOURCE, strSelect + " ORDER BY id LIMIT 1", CommandType.Text)));
        }

        [Fact]
        public void DatumVersions_DecideBetweenInsertUpdateAndNothing()
        {
            using (ItemRowAdaptor raRows = new ItemRowAdaptor(_dfData.CreateScope()))
            {
                ItemRows rwsRows = new ItemRows();
                raRows.Load(rwsRows);

                rwsRows[0].Name = "Anvil, big";
                rwsRows[1].Name = "Bolt";
                rwsRows[1].Name = "Bolt <M6>";
                rwsRows.Add(new ItemRow("F6", "File", 0m));
                raRows.Update(rwsRows);
            }
            // By id: A1 changed and written, revision 2; B2 changed and changed back, so nothing
            // was written and it stays 1; C3 untouched at 1; F6 inserted at 1.
            Assert.Equal("2;1;1;1", new CommandToString(",", ";").ToString(new CommandExecutor(DataFixture.SOURCE, "SELECT revision FROM item ORDER BY id", CommandType.Text)));
        }

        [Fact]
        public void KeyChange_ReindexesTheCollectionAndRefusesAClash()
        {
            Items itsItems = new Items();
            Item itFirst = new Item(new ItemKey(10));
            Item itSecond = new Item(new ItemKey(20));
            itsItems.Add(itFirst);
            itsItems.Add(itSecond);

            // A second item with key 20 is refused.
            Assert.Throws<DataException>(() => itsItems.Add(new Item(new ItemKey(20))));
            Assert.Throws<DataException>(() => itSecond.Key = new ItemKey(10));
            // The refused key change leaves the key as it was, and key 10 still finds itFirst.
            Assert.Equal(20, itSecond.Key.Id);
            Assert.Same(itFirst, itsItems[new ItemKey(10)]);

            itSecond.Key = new ItemKey(30);
            Assert.Same(itSecond, itsItems[new ItemKey(30)]);
            Assert.Null(itsItems[new ItemKey(20)]);
        }

        [Fact]
        public void Scope_RollsBackEveryWriteWhenOneFails()
        {
            using (ItemRowAdaptor raRows = new ItemRowAdaptor(_dfData.CreateScope()))
            {
                ItemRows rwsRows = new ItemRows();
                raRows.Load(rwsRows);
                rwsRows[0].Name = "Anvil, changed";
                rwsRows.Add(new ItemRow("G7", "Gauge", 0m));
                // Code A1 already exists, so the server refuses this insert and Update throws.
                rwsRows.Add(new ItemRow("A1", "Duplicate code", 0m));

                Assert.ThrowsAny<DbException>(() => raRows.Update(rwsRows));
            }
            // The failure takes the rename of A1 and the G7 insert with it: still three rows, and
            // A1 is still Anvil.
            Assert.Equal(3L, _dfData.Scalar("SELECT count(*) FROM item"));
            Assert.Equal("Anvil", _dfData.Scalar("SELECT name FROM item WHERE code = 'A1'"));
        }

        [Fact]
        public void SourceNotUsableFromSettings_IsRefused()
        {
            // Both are refused when the executor is made: one source is not in the settings, the
            // other lacks the connection entries.
            Assert.Throws<ArgumentException>(() => new CommandExecutor("NotInSettings", "SELECT 1", CommandType.Text));
            Assert.Throws<ArgumentException>(() => new CommandExecutor("Incomplete", "SELECT 1", CommandType.Text));
        }
    }
}
