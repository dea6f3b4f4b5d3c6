/*
 * Extension methods that edit a View in bulk: swap between column names and the first row, insert
 * or delete rows, split or merge columns, and flatten the view to text. Changes to the column set
 * are made between Columns.BeginEdit and EndEdit on the view's Source table. Cell values are read
 * as formatted text and written back with SetTextValue.
 */
using System.Text;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.Reporting.Extensions
{
  public static class ViewExtensions
  {
    /// <summary>
    /// Column names come from every column of the Source table, not only the view's columns, and
    /// the row at intRow is removed once the names are set.
    /// </summary>
    public static void MakeRowHeader(this View rsTarget, int intRow)
    {
      rsTarget.Source.Columns.BeginEdit();

      for (int intColumn = 0; intColumn < rsTarget.Source.Columns.Count; intColumn++)
      {
        Column col = rsTarget.Source.Columns[intColumn];
        string strValue = col.FormatValue(rsTarget.Rows[intRow][col]);

        if (string.IsNullOrEmpty(strValue))
        {
          // A blank value in the third column becomes "Empty 03".
          strValue = string.Format("Empty {0:00}", intColumn + 1);
        }

        try
        {
          col.Name = strValue;
        }
        catch (System.Exception)
        {
          // If the value cannot be used as a name, for example because another column already has
          // it, the column is named by position instead, such as "Duplicate 03".
          col.Name = string.Format("Duplicate {0:00}", intColumn + 1);
        }
      }

      rsTarget.Source.Columns.EndEdit();

      rsTarget.Rows.RemoveAt(intRow);
    }

    /// <summary>
    /// Moves each column name into a new first row and renames the columns by position: "Column
    /// 01", "Column 02", and so on.
    /// </summary>
    public static void MakeHeaderRow(this View rsTarget)
    {
      Row rwCombined = rsTarget.Source.CreateRow();

      rsTarget.Source.Columns.BeginEdit();

      for (int intColumn = 0; intColumn < rsTarget.Source.Columns.Count; intColumn++)
      {
        Column col = rsTarget.Source.Columns[intColumn];

        rwCombined[col] = col.Name;
        col.Name = string.Format("Column {0:00}", intColumn + 1);
      }

      rsTarget.Source.Columns.EndEdit();

      rsTarget.Rows.Insert(0, rwCombined);
    }

    public static void RowsDelete(this View rsTarget, IStoreEnumerator crRange)
    {
      System.Collections.Generic.List<Row> lstRows = crRange.GetRowList();

      rsTarget.Rows.RemoveBlock(lstRows.ToArray());
    }

    public static void RowsInsert(this View rsTarget, int intRowOffset, CellBlock dcSource)
    {
      Row rwSource = null;
      Row row;
      // One buffer sized to the block's column count is reused for every copied row.
      object[] arrValues = new object[dcSource.Columns.Count];

      for (int intRow = 0; intRow < dcSource.Rows.Count; intRow++)
      {
        rwSource = dcSource.Rows[intRow];

        row = rsTarget.Source.CreateRow();
        row.SetValues(rwSource.GetValues(arrValues));

        // Incrementing the offset after each insert keeps the block's rows in their original
        // order.
        rsTarget.Rows.Insert(intRowOffset++, row);
      }
    }

    public static void RowsInsertBlank(this View rsTarget, int intCount)
    {
      for (int intOffset = 0; intOffset < intCount; intOffset++)
      {
        Row row = rsTarget.Source.CreateRow();

        rsTarget.Rows.Add(row);
      }
    }

    public static void RowsInsertRandom(this View rsTarget, int intCount)
    {
      // The seed is taken from the clock, so each call produces different values.
      System.Random rndRow = new System.Random((int)System.DateTime.Now.Ticks);

      for (int intRowsCreated = 0; intRowsCreated < intCount; intRowsCreated++)
      {
        Row row = rsTarget.Source.CreateRow();

        rsTarget.Rows.Add(row);

        for (int intColumn = 0; intColumn < rsTarget.Columns.Count; intColumn++)
        {
          Column col = rsTarget.Columns[intColumn];

          // Values go to the row just added, which is the last row of the view.
          rsTarget.SetValue(rsTarget.Rows.Count - 1, col, col.RandomValue(rndRow));
        }
      }
    }

    /// <summary>
    /// With separator "," and three target columns, "a,b,c,d" gives a, b and "c,d": the last target
    /// takes every piece that is left over, rejoined with the separator. "a,b" gives only a and b,
    /// and the last target is not written.
    /// </summary>
    public static void ColumnSplit(this View rsTarget, Column colSplit, string strSeperator, Column[] acolTarget)
    {
      int intColumn;
      int intOverflowColumn = acolTarget.Length - 1;
      StringBuilder sbDump = new StringBuilder();
      string[] astrSeperators = new string[] { strSeperator };

      rsTarget.Source.Columns.BeginEdit();

      intColumn = rsTarget.Source.Columns.IndexOf(colSplit);

      for (int nTarget = 0; nTarget < acolTarget.Length; nTarget++)
      {
        // A null target is replaced by a new column. New columns go straight after colSplit, one
        // after another, so they keep the order of the targets array.
        if (acolTarget[nTarget] == null)
        {
          intColumn++;
          acolTarget[nTarget] = rsTarget.Source.Columns.InsertNextName(intColumn, "New Split Column ");
        }
      }

      rsTarget.Source.Columns.EndEdit();

      for (int intRow = 0; intRow < rsTarget.Rows.Count; intRow++)
      {
        string[] astrValues = rsTarget.GetFormatedValue(intRow, colSplit).Split(astrSeperators, System.StringSplitOptions.None);

        for (intColumn = 0; intColumn < astrValues.Length && intColumn < intOverflowColumn; intColumn++)
        {
          rsTarget.SetTextValue(intRow, acolTarget[intColumn], astrValues[intColumn]);
        }

        // Only pieces from the overflow index onward reach this point, so even a single leftover
        // piece goes to the last target.
        if (intColumn < astrValues.Length)
        {
          sbDump.Length = 0;

          while (intColumn < astrValues.Length)
          {
            if (sbDump.Length > 0)
            {
              sbDump.Append(strSeperator);
            }
            sbDump.Append(astrValues[intColumn]);
            intColumn++;
          }

          rsTarget.SetTextValue(intRow, acolTarget[intOverflowColumn], sbDump.ToString());
        }
      }
    }

    /// <summary>
    /// Values are joined in the order of acolSource. A separator is added only when the text built
    /// so far is non-empty, so values "", "y", "z" with "-" give "y-z", while "x", "", "z" give
    /// "x--z".
    /// </summary>
    public static void ColumnsMerge(this View rsTarget, Column[] acolSource, bool bDeleteSource, string strSeperator, Column colTarget)
    {
      int intColumn;
      StringBuilder sbValue = new StringBuilder();

      // With no target given, a new column is appended to the table to receive the merged text.
      if (colTarget == null)
      {
        rsTarget.Source.Columns.BeginEdit();
        colTarget = rsTarget.Source.Columns.AddNextName("New Merge Column ");
        rsTarget.Source.Columns.EndEdit();
      }

      for (int intRow = 0; intRow < rsTarget.Rows.Count; intRow++)
      {
        string strValue;
        intColumn = 0;
        sbValue.Length = 0;

        while (intColumn < acolSource.Length)
        {
          strValue = rsTarget.GetFormatedValue(intRow, acolSource[intColumn]);

          if (sbValue.Length > 0)
          {
            sbValue.Append(strSeperator);
          }
          sbValue.Append(strValue);

          if (bDeleteSource)
          {
            // The source value is deleted after it has been read. The merged text is written after
            // the loop, so a target that is also a source still ends up holding the merged value.
            rsTarget.DeleteValue(intRow, acolSource[intColumn]);
          }

          intColumn++;
        }

        rsTarget.SetTextValue(intRow, colTarget, sbValue.ToString());
      }

      if (bDeleteSource)
      {
        rsTarget.Source.Columns.BeginEdit();
        intColumn = 0;
        sbValue.Length = 0;

        while (intColumn < acolSource.Length)
        {
          // The target column is kept even when it is one of the sources.
          if (!object.Equals(acolSource[intColumn], colTarget))
          {
            rsTarget.Source.Columns.Remove(acolSource[intColumn]);
          }

          intColumn++;
        }

        rsTarget.Source.Columns.EndEdit();
      }
    }

    /// <summary>
    /// Rows are joined with line breaks and columns with "|", using formatted values; a view with
    /// no rows gives an empty string.
    /// </summary>
    public static string CompileToString(this View rsTarget)
    {
      StringBuilder sbClipboard = new StringBuilder();
      string strValue;

      for (int intRow = 0; intRow < rsTarget.Rows.Count; intRow++)
      {
        if (intRow > 0)
        {
          sbClipboard.AppendLine();
        }

        // columns
        for (int intColumn = 0; intColumn < rsTarget.Columns.Count; intColumn++)
        {
          strValue = rsTarget.GetFormatedValue(intRow, intColumn);

          if (intColumn > 0)
          {
            sbClipboard.Append("|");
          }

          sbClipboard.Append(strValue);
        }
      }

      return sbClipboard.ToString();
    }
  }
}
