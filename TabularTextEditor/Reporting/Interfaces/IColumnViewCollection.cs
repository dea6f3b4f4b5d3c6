/*
 * An ordered, indexable list of ColumnView items that raises ColumnViewChanged.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System.Collections.Generic;
  using Events;
  using Reporting.ReportSource.Views;

  public interface IColumnViewCollection : IEnumerable<ColumnView> {
    int Count { get; }
    ColumnView this[int index] { get; }

    event ColumnViewChangedEventHandler ColumnViewChanged;
  }
}
