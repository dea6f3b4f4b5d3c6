using System.Text.RegularExpressions;
using GalroRo.Interior.Text.Common;

namespace GalroRo.Interior.Text
{
    /// <summary>
    /// Wildcard matching of strings.
    /// </summary>
    public static class WildcardExtensions
    {
        /// <summary>
        /// True when the whole value matches the pattern of <see cref="Search.WildcardToRegex"/>.
        /// A null value is taken as empty. Filters match every row with one pattern, so it goes
        /// through Regex's cache of patterns rather than a new Regex each call.
        /// </summary>
        public static bool IsWildcardMatch(this string strValue, string strWildcard, bool bIgnoreCase)
        {
            return Regex.IsMatch(strValue ?? string.Empty, Search.WildcardPattern(strWildcard, false), Search.WildcardOptions(bIgnoreCase));
        }
    }
}
