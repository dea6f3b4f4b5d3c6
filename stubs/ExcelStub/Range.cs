// Stand-in for Excel (stubs/ExcelStub, see Application.cs): a block of cells of a worksheet. Values
// go to the sheet's cells; formats are kept on the sheet against this block.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ExcelStub
{
    /// <summary>
    /// A block of a worksheet from (Row1, Column1) to (Row2, Column2), 1-based and inclusive;
    /// values are kept in the sheet's Values dictionary by cell, and format settings are appended
    /// to the sheet's Formats list.
    /// </summary>
    public class Range
    {
        /// <summary>
        /// What Item(index) counts: cells, or the rows or columns of Rows and Columns.
        /// </summary>
        internal enum Kind { Cells, Rows, Columns }

        #region Members
        // DISP_E_TYPEMISMATCH, what COM answers for a value it cannot pass to Excel.
        private const int HRESULT_TYPE_MISMATCH = unchecked((int)0x80020005);

        private readonly Worksheet _wsSheet;
        private readonly Kind _kndItems;
        internal readonly int Row1, Column1, Row2, Column2;
        #endregion

        internal Range(Worksheet wsSheet, int iRow1, int iColumn1, int iRow2, int iColumn2, Kind kndItems)
        {
            _wsSheet = wsSheet;
            Row1 = iRow1;
            Column1 = iColumn1;
            Row2 = iRow2;
            Column2 = iColumn2;
            _kndItems = kndItems;
        }

        internal bool Contains(int iRow, int iColumn)
        {
            return iRow >= Row1 && iRow <= Row2 && iColumn >= Column1 && iColumn <= Column2;
        }

        #region Ranges
        public Range this[int RowIndex, int ColumnIndex]
        {
            get { return Cell(Row1 + RowIndex - 1, Column1 + ColumnIndex - 1); }
        }

        public Range this[int Index]
        {
            get
            {
                switch (_kndItems)
                {
                    case Kind.Rows:
                        return new Range(_wsSheet, Row1 + Index - 1, Column1, Row1 + Index - 1, Column2, Kind.Rows);
                    case Kind.Columns:
                        return new Range(_wsSheet, Row1, Column1 + Index - 1, Row2, Column1 + Index - 1, Kind.Columns);
                    default:
                        // Cells are counted across, then down.
                        int iWidth = Column2 - Column1 + 1;
                        return Cell(Row1 + (Index - 1) / iWidth, Column1 + (Index - 1) % iWidth);
                }
            }
        }

        public Range EntireColumn { get { return new Range(_wsSheet, 1, Column1, Worksheet.MAX_ROWS, Column2, Kind.Columns); } }
        public Range EntireRow { get { return new Range(_wsSheet, Row1, 1, Row2, Worksheet.MAX_COLUMNS, Kind.Rows); } }

        public Range Resize(int RowSize, int ColumnSize)
        {
            if (RowSize < 1 || ColumnSize < 1 || Row1 + RowSize - 1 > Worksheet.MAX_ROWS || Column1 + ColumnSize - 1 > Worksheet.MAX_COLUMNS)
                throw new COMException("Application-defined or object-defined error.", Worksheet.HRESULT_EXCEL_ERROR);

            return new Range(_wsSheet, Row1, Column1, Row1 + RowSize - 1, Column1 + ColumnSize - 1, Kind.Cells);
        }

        /// <summary>
        /// Absolute A1 form, as Excel gives it: $A$1, $A$1:$C$4, $A:$C for whole columns, $2:$2 for whole rows.
        /// </summary>
        public string Address
        {
            get
            {
                bool bAllRows = Row1 == 1 && Row2 == Worksheet.MAX_ROWS;
                bool bAllColumns = Column1 == 1 && Column2 == Worksheet.MAX_COLUMNS;

                if (bAllColumns) return "$" + Row1 + ":$" + Row2;
                if (bAllRows) return "$" + ColumnName(Column1) + ":$" + ColumnName(Column2);

                string strFirst = "$" + ColumnName(Column1) + "$" + Row1;
                return Row1 == Row2 && Column1 == Column2 ? strFirst : strFirst + ":$" + ColumnName(Column2) + "$" + Row2;
            }
        }

        public object Select()
        {
            if (!_wsSheet.IsActive) throw new COMException("Select method of Range class failed", Worksheet.HRESULT_EXCEL_ERROR);
            _wsSheet.Selection = this;
            return true;
        }

        private Range Cell(int iRow, int iColumn)
        {
            return new Range(_wsSheet, iRow, iColumn, iRow, iColumn, Kind.Cells);
        }

        private static string ColumnName(int iColumn)
        {
            string strName = string.Empty;
            for (; iColumn > 0; iColumn = (iColumn - 1) / 26)
                strName = (char)('A' + (iColumn - 1) % 26) + strName;
            return strName;
        }
        #endregion

        #region Values
        /// <summary>
        /// One value for every cell, or an array: a one-dimensional array fills each row from the
        /// left, a two-dimensional one the block; cells beyond the array get #N/A. A value Excel
        /// cannot take fails the whole assignment.
        /// </summary>
        public object Value
        {
            get
            {
                if (Row1 == Row2 && Column1 == Column2) return CellValue(Row1, Column1);

                Array aValues = Array.CreateInstance(typeof(object), new int[] { Row2 - Row1 + 1, Column2 - Column1 + 1 }, new int[] { 1, 1 });
                for (int iRow = Row1; iRow <= Row2; iRow++)
                    for (int iColumn = Column1; iColumn <= Column2; iColumn++)
                        aValues.SetValue(CellValue(iRow, iColumn), iRow - Row1 + 1, iColumn - Column1 + 1);
                return aValues;
            }
            set
            {
                Array aValues = value as Array;
                if (aValues == null) CheckValue(value);
                else foreach (object objItem in aValues) CheckValue(objItem);

                for (int iRow = Row1; iRow <= Row2; iRow++)
                    for (int iColumn = Column1; iColumn <= Column2; iColumn++)
                    {
                        object objCell = aValues == null ? value : ArrayItem(aValues, iRow - Row1, iColumn - Column1);
                        // Values are stored as given, so text such as "12" stays text and an int
                        // reads back as an int, whereas Excel turns such text into a number and
                        // returns every number as a double.
                        if (objCell == null || objCell is DBNull) _wsSheet.Values.Remove((iRow, iColumn));
                        else _wsSheet.Values[(iRow, iColumn)] = objCell;
                    }
            }
        }

        private object CellValue(int iRow, int iColumn)
        {
            object objValue;
            return _wsSheet.Values.TryGetValue((iRow, iColumn), out objValue) ? objValue : null;
        }

        private static object ArrayItem(Array aValues, int iRow, int iColumn)
        {
            // Cells past the array get the text "#N/A" here; Excel stores the #N/A error value
            // there, which does not read back as a string.
            if (aValues.Rank == 1)
                return iColumn < aValues.Length ? aValues.GetValue(aValues.GetLowerBound(0) + iColumn) : "#N/A";
            if (iRow < aValues.GetLength(0) && iColumn < aValues.GetLength(1))
                return aValues.GetValue(aValues.GetLowerBound(0) + iRow, aValues.GetLowerBound(1) + iColumn);
            return "#N/A";
        }

        /// <summary>
        /// Excel takes empty, text, numbers, dates and booleans.
        /// </summary>
        private static void CheckValue(object objValue)
        {
            TypeCode tcValue = Convert.GetTypeCode(objValue);
            if (objValue != null && tcValue != TypeCode.DBNull && (tcValue < TypeCode.Boolean || tcValue == TypeCode.Char))
                throw new COMException("Type mismatch.", HRESULT_TYPE_MISMATCH);
        }
        #endregion

        #region Formats
        public Font Font { get { return new Font(this); } }
        public object HorizontalAlignment { get { return GetFormat(); } set { SetFormat(value); } }
        public object VerticalAlignment { get { return GetFormat(); } set { SetFormat(value); } }
        public object WrapText { get { return GetFormat(); } set { SetFormat(value); } }
        public object Orientation { get { return GetFormat(); } set { SetFormat(value); } }
        public object AddIndent { get { return GetFormat(); } set { SetFormat(value); } }
        public object IndentLevel { get { return GetFormat(); } set { SetFormat(value); } }
        public object ShrinkToFit { get { return GetFormat(); } set { SetFormat(value); } }
        public object MergeCells { get { return GetFormat(); } set { SetFormat(value); } }
        public object NumberFormat { get { return GetFormat(); } set { SetFormat(value); } }
        // International gives the English codes here, so the local format is the same format.
        public object NumberFormatLocal { get { return GetFormat("NumberFormat"); } set { SetFormat(value, "NumberFormat"); } }
        public object ColumnWidth { get { return GetFormat(); } set { SetFormat(value); } }
        public object RowHeight { get { return GetFormat(); } set { SetFormat(value); } }

        /// <summary>
        /// Whole columns get the width of their longest line of text, whole rows the height of their
        /// most lines; only whole rows or columns can be fitted, as in Excel.
        /// </summary>
        public object AutoFit()
        {
            int iRows, iColumns;
            _wsSheet.GetUsedSize(out iRows, out iColumns);

            // Only a Columns or Rows block spanning the whole sheet is fitted here, by character
            // count; Excel also fits a smaller block's Columns or Rows by its own cells, measured
            // in the font.
            if (_kndItems == Kind.Columns && Row1 == 1 && Row2 == Worksheet.MAX_ROWS)
            {
                for (int iColumn = Column1; iColumn <= Math.Min(Column2, iColumns); iColumn++)
                {
                    int iWidth = 0;
                    for (int iRow = 1; iRow <= iRows; iRow++)
                        foreach (string strLine in Worksheet.ToText(CellValue(iRow, iColumn)).Split('\n'))
                            iWidth = Math.Max(iWidth, strLine.Length);
                    _wsSheet.SetFormat(EntireColumn[iColumn - Column1 + 1], "ColumnWidth", iWidth == 0 ? 8.43 : iWidth + 1);
                }
            }
            else if (_kndItems == Kind.Rows && Column1 == 1 && Column2 == Worksheet.MAX_COLUMNS)
            {
                for (int iRow = Row1; iRow <= Math.Min(Row2, iRows); iRow++)
                {
                    int iLines = 1;
                    for (int iColumn = 1; iColumn <= iColumns; iColumn++)
                        iLines = Math.Max(iLines, Worksheet.ToText(CellValue(iRow, iColumn)).Split('\n').Length);
                    _wsSheet.SetFormat(EntireRow[iRow - Row1 + 1], "RowHeight", 12.75 * iLines);
                }
            }
            else
                throw new COMException("AutoFit method of Range class failed", Worksheet.HRESULT_EXCEL_ERROR);

            return true;
        }

        /// <summary>
        /// Only the block's top-left cell is read, and a format never set gives null; Excel gives
        /// null for a block whose cells differ and otherwise the default, such as the standard
        /// column width.
        /// </summary>
        internal object GetFormat([CallerMemberName] string strName = null)
        {
            return _wsSheet.GetFormat(Row1, Column1, strName);
        }

        internal void SetFormat(object objValue, [CallerMemberName] string strName = null)
        {
            _wsSheet.SetFormat(this, strName, objValue);
        }
        #endregion
    }
}
