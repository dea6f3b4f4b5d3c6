/*
 * Turns the rows of a CommandExecutor's reader into delimited text. A header line of wrapped
 * column names comes before the first row, then each row's values follow on their own line. The
 * separator, wrapper and text used for null values are configurable.
 */
using System.Text;


namespace GalroRo.Interior.Data.DataHelper.Specialised
{
    /// <summary>
    /// Builds CSV text from the rows a command returns, wrapping every name and value in Wrapper.
    /// Wrapper characters inside a value are doubled.
    /// </summary>
    public class CommandToCSV
    {
        #region Members

        /// <summary>
        /// The defaults give comma-separated output with double-quote wrapping, and nulls are
        /// written as empty text.
        /// </summary>
        private string _strSeperator = ",";
        private string _strWrapper   = "\"";
        private string _strNullText  = string.Empty;

        #endregion Members

        #region Properties

        public string Seperator
        {
            get { return _strSeperator; }
            set { _strSeperator = value; }
        }

        public string Wrapper
        {
            get { return _strWrapper; }
            set { _strWrapper = value; }
        }

        public string NullText
        {
            get { return _strNullText; }
            set { _strNullText = value; }
        }

        #endregion Properties

        public string ToString(CommandExecutor ceSource)
        {
            StringBuilder sbReturn = new StringBuilder();

            foreach (CommandReaderContext rdrSource in ceSource.ExecuteReader())
            {
                // On the first row write the names of the columns, then each time write the values of the columns.
                if (rdrSource.RowIndex == 0)
                {
                    for (int intColumn = 0;  intColumn < rdrSource.ColumnCount;  intColumn++)
                    {
                        if (intColumn > 0)
                        {
                            sbReturn.Append(_strSeperator);
                        }
                        sbReturn.Append(_strWrapper);
                        sbReturn.Append(rdrSource.GetName(intColumn));
                        sbReturn.Append(_strWrapper);
                    }
                }

                // The line break is written before each row's values rather than after, so the
                // text has no trailing newline. For a zero-row result the output is empty, with no
                // header. For example, columns Id and Name with one row (1, O"Brien) produce
                // "Id","Name", a newline, then "1","O""Brien".
                sbReturn.AppendLine();
                for (int intColumn = 0;  intColumn < rdrSource.ColumnCount;  intColumn++)
                {
                    if (intColumn > 0)
                    {
                        sbReturn.Append(_strSeperator);
                    }
                    sbReturn.Append(_strWrapper);
                    string strValue = rdrSource.GetValueString(intColumn, _strNullText);
                    // Doubling is skipped when Wrapper is empty, because string.Replace throws on
                    // an empty search string. A null value is appended as nothing.
                    if (strValue != null && !string.IsNullOrEmpty(_strWrapper))
                    {
                        strValue = strValue.Replace(_strWrapper, _strWrapper + _strWrapper);
                    }
                    sbReturn.Append(strValue);
                    sbReturn.Append(_strWrapper);
                }
            }

            return sbReturn.ToString();
        }
    }
}
