/*
 * Keeps at most one CellMessage per cell, keyed by a 64-bit ID packed from the row ID and column
 * ID. Assigning null through the indexer removes the entry, so reading a cleared cell and reading
 * a cell that never had a message both return null. SwapWith exchanges the whole store with
 * another collection, leaving each holding the other's messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Reporting.CellOperation
{
  public class CellMessageCollection
  {
    private Dictionary<UInt64, CellMessage> _dictEntries = new Dictionary<UInt64, CellMessage>();

    internal CellMessageCollection()
    {
    }

    public Int32 Count { get { return _dictEntries.Count; } }

    public void Clear()
    {
      _dictEntries.Clear();
    }

    public CellMessage this[Row row, Column column]
    {
      get
      {
        CellMessage value = null;

        _dictEntries.TryGetValue(MakeCellID(row.ID, column.ID), out value);
        return value;
      }

      set
      {
        if (value != null)
        {
          _dictEntries[MakeCellID(row.ID, column.ID)] = value;
        }
        else
        {
          _dictEntries.Remove(MakeCellID(row.ID, column.ID));
        }
      }
    }

    public IEnumerator GetEnumerator()
    {
      return _dictEntries.GetEnumerator();
    }

    internal void SwapWith(CellMessageCollection rcSource)
    {
      Dictionary<UInt64, CellMessage> temp = _dictEntries;

      _dictEntries = rcSource._dictEntries;
      rcSource._dictEntries = temp;
    }

    /// <summary>
    /// The row ID fills the high 32 bits and the column ID the low 32, so every pair gets its own
    /// key; row 2, column 5 gives 0x0000000200000005.
    /// </summary>
    private UInt64 MakeCellID(UInt32 rowID, UInt32 columnID)
    {
      UInt64 result = rowID;

      result <<= 32;
      result |= columnID;
      return result;
    }
  }
}
