/*
 * Each assertion gives a short literal text to a static member of Format and compares the whole
 * result, so a change in how any break form is read or written shows as a string mismatch.
 */
using System;

using GalroRo.Interior.Text.Common;
using Xunit;

namespace Tests.Text
{
    /// <summary>
    /// Line-break styles: which one a text uses, and rewriting all of them to one.
    /// </summary>
    public class FormatTests
    {
        /// <summary>
        /// Only the first break counts: "a\nb\r\nc" gives "\n" though a "\r\n" follows. Text
        /// without a break, and null, both give the empty string.
        /// </summary>
        [Theory]
        [InlineData("a\nb\r\nc", "\n")]
        [InlineData("a\r\nb\nc", "\r\n")]
        [InlineData("a\rb", "\r")]
        [InlineData("abc", "")]
        [InlineData(null, "")]
        public void GetCRFormatGivesTheFirstLineBreak(string strSource, string strExpected)
        {
            Assert.Equal(strExpected, Format.GetCRFormat(strSource));
        }

        [Fact]
        public void RepairCRFormatRewritesEveryLineBreakOnce()
        {
            Assert.Equal("a\nb\nc\nd", Format.RepairCRFormat("a\nb\rc\r\nd", "\n"));
            // Each "\r\n" becomes one break, not two. Without a target the breaks become "\r\n",
            // and an empty target gives Environment.NewLine.
            Assert.Equal("a\r\nb\r\nc", Format.RepairCRFormat("a\rb\nc"));
            Assert.Equal("a" + Environment.NewLine + "b", Format.RepairCRFormat("a\r\nb", ""));
            Assert.Null(Format.RepairCRFormat(null, "\n"));
            Assert.Equal("a|b", Format.LineBreak.Replace("a\r\nb", "|"));
        }
    }
}
