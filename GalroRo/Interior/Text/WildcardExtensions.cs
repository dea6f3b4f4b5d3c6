using System;

namespace GalroRo.Interior.Text
{
    /// <summary>
    /// Wildcard matching of strings.
    /// </summary>
    public static class WildcardExtensions
    {
        /// <summary>
        /// True when the whole value matches the pattern: '*' is any run of characters (also
        /// none), '?' is one character and everything else is literal. A null value is taken as
        /// empty.
        /// </summary>
        public static bool IsWildcardMatch(this string strValue, string strWildcard, bool bIgnoreCase)
        {
            string strText = strValue ?? string.Empty;
            int intText = 0, intWild = 0;
            // Where the last '*' was seen and the text position it is currently taken to reach.
            int intStarWild = -1, intStarText = 0;

            while (intText < strText.Length)
            {
                if (intWild < strWildcard.Length && strWildcard[intWild] == '*')
                {
                    intStarWild = intWild++;
                    intStarText = intText;
                }
                else if (intWild < strWildcard.Length
                    && (strWildcard[intWild] == '?' || IsSameChar(strWildcard[intWild], strText[intText], bIgnoreCase)))
                {
                    intWild++;
                    intText++;
                }
                else if (intStarWild >= 0)
                {
                    // Let the last '*' take one more character and try again after it.
                    intWild = intStarWild + 1;
                    intText = ++intStarText;
                }
                else
                {
                    return (false);
                }
            }
            while (intWild < strWildcard.Length && strWildcard[intWild] == '*') { intWild++; }
            return (intWild == strWildcard.Length);
        }

        private static bool IsSameChar(char chA, char chB, bool bIgnoreCase)
        {
            return (chA == chB) || (bIgnoreCase && char.ToUpperInvariant(chA) == char.ToUpperInvariant(chB));
        }
    }
}
