/*
 * Shows only the rows of a Table in which some column's formatted value matches a wildcard pattern
 * built from the filter text. On a large table it runs in background mode: FilterRow only queues
 * row IDs, and each call to ProcessBlock tests the next batch of queued rows and adds the ones
 * that match. Background mode is on exactly while the row queue exists.
 */
using System;
using System.Collections.Generic;
using GalroRo.Interior.Text;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
  public class ViewQuickFilter : View
  {
    public ViewQuickFilter(View viewSource) : this(viewSource.Source)
    {
      // For example, 1000 rows × 30 columns makes 30000 cells, which is over 20000, so background
      // mode is used; each batch is then 5000 / 30 = 166 rows. The field is set directly, so the
      // 100 to 10000 limits of ProcessRowCount do not apply here.
      int intCellCount = Source.Rows.Count * Source.Columns.Count;

      Background = intCellCount > 20000;
      _intProcessRowCount = 5000 / Source.Columns.Count;
    }

    private String _strFilter = String.Empty;
    private String _strFilterCompiled = "*";
    private Queue<UInt32> _queRowQueue = null;
    private int _intProcessRowCount = 1;

    public ViewQuickFilter(Table tblOwner) : base(tblOwner)
    {
      int intCellCount = Source.Rows.Count * Source.Columns.Count;

      Background = intCellCount > 20000;
      _intProcessRowCount = 5000 / Source.Columns.Count;
    }


    #region IDisposable

    /// <summary>
    /// Release all resources used by this object
    /// </summary>
    /// <param name="bDisposing">Did get call by the dispose method or the finalizer</param>
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing)
      {
      }
      base.Dispose(bDisposing);
    }
    #endregion IDisposable


    /// <summary>Gets or sets the quick filter text.</summary>
    public String Filter
    {
      get
      {
        _CheckDisposed();
        return _strFilter;
      }

      set
      {
        _CheckDisposed();

        value = String.IsNullOrEmpty(value) ? String.Empty : value;
        // The comparison ignores case, so changing only the case of the filter text does not
        // trigger a refilter.
        if (String.Compare(value, _strFilter, true) != 0)
        {
          _strFilter = value;

          if (_strFilter.Length > 0)
          {
            // Each whitespace character becomes a wildcard, so "foo bar" becomes "*foo*bar*".
            _strFilterCompiled = "*" + System.Text.RegularExpressions.Regex.Replace(_strFilter, @"\s", "*") + "*";
          }
          else
          {
            _strFilterCompiled = "*";
          }

          if (_queRowQueue != null)
          {
            // Row IDs queued under the old filter are dropped before the rows are refreshed.
            _queRowQueue.Clear();
          }

          MarkRefreshRows();
        }
      }
    }

    public Boolean Background
    {
      get { return _queRowQueue != null; }

      set
      {
        if (value)
        {
          if (_queRowQueue == null)
          {
            _queRowQueue = new Queue<UInt32>();
          }
        }
        else
        {
          // Switching background mode off discards any rows still waiting in the queue.
          _queRowQueue = null;
        }
      }
    }

    public int ProcessRowCount
    {
      get { return _intProcessRowCount; }
      set
      {
        value = Math.Max(100, value);
        value = Math.Min(10000, value);
        _intProcessRowCount = value;
      }
    }

    /// <summary>
    /// Tests up to _intProcessRowCount queued rows, adds the matches to the view, and returns how
    /// many rows are still waiting; it returns 0 when not in background mode.
    /// </summary>
    public int ProcessBlock()
    {
      if (_queRowQueue == null)
        return 0;

      int intRowsProcessed = 0;
      Row rwQueued;
      RowCollection rcQueued = Source.Rows;

      while (_queRowQueue.Count > 0 && intRowsProcessed < _intProcessRowCount)
      {
        rwQueued = rcQueued.GetFromID(_queRowQueue.Dequeue());

        if (IsRowMatch(rwQueued))
        {
          Rows._Add(rwQueued);
        }

        intRowsProcessed++;
      }

      return _queRowQueue.Count;
    }

    public int ItemsProcessed { get { return _queRowQueue == null ? 0 : Source.Rows.Count - _queRowQueue.Count; } }

    protected override bool AreRowsContentDependand()
    {
      return true;
    }

    /// <summary>
    /// An empty filter shows every row. In background mode rows are only queued here and added later
    /// by ProcessBlock.
    /// </summary>
    protected override Boolean FilterRow(Row rowFilter)
    {
      if (String.IsNullOrEmpty(_strFilterCompiled))
        return false;

      // Returning false keeps the row out of the view for now; ProcessBlock adds it later if it
      // matches.
      if (_queRowQueue != null)
      {
        _queRowQueue.Enqueue(rowFilter.ID);
        return false;
      }

      return IsRowMatch(rowFilter);
    }

    protected override Boolean OnSchemaChanged()
    {
      return true;
    }

    /// <summary>
    /// Only the view's own columns are tested, and the first matching column is enough to show the
    /// row.
    /// </summary>
    private Boolean IsRowMatch(Row rowFilter)
    {
      foreach (Column colSource in Columns)
      {
        if (colSource.FormatValue(rowFilter[colSource]).IsWildcardMatch(_strFilterCompiled, true))
        {
          return true;
        }
      }

      return false;
    }
  }
}
