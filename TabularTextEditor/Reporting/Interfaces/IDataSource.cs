/*
 * A row reader: FetchHeader returns columns given a template Column, FetchNext returns one row's
 * values, and Close ends reading.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using ReportSource;

  public interface IDataSource {
    ColumnCollection FetchHeader (Column colNewTemplate);
    object[] FetchNext ();
    void Close ();
  }
}
