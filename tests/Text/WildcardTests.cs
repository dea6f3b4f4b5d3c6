/*
 * Runs wildcard patterns through IsWildcardMatch and Search.WildcardToRegex and checks which
 * values each one accepts, with case ignored or honoured.
 */
using System.Text.RegularExpressions;

using GalroRo.Interior.Text;
using GalroRo.Interior.Text.Common;
using Xunit;

namespace Tests.Text
{
    /// <summary>
    /// Wildcards: '*' any run, '?' one character, all else literal; the filter's match is
    /// anchored, the highlight's may match anywhere.
    /// </summary>
    public class WildcardTests
    {
        /// <summary>
        /// '.' is literal, so "abc" fails "a.c". '*' also crosses a line break. The empty pattern
        /// rejects "a", and "First NAME" matches "*name*" because true here ignores case.
        /// </summary>
        [Theory]
        [InlineData("abc", "abc", true)]
        [InlineData("abc", "b", false)]
        [InlineData("abc", "*b*", true)]
        [InlineData("abc", "a?c", true)]
        [InlineData("aXbXc", "a*b*c", true)]
        [InlineData("abcb", "*b", true)]
        [InlineData("ab", "*b*c", false)]
        [InlineData("abc", "a.c", false)]
        [InlineData("a.c", "a.c", true)]
        [InlineData("line1\nline2", "*2", true)]
        [InlineData("", "*", true)]
        [InlineData("a", "", false)]
        [InlineData("First NAME", "*name*", true)]
        public void IsWildcardMatchIsAnAnchoredMatch(string strValue, string strWildcard, bool bExpected)
        {
            Assert.Equal(bExpected, strValue.IsWildcardMatch(strWildcard, true));
        }

        [Fact]
        public void IsWildcardMatchHonoursCase()
        {
            Assert.False("ABC".IsWildcardMatch("abc", false));
        }

        [Fact]
        public void WildcardToRegexMatchesAnywhereWithLiteralSpecials()
        {
            // The first true ignores case and the second lets the match start anywhere. The
            // brackets are literal, so "first n" without them fails.
            Regex reMask = Search.WildcardToRegex("f?rst*(n)", true, true);

            Assert.Matches(reMask, "The FIRST (N)ame");
            Assert.DoesNotMatch(reMask, "first n");
            // With the second flag false the whole value must match, so "name" is not found in
            // "First name".
            Assert.DoesNotMatch(Search.WildcardToRegex("name", true, false), "First name");
        }
    }
}
