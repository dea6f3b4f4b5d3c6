/*
 * Writes CSV text to a temporary file, opens a TextDataReader on it with the CSV tokens, and
 * checks the column names and then each Read in turn. The file is deleted after the reader has
 * been disposed.
 */
using System;
using System.IO;
using System.Linq;

using GalroRo.Interior.Text.Parser;
using Xunit;

namespace Tests.Text
{
    /// <summary>
    /// The import dialog's reader: column names from the header row, or generated, and blank
    /// records skipped as the editor's CSV source skips them.
    /// </summary>
    public class TextDataReaderTests
    {
        /// <summary>
        /// The path comes back through the out parameter so that the test can delete the file once
        /// the reader is closed.
        /// </summary>
        private static TextDataReader Open(string strText, bool bHasHeader, out string strPath)
        {
            strPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(strPath, strText);
            return new TextDataReader(strPath, TokenArray.CreateCSVArray(), bHasHeader);
        }

        [Fact]
        public void HeaderRowNamesUniqueColumnsAndIsNotData()
        {
            string strPath;

            // The leading blank line is skipped, so the header is "Name,,Name,name". The record
            // "," counts as blank too and is skipped between the two data rows.
            using (TextDataReader tdrSource = Open("\r\nName,,Name,name\r\n1,2\r\n,\r\n3,4,5,6,7", true, out strPath))
            {
                // An empty header becomes "Field", and repeated names get a counter. The second
                // "Name" becomes "Name [1]", and "name", equal to it apart from case, becomes
                // "name [2]".
                Assert.Equal(new[] { "Name", "Field", "Name [1]", "name [2]" }, tdrSource.Columns.Select(c => c.Name).ToArray());
                Assert.True(tdrSource.Read());
                // FieldCount follows the current record, not the header: two here, and five for
                // the last row.
                Assert.Equal(2, tdrSource.FieldCount);
                Assert.Equal("2", tdrSource[1]);
                Assert.True(tdrSource.Read());
                Assert.Equal(5, tdrSource.FieldCount);
                Assert.False(tdrSource.Read());
            }
            File.Delete(strPath);
        }

        [Fact]
        public void WithoutHeaderTheFirstRecordIsData()
        {
            string strPath;

            using (TextDataReader tdrSource = Open("a,b\r\nc", false, out strPath))
            {
                // Without a header, both names are generated, "Field" and then "Field [1]", and
                // "a,b" is read as the first record.
                Assert.Equal(new[] { "Field", "Field [1]" }, tdrSource.Columns.Select(c => c.Name).ToArray());
                Assert.True(tdrSource.Read());
                Assert.Equal("a", tdrSource[0]);
                Assert.True(tdrSource.Read());
                Assert.Equal("c", tdrSource[0]);
                Assert.False(tdrSource.Read());
            }
            File.Delete(strPath);
        }

        [Fact]
        public void EmptyFileHasNoColumnsAndNoRecords()
        {
            string strPath;

            using (TextDataReader tdrSource = Open("", true, out strPath))
            {
                Assert.Equal(0, tdrSource.Columns.Count);
                Assert.False(tdrSource.Read());
            }
            File.Delete(strPath);
        }
    }
}
