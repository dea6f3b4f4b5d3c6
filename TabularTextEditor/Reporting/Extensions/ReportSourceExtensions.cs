/*
 * Extension methods that write into an IReportSource grid: copying a block in at an offset,
 * blanking, filling up or down, clearing cell messages, and setting single cells. Each value write
 * goes through the target column. That column first tries to turn the value into its own type
 * (TryConvertType for objects, TryParseValue for text) and stores the value as text when that
 * fails. The range methods take cell positions from an IStoreEnumerator or CellRect and repeat one
 * per-cell write. RangeSetValue reuses SetTextValue, so parsing is the same for one cell or many.
 */
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Reporting.Extensions
{
    public static class ReportSourceExtensions
    {
        /// <summary>
        /// Copies the block into the target with its top-left at cellOffset. Only the part that
        /// fits inside the target is written, and where the source value is null the target cell
        /// keeps its current value.
        /// </summary>
        public static void RangeInsert(this IReportSource rsTarget, Cell cellOffset, CellBlock dcSource)
        {
            // clean-up offset
            if (cellOffset.IsEmpty())
            {
                // An empty offset is treated as the origin, so the block lands at row 0, column 0.
                cellOffset.Row = 0;
                cellOffset.Column = 0;
            }

            // get our new destinatoin
            CellRect crOverlay = new CellRect( cellOffset, dcSource );
            
            // clip source to destination
            crOverlay.ClipTo(rsTarget);

            // something to view?
            if (!crOverlay.IsEmpty())
            {
                object objTyped;
                object objSource;

                // The loops run over target coordinates of the clipped rectangle, and subtracting
                // the offset gives the source cell: with offset (2,3), target cell (4,5) reads
                // source cell (2,2).
                for (int i = crOverlay.TopRow; i <= crOverlay.BottomRow; i++)
                {
                    for (int j = crOverlay.LeftColumn; j <= crOverlay.RightColumn; j++)
                    {
                        // (current source position is target less offset)
                        objSource = dcSource[i - cellOffset.Row, j - cellOffset.Column];

                        if (objSource != null)
                        {
                            // this is a move operation so we don't care
                            // if this is a delete or not
                            if (rsTarget.Columns[j].TryConvertType(objSource, out objTyped))
                            {
                                rsTarget[i, j] = objTyped;
                            }
                            else
                            {
                                rsTarget[i, j] = objSource.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nulls every cell the enumerator yields and leaves cell messages alone (see
        /// RangeClearErrors).
        /// </summary>
        public static void RangeBlank(this IReportSource rsTarget, IStoreEnumerator crRange)
        {
            foreach (Cell celCurrent in crRange.Cells())
            {
                // mark to delete
                rsTarget[celCurrent.Row, celCurrent.Column] = null;
            }
        }

        public static void RangeSetValue(this IReportSource rsTarget, IStoreEnumerator crRange, string strValue)
        {
            foreach (Cell celCurrent in crRange.Cells())
            {
                SetTextValue(rsTarget, celCurrent.Row, celCurrent.Column, strValue);
            }
        }

        /// <summary>
        /// Copies the rectangle's top row into every row below it, column by column: with TopRow 2
        /// and BottomRow 4, rows 3 and 4 get row 2's values. A one-row rectangle changes nothing.
        /// </summary>
        public static void RangeFillDown(this IReportSource rsTarget, CellRect crRange)
        {
            for (int i = crRange.TopRow + 1; i <= crRange.BottomRow; i++)
            {
                for (int j = crRange.LeftColumn; j <= crRange.RightColumn; j++)
                {
                    // copy over
                    rsTarget[i, j] = rsTarget[crRange.TopRow, j];
                }
            }
        }

        /// <summary>
        /// Mirror of RangeFillDown: the bottom row is copied into each row above it, and the bottom
        /// row itself is left as it is.
        /// </summary>
        public static void RangeFillUp(this IReportSource rsTarget, CellRect crRange)
        {
            for (int i = crRange.BottomRow-1; i >= crRange.TopRow; i--)
            {
                for (int j = crRange.LeftColumn; j <= crRange.RightColumn; j++)
                {
                    // copy over
                    rsTarget[i, j] = rsTarget[crRange.BottomRow, j];
                }
            }
        }

        /// <summary>
        /// Clears the per-cell message entry for each enumerated cell without touching the cell
        /// values.
        /// </summary>
        public static void RangeClearErrors(this IReportSource rsTarget, IStoreEnumerator crRange)
        {
            foreach (Cell celCurrent in crRange.Cells())
            {
                rsTarget.CellMessages[celCurrent.Row, celCurrent.Column] = null;
            }
        }

        /// <summary>
        /// Stores the value in the column's type and returns true when TryConvertType succeeds.
        /// Otherwise it stores objValue.ToString() and returns false. The next overload does the
        /// same for a Column already in hand.
        /// </summary>
        public static bool SetValue(this IReportSource rsTarget, int nRow, int nColumn, object objValue)
        {
            object objTyped;
            bool bTyped = false;

            // get typed value
            var colTarget = rsTarget.Columns[nColumn];
            if ( colTarget.TryConvertType(objValue, out objTyped))
            {
                rsTarget[nRow, colTarget] = objTyped;
                bTyped = true;
            }
            else
            {
                rsTarget[nRow, colTarget] = objValue.ToString();
            }
            
            // done
            return bTyped;
        }

        public static bool SetValue (this IReportSource rsTarget, int nRow, Column colTarget, object objValue)
        {
            object objTyped;
            bool bTyped = false;
            
            // get typed value
            if (colTarget.TryConvertType(objValue, out objTyped))
            {
                rsTarget[nRow, colTarget] = objTyped;
                bTyped = true;
            }
            else
            {
                rsTarget[nRow, colTarget] = objValue.ToString();
            }

            // done
            return bTyped;
        }

        /// <summary>
        /// Text counterpart of SetValue: TryParseValue decides the stored value, and on failure the
        /// raw string is kept, so false means the cell now holds unparsed text. The two overloads
        /// that follow differ only in how the row and column are given.
        /// </summary>
        public static bool SetTextValue(this IReportSource rsTarget, int nRow, int nColumn, string strValue)
        {
            object objTyped;
            bool bTyped = false;

            // get typed value
            var colTarget = rsTarget.Columns[nColumn];
            if (colTarget.TryParseValue(strValue, out objTyped))
            {
                rsTarget[nRow, colTarget] = objTyped;
                bTyped = true;
            }
            else
            {
                rsTarget[nRow, colTarget] = strValue;
            }

            // done
            return bTyped;
        }

        public static bool SetTextValue(this IReportSource rsTarget, int nRow, Column colTarget, string strValue)
        {
            object objTyped;
            bool bTyped = false;

            // get typed value
            if (colTarget.TryParseValue(strValue, out objTyped))
            {
                rsTarget[nRow, colTarget] = objTyped;
                bTyped = true;
            }
            else
            {
                rsTarget[nRow, colTarget] = strValue;
            }

            // done
            return bTyped;
        }

        public static bool SetTextValue(this IReportSource rsTarget, Cell cellDest, string strValue)
        {
            object objTyped;
            bool bTyped = false;

            // get typed value
            var colTarget = rsTarget.Columns[cellDest.Column];
            if (colTarget.TryParseValue(strValue, out objTyped))
            {
                rsTarget[cellDest.Row, colTarget] = objTyped;
                bTyped = true;
            }
            else
            {
                rsTarget[cellDest.Row, colTarget] = strValue;
            }

            // done
            return bTyped;
        }

        /// <summary>
        /// Writes null to the cell, the same per-cell effect RangeBlank has.
        /// </summary>
        public static void DeleteValue(this IReportSource rsTarget, int nRow, Column colTarget)
        {
            rsTarget[nRow, colTarget] = null;
        }
    }
}
