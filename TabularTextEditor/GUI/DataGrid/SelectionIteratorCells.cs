/*
 * Copies the cells of a selection into a private list, sorted if asked, and walks that list with
 * an index cursor, reading each cell's raw or formatted value from the selection's source. The
 * cursor starts at -1, so MoveFirst, MoveLast or a Position assignment must come before reading
 * Position, Value or FormatedValue. The Move methods never check bounds. IsValid is the only test
 * of whether the cursor lies inside the list.
 */
using System;
using System.Collections.Generic;

using GalroRo.Products.TabularTextEditor.GUI.DataGrid;
using GalroRo.Products.TabularTextEditor.GUI.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
  public class SelectionIteratorCells : ISelectionIterator, ICellEnumerator
	{
		#region Variables
		private ICellSource _rsSource = null;
    private List<Cell> _lstCells = null;
		private int _intPosition = -1;
		#endregion

    #region Constructor
    public SelectionIteratorCells(Selection selSource, bool bOrder)
    {
      this._rsSource  = selSource.Source;

      this._lstCells = new List<Cell>(selSource.CellCount);

      foreach(Cell cellTemp in selSource.Cells())
      {
        this._lstCells.Add(cellTemp);
      }

      if(bOrder)
      {
        // Sort uses the default comparer of Cell, so the resulting order is whatever Cell's own
        // comparison defines.
        this._lstCells.Sort();
      }
    }
    #endregion

    #region Properties
    public ICellSource Source
    {
      get { return this._rsSource; }
    }

    public Cell Position
    {
      get{return this._lstCells[this._intPosition];}
      // IndexOf gives -1 for a cell not in the list, which leaves the iterator invalid rather than
      // throwing.
      set{this._intPosition = this._lstCells.IndexOf(value);}
    }

    public object Value
    {
      // The source indexer here takes column first, while GetFormatedValue below takes row first.
      get { Cell cellPos = this.Position; return this._rsSource[cellPos.Column,cellPos.Row];}
    }

    public string FormatedValue
    {
      get{Cell cellPos = this.Position; return this._rsSource.GetFormatedValue(cellPos.Row, cellPos.Column);}
    }
    #endregion

		#region Implementation
		public IEnumerable<Cell> Cells()
		{
			foreach(Cell cellValue in this._lstCells)
			{
				yield return cellValue;
			}
		}

		public bool IsValid()
		{
			return (this._intPosition >= 0 && this._intPosition < this._lstCells.Count);
		}

		public void MoveFirst()
		{
			this._intPosition = 0;
		}

		public void MoveNext()
		{
			// Stepping past the last cell makes IsValid false, and reading Position then throws
			// from the list indexer.
			this._intPosition ++;
		}

		public void MovePrevious()
		{
			this._intPosition --;
		}

		public void MoveLast()
		{
			this._intPosition = (this._lstCells.Count - 1);
		}
		#endregion
  }
}
