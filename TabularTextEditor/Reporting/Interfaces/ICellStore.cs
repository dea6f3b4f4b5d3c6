/*
 * Internal access to a table's concrete collections; RowCollection uses it to delete a removed
 * row's cells.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using ReportSource;

  internal interface ICellStore {
    ColumnCollection Columns { get; }
    RowCollection Rows { get; }
    CellCollection Cells { get; }
  }
}
