/*
 * Static helpers for writing values straight into SQL text. They double single quotes, build LIKE
 * patterns, write ODBC timestamp escapes and build IN lists. Only DateParam, and MakeINClause with
 * bWrap, add quotes around values; the other results must be placed inside quotes by the caller.
 */
using System;
using System.Text;
using System.Collections;

namespace GalroRo.Interior.Data.Schema
{
    // Simple class to make handling of quotes and LIKE easier
    public class SQLFormat
    {
        public static string QueryString(string strSource)
        {
            StringBuilder sbQuery = new StringBuilder(strSource);

            sbQuery.Replace("'", "''");

            return sbQuery.ToString();
        }

        public static string LikeParam(string strSource, bool bWildLeft, bool bWildRight)
        {
            StringBuilder sbQuery = new StringBuilder(strSource);

            // Quotes are doubled first, and literal '%' and '_' are bracketed before '*' and '?'
            // become '%' and '_'. That order keeps the new tokens from being bracketed: "50%*"
            // becomes "50[%]%".
            sbQuery.Replace("'", "''");

            // Convert the literal wild characters to SQL tokens
            sbQuery.Replace("%", "[%]");
            sbQuery.Replace("_", "[_]");

            // Convert our internally recognised tokens to SQL tokens
            sbQuery.Replace("*", "%");
            sbQuery.Replace("?", "_");

            // A wildcard is added only where the pattern does not already have one. An empty input
            // with both flags gives a single "%", because the right-hand check then sees the '%'
            // just inserted.
            if (bWildLeft && (sbQuery.Length == 0 || sbQuery[0] != '%'))
                sbQuery.Insert(0, '%');
            if (bWildRight && (sbQuery.Length == 0 || sbQuery[sbQuery.Length - 1] != '%'))
                sbQuery.Append('%');

            return sbQuery.ToString();
        }

        public static string DateParam(DateTime dtSource, bool bEnd)
        {
            StringBuilder sbTemp = new StringBuilder();

            sbTemp.Append("{ts '");

            // Only the date part is kept, and the time is set to the first or last second of that
            // day, so a pair of calls covers a whole day.
            sbTemp.Append(dtSource.Date.ToString("yyyy-MM-dd"));

            if (bEnd)
            {
                sbTemp.Append(" 23:59:59");
            }
            else
            {
                sbTemp.Append(" 00:00:00");
            }

            sbTemp.Append("'}");

            return sbTemp.ToString();
        }

        /// <summary>
        /// Items are separated by commas. With bWrap each item is quoted and has its quotes
        /// doubled: {"a'b"} gives ('a''b'). Without bWrap items are written raw: {1,2} gives (1,2).
        /// An empty collection gives ().
        /// </summary>
        public static string MakeINClause(ICollection colIDs, bool bWrap)
        {
            StringBuilder sbBuild = new StringBuilder();

            int intIndex = 0;

            sbBuild.Append("(");
            foreach (object objLoop in colIDs)
            {
                if (intIndex > 0)
                {
                    sbBuild.Append(",");
                }

                if (bWrap)
                {
                    sbBuild.Append("'");
                }
                sbBuild.Append(bWrap ? QueryString(objLoop.ToString()) : objLoop.ToString());
                if (bWrap)
                {
                    sbBuild.Append("'");
                }

                intIndex++;
            }

            sbBuild.Append(")");

            return sbBuild.ToString();
        }

    }
}
