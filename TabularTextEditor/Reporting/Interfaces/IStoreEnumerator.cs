/*
 * Adds row listing, as a sequence or as a List, to cell listing.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System.Collections.Generic;
  using ReportSource;

  public interface IStoreEnumerator : ICellEnumerator {
    IEnumerable<Row> Rows ();
    List<Row> GetRowList ();
  }
}
