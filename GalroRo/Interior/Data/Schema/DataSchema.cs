/*
 * Reads database schema into Table objects built from FieldRecord lists. Each entry point prepares
 * a DbCommand, and SchemaFromCommand runs it with SchemaOnly so only column metadata comes back.
 * ReadSchemaTable then turns each row of the provider's schema table into a FieldRecord.
 * GetDataSchema walks an OLE DB connection's tables and collects one Table for each table it can
 * read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using GalroRo.Interior.Data.SchemaModel;
namespace GalroRo.Interior.Data.Schema
{
    public static class DataSchema
    {
        public static Entities GetDataSchema(OleDbConnection dbConnSource)
        {
            Entities entities = new Entities();
            // The method opens and closes the connection itself, so it needs a closed connection
            // and leaves it closed even when the listing fails.
            try
            {
                dbConnSource.Open();
                // The fourth restriction filters on table type TABLE, which leaves out views and
                // system tables.
                DataTable schemaTable = dbConnSource.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                Table tblSchema;
                foreach (DataRow schemaRow in schemaTable.Rows)
                {
                    // A table whose schema read throws is skipped and the walk goes on, so the
                    // result can hold fewer tables than the listing.
                    try
                    {
                        tblSchema = FromTable(dbConnSource, (string)schemaRow["TABLE_NAME"]);
                        entities.Tables.Add(tblSchema);
                    }
                    catch (Exception)
                    { }
                }
            }
            finally
            {
                dbConnSource.Close();
            }
            return entities;
        }
        public static Table FromCommand(DbCommand dbCmd)
        {
            return new Table(SchemaFromCommand(dbCmd));
        }
        public static Table FromTable(DbConnection dbConn, string strSource)
        {
            // The connection must already be open for ExecuteReader; GetDataSchema calls this only
            // after opening it.
            using (DbCommand dbCmd = dbConn.CreateCommand())
            {
                // The name is bracket-quoted with any closing bracket doubled, so a table named
                // a]b becomes [a]]b], and a null name gives a bare pair of brackets.
                dbCmd.CommandText = "[" + (strSource == null ? null : strSource.Replace("]", "]]")) + "]";
                dbCmd.CommandType = CommandType.TableDirect;
                return new Table(strSource, SchemaFromCommand(dbCmd));
            }
        }
        public static Table FromQuery(DbConnection dbConn, string strSource)
        {
            using (DbCommand dbCmd = dbConn.CreateCommand())
            {
                dbCmd.CommandText = strSource;
                dbCmd.CommandType = CommandType.Text;
                return new Table(SchemaFromCommand(dbCmd));
            }
        }
        private static List<FieldRecord> SchemaFromCommand(DbCommand dbCmd)
        {
            using (DbDataReader dbReader = dbCmd.ExecuteReader(CommandBehavior.SchemaOnly))
            {
                return ReadSchemaTable(dbReader.GetSchemaTable());
            }
        }
        private static List<FieldRecord> ReadSchemaTable(DataTable dtSource)
        {
            List<FieldRecord> listEntries = new List<FieldRecord>();
            FieldRecord newField;
            foreach (DataRow schemaRow in dtSource.Rows)
            {
                newField = new FieldRecord((string)schemaRow["ColumnName"], (Type)schemaRow["DataType"]);
                newField.Size = (int)schemaRow["ColumnSize"];
                newField.NumericPrecision = (short)schemaRow["NumericPrecision"];
                newField.NumericScale = (short)schemaRow["NumericScale"];
                // IsAutoIncrement sets both Auto and Identity, so fields read here always have
                // those two flags equal.
                newField.Auto = (bool)schemaRow["IsAutoIncrement"];
                newField.Identity = (bool)schemaRow["IsAutoIncrement"];
                newField.AllowNull = (bool)schemaRow["AllowDBNull"];
                newField.ReadOnly = (bool)schemaRow["IsReadOnly"];
                newField.Unique = (bool)schemaRow["IsUnique"];
                newField.Key = (bool)schemaRow["IsKey"];
                listEntries.Add(newField);
            }
            return listEntries;
        }
    }
}
