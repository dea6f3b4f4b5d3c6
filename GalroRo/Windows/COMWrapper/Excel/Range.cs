using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Indexes are 1-based and relative to the range: [row, column] gives a cell; [index] gives a
    /// row of Rows, a column of Columns.
    /// </summary>
    public interface Range : Common, IDisposable
    {
        Range this[int Index] { get; }
        Range this[int RowIndex, int ColumnIndex] { get; }
        Range EntireColumn { get; }
        Range EntireRow { get; }
        string Address { get; }
        /// <summary>
        /// A value, or an array of values for a block of cells.
        /// </summary>
        object Value { get; set; }
        Font Font { get; }
        XlHAlign HorizontalAlignment { get; set; }
        XlVAlign VerticalAlignment { get; set; }
        bool WrapText { get; set; }
        int Orientation { get; set; }
        bool AddIndent { get; set; }
        int IndentLevel { get; set; }
        bool ShrinkToFit { get; set; }
        bool MergeCells { get; set; }
        string NumberFormat { get; set; }
        /// <summary>
        /// The number format in the codes of Excel's own language, as International gives them.
        /// </summary>
        string NumberFormatLocal { get; set; }
        object ColumnWidth { get; set; }
        object RowHeight { get; set; }

        Range Resize(int RowSize, int ColumnSize);
        object AutoFit();
        object Select();
    }
}
