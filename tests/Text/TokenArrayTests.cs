/*
 * Checks the two static validity tests of TokenArray on the CSV and tab presets, on a new empty
 * array and on null. It changes one token at a time to show which change makes the result false.
 */
using GalroRo.Interior.Text.Parser;
using Xunit;

namespace Tests.Text
{
    /// <summary>
    /// When a token array is usable (CSVTokens) and when a file written with it reads back
    /// (ExportFile).
    /// </summary>
    public class TokenArrayTests
    {
        [Fact]
        public void MinimumNeedsSeparatorAndRecordClose()
        {
            TokenArray taTokens = TokenArray.CreateCSVArray();

            Assert.False(TokenArray.IsMinimum(null));
            Assert.False(TokenArray.IsMinimum(new TokenArray()));
            Assert.True(TokenArray.IsMinimum(taTokens));
            // Setting a token to null stores the empty string, and an empty record close makes the
            // array fall short of the minimum.
            taTokens[TokenArray.TokenID.RecordClose] = null;
            Assert.Equal("", taTokens[TokenArray.TokenID.RecordClose]);
            Assert.False(TokenArray.IsMinimum(taTokens));
        }

        [Fact]
        public void CheckRejectsTokensThatCannotReadBack()
        {
            TokenArray taTokens = TokenArray.CreateTABArray();

            Assert.False(TokenArray.Check(null));
            Assert.True(TokenArray.Check(taTokens));
            // A field open equal to the tab separator is rejected. The open token is then made
            // empty again, so the next false comes only from the record close equal to the
            // separator.
            taTokens[TokenArray.TokenID.FieldOpen] = "\t";
            Assert.False(TokenArray.Check(taTokens));
            taTokens[TokenArray.TokenID.FieldOpen] = "";
            taTokens[TokenArray.TokenID.RecordClose] = "\t";
            Assert.False(TokenArray.Check(taTokens));
        }
    }
}
