/*
 * A store of CellMessage values addressed by row number and either column position or Column, with
 * a count and a clear.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using CellOperation;
  using ReportSource;

  public interface ICellMessageCollection {
    int Count { get; }
    void Clear();

    CellMessage this[int nRow, int nColumn] { get; set; }
    CellMessage this[int nRow, Column column] { get; set; }
  }
}
