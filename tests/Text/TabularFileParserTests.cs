/*
 * Sends text through TabularFileParser, either from a string reader with a chosen TokenArray or
 * from a temporary file, and compares the records it yields field by field. The helpers collect
 * each Values array until ReadLine returns false. Each test therefore sees the whole record list,
 * with ragged rows, empty fields and quoted line breaks as they came back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using GalroRo.Interior.Text.Parser;
using Xunit;

namespace Tests.Text
{
    /// <summary>
    /// The parser's rules: quoting, escaping, empty tokens, line-break forms, ragged rows and
    /// reading back what the editor's ExportFile writes.
    /// </summary>
    public class TabularFileParserTests
    {
        #region Helpers

        /// <summary>
        /// Reads records until ReadLine returns false, then asserts that Values is null at that
        /// point rather than still holding the last record.
        /// </summary>
        private static List<string[]> Parse(string strText, TokenArray taTokens)
        {
            List<string[]> lstRecords = new List<string[]>();

            using (TabularFileParser tfpParser = new TabularFileParser(new StringReader(strText), taTokens))
            {
                while (tfpParser.ReadLine()) { lstRecords.Add(tfpParser.Values); }
                Assert.Null(tfpParser.Values);
            }
            return lstRecords;
        }

        /// <summary>
        /// Sets only these four tokens and leaves the others as a new TokenArray has them. An empty
        /// string here turns the token off, as EmptyTokensAreNotUsed shows.
        /// </summary>
        private static TokenArray Tokens(string strSeparator, string strOpen, string strClose, string strRecordClose)
        {
            TokenArray taTokens = new TokenArray();

            taTokens[TokenArray.TokenID.FieldSeparator] = strSeparator;
            taTokens[TokenArray.TokenID.FieldOpen] = strOpen;
            taTokens[TokenArray.TokenID.FieldClose] = strClose;
            taTokens[TokenArray.TokenID.RecordClose] = strRecordClose;
            return taTokens;
        }

        #endregion

        [Fact]
        public void ReadsBackAFileAsTheEditorSavesIt()
        {
            // As ExportFile writes with CSV tokens: header first, RecordClose before every row, a
            // field quoted only when it holds a token, the quote doubled inside, UTF-8 without BOM.
            string strSaved = "Name,\"Sep,Col\",Note"
                + "\r\n1,\"a,b\",\"say \"\"hi\"\"\""
                + "\r\n2,\"line1\r\nline2\","
                + "\r\n3,,\"\"\"quoted\"\" café\"";
            // A fresh name in the temporary folder keeps runs apart, and the finally block deletes
            // the file even when an assertion fails.
            string strPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");

            // The é in the last row checks that the parser decodes UTF-8 written without a
            // byte-order mark.
            File.WriteAllText(strPath, strSaved, new UTF8Encoding(false));
            try
            {
                List<string[]> lstRecords = new List<string[]>();

                using (TabularFileParser tfpParser = new TabularFileParser(strPath))
                {
                    Assert.Equal(strPath, tfpParser.FileName);
                    while (tfpParser.ReadLine()) { lstRecords.Add(tfpParser.Values); }
                }
                Assert.Equal(new[] { "Name", "Sep,Col", "Note" }, lstRecords[0]);
                Assert.Equal(new[] { "1", "a,b", "say \"hi\"" }, lstRecords[1]);
                // The quoted line break stays inside the field, and the trailing comma gives a
                // third, empty field.
                Assert.Equal(new[] { "2", "line1\r\nline2", "" }, lstRecords[2]);
                Assert.Equal(new[] { "3", "", "\"quoted\" café" }, lstRecords[3]);
                // The text has no final record close, yet its last row still counts, so there are
                // four records in all.
                Assert.Equal(4, lstRecords.Count);
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        [Fact]
        public void RaggedRowsKeepTheirOwnFieldCount()
        {
            // Row 1 has two fields and row 2 has three because of its trailing comma. The final
            // "\r\n" adds no fourth record.
            List<string[]> lstRecords = Parse("a,b,c\r\n1,2\r\n1,2,\r\n", TokenArray.CreateCSVArray());

            Assert.Equal(new[] { "1", "2" }, lstRecords[1]);
            Assert.Equal(new[] { "1", "2", "" }, lstRecords[2]);
            Assert.Equal(3, lstRecords.Count);
        }

        [Fact]
        public void BlankLineIsOneEmptyFieldAndAFinalRecordCloseAddsNoRecord()
        {
            List<string[]> lstRecords = Parse("a\r\n\r\nb\r\n", TokenArray.CreateCSVArray());

            Assert.Equal(new[] { new[] { "a" }, new[] { "" }, new[] { "b" } }, lstRecords);
            // Empty text yields no records at all, not one empty record.
            Assert.Empty(Parse("", TokenArray.CreateCSVArray()));
        }

        [Theory]
        [InlineData("\r\n")]
        [InlineData("\n")]
        [InlineData("")]
        public void EveryLineBreakFormClosesALineBreakRecord(string strRecordClose)
        {
            // With each of these record closes, "\n", "\r" and "\r\n" all end a record, so four
            // one-field records come back. The empty record close gives the same result.
            List<string[]> lstRecords = Parse("a\nb\rc\r\nd", Tokens(",", "\"", "\"", strRecordClose));

            Assert.Equal(new[] { new[] { "a" }, new[] { "b" }, new[] { "c" }, new[] { "d" } }, lstRecords);
        }

        [Fact]
        public void OtherRecordCloseLeavesLineBreaksInTheField()
        {
            // With ';' as the record close, "\n" is plain field text. With empty quote tokens the
            // text is taken as it stands.
            List<string[]> lstRecords = Parse("a\nb;c", Tokens(",", "", "", ";"));

            Assert.Equal(new[] { new[] { "a\nb" }, new[] { "c" } }, lstRecords);
        }

        [Fact]
        public void CloseTokenEndsAQuotedFieldOnlyBeforeSeparatorRecordCloseOrEnd()
        {
            // The quote after the first a is followed by b, not by a separator, so it stays in the
            // field as text. Only the last quote, before the comma, closes the field.
            Assert.Equal(new[] { "a\"b", "c" }, Parse("\"a\"b\",c", TokenArray.CreateCSVArray())[0]);
            // Different open and close tokens are never escaped by the writers.
            Assert.Equal(new[] { "a)b", "c,d" }, Parse("(a)b),(c,d)\r\n", Tokens(",", "(", ")", "\r\n"))[0]);
        }

        [Fact]
        public void OneQuoteTokenServesForBothEnds()
        {
            // With an empty close token, the open token ' also closes the field, so the comma
            // inside it stays text.
            Assert.Equal(new[] { "a,b", "c" }, Parse("'a,b',c", Tokens(",", "'", "", "\r\n"))[0]);
        }

        [Fact]
        public void UnterminatedQuotedFieldEndsAtTheEnd()
        {
            // With no closing quote the field runs to the end of the text and keeps its line
            // break.
            Assert.Equal(new[] { new[] { "x", "abc\r\ndef" } }, Parse("x,\"abc\r\ndef", TokenArray.CreateCSVArray()));
        }

        [Fact]
        public void EmptyTokensAreNotUsed()
        {
            // No quote tokens: quotes are text (tabbed clipboard text).
            Assert.Equal(new[] { "\"a\"", "b" }, Parse("\"a\"\tb", TokenArray.CreateTABArray())[0]);
            // No separator: each record is one field.
            Assert.Equal(new[] { new[] { "a,b" }, new[] { "c" } }, Parse("a,b\r\nc", Tokens("", "", "", "\r\n")));
        }

        [Fact]
        public void RecordOpenIsSkippedWhenPresent()
        {
            TokenArray taTokens = TokenArray.CreateCSVArray();

            // The '[' opening the first record is dropped. The second record has none and still
            // parses.
            taTokens[TokenArray.TokenID.RecordOpen] = "[";
            Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, Parse("[a,b\r\nc", taTokens));
        }

        [Fact]
        public void TokensSpanningTheReadBufferAreFound()
        {
            // The first field is 4095 x's, so the two-character separator "||" starts at offset
            // 4095. In the second record a quote and 4094 z's come before the doubled quote.
            string strLongX = new string('x', 4095);
            string strLongZ = new string('z', 4094);
            // The doubled quote inside the second field reads back as one quote, so the field is
            // the z's followed by "w.
            List<string[]> lstRecords = Parse(strLongX + "||y\r\n\"" + strLongZ + "\"\"w\"||v", Tokens("||", "\"", "\"", "\r\n"));

            Assert.Equal(new[] { strLongX, "y" }, lstRecords[0]);
            Assert.Equal(new[] { strLongZ + "\"w", "v" }, lstRecords[1]);
        }
    }
}
