/*
 * Turns a DataTable into text: ToStringTabbed gives a header line of column names and then one
 * tab-separated line per row, while ToHTML gives a table element with a header row of th cells and
 * one tr per data row. IsNull treats both a null reference and DBNull.Value as missing. ToHTML
 * uses it to print a dash for such cells. ToStringTabbed does not, so a DBNull cell there prints
 * DBNull's own ToString text.
 */
using System;
using System.Data;
using System.Text;
namespace GalroRo.Interior.Data.DataHelper
{
    public static class Utility
    {
        public static Boolean IsNull(Object objTest)
        {
            // Comparing with DBNull.Value works because DBNull has one shared instance, so
            // reference equality identifies it.
            return objTest == null || objTest == DBNull.Value;
        }
        public static string ToStringTabbed(this DataTable dtSource)
        {
            StringBuilder sbOut = new StringBuilder();
            int nRow;
            int nCol;
            for (nCol = 0; nCol < dtSource.Columns.Count; nCol++)
            {
                // The tab goes before every column but the first, so a line never starts or ends
                // with one; for columns A and B the header is A, a tab, then B.
                if (nCol > 0)
                {
                    sbOut.Append("\t");
                }
                sbOut.Append(dtSource.Columns[nCol].ColumnName);
            }
            for (nRow = 0; nRow < dtSource.Rows.Count; nRow++)
            {
                // The line break is written before each row, not after it, so the text has no
                // trailing newline and a table with no rows yields only the header line.
                sbOut.Append(Environment.NewLine);
                for (nCol = 0; nCol < dtSource.Columns.Count; nCol++)
                {
                    if (nCol > 0)
                    {
                        sbOut.Append("\t");
                    }
                    sbOut.Append(dtSource.Rows[nRow][nCol].ToString());
                }
            }
            return sbOut.ToString();
        }
        public static string ToHTML(this DataTable dtSource)
        {
            StringBuilder sbOut = new StringBuilder();
            sbOut.AppendLine("<table>");
            int nRow, nCol;
            nCol = 0;
            sbOut.Append("<tr>");
            while (nCol < dtSource.Columns.Count)
            {
                sbOut.Append("<th>");
                sbOut.Append(dtSource.Columns[nCol].ColumnName);
                sbOut.Append("</th>");
                nCol++;
            }
            sbOut.AppendLine("</tr>");
            nRow = 0;
            Object objTest;
            while (nRow < dtSource.Rows.Count)
            {
                nCol = 0;
                sbOut.Append("<tr>");
                while (nCol < dtSource.Columns.Count)
                {
                    sbOut.Append("<td>");
                    objTest = dtSource.Rows[nRow][nCol];
                    if (Utility.IsNull(objTest))
                    {
                        sbOut.Append("-");
                    }
                    else
                    {
                        sbOut.Append(objTest.ToString());
                    }
                    sbOut.Append("</td>");
                    nCol++;
                }
                sbOut.AppendLine("</tr>");
                nRow++;
            }
            sbOut.AppendLine("</table>");
            return sbOut.ToString();
        }
    }
}
