/*
 * Wraps another report source and passes its name, rows and cell messages straight through.
 * Columns are taken from the wrapped source's underlying Source rather than from the wrapped
 * source itself. NameChanged is declared but never raised.
 */
using System;
using GalroRo.Interior.Text;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
  public class ViewOriginalColumns : IReportSource, ICellSource
  {
    private IReportSource _rcWrapped;

    public ViewOriginalColumns(IReportSource rcWrapped)
    {
      _rcWrapped = rcWrapped;
    }

#pragma warning disable 67
    public event EventHandler NameChanged;
#pragma warning restore 67

    public String Name { get { return _rcWrapped.Name; } }

    public IReportSource Source { get { return _rcWrapped.Source; } }

    public IColumnCollection Columns { get { return _rcWrapped.Source.Columns; } }

    public IRowCollection Rows { get { return _rcWrapped.Rows; } }

    public ICellMessageCollection CellMessages { get { return _rcWrapped.CellMessages; } }

    /// <summary>
    /// The integer column index is looked up in Source.Columns, not in the wrapped source's own
    /// columns.
    /// </summary>
    public Object this[int nRow, int nColumn] { get { return _rcWrapped.Rows[nRow][_rcWrapped.Source.Columns[nColumn]]; } set { _rcWrapped.Rows[nRow][_rcWrapped.Source.Columns[nColumn]] = value; } }

    public Object this[int nRow, Column column] { get { return _rcWrapped.Rows[nRow][column]; } set { _rcWrapped.Rows[nRow][column] = value; } }


    /// <summary>
    /// Reads and writes through the wrapped source's own Row and Column indexer.
    /// </summary>
    public Object this[Row row, Column column] { get { return _rcWrapped[row, column]; } set { _rcWrapped[row, column] = value; } }
  }
}
