/*
 * An ordered row list, indexable by position, that can give a row's index and raises RowChange.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System.Collections.Generic;
  using Events;
  using ReportSource;

  public interface IRowCollection : IEnumerable<Row>, IIdenifiableCollection<Row> {
    int Count { get; }
    Row this[int index] { get; }
    event RowChangeEventHandler RowChange;
  }
}
