/*
 * An ordered column list that can be looked up by position, name or ID, and that raises
 * ColumnChange.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System.Collections.Generic;
  using Events;
  using ReportSource;

  public interface IColumnCollection : IEnumerable<Column> {
    int Count { get; }
    Column this[int index] { get; }
    Column this[string name] { get; }
    bool Contains (Column colFind);
    Column FindID (uint uintID);

    event ColumnChangeEventHandler ColumnChange;
  }
}
