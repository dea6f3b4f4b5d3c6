/*
 * An inclusive rectangle of cell positions, covering rows TopRow through BottomRow and columns
 * LeftColumn through RightColumn. An inverted range, where the bottom is above the top or the
 * right is left of the left, means an empty rectangle. The constructors and SetTo build it from an
 * offset plus a block's size, or from a whole cell source's row and column counts. ClipTo pulls it
 * inside a source, WithIn clamps a cell into it, and Cells walks it row by row. Width and Height
 * never go below zero, so an inverted rectangle has a size of 0.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.CellOperation {
  using System;
  using System.Collections.Generic;
  using Interfaces;

  public struct CellRect {
    private int _intTopRow;
    private int _intBottomRow;
    private int _intLeftColumn;
    private int _intRightColumn;

    /// <summary>
    /// Bottom is one above top and right is one left of left, so Width and Height are both 0; Clear
    /// resets to these same values.
    /// </summary>
    public static readonly CellRect Empty = new CellRect(0, -1, 0, -1);

    #region Constructors
    private CellRect (int intTopRow, int intBottomRow, int intLeftColumn, int intRightColumn) {
      _intTopRow = intTopRow;
      _intBottomRow = intBottomRow;
      _intLeftColumn = intLeftColumn;
      _intRightColumn = intRightColumn;
    }

    /// <summary>
    /// The offset is the top-left corner and the block's counts give the extent: offset row 2,
    /// column 3 with 4 rows and 5 columns gives rows 2..5 and columns 3..7. A block with no rows
    /// gives BottomRow = TopRow - 1, which is empty.
    /// </summary>
    public CellRect (Cell cellOffset, CellBlock dcSource) {
      _intTopRow = cellOffset.Row;
      _intBottomRow = cellOffset.Row + dcSource.Rows.Count - 1;
      _intLeftColumn = cellOffset.Column;
      _intRightColumn = cellOffset.Column + dcSource.Columns.Count - 1;
    }

    /// <summary>
    /// Bound from row 0 to count - 1
    /// </summary>
    public CellRect (ICellSource rsBounds) {
      _intTopRow = 0;
      // A source with no rows gives BottomRow -1, so the result is empty.
      _intBottomRow = rsBounds.Rows.Count - 1;
      _intLeftColumn = 0;
      _intRightColumn = rsBounds.Columns.Count - 1;
    }
    #endregion

    public int TopRow {
      get { return _intTopRow; }
      set { _intTopRow = value; }
    }

    public int BottomRow {
      get { return _intBottomRow; }
      set { _intBottomRow = value; }
    }

    public int LeftColumn {
      get { return _intLeftColumn; }
      set { _intLeftColumn = value; }
    }

    public int RightColumn {
      get { return _intRightColumn; }
      set { _intRightColumn = value; }
    }

    /// <summary>
    /// The number of cells: 5 wide by 2 high gives 10, and any inverted rectangle gives 0.
    /// </summary>
    public int Size {
      get { return Width * Height; }
    }

    public int Width {
      // The bounds are inclusive, hence the + 1: left 3 and right 7 gives 5. Right = left - 1
      // gives 0, and further inversion is clamped to 0 rather than going negative.
      get { return Math.Max(_intRightColumn - _intLeftColumn + 1, 0); }
    }

    public int Height {
      get { return Math.Max(_intBottomRow - _intTopRow + 1, 0); }
    }

    public bool IsSingleCell () {
      return Width == 1 && Height == 1;
    }

    /// <summary>
    /// Rect is an inverted rect, invalid.
    /// </summary>
    public bool IsEmpty () {
      // True for Empty, after Clear, and whenever either range is inverted.
      return Width == 0 || Height == 0;
    }

    /// <summary>
    /// All four edges are inclusive, and an inverted rectangle contains no cell because no value
    /// can satisfy both of its bounds.
    /// </summary>
    public bool Contains (Cell cellCheck) {
      return cellCheck.Column >= _intLeftColumn && cellCheck.Column <= _intRightColumn &&
          cellCheck.Row >= _intTopRow && cellCheck.Row <= _intBottomRow;
    }

    /// <summary>
    /// Each coordinate is raised to the lower bound, then lowered to the upper bound. With rows
    /// 2..5, row 9 becomes 5 and row 0 becomes 2. Because Min runs last, an inverted rectangle such
    /// as Empty yields the bottom/right value, -1.
    /// </summary>
    public Cell WithIn (Cell cellSource) {
      Cell cellFilter = cellSource;

      cellFilter.Row = Math.Max(cellFilter.Row, _intTopRow);
      cellFilter.Row = Math.Min(cellFilter.Row, _intBottomRow);
      cellFilter.Column = Math.Max(cellFilter.Column, _intLeftColumn);
      cellFilter.Column = Math.Min(cellFilter.Column, _intRightColumn);

      return cellFilter;
    }

    /// <summary>
    /// Yields cells in row-major order, left to right within each row, and nothing for an empty
    /// rectangle. It returns an enumerator, so callers step it with MoveNext and Current rather
    /// than with foreach.
    /// </summary>
    public IEnumerator<Cell> Cells () {
      Cell cell = new Cell();

      for (int nRow = _intTopRow; nRow <= _intBottomRow; nRow++) {
        for (int nColumn = _intLeftColumn; nColumn <= _intRightColumn; nColumn++) {
          cell.Row = nRow;
          cell.Column = nColumn;

          yield return cell;
        }
      }
    }

    public void SetTo (CellRect crBounds) {
      _intTopRow = crBounds._intTopRow;
      _intBottomRow = crBounds._intBottomRow;
      _intLeftColumn = crBounds._intLeftColumn;
      _intRightColumn = crBounds._intRightColumn;
    }

    /// <summary>
    /// Bound from row 0 to count - 1
    /// </summary>
    public void SetTo (ICellSource rsBounds) {
      _intTopRow = 0;
      _intBottomRow = rsBounds.Rows.Count - 1;
      _intLeftColumn = 0;
      _intRightColumn = rsBounds.Columns.Count - 1;
    }

    /// <summary>
    /// Each bound is clamped into 0..count-1: with 10 rows, rows -3..15 become 0..9. With no rows,
    /// Top becomes 0 but Bottom becomes -1, so the result is empty. A range lying wholly past the
    /// end, such as 12..15, collapses onto the last row, 9..9.
    /// </summary>
    public void ClipTo (ICellSource rsBounds) {
      _intTopRow = Math.Min(rsBounds.Rows.Count - 1, _intTopRow);
      _intTopRow = Math.Max(0, _intTopRow);
      _intBottomRow = Math.Max(0, _intBottomRow);
      _intBottomRow = Math.Min(rsBounds.Rows.Count - 1, _intBottomRow);

      _intLeftColumn = Math.Min(rsBounds.Columns.Count - 1, _intLeftColumn);
      _intLeftColumn = Math.Max(0, _intLeftColumn);
      _intRightColumn = Math.Max(0, _intRightColumn);
      _intRightColumn = Math.Min(rsBounds.Columns.Count - 1, _intRightColumn);
    }

    public void Clear () {
      _intTopRow = 0;
      _intBottomRow = -1;
      _intLeftColumn = 0;
      _intRightColumn = -1;
    }

    /// <summary>
    /// All four bounds must match, so two empty rectangles with different inverted bounds are not
    /// equal.
    /// </summary>
    public override bool Equals (object obj) {
      CellRect crCompareBounds = (CellRect)obj;

      return _intTopRow == crCompareBounds._intTopRow &&
          _intBottomRow == crCompareBounds._intBottomRow &&
          _intLeftColumn == crCompareBounds._intLeftColumn &&
          _intRightColumn == crCompareBounds._intRightColumn;
    }

    public override int GetHashCode () {
      // XOR of the four bounds, so equal rectangles hash alike.
      return _intTopRow ^ _intBottomRow ^ _intLeftColumn ^ _intRightColumn;
    }
  }
}
