/*
 * Converts between ADO.NET DataTable schemas and the schema model's table definitions, and moves
 * rows into a new layout. ToTableDef reads column names, types, string lengths and the null,
 * unique and read-only flags. ToDataTable goes the other way and also builds unique,
 * auto-increment and primary key constraints. MergeToNewTable builds an empty table from a new
 * definition and copies each old row into it by matching column names.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace GalroRo.Interior.Data.SchemaModel
{
    public static class DataTableExtensions
    {
        public static Table ToTableDef(this DataTable dtSource)
        {
            List<FieldRecord> lstFields = new List<FieldRecord>();
            FieldRecord       frNew     = null;

            foreach (DataColumn dcColumn in dtSource.Columns)
            {
                frNew = new FieldRecord(dcColumn.ColumnName, dcColumn.DataType);
                // MaxLength is copied only for string columns; other fields keep the FieldRecord's
                // own size.
                if (dcColumn.DataType == typeof(string))
                {
                    frNew.Size = dcColumn.MaxLength;
                }
                frNew.AllowNull = dcColumn.AllowDBNull;
                frNew.Unique    = dcColumn.Unique;
                frNew.ReadOnly  = dcColumn.ReadOnly;

                lstFields.Add(frNew);
            }

            return new Table(dtSource.TableName, lstFields);
        }

        public static DataTable ToDataTable(this ITable tblSource)
        {
            DataTable        dtOutput  = new DataTable();
            DataColumn       dcColumn  = null;
            List<DataColumn> lstKeys   = new List<DataColumn>();

            dtOutput.Constraints.Clear();
            dtOutput.Rows.Clear();
            dtOutput.Columns.Clear();
            dtOutput.TableName = tblSource.Name;

            foreach (IField fldField in tblSource.Fields)
            {
                dcColumn            = new DataColumn();
                dcColumn.ColumnName = fldField.Name;
                dcColumn.DataType   = fldField.DataType;
                // A size of -1 leaves MaxLength at the DataColumn default of -1, which means no
                // limit.
                if ((fldField.DataType == typeof(string)) && (fldField.Size != -1))
                {
                    dcColumn.MaxLength = fldField.Size;
                }
                dcColumn.AllowDBNull   = fldField.AllowNull;
                dcColumn.ReadOnly      = fldField.ReadOnly;
                if (fldField.Identity)
                {
                    dcColumn.AutoIncrement     = true;
                    dcColumn.AutoIncrementSeed = (long)fldField.IdentitySeed;
                    dcColumn.AutoIncrementStep = (long)fldField.IdentityStep;
                }
                dcColumn.ColumnMapping = MappingType.Element;
                dtOutput.Columns.Add(dcColumn);

                if (fldField.Unique)
                {
                    // The constraint is named "UnqCnst_" plus the field name, so field "Code"
                    // gives "UnqCnst_Code". The false argument makes it a plain unique constraint
                    // rather than a primary key.
                    dtOutput.Constraints.Add("UnqCnst_" + fldField.Name, dcColumn, false);
                }

                if (fldField.Key)
                {
                    lstKeys.Add(dcColumn);
                }
            }
            if (lstKeys.Count > 0)
            {
                // A single key column already flagged unique is covered by the primary key itself.
                if ((lstKeys.Count == 1) && dtOutput.Constraints.Contains("UnqCnst_" + lstKeys[0].ColumnName))
                {
                    dtOutput.Constraints.Remove("UnqCnst_" + lstKeys[0].ColumnName);
                }
                // Passing true makes this the table's primary key. With several key fields it is a
                // composite key over all of them, in field order.
                dtOutput.Constraints.Add("PKCnst_" + tblSource.Name, lstKeys.ToArray(), true);
            }

            return dtOutput;
        }

        public static DataTable MergeToNewTable(this DataTable dtSource, ITable tblNewFormat)
        {
            DataTable  dtOutput     = ToDataTable(tblNewFormat);
            DataRow    drNew        = null;
            int[]      aintColumnMap = new int[dtSource.Columns.Count];

            // Create our column map, which we use to determin the mapping between the 
            // originating (old) columns, and their new counterparts.
            for (int i = 0; i < aintColumnMap.Length; i++)
            {
                // DataColumnCollection.IndexOf returns -1 for a column missing from the new
                // layout. For example, old columns (Id, Old, Name) moved into (Id, Name) map to 0,
                // -1 and 1.
                aintColumnMap[i] = dtOutput.Columns.IndexOf(dtSource.Columns[i].ColumnName);
            }

            // Step through each row of the original table, and import it into a new
            // row of the new table. Ignoring old columns which no longer exist.
            for (int iRow = 0; iRow < dtSource.Rows.Count; iRow++)
            {
                drNew = dtOutput.NewRow();
                for (int iField = 0; iField < dtSource.Columns.Count; iField++)
                {
                    if (aintColumnMap[iField] != -1)
                    {
                        // Values are copied as they are. A new column that is absent from the old
                        // table keeps its default, and a value the new column's type or
                        // constraints reject throws here or at Rows.Add.
                        drNew[aintColumnMap[iField]] = dtSource.Rows[iRow][iField];
                    }
                }
                // Rows are added as new rows, so every output row has RowState Added whatever the
                // state of its source row.
                dtOutput.Rows.Add(drNew);
            }

            return dtOutput;
        }
    }
}
