/*
 * Records edits made to a Table: the column layout as it was before the first column edit, rows
 * added, rows removed, and the earlier value of each changed cell. Recording runs from
 * construction until EndCapture detaches the event handlers. ReverseChanges may only be called
 * after that; it undoes the recorded edits inside a new capture on the same table and returns that
 * capture.
 */
using System;
using System.Collections.Generic;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
  public class EditCapture
  {
    private Table          _tblMonior    = null;
    private CellCollection _ccCellChanges = null;
    private ColumnCollection   _ccSnapShot   = null;
    private List<Row>      _lstRowsAdded  = null;
    private List<Row>      _lstRowsDeleted = null;
    private bool           _bCapturing    = true;
    private int            _intChangeCount = 0;

    internal EditCapture(Table csMonior)
    {
      _tblMonior                   = csMonior;
      _ccCellChanges               = new CellCollection();
      _ccCellChanges.Loading       = true;
      _tblMonior.Columns.EditStarted  += Columns_EditStarted;
      _tblMonior.Columns.EditCompleted += Columns_EditCompleted;
      _tblMonior.Rows.RowChange       += Row_Changed;
      _tblMonior.Rows.RowBlockChange  += Row_BlockChange;
      _tblMonior.Cells.CellChanged     += Cells_CellChanged;
    }

    /// <summary>
    /// Gets the number of changes that have occur
    /// </summary>
    /// <value>Then number of changes that have occur</value>
    public int ChangeCount { get { return _intChangeCount + _ccCellChanges.Count; } }

    public EditCapture ReverseChanges()
    {
      // Reversing while events are still being recorded would also record the reversal's own
      // edits.
      if (_bCapturing)
        throw new System.Data.ReadOnlyException("Capture is still in progress.");
      else
      {
        int intChangeCount = 0;

        _tblMonior.BeginCapture();

        // reset boths columns and rows back to there original view
        // column go first since the values will still fit the columns before they are changed
        // then rows
        if (_ccSnapShot != null)
        {
          _tblMonior.Columns.BeginEdit();
          _tblMonior.Columns.SetFrom(_ccSnapShot);
          _tblMonior.Columns.EndEdit();
        }

        // remove added rows 
        if (_lstRowsAdded != null)
        {
          foreach (Row rwAdded in _lstRowsAdded)
          {
            _tblMonior.Rows.Remove(rwAdded);
            intChangeCount++;
          }
        }

        // we can't change cells if we removed any rows becuase that changes the row postions
        if (intChangeCount == 0 && _ccCellChanges.Count > 0)
        {
          // Stored earlier values are written back; for a cell that was added, the stored value is
          // null.
          _tblMonior.Cells.CaptureApply(_ccCellChanges);
        }

        // add deleted rows back
        if (_lstRowsDeleted != null)
        {
          foreach (Row rwDeleted in _lstRowsDeleted)
          {
            _tblMonior.Rows.Add(rwDeleted);
          }
        }

        // The capture of the reversal is returned, so it can be reversed in turn.
        return _tblMonior.EndCapture();
      }
    }

    /// <summary>
    /// Calling it again does nothing, because the handlers have already been detached.
    /// </summary>
    internal void EndCapture()
    {
      if (_bCapturing)
      {
        _bCapturing = false;
        _tblMonior.Columns.EditStarted  -= Columns_EditStarted;
        _tblMonior.Columns.EditCompleted -= Columns_EditCompleted;
        _tblMonior.Rows.RowChange       -= Row_Changed;
        _tblMonior.Rows.RowBlockChange  -= Row_BlockChange;
        _tblMonior.Cells.CellChanged     -= Cells_CellChanged;
        _ccCellChanges.Loading = false;
      }
    }

    public bool HasColumns()
    {
      if (_ccSnapShot != null)
      {
        return true;
      }

      return false;
    }

    public bool HasRows()
    {
      if (_lstRowsAdded != null)
      {
        return true;
      }
      else if (_lstRowsDeleted != null)
      {
        return true;
      }

      return false;
    }

    public bool HasCells()
    {
      return _ccCellChanges.Count > 0;
    }

    /// <summary>
    /// Only the first column edit takes a snapshot. Later edits leave it unchanged, so reversal
    /// restores the layout from before any column change, and the whole column set counts as one
    /// change.
    /// </summary>
    void Columns_EditStarted(object sender, EventArgs e)
    {
      if (_ccSnapShot == null)
      {
        _ccSnapShot = _tblMonior.CopyColumns();
        _intChangeCount++;
      }
    }

    void Columns_EditCompleted(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Only single-row additions and removals are recorded; Reset is ignored.
    /// </summary>
    void Row_Changed(IRowCollection sender, RowChangeEventArgs e)
    {
      switch (e.Change)
      {
        case RowChangeType.Added:
          PushRowAdded(e.Row);
          break;

        case RowChangeType.Removing:
          PushRowDeleted(e.Row);
          break;

        case RowChangeType.Reset:
          break;
      }
    }

    /// <summary>
    /// Only block removals are recorded from block events.
    /// </summary>
    void Row_BlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
    {
      switch (e.Change)
      {
        case RowBlockChangeType.Removing:

          foreach (Row row in e.Rows)
          {
            PushRowDeleted(row);
          }

          break;
      }
    }

    /// <summary>
    /// Cell changes are counted by _ccCellChanges itself, not by _intChangeCount, and ChangeCount
    /// adds the two together.
    /// </summary>
    void Cells_CellChanged(CellCollection sender, CellChangedEventArgs e)
    {
      switch (e.Change)
      {
        case CellChangedType.Added:
          _ccCellChanges.CaptureAdd(e.CellID, null);
          break;

        case CellChangedType.Changed:
        case CellChangedType.Deleted:
          _ccCellChanges.CaptureAdd(e.CellID, e.OldValue);
          break;

        case CellChangedType.Reset:
          break;
      }
    }

    #region Private

    /// <summary>
    /// The lists are created on first use, so HasRows stays false until a row event arrives.
    /// </summary>
    private void PushRowAdded(Row rowAdded)
    {
      if (_lstRowsAdded == null)
      {
        _lstRowsAdded = new List<Row>();
      }

      _lstRowsAdded.Add(rowAdded);
      _intChangeCount++;
    }

    private void PushRowDeleted(Row rowDeleted)
    {
      if (_lstRowsDeleted == null)
      {
        _lstRowsDeleted = new List<Row>();
      }

      _lstRowsDeleted.Add(rowDeleted);
      _intChangeCount++;
    }

    #endregion Private
  }
}
