/*
 * An ordered list of rows for one cell store, paired with an IDIndex that maps rows to positions.
 * Add, Insert and the removal methods update the list, the index and each row's _Owner. Removals
 * also delete the row's cells under every owner column. Single-row changes raise RowChange, while
 * RemoveBlock raises one RowBlockChange before removing. The owner is not serialized; UpdateOwner
 * sets it on the collection and its rows and refreshes the index.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource {
  using System.Collections;
  using System.Collections.Generic;
  using CellOperation;
  using Events;
  using Interfaces;

  [System.Serializable]
  public class RowCollection : IRowCollection {
    /// <summary>
    /// Null after deserialization until UpdateOwner runs, and the removal methods dereference it.
    /// </summary>
    [System.NonSerialized]
    private ICellStore _csOwner = null;
    private List<Row> _lstRows = new List<Row>();
    /// <summary>
    /// Wraps _lstRows, so every change to the list must be mirrored here or ID lookups return wrong
    /// positions.
    /// </summary>
    private IDIndex<Row> _riIndex = null;

    #region Constructors
    internal RowCollection (ICellStore csOwner) {
      _csOwner = csOwner;
      _riIndex = new IDIndex<Row>(_lstRows);
    }

    internal RowCollection (ICellStore csOwner, RowCollection rcCopy) {
      _csOwner = csOwner;
      _riIndex = new IDIndex<Row>(_lstRows);

      for (int nPos = 0; nPos < rcCopy._lstRows.Count; nPos++) {
        // Each row is rebuilt for the new owner, and its index position is its position in the
        // list.
        Row rowNew = new Row(_csOwner, rcCopy._lstRows[nPos]);

        _lstRows.Add(rowNew);
        _riIndex.Add(rowNew, nPos);
      }
    }
    #endregion

    public int Count {
      get { return _lstRows.Count; }
    }

    internal ICellStore Table {
      get { return _csOwner; }
    }

    public Row this[int index] {
      get { return _lstRows[index]; }
    }

    public int Add (Row value) {
      int nIndex = _lstRows.Count;

      // The owner is set and the index updated before Added is raised, so handlers can already
      // look up the row and its index.
      value._Owner = _csOwner;
      _lstRows.Add(value);
      _riIndex.Add(value, nIndex);
      OnRowChange(RowChangeType.Added, value, nIndex);

      return nIndex;
    }

    public void Insert (int index, Row value) {
      value._Owner = _csOwner;
      _lstRows.Insert(index, value);
      _riIndex.Add(value, index);
      OnRowChange(RowChangeType.Added, value, index);
    }

    /// <summary>
    /// Remove will throw an exception if the row to remove is not found.
    /// </summary>
    public void Remove (Row rowRemove) {
      // Finds the position through the ID index, throwing when it is -1. Removing is raised while
      // the row and its cells still exist. The row is then detached, its cells are deleted under
      // each owner column, and Removed follows.
      int nIndex = _riIndex.GetIndex(rowRemove);

      if (nIndex != -1) {
        OnRowChange(RowChangeType.Removing, rowRemove, nIndex);
        rowRemove._Owner = null;
        // Outside Loading, each deleted cell counts and raises its own CellChanged.
        _csOwner.Cells.Remove(_csOwner.Columns, rowRemove);
        _riIndex.Remove(rowRemove);
        _lstRows.RemoveAt(nIndex);
        OnRowChange(RowChangeType.Removed, rowRemove, nIndex);
      } else {
        throw new System.IndexOutOfRangeException("Remove row: '" + rowRemove.ID + "' not found.");
      }
    }

    /// <summary>
    /// Handlers see all the rows before any are removed, and no per-row RowChange is raised.
    /// Positions are used in the order IDIndex.RemoveBlock returns them, and each RemoveAt shifts
    /// the later rows down, so that order decides which rows are taken.
    /// </summary>
    public void RemoveBlock (Row[] arowRemove) {
      OnRowBlockChange(RowBlockChangeType.Removing, arowRemove);

      List<int> lstIndexes = _riIndex.RemoveBlock(arowRemove);

      for (int nIter = 0; nIter < lstIndexes.Count; nIter++) {
        int nCurrent = lstIndexes[nIter];
        Row rowRemove = _lstRows[nCurrent];

        rowRemove._Owner = null;
        _csOwner.Cells.Remove(_csOwner.Columns, rowRemove);
        _lstRows.RemoveAt(nCurrent);
      }
    }

    /// <summary>
    /// A bad index throws from the list before any event is raised.
    /// </summary>
    public void RemoveAt (int index) {
      Row rowRemove = _lstRows[index];

      OnRowChange(RowChangeType.Removing, rowRemove, index);
      rowRemove._Owner = null;
      _riIndex.Remove(rowRemove);
      _csOwner.Cells.Remove(_csOwner.Columns, rowRemove);
      _lstRows.RemoveAt(index);
      OnRowChange(RowChangeType.Removed, rowRemove, index);
    }

    /// <summary>
    /// Clears every cell in the owner's CellCollection, not just cells keyed by these rows. It then
    /// rebuilds the index from the emptied list and raises only Reset, with null and -1.
    /// </summary>
    public void Clear () {
      for (int nIter = 0; nIter < _lstRows.Count; nIter++) {
        _lstRows[nIter]._Owner = null;
      }

      _csOwner.Cells.Clear();
      _lstRows.Clear();
      _riIndex.Rebuild();
      OnRowChange(RowChangeType.Reset, null, -1);
    }

    public bool Contains (Row row) {
      return _riIndex.Contains(row);
    }

    public int GetIndex (Row value) {
      return _riIndex.GetIndex(value);
    }

    /// <summary>
    /// Access a given row via its cached ID.
    /// </summary>
    public Row GetFromID (uint rowID) {
      return _riIndex[rowID];
    }

    #region Enumerator methods
    /// <summary>
    /// Both enumerators walk the list itself, so changing the collection during enumeration throws.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator () {
      return _lstRows.GetEnumerator();
    }

    IEnumerator<Row> IEnumerable<Row>.GetEnumerator () {
      return _lstRows.GetEnumerator();
    }
    #endregion

    #region RowChange Event
    private event RowChangeEventHandler _evtRowChange = null;

    /// <summary>
    /// Sent when a row is added, changed, or removed
    /// </summary>
    public event RowChangeEventHandler RowChange {
      add {
        _evtRowChange += value;
      }
      remove {
        _evtRowChange -= value;
      }
    }

    /// <summary>
    /// Creates new args for each event, unlike CellCollection's reused args.
    /// </summary>
    protected internal virtual void OnRowChange (RowChangeType lctChange, Row rowChange, int nIndex) {
      if (_evtRowChange != null) {
        _evtRowChange(this, new RowChangeEventArgs(lctChange, rowChange, nIndex));
      }
    }
    #endregion

    #region RowBlockChange Event

    private event RowBlockChangeEventHandler _evtRowBlockChange = null;

    /// <summary>
    /// Sent when rows are added, changed, or removed
    /// </summary>
    public event RowBlockChangeEventHandler RowBlockChange {
      add {
        _evtRowBlockChange += value;
      }
      remove {
        _evtRowBlockChange -= value;
      }
    }

    protected internal virtual void OnRowBlockChange (RowBlockChangeType lctChange, Row[] arowChange) {
      if (_evtRowBlockChange != null) {
        _evtRowBlockChange(this, new RowBlockChangeEventArgs(lctChange, arowChange));
      }
    }
    #endregion

    /// <summary>
    /// Sorts rows into the order of another ID collection, then rebuilds the index because every
    /// position may have moved; no event is raised.
    /// </summary>
    internal void AlignOrder (IIdenifiableCollection<Row> idrcSource) {
      IDIndexComparer<Row> icCompare = new IDIndexComparer<Row>(idrcSource);

      _lstRows.Sort(icCompare);
      _riIndex.Rebuild();
    }

    /// <summary>
    /// Appends the source rows in order, reattaching each to this owner and raising Added for each.
    /// Cells are not moved here. The source is emptied and its index rebuilt without raising any
    /// events.
    /// </summary>
    internal void MoveFrom (RowCollection rcSource) {
      for (int nIter = 0; nIter < rcSource._lstRows.Count; nIter++) {
        Row rowMove = rcSource[nIter];

        rowMove._Owner = null;

        int nNewIndex = _lstRows.Count;

        _lstRows.Add(rowMove);
        rowMove._Owner = _csOwner;
        _riIndex.Add(rowMove, nNewIndex);
        OnRowChange(RowChangeType.Added, rowMove, nNewIndex);
      }

      rcSource._lstRows.Clear();
      rcSource._riIndex.Rebuild();
    }

    /// <summary>
    /// Points the collection and each row at the new owner, then refreshes the index over the same
    /// list.
    /// </summary>
    internal void UpdateOwner (ICellStore csOwner) {
      _csOwner = csOwner;

      for (int nIter = 0; nIter < _lstRows.Count; nIter++) {
        _lstRows[nIter]._Owner = csOwner;
      }

      _riIndex.UpdateSource(_lstRows, false);
    }
  }
}
