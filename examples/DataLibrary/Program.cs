/*
 * Sets up one data source and then runs six jobs against it, in order. The settings file's
 * DataSources node supplies the connection values, and environment variables can override them.
 * That node is registered with DataManager.Current, so every later CommandExecutor,
 * ProcedureAdaptor and adaptor scope can resolve the name Sample through it. The jobs share table
 * item and depend on one another's effects. Job 1's rows are what Job 2 converts and what Job 3
 * finds by code C3, and the Table built by Job 5 is the object Job 6 edits. Reordering the calls
 * breaks these links.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataConnectionManager;
using GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier;
using GalroRo.Interior.Data.DataHelper;
using GalroRo.Interior.Data.DataHelper.Specialised;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Data.SchemaSQL;
using GalroRo.Interior.Settings;

namespace DataLibraryExample
{
    /// <summary>
    /// Runs the jobs of the data library against the source "Sample" of the settings file (first
    /// argument, or DataLibraryExample.settings.xml beside the program). DATA_DB_SERVER,
    /// DATA_DB_NAME, DATA_DB_USER and DATA_DB_PASSWORD override its values.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// This one name is used twice: as the key under DataSources, where the overrides write,
        /// and as the source name every job passes to its commands.
        /// </summary>
        private const string SOURCE = "Sample";

        [STAThread]
        private static int Main(string[] astrArgs)
        {
            // An explicit first argument wins. Otherwise the file is looked up beside the
            // program's base directory, not in the working directory.
            string strSettings = astrArgs.Length > 0 ? astrArgs[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataLibraryExample.settings.xml");
            // The supplier registered below is given this same node after the overrides have been
            // written into its Sample entry.
            Setting setSources = new SettingStore(strSettings).AddPath("DataSources");

            // A variable that is unset or empty leaves the file's value in place. The four calls
            // touch different keys, so their order does not matter.
            Override(setSources.AddPath(SOURCE), "Server", "DATA_DB_SERVER");
            Override(setSources.AddPath(SOURCE), "Database", "DATA_DB_NAME");
            Override(setSources.AddPath(SOURCE), "UserName", "DATA_DB_USER");
            Override(setSources.AddPath(SOURCE), "Password", "DATA_DB_PASSWORD");
            // This is registered before any command runs, so that every job's use of the name
            // Sample can be resolved through it.
            DataManager.Current.SupplierSources.Add(new SettingsDataSourceSupplier(setSources));

            // Only ArgumentException is caught here. Any other failure on the unknown name ends
            // the program.
            try
            {
                // A name that is not in the settings is refused.
                new CommandExecutor("NotInSettings", "SELECT 1", CommandType.Text).ExecuteScalar();
            }
            catch (ArgumentException aeMissing)
            {
                Console.WriteLine("Unknown source: " + aeMissing.Message);
            }

            // From here each step runs on table item in a fixed sequence; see the overview for
            // what each job needs from the ones before it.
            ItemSchema.Create(SOURCE);
            Job1_CommandExecutor();
            Job2_Conversions();
            Job3_ProcedureAdaptor();
            Job4_TypedAdaptors();
            Table tblItem = Job5_Schema();
            Job6_EditSchemaDialog(tblItem);
            // Reaching this line always gives 0. Any failure surfaces as an uncaught exception
            // instead.
            return 0;
        }

        /// <summary>
        /// Empty is treated like unset, so a blank variable cannot wipe a value from the settings
        /// file.
        /// </summary>
        private static void Override(Setting setSource, string strName, string strVariable)
        {
            string strValue = Environment.GetEnvironmentVariable(strVariable);

            if (!string.IsNullOrEmpty(strValue))
            {
                setSource[strName] = strValue;
            }
        }

        /// <summary>
        /// Job 1: a source from settings, then commands with parameters: a non-query, a scalar, rows.
        /// </summary>
        private static void Job1_CommandExecutor()
        {
            // One executor serves all three inserts. Each pass adds Code, Name and Price from row
            // i of the 3×3 array, with columns 0 to 2. The decimal literals match DbType.Decimal.
            CommandExecutor ceInsert = new CommandExecutor(SOURCE, "INSERT INTO item (code, name, price) VALUES (@Code, @Name, @Price)", CommandType.Text);
            object[,] aobjItems = { { "A1", "Anvil", 120.5m }, { "B2", "Bolt <M6>", 0.25m }, { "C3", "Chain", 14m } };

            for (int i = 0; i < aobjItems.GetLength(0); i++)
            {
                ceInsert.Parameters.Add("Code", DbType.String, aobjItems[i, 0]);
                ceInsert.Parameters.Add("Name", DbType.String, aobjItems[i, 1]);
                ceInsert.Parameters.Add("Price", DbType.Decimal, aobjItems[i, 2]);
                ceInsert.ExecuteNonQuery();
            }

            // Of the three rows inserted, Anvil (120.5) and Chain (14) meet the bound of 1 and
            // Bolt (0.25) does not. With only these rows in the table, the count is 2.
            CommandExecutor ceCount = new CommandExecutor(SOURCE, "SELECT count(*) FROM item WHERE price >= @MinPrice", CommandType.Text);
            ceCount.Parameters.Add("MinPrice", DbType.Decimal, 1m);
            Console.WriteLine("Job 1: items priced 1 or more: " + ceCount.ExecuteScalar());

            // Each item enumerated is a context placed on one row. GetValue falls back to "" or 0m
            // when a value cannot be had.
            foreach (CommandReaderContext crcRow in ItemQuery().ExecuteReader())
            {
                Console.WriteLine("Job 1: row " + crcRow.RowIndex + ": " + crcRow.GetValueString("Code", "") + " " + crcRow.GetValue<string>("Name", "") + " " + crcRow.GetValue<decimal>("price", 0m));
            }
        }

        /// <summary>
        /// Each call builds a fresh executor, so every conversion in Job 2 runs the query anew. The
        /// double-quoted aliases keep their capitals in the result column names that Job 2 reads as
        /// Code and Name. The bound of 1000 admits all three Job 1 rows, ordered A1, B2, C3.
        /// </summary>
        private static CommandExecutor ItemQuery()
        {
            CommandExecutor ceQuery = new CommandExecutor(SOURCE, "SELECT code AS \"Code\", name AS \"Name\", price AS \"Price\" FROM item WHERE price < @MaxPrice ORDER BY code", CommandType.Text);

            ceQuery.Parameters.Add("MaxPrice", DbType.Decimal, 1000m);
            return ceQuery;
        }

        /// <summary>
        /// Job 2: the same query as CSV, HTML, a string and a code/name list.
        /// </summary>
        private static void Job2_Conversions()
        {
            Console.WriteLine("Job 2: CSV:" + Environment.NewLine + new CommandToCSV().ToString(ItemQuery()));
            Console.WriteLine("Job 2: HTML:" + Environment.NewLine + new CommandToHTML().ToString(ItemQuery()));
            Console.WriteLine("Job 2: string: " + new CommandToString("|", "; ").ToString(ItemQuery()));

            // The list's items are DataRowView, so the list source is backed by a data view.
            // Entries are read by the alias names.
            IList lstEntries = ((IListSource)new CommandToListSource().ToListSource(ItemQuery())).GetList();
            foreach (DataRowView drvEntry in lstEntries)
            {
                Console.WriteLine("Job 2: list entry " + drvEntry["Code"] + " = " + drvEntry["Name"]);
            }
        }

        /// <summary>
        /// Job 3: item_Fetch with the id in and the values out, item_Update with them in and the
        /// raised revision out, and item_Delete.
        /// </summary>
        private static void Job3_ProcedureAdaptor()
        {
            // The id is looked up by code because the identity given to C3 at insert time is not
            // known beforehand.
            CommandExecutor ceId = new CommandExecutor(SOURCE, "SELECT id FROM item WHERE code = @Code", CommandType.Text);
            ceId.Parameters.Add("Code", DbType.String, "C3");

            ProcedureAdaptor paItem = new ProcedureAdaptor("item", DataManager.Current.Sources[SOURCE]);
            // The id is the key the item procedures are called with. Fetch fills DataValues, which
            // are read by lower-case column name.
            paItem.DataIDs.Add("Id", DbType.Int32, ceId.ExecuteScalar());

            bool bFound = paItem.Fetch();
            Console.WriteLine("Job 3: fetched " + bFound + ": " + paItem.DataValues["name"].Value + ", revision " + paItem.DataValues["revision"].Value);

            // Only price changes. Update sends the values in and brings the revision back into
            // DataValues, so the next line prints the raised one.
            paItem.DataValues["price"].Value = 15.75m;
            bool bUpdated = paItem.Update();
            Console.WriteLine("Job 3: updated " + bUpdated + ", revision now " + paItem.DataValues["revision"].Value);

            // Once the row is deleted, the following Fetch reports whether it can still be found,
            // which should print false.
            paItem.Delete();
            Console.WriteLine("Job 3: after delete, fetch finds it: " + paItem.Fetch());
        }

        /// <summary>
        /// Job 4: the typed adaptors fetch, insert (the identity comes back), update and delete
        /// mapped records, plain and keyed.
        /// </summary>
        private static void Job4_TypedAdaptors()
        {
            // Both adaptors below share this scope. The factory is given SQL that reads
            // PostgreSQL's lastval(), the last sequence value produced in the session, cast to
            // numeric; this is how an insert's identity is read back.
            ScopeConnection scItems = new ScopeConnection(new DataSourceObjectFactory(DataManager.Current.Sources[SOURCE], "SELECT CAST(lastval() AS numeric)"), null);

            using (ItemRowAdaptor iraRows = new ItemRowAdaptor(scItems))
            {
                ItemRows irsRows = new ItemRows();
                iraRows.Load(irsRows);
                Console.WriteLine("Job 4: plain records fetched: " + irsRows.Count);

                // The new record's Id is printed before and after Update, to show the identity
                // being written back into the object.
                ItemRow irNew = new ItemRow("D4", "Drill", 89.9m);
                irsRows.Add(irNew);
                Console.WriteLine("Job 4: new record id before insert: " + irNew.Id);
                // An edit, a delete and an insert wait in the collection until the single Update
                // call below.
                irsRows[0].Price = 99m;
                irsRows.Delete(irsRows[1]);
                iraRows.Update(irsRows);
                Console.WriteLine("Job 4: new record id after insert: " + irNew.Id);
            }

            using (ItemAdaptor iaItems = new ItemAdaptor(scItems))
            {
                Items itsItems = new Items();
                iaItems.Load(itsItems);
                Console.WriteLine("Job 4: keyed records fetched: " + itsItems.Count);

                Item itNew = new Item("E5", "Engine", 1500m);
                itsItems.Add(itNew);
                Console.WriteLine("Job 4: new key before insert: " + itNew.Key.Id);
                iaItems.Update(itsItems);
                // A new ItemKey holding the same Id finds the same object, so lookups compare keys
                // by their Id value.
                Console.WriteLine("Job 4: new key after insert: " + itNew.Key.Id + ", found by key: " + (itsItems[new ItemKey(itNew.Key.Id)] == itNew));

                try
                {
                    // Adding a second Item under an existing key throws DataException. The catch
                    // shows the message instead of ending the job.
                    itsItems.Add(new Item(new ItemKey(itNew.Key.Id)));
                }
                catch (DataException deDuplicate)
                {
                    Console.WriteLine("Job 4: duplicate key refused: " + deDuplicate.Message);
                }

                Items itsOther = new Items();
                // Find is given the adaptor, which lets it read the record from the table into a
                // collection that has never loaded it.
                Item itFound = itsOther.Find(new ItemKey(itNew.Key.Id), iaItems);
                Console.WriteLine("Job 4: read by key into another collection: " + itFound.Code + " " + itFound.Name);
                itFound.Name = "Engine, diesel";
                // A single record can be updated on its own. The delete is then queued in the
                // collection and written by the collection Update.
                iaItems.Update(itFound);
                itsOther.Delete(itFound);
                iaItems.Update(itsOther);
            }

            // Columns are read by position 0 to 4, following the order of the SELECT list.
            foreach (CommandReaderContext crcRow in new CommandExecutor(SOURCE, "SELECT id, code, name, price, revision FROM item ORDER BY id", CommandType.Text).ExecuteReader())
            {
                Console.WriteLine("Job 4: table now: " + crcRow.GetValue(0) + " " + crcRow.GetValue(1) + " " + crcRow.GetValue(2) + " " + crcRow.GetValue(3) + " rev " + crcRow.GetValue(4));
            }
        }

        /// <summary>
        /// Job 5: the table described as a schema Table, and the SQL made from it, run.
        /// </summary>
        private static Table Job5_Schema()
        {
            // TableName is set to item before ToTableDef builds the schema definition from the
            // DataTable.
            DataTable dtItem = new CommandExecutor(SOURCE, "SELECT * FROM item", CommandType.Text).ExecuteToTable();
            dtItem.TableName = "item";

            Table tblItem = dtItem.ToTableDef();
            foreach (Field fldItem in tblItem.Fields)
            {
                Console.WriteLine("Job 5: field " + fldItem.Ordinal + " " + fldItem.Name + " " + fldItem.FieldType + " (" + fldItem.DataType.Name + ")");
            }

            // LIMIT 1 is appended to the generated text below, so that statement must be able to
            // take a trailing LIMIT clause.
            string strSelect = tblItem.MakeSelectStatment(FieldTypeOrientation.Text);
            Console.WriteLine("Job 5: SQL for the text fields:" + Environment.NewLine + strSelect);
            Console.WriteLine("Job 5: its first row: " + new CommandToString("|", "").ToString(new CommandExecutor(SOURCE, strSelect + " LIMIT 1", CommandType.Text)));
            return tblItem;
        }

        /// <summary>
        /// Job 6: the schema dialog on that table; a field is edited through the property grid,
        /// each value converted from text as the grid does when a user types it. Needs a display.
        /// </summary>
        private static void Job6_EditSchemaDialog(Table tblItem)
        {
            // Show is modeless and returns at once, so the code below drives the dialog directly.
            // Closing happens inside the using block, before disposal.
            using (EditSchemaDialog esdItem = new EditSchemaDialog())
            {
                esdItem.EditMode = EditSchemaDialog.EditType.Table;
                esdItem.Schema = tblItem;
                esdItem.Show();

                // The search covers child controls at every depth. Index [0] throws if no control
                // has that name.
                ListView lvFields = (ListView)esdItem.Controls.Find("lvFields", true)[0];
                PropertyGrid pgField = (PropertyGrid)esdItem.Controls.Find("pgEditField", true)[0];

                // The row for field name is chosen by the field's index in Fields. DoEvents
                // handles pending messages so the selection is acted on before the grid's selected
                // object is read.
                lvFields.Items[tblItem.Fields.IndexOf("name")].Selected = true;
                Application.DoEvents();

                PropertyDescriptorCollection pdcField = TypeDescriptor.GetProperties(pgField.SelectedObject);
                // Three edits are made: rename to title, type NText, and size 150. Each text is
                // converted by that property's own converter, with invariant culture.
                foreach (string[] astrEdit in new[] { new[] { "Column Name", "title" }, new[] { "Type", "NText" }, new[] { "Size", "150" } })
                {
                    PropertyDescriptor pdEdit = pdcField.Find(astrEdit[0], false);
                    pdEdit.SetValue(pgField.SelectedObject, pdEdit.Converter.ConvertFromInvariantString(astrEdit[1]));
                }
                // Refreshing and pumping messages again lets the list view catch up with the
                // edited field before it is read.
                pgField.Refresh();
                Application.DoEvents();

                // The field is looked up under its new name. Its Ordinal picks the matching list
                // row, whose sub-items 1 and 2 are printed as shown.
                Field fldEdited = tblItem.Fields["title"];
                ListViewItem lviEdited = lvFields.Items[fldEdited.Ordinal];
                Console.WriteLine("Job 6: edited field: " + fldEdited.Name + " " + fldEdited.FieldType + " size " + fldEdited.Size
                    + "; the list shows: " + lviEdited.Text + " " + lviEdited.SubItems[1].Text + " " + lviEdited.SubItems[2].Text);
                esdItem.Close();
            }
        }
    }
}
