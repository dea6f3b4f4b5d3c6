/*
 * Turns one source row into text, one line per column: the column name, a tab, then the value.
 * Null values print as the column's NullText, and failures print inline. One StringBuilder is
 * reused and emptied at the end of each call.
 */
using System;
using System.Text;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.GUI.ReportOutput
{
	public class TextRecord
    {
        private StringBuilder m_twOut = null;

        public TextRecord()
        {
            m_twOut = new StringBuilder();
        }

        public string FormatRecord(ICellSource dsSource, int nRecordNumber)
        {
            string strRecord = String.Empty;

            nRecordNumber = Math.Max(nRecordNumber, 0);
            // The index is clamped to the source's rows; -3 becomes 0, and 10 with 5 rows becomes
            // 4. With no rows it becomes -1.
            nRecordNumber = Math.Min(nRecordNumber, dsSource.Rows.Count - 1);

            Column col;
            string text;
            object value;
            for (int i = 0; i < dsSource.Columns.Count; i++)
            {
                col = dsSource.Columns[i];

                m_twOut.Append(col.Name);
                m_twOut.Append("\t");

                try
                {
                    value = dsSource.GetValue(nRecordNumber, col);
                    if (value == null)
                    {
                        // A null value prints as the column's NullText instead of being formatted.
                        text = col.NullText;
                    }
                    else
                    {
                        switch (col.OutputType)
                        {
                            case Column.ColumnType.Text :
                                // Text columns must hold a string; any other type throws and is
                                // reported by the catch below.
                                text = (string)value;
                                break;

                            default :
                                text = col.FormatValue(value);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception while reading or formatting this column becomes inline text,
                    // so the other columns still print.
                    text = "#Error: [" + e.Message + "]#";
                }

                m_twOut.Append(text);

                m_twOut.AppendLine();
            }

            strRecord = m_twOut.ToString();
            // Setting Length to 0 empties the builder for the next call.
            m_twOut.Length = 0;

            return strRecord;
        }
    }
}
