/*
 * Converts user search text into SQL LIKE patterns and quoted literals. In the input, '*' stands
 * for any run of characters and '.' for exactly one; these become '%' and '_'. Literal '%' and '_'
 * are wrapped in brackets so LIKE matches them as plain characters. When the input has no '*' or
 * '.', the one-argument overloads choose open-break mode: the pattern gets a leading and trailing
 * '%', and each run of spaces or tabs becomes one '%'. The Query variants add surrounding quotes
 * and double embedded single quotes for SQL text, while the Proc variants return the bare pattern
 * for use as a parameter value.
 */
using System;
using System.Text;

namespace GalroRo.Interior.Data.DataHelper
{
    public static class StringExtensions
    {
        public static string MakeWildcardQueryParam(this string strSource)
        {
            // Explicit wildcards switch off open breaks, for example "sm*th" gives 'sm%th', while
            // plain text gets them, for example "smith" gives '%smith%'.
            if (strSource.Contains("*") || strSource.Contains("."))
            {
                return strSource.MakeWildcardQueryParam(false);
            }
            else
                return strSource.MakeWildcardQueryParam(true);
        }
        public static string MakeWildcardQueryParam(this string strSource, bool bOpenBreaks)
        {
            // Empty or null input gives an empty quoted literal with no wildcard, even in
            // open-break mode.
            if (string.IsNullOrEmpty(strSource))
                return "''";

            StringBuilder bufWork = new StringBuilder(strSource.Length + 2);
            char curChar = '\0';
            int intIndex = 0;
            // bPendingBreak marks that the previous character was whitespace or '*', so a run of
            // them adds at most one '%'. bHasWild marks that the output currently ends in an added
            // '%'.
            bool bPendingBreak = false;
            bool bHasWild = false;

            // We need to quote the parameter
            bufWork.Append("'");

            if (bOpenBreaks)
            {
                bufWork.Append("%");
                bHasWild = true;
            }

            while (intIndex < strSource.Length)
            {
                curChar = strSource[intIndex];

                switch (curChar)
                {
                    case '*':
                        // Consecutive '*' collapse to one '%': "a**b" gives 'a%b'. A '*' straight
                        // after the opening '%' adds nothing.
                        if (!bHasWild)
                        {
                            bufWork.Append("%");
                        }
                        bHasWild = true;
                        bPendingBreak = true;
                        break;

                    case '.':
                        bufWork.Append("_");
                        bPendingBreak = false;
                        bHasWild = false;
                        break;

                    case '%':
                    case '_':
                        // Brackets make LIKE match the character itself: "5%" in closed mode
                        // becomes '5[%]'.
                        bufWork.Append("[");
                        bufWork.Append(curChar);
                        bufWork.Append("]");

                        bPendingBreak = false;
                        bHasWild = false;
                        break;

                    case '\'':
                        // Doubling keeps a single quote from ending the SQL literal: "O'Neil"
                        // contributes O''Neil.
                        bufWork.Append("''");

                        bPendingBreak = false;
                        bHasWild = false;
                        break;

                    case ' ':
                    case '\t':
                        // Traced for "ab  cd" in open mode: the output starts '%ab. The first
                        // space adds '%' and sets the pending flag, the second space adds nothing,
                        // and then cd and the closing '%' follow, giving '%ab%cd%'.
                        if (bOpenBreaks)
                        {
                            if (!bPendingBreak)
                            {
                                bufWork.Append("%");
                                bHasWild = true;
                            }
                        }
                        else
                        {
                            // Without open breaks, whitespace is kept as typed.
                            bufWork.Append(curChar);
                        }
                        bPendingBreak = true;

                        bHasWild = false;
                        break;

                    default:
                        bufWork.Append(curChar);

                        bPendingBreak = false;
                        bHasWild = false;
                        break;
                }

                intIndex++;
            }


            // Adds the closing '%' unless one was just added by '*'.
            if (bOpenBreaks & !bHasWild)
            {
                bufWork.Append("%");
            }

            bufWork.Append("'");


            return bufWork.ToString();
        }
        public static string MakeWildcardProcParam(this string strSource)
        {
            if (strSource.Contains("*") || strSource.Contains("."))
            {
                return strSource.MakeWildcardProcParam(false);
            }
            else
                return strSource.MakeWildcardProcParam(true);
        }
        public static string MakeWildcardProcParam(this string strSource, bool bOpenBreaks)
        {
            // Unlike the Query form, empty input gives an empty string, because nothing is quoted
            // here.
            if (string.IsNullOrEmpty(strSource))
                return string.Empty;

            StringBuilder bufWork = new StringBuilder(strSource.Length + 2);
            char curChar = '\0';
            int intIndex = 0;
            bool bPendingBreak = false;
            bool bHasWild = false;

            if (bOpenBreaks)
            {
                bufWork.Append("%");
                bHasWild = true;
            }

            while (intIndex < strSource.Length)
            {
                curChar = strSource[intIndex];

                switch (curChar)
                {
                    case '*':
                        if (!bHasWild)
                        {
                            bufWork.Append("%");
                        }
                        bHasWild = true;
                        bPendingBreak = true;
                        break;

                    case '.':
                        bufWork.Append("_");
                        bPendingBreak = false;
                        bHasWild = false;
                        break;

                    case '%':
                    case '_':
                        bufWork.Append("[");
                        bufWork.Append(curChar);
                        bufWork.Append("]");

                        bPendingBreak = false;
                        bHasWild = false;
                        break;

                    // Single quotes take the default branch and pass through unchanged; parameter
                    // values need no escaping.
                    case ' ':
                    case '\t':
                        if (bOpenBreaks)
                        {
                            if (!bPendingBreak)
                            {
                                bufWork.Append("%");
                                bHasWild = true;
                            }
                        }
                        else
                        {
                            bufWork.Append(curChar);
                        }
                        bPendingBreak = true;

                        bHasWild = false;
                        break;

                    default:
                        bufWork.Append(curChar);

                        bPendingBreak = false;
                        bHasWild = false;
                        break;
                }

                intIndex++;
            }


            if (bOpenBreaks & !bHasWild)
            {
                bufWork.Append("%");
            }


            return bufWork.ToString();
        }
        /// <summary>
        /// Quotes text as a plain SQL literal with no wildcard handling: "O'Neil" becomes
        /// 'O''Neil'. Empty or null input gives ''.
        /// </summary>
        public static string ToEscapedQueryParam(this string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                return "''";

            StringBuilder bufWork = new StringBuilder(strSource.Length + 2);
            char curChar = '\0';
            int intIndex = 0;

            // We need to quote the parameter
            bufWork.Append("'");
            while (intIndex < strSource.Length)
            {
                curChar = strSource[intIndex];

                switch (curChar)
                {
                // Change ' to '' 
                    case '\'':
                        bufWork.Append("''");
                        break;

                    default:
                        bufWork.Append(curChar);
                        break;
                }

                intIndex++;
            }
            bufWork.Append("'");


            return bufWork.ToString();
        }
        
    }
}
