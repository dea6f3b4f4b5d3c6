/*
 * Kinds of change carried by the row, column, column-view and cell event arguments.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Events {
  #region ColumnChanged Event
  public enum ColumnChangeType {
    Added,
    Removing,
    Changed,
    Reset
  }
  #endregion

  #region ColumnViewChanged Event
  public enum ColumnViewChangeType {
    Added,
    Removing,
    Changed,
    Reset
  }
  #endregion

  #region RowBlockChange Event
  public enum RowBlockChangeType {
    Removing
  }
  #endregion

  #region CellChanged Event
  public enum CellChangedType {
    Added,
    Changed,
    Deleted,
    Reset
  }
  #endregion

  #region RowChange Event
  /// <summary>
  /// RowCollection raises Removing while the row is still present, Removed afterwards, and Reset
  /// with a null row and index -1 from Clear.
  /// </summary>
  public enum RowChangeType {
    Added,
    Removing,
    Removed,
    Reset
  }
  #endregion
}
