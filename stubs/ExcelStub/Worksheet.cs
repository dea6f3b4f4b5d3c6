// Stand-in for Excel (stubs/ExcelStub, see Application.cs): one worksheet, holding its cell values
// and, in the order they were set, the formats given to its ranges.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace ExcelStub
{
    /// <summary>
    /// One worksheet: cell values in a dictionary keyed by (row, column), and each format setting
    /// appended to a list, so that GetFormat finds the last one covering a cell; WriteOut writes
    /// both, with the page setup, as two text files.
    /// </summary>
    public class Worksheet
    {
        #region Members
        internal const int MAX_ROWS = 1048576;
        internal const int MAX_COLUMNS = 16384;
        // What Excel answers for a call it cannot carry out ("Application-defined or object-defined error").
        internal const int HRESULT_EXCEL_ERROR = unchecked((int)0x800A03EC);

        private readonly Application _appOwner;
        private readonly Workbook _wbOwner;
        private readonly PageSetup _psSetup = new PageSetup();
        internal readonly Dictionary<(int Row, int Column), object> Values = new Dictionary<(int Row, int Column), object>();
        internal readonly List<(Range Area, string Name, object Value)> Formats = new List<(Range Area, string Name, object Value)>();
        #endregion

        internal Worksheet(Application appOwner, Workbook wbOwner, string strName)
        {
            _appOwner = appOwner;
            _wbOwner = wbOwner;
            Name = strName;
            Selection = new Range(this, 1, 1, 1, 1, Range.Kind.Cells);
        }

        #region Properties
        internal Range Selection { get; set; }
        internal bool IsActive { get { return _wbOwner.ActiveSheet == this; } }

        public Application Application { get { return _appOwner; } }
        /// <summary>
        /// Any name is taken here; Excel refuses names over 31 characters, names with characters
        /// such as : / ? * [ ], and names already used in the workbook.
        /// </summary>
        public string Name { get; set; }
        public Range Cells { get { return new Range(this, 1, 1, MAX_ROWS, MAX_COLUMNS, Range.Kind.Cells); } }
        public Range Rows { get { return new Range(this, 1, 1, MAX_ROWS, MAX_COLUMNS, Range.Kind.Rows); } }
        public Range Columns { get { return new Range(this, 1, 1, MAX_ROWS, MAX_COLUMNS, Range.Kind.Columns); } }
        public PageSetup PageSetup { get { return _psSetup; } }
        #endregion

        public void Activate()
        {
            _wbOwner.ActiveSheet = this;
        }

        /// <summary>
        /// Excel keeps at least one sheet in a workbook.
        /// </summary>
        public void Delete()
        {
            if (_wbOwner.Worksheets.Count == 1) throw new COMException("A workbook must contain at least one visible worksheet.", HRESULT_EXCEL_ERROR);

            _wbOwner.Worksheets.Items.Remove(this);
            if (IsActive) _wbOwner.ActiveSheet = _wbOwner.Worksheets.Items[0];
        }

        #region Values and formats
        internal void SetFormat(Range rngArea, string strName, object objValue)
        {
            Formats.Add((rngArea, strName, objValue));
        }

        /// <summary>
        /// The format set last on a range holding the cell, or null.
        /// </summary>
        internal object GetFormat(int iRow, int iColumn, string strName)
        {
            for (int i = Formats.Count - 1; i >= 0; i--)
                if (Formats[i].Name == strName && Formats[i].Area.Contains(iRow, iColumn)) return Formats[i].Value;
            return null;
        }

        /// <summary>
        /// The last row and column holding a value.
        /// </summary>
        internal void GetUsedSize(out int iRows, out int iColumns)
        {
            iRows = 0;
            iColumns = 0;
            foreach ((int Row, int Column) rcCell in Values.Keys)
            {
                iRows = Math.Max(iRows, rcCell.Row);
                iColumns = Math.Max(iColumns, rcCell.Column);
            }
        }

        /// <summary>
        /// Values as tab-separated lines from A1 to the last used cell; formats as address, name and
        /// value lines, then the page setup given.
        /// </summary>
        internal void WriteOut(string strValuesFile, string strFormatsFile)
        {
            int iRows, iColumns;
            GetUsedSize(out iRows, out iColumns);

            StringBuilder sbValues = new StringBuilder();
            for (int iRow = 1; iRow <= iRows; iRow++)
            {
                for (int iColumn = 1; iColumn <= iColumns; iColumn++)
                {
                    object objValue;
                    if (iColumn > 1) sbValues.Append('\t');
                    if (Values.TryGetValue((iRow, iColumn), out objValue)) sbValues.Append(Escape(ToText(objValue)));
                }
                sbValues.Append('\n');
            }
            File.WriteAllText(strValuesFile, sbValues.ToString(), new UTF8Encoding(false));

            StringBuilder sbFormats = new StringBuilder();
            foreach ((Range Area, string Name, object Value) fmtSet in Formats)
                sbFormats.Append(fmtSet.Area.Address).Append('\t').Append(fmtSet.Name).Append('\t').Append(Escape(ToText(fmtSet.Value))).Append('\n');
            foreach (PropertyInfo piSetting in typeof(PageSetup).GetProperties())
            {
                object objSetting = piSetting.GetValue(_psSetup, null);
                if (objSetting != null) sbFormats.Append("PageSetup\t").Append(piSetting.Name).Append('\t').Append(Escape(ToText(objSetting))).Append('\n');
            }
            File.WriteAllText(strFormatsFile, sbFormats.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// A value as text, culture-free; a time without a date (day 0) as the time alone.
        /// </summary>
        internal static string ToText(object objValue)
        {
            if (objValue == null) return string.Empty;
            if (objValue is bool) return (bool)objValue ? "TRUE" : "FALSE";
            if (objValue is DateTime)
            {
                DateTime dtValue = (DateTime)objValue;
                if (dtValue.Date == DateTime.MinValue.Date) return dtValue.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                return dtValue.ToString(dtValue.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            IFormattable ifValue = objValue as IFormattable;
            return ifValue != null ? ifValue.ToString(null, CultureInfo.InvariantCulture) : objValue.ToString();
        }

        private static string Escape(string strText)
        {
            return strText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }
        #endregion
    }
}
