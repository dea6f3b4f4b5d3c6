using System;
using System.Text;
using System.Text.RegularExpressions;

namespace GalroRo.Interior.Text.Common
{
    /// <summary>
    /// Turns user search text into regular expressions.
    /// </summary>
    public static class Search
    {
        /// <summary>
        /// A regular expression for a wildcard pattern: '*' is any run of characters, '?' is one
        /// character and everything else is literal. With bMatchAnywhere the pattern may match any
        /// part of a text, otherwise only the whole text.
        /// </summary>
        public static Regex WildcardToRegex(string strWildcard, bool bIgnoreCase, bool bMatchAnywhere)
        {
            return new Regex(WildcardPattern(strWildcard, bMatchAnywhere), WildcardOptions(bIgnoreCase));
        }

        internal static string WildcardPattern(string strWildcard, bool bMatchAnywhere)
        {
            StringBuilder sbPattern = new StringBuilder();

            foreach (char chCurrent in strWildcard)
            {
                switch (chCurrent)
                {
                    case '*': sbPattern.Append(".*"); break;
                    case '?': sbPattern.Append('.'); break;
                    default: sbPattern.Append(Regex.Escape(chCurrent.ToString())); break;
                }
            }
            if (!bMatchAnywhere) { sbPattern.Insert(0, @"\A").Append(@"\z"); }
            return sbPattern.ToString();
        }

        internal static RegexOptions WildcardOptions(bool bIgnoreCase)
        {
            RegexOptions roOptions = RegexOptions.Singleline | RegexOptions.CultureInvariant;

            if (bIgnoreCase) { roOptions |= RegexOptions.IgnoreCase; }
            return roOptions;
        }
    }
}
