/*
 * Sets up database access for the Database test collection. It builds an in-memory settings tree
 * of data sources, hands it to the process-wide DataManager through a SettingsDataSourceSupplier,
 * and creates the example's item schema once. Tests then call Reset to put the item table back to
 * three known rows, CreateScope to get a connection scope that can read new identities, and Scalar
 * for one-value checks.
 */
using System;
using System.Data;

using DataLibraryExample;
using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataConnectionManager;
using GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier;
using GalroRo.Interior.Data.DataHelper;
using GalroRo.Interior.Settings;
using Xunit;

namespace Tests.Data
{
    /// <summary>
    /// Registers the source "Test" from settings made from DATA_DB_SERVER, DATA_DB_NAME, DATA_DB_USER
    /// and DATA_DB_PASSWORD (defaults as examples/db-start.sh makes them), and the example's table
    /// item with its procedures (ItemSchema). The server must be running.
    /// </summary>
    public class DataFixture
    {
        public const string SOURCE = "Test";

        public DataFixture()
        {
            Setting setSources = new Setting("DataSources");
            Setting setTest = setSources.AddPath(SOURCE);

            // The factory is named by assembly-qualified type; the connection entries fall back to
            // the db-start.sh defaults when the variables are unset.
            setTest["Type"] = "Npgsql.NpgsqlFactory, Npgsql";
            setTest["Server"] = Environment.GetEnvironmentVariable("DATA_DB_SERVER") ?? "127.0.0.1";
            setTest["Database"] = Environment.GetEnvironmentVariable("DATA_DB_NAME") ?? "galroro_data";
            setTest["UserName"] = Environment.GetEnvironmentVariable("DATA_DB_USER") ?? "galroro";
            setTest["Password"] = Environment.GetEnvironmentVariable("DATA_DB_PASSWORD") ?? "galroro";
            // A source with a type but no server or credentials, kept for the test that expects it
            // to be refused.
            setSources.AddPath("Incomplete")["Type"] = "Npgsql.NpgsqlFactory, Npgsql";
            // DataManager.Current is process-wide, so every test sees the sources registered here.
            DataManager.Current.SupplierSources.Add(new SettingsDataSourceSupplier(setSources));

            ItemSchema.Create(SOURCE);
        }

        /// <summary>
        /// Empties the table and adds A1 Anvil 120.50, B2 Bolt &lt;M6&gt; 0.25, C3 Chain 14 (ids 1-3).
        /// </summary>
        public void Reset()
        {
            // RESTART IDENTITY makes the next three inserts take ids 1, 2 and 3 again.
            new CommandExecutor(SOURCE, "TRUNCATE item RESTART IDENTITY", CommandType.Text).ExecuteNonQuery();
            CommandExecutor ceInsert = new CommandExecutor(SOURCE, "INSERT INTO item (code, name, price) VALUES (@Code, @Name, @Price)", CommandType.Text);
            // One row per line of the array: code, name, price, inserted in that order.
            object[,] aobjItems = { { "A1", "Anvil", 120.5m }, { "B2", "Bolt <M6>", 0.25m }, { "C3", "Chain", 14m } };

            for (int i = 0; i < aobjItems.GetLength(0); i++)
            {
                ceInsert.Parameters.Add("Code", DbType.String, aobjItems[i, 0]);
                ceInsert.Parameters.Add("Name", DbType.String, aobjItems[i, 1]);
                ceInsert.Parameters.Add("Price", DbType.Decimal, aobjItems[i, 2]);
                ceInsert.ExecuteNonQuery();
            }
        }

        public ScopeConnection CreateScope()
        {
            // lastval() gives the last sequence value taken in the session, which is how the scope
            // reads the id of a row it has just inserted.
            return new ScopeConnection(new DataSourceObjectFactory(DataManager.Current.Sources[SOURCE], "SELECT CAST(lastval() AS numeric)"), null);
        }

        public object Scalar(string strSQL)
        {
            return new CommandExecutor(SOURCE, strSQL, CommandType.Text).ExecuteScalar();
        }
    }

    /// <summary>
    /// xUnit builds one DataFixture for every class in this collection and runs those classes one
    /// after another, so tests never write the shared table at the same time.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DataFixture>
    {
    }
}
