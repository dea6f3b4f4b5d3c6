/*
 * A sparse store of cell values keyed by column ID in the high 32 bits and row ID in the low 32
 * bits, so a cell's key survives reordering of rows or columns. Outside Loading, storing null
 * removes a cell, and every real change bumps ChangeCount and raises CellChanged with one reused
 * args object. With Loading set, writes go straight to the dictionary with no counting and no
 * events. CaptureAdd records a batch, which CaptureApply later applies to another collection;
 * MoveFrom transfers all entries.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource {
  using System.Collections.Generic;
  using CellOperation;
  using Events;

  [System.Serializable]
  internal class CellCollection {
    /// <summary>
    /// A missing key reads as null, so an absent cell and a null value look the same to readers.
    /// </summary>
    private Dictionary<ulong, object> _dictCells = new Dictionary<ulong, object>();
    private bool _bLoading = false;
    private int _intChangeCount = 0;
    /// <summary>
    /// One args object is refilled through Update for every event, so a handler must copy what it
    /// needs rather than keep the args.
    /// </summary>
    [System.NonSerialized]
    private CellChangedEventArgs _cceaCached = new CellChangedEventArgs();

    /// <summary>
    /// Non-serialized fields come back null and their initializers do not run, so the cached args
    /// are rebuilt here before any event can use them.
    /// </summary>
    [System.Runtime.Serialization.OnDeserialized]
    private void _OnDeserialized (System.Runtime.Serialization.StreamingContext context) {
      _cceaCached = new CellChangedEventArgs();
    }

    private event CellChangedEventHandler _evtCellChanged = null;

    #region Constructors
    public CellCollection () {
    }

    /// <summary>
    /// Copies only the entries, adding the same value references; ChangeCount, Loading and handlers
    /// start fresh.
    /// </summary>
    public CellCollection (CellCollection ccCopy) {
      foreach (KeyValuePair<ulong, object> kvCopy in ccCopy._dictCells) {
        _dictCells.Add(kvCopy.Key, kvCopy.Value);
      }
    }
    #endregion

    public int Count {
      get { return _dictCells.Count; }
    }

    internal bool Loading {
      get { return _bLoading; }
      set { _bLoading = value; }
    }

    internal int ChangeCount {
      get { return _intChangeCount; }
      set { _intChangeCount = value; }
    }

    /// <summary>
    /// Missing cells return null rather than throwing.
    /// </summary>
    public object this[Column column, Row row] {
      get {
        object objValue;
        ulong ulRef = MakeCellID(column.ID, row.ID);

        if (_dictCells.TryGetValue(ulRef, out objValue)) {
          return objValue;
        }

        return null;
      }

      // Goes through _Add, so a null value deletes the cell and, outside Loading, counts and
      // raises events.
      internal set {
        _Add(column.ID, row.ID, value);
      }
    }

    internal void Add (Column column, Row row, object objValue) {
      _Add(column.ID, row.ID, objValue);
    }

    internal void Remove (Column column, Row row) {
      _Remove(column.ID, row.ID);
    }

    /// <summary>
    /// Deletes one row's cell under each given column; removing a row relies on this to drop that
    /// row's cells.
    /// </summary>
    internal void Remove (IEnumerable<Column> columns, Row row) {
      foreach (Column columnRemove in columns) {
        _Remove(columnRemove.ID, row.ID);
      }
    }

    internal void Remove (Column column, IEnumerable<Row> rows) {
      foreach (Row rowRemove in rows) {
        _Remove(column.ID, rowRemove.ID);
      }
    }

    /// <summary>
    /// ChangeCount rises only if there was something to clear, and no CellChanged is raised, even
    /// outside Loading.
    /// </summary>
    internal void Clear () {
      if (_dictCells.Count > 0) {
        _intChangeCount++;
      }

      _dictCells.Clear();
    }

    #region CellChanged event

    /// <summary>
    /// Sent when a cell is added or updated
    /// </summary>
    public event CellChangedEventHandler CellChanged {
      add {
        _evtCellChanged += value;
      }
      remove {
        _evtCellChanged -= value;
      }
    }
    #endregion

    /// <summary>
    /// Column 3, row 7 gives 0x0000000300000007; ExtColumnID recovers 3 and ExtRowID recovers 7.
    /// </summary>
    internal static ulong MakeCellID (uint columnID, uint rowID) {
      ulong ulRef = columnID;
      
      ulRef <<= 32;
      ulRef |= rowID;

      return ulRef;
    }

    /// <summary>
    /// Returns the low 32 bits of the key, where MakeCellID puts the row ID.
    /// </summary>
    internal static uint ExtRowID (ulong ulRef) {
      return (uint)ulRef;
    }

    /// <summary>
    /// Returns the high 32 bits of the key, where MakeCellID puts the column ID.
    /// </summary>
    internal static uint ExtColumnID (ulong ulRef) {
      return (uint)(ulRef >> 32);
    }

    /// <summary>
    /// Writes directly, null included, with no count and no event. A null recorded here later tells
    /// CaptureApply to delete that cell.
    /// </summary>
    internal void CaptureAdd (ulong ulRef, object objValue) {
      _dictCells[ulRef] = objValue;
    }

    /// <summary>
    /// For each source entry, a non-null value overwrites the cell and null deletes it, so the
    /// source acts as a change set.
    /// </summary>
    internal void CaptureApply (CellCollection ccSource) {
      object objExist = null;
      bool bFound = false;

      foreach (KeyValuePair<ulong, object> kvSource in ccSource._dictCells) {
        // The prior value is looked up only when someone is listening, since only the event args
        // need it.
        if (_evtCellChanged != null) {
          bFound = _dictCells.TryGetValue(kvSource.Key, out objExist);
        }

        // Counts every captured entry, even one equal to the current value or one deleting an
        // absent cell.
        _intChangeCount++;

        if (kvSource.Value != null) {
          _dictCells[kvSource.Key] = kvSource.Value;
        } else {
          _dictCells.Remove(kvSource.Key);
        }

        if (_evtCellChanged != null) {
          if (kvSource.Value != null) {
            // Added or Changed depends on whether the key existed before; a delete is reported
            // only if the cell existed.
            _cceaCached.Update((bFound) ? CellChangedType.Changed : CellChangedType.Added, kvSource.Key, objExist);
            _evtCellChanged(this, _cceaCached);
          } else if (bFound) {
            _cceaCached.Update(CellChangedType.Deleted, kvSource.Key, objExist);
            _evtCellChanged(this, _cceaCached);
          }
        }
      }
    }

    /// <summary>
    /// Both counts rise once if there is anything to move, and no events are raised. Dictionary.Add
    /// throws on a key already present here, which leaves the source uncleared and part of it
    /// copied.
    /// </summary>
    internal void MoveFrom (CellCollection ccSource) {
      if (ccSource._dictCells.Count > 0) {
        _intChangeCount++;
        ccSource._intChangeCount++;
      }

      foreach (KeyValuePair<ulong, object> kvSource in ccSource._dictCells) {
        _dictCells.Add(kvSource.Key, kvSource.Value);
      }

      ccSource._dictCells.Clear();
    }

    private void _Add (uint columnID, uint rowID, object objValue) {
      ulong ulRef = MakeCellID(columnID, rowID);

      // Bulk-fill path: null still deletes the cell, but nothing is counted or reported.
      if (_bLoading) {
        if (objValue != null) {
          _dictCells[ulRef] = objValue;
        } else {
          _dictCells.Remove(ulRef);
        }
      } else {
        object objExist = null;
        bool bFound = _dictCells.TryGetValue(ulRef, out objExist);

        // object.Equals handles null on either side, so rewriting the same value, or storing null
        // into an absent cell, does nothing.
        if (!object.Equals(objExist, objValue)) {
          _intChangeCount++;

          if (objValue != null) {
            _dictCells[ulRef] = objValue;

            if (_evtCellChanged != null) {
              // The event carries the previous value, which is null when the cell was Added.
              _cceaCached.Update((bFound) ? CellChangedType.Changed : CellChangedType.Added, ulRef, objExist);
              _evtCellChanged(this, _cceaCached);
            }
          } else {
            _dictCells.Remove(ulRef);

            if (_evtCellChanged != null) {
              _cceaCached.Update(CellChangedType.Deleted, ulRef, objExist);
              _evtCellChanged(this, _cceaCached);
            }
          }
        }
      }
    }

    /// <summary>
    /// Outside Loading, removing an absent cell does nothing: no count and no event.
    /// </summary>
    private void _Remove (uint columnID, uint rowID) {
      ulong ulRef = MakeCellID(columnID, rowID);

      if (_bLoading) {
        _dictCells.Remove(ulRef);
      } else {
        object objCell = null;

        if (_dictCells.TryGetValue(ulRef, out objCell)) {
          _intChangeCount++;
          _dictCells.Remove(ulRef);

          if (_evtCellChanged != null) {
            _cceaCached.Update(CellChangedType.Deleted, ulRef, objCell);
            _evtCellChanged(this, _cceaCached);
          }
        }
      }
    }
  }
}
