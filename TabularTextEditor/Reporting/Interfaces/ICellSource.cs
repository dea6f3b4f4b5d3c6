/*
 * A readable and writable grid of values with its columns and rows. A cell is addressed by row and
 * column positions, a row position and a Column, or a Row and a Column.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using ReportSource;

  public interface ICellSource {
    IColumnCollection Columns { get; }
    IRowCollection Rows { get; }

    object this[int nRow, int nColumn] { get; set; }
    object this[int nRow, Column column] { get; set; }
    object this[Row row, Column column] { get; set; }
  }
}
