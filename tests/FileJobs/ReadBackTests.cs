/*
 * Round-trips a three-column text table once for each of the CSV, PSV and TSV separator arrays.
 * Each run fills a table, writes it with ExportFile to a uniquely named temporary file, and reads
 * that file back through the CSV reader with the same separator array. The header names must come
 * back unchanged, followed by each row in order and then null. The file is deleted in the finally
 * block whether the asserts pass or not.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalroRo.Interior.Text.Parser;
using GalroRo.Products.TabularTextEditor.Reporting.DataOperation;
using GalroRo.Products.TabularTextEditor.Reporting.DataSource;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using Xunit;

namespace Tests.FileJobs
{
    /// <summary>
    /// What the editor writes (ExportFile) reads back cell for cell through its own reader (the
    /// CSV data source over TabularFileParser), for each quoting separator.
    /// </summary>
    public class ReadBackTests
    {
        /// <summary>
        /// Each name holds a comma, a pipe, a tab or quotes, so every separator run has at least
        /// one header field that must be quoted to survive.
        /// </summary>
        private static readonly string[] HEADER = { "Id", "Sep,|\tCol", "Say \"it\"" };
        /// <summary>
        /// Row 2 puts a CRLF inside a cell and ends on an empty cell; row 3 has an empty cell and a
        /// cell made of two quote characters.
        /// </summary>
        private static readonly string[][] ROWS =
        {
            new[] { "1", "a,b|c\td", "say \"hi\"" },
            new[] { "2", "line1\r\nline2", "" },
            new[] { "3", "", "\"\"" },
        };

        /// <summary>
        /// One theory run per array, in the order CSV, PSV, TSV.
        /// </summary>
        public static IEnumerable<object[]> Separators()
        {
            yield return new object[] { TokenArray.CreateCSVArray() };
            yield return new object[] { TokenArray.CreatePSVArray() };
            yield return new object[] { TokenArray.CreateTSVArray() };
        }

        [Theory]
        [MemberData(nameof(Separators))]
        public void SavedFileReadsBackCellForCell(TokenArray taTokens)
        {
            Table tblSave = new Table();
            tblSave.Columns.BeginEdit();
            foreach (string strName in HEADER)
            {
                tblSave.Columns.Add(strName, Column.ColumnType.Text);
            }
            tblSave.Columns.EndEdit();
            // The rows are made blank first because the SetValue calls below address rows 0 to 2
            // by index.
            tblSave.CreateSimpleView().RowsInsertBlank(ROWS.Length);
            for (int iRow = 0; iRow < ROWS.Length; iRow++)
            {
                for (int iColumn = 0; iColumn < HEADER.Length; iColumn++)
                {
                    // Empty strings are stored as null, yet the read-back below expects "", so a
                    // null cell must be written as an empty field.
                    tblSave.SetValue(iRow, iColumn, ROWS[iRow][iColumn].Length > 0 ? ROWS[iRow][iColumn] : null);
                }
            }
            // A new GUID gives each theory run its own file in the temporary folder.
            string strPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                new ExportFile(tblSave, strPath, taTokens).ProcessInline();

                using (CSV csvRead = new CSV(strPath, taTokens, true))
                {
                    // Only the names of the header columns are compared; the template's name and
                    // type do not enter the assert.
                    ColumnCollection ccHeader = csvRead.FetchHeader(Column.CreateTemplate("Read", Column.ColumnType.Text));
                    Assert.Equal(HEADER, new[] { ccHeader[0].Name, ccHeader[1].Name, ccHeader[2].Name });
                    foreach (string[] astrRow in ROWS)
                    {
                        Assert.Equal(astrRow, csvRead.FetchNext());
                    }
                    // Null marks the end of data after the three rows.
                    Assert.Null(csvRead.FetchNext());
                }
            }
            finally
            {
                File.Delete(strPath);
            }
        }
    }
}
