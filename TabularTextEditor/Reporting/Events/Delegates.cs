/*
 * Handler signatures for collection change notifications. Each handler receives the raising
 * collection as sender, typed as its interface, together with the matching event-args type. The
 * cell handler is internal and takes the concrete CellCollection.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Events {
  using ReportSource;
  using ReportSource.Views;

  #region ColumnChanged Event
  public delegate void ColumnChangeEventHandler(Interfaces.IColumnCollection sender, ColumnChangeEventArgs e);
  #endregion

  #region ColumnViewChanged Event
  public delegate void ColumnViewChangedEventHandler(Interfaces.IColumnViewCollection sender, ColumnViewChangedEventArgs e);
  #endregion

  #region RowChange Event
  public delegate void RowChangeEventHandler(Interfaces.IRowCollection sender, RowChangeEventArgs e);
  #endregion

  #region RowBlockChange Event
  /// <summary>
  /// Shares RowChange's sender type but covers a whole set of rows; RowCollection.RemoveBlock
  /// raises it once before removing anything.
  /// </summary>
  public delegate void RowBlockChangeEventHandler(Interfaces.IRowCollection sender, RowBlockChangeEventArgs e);
  #endregion

  #region CellChanged Event
  internal delegate void CellChangedEventHandler(CellCollection sender, CellChangedEventArgs e);
  #endregion
}
