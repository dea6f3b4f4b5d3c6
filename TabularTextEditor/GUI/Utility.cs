/*
 * Adapts report columns to WinForms display. One helper maps a column's alignment to a
 * HorizontalAlignment, and the other computes a pixel width for each column from rendered cell
 * text and header names. Width measurement takes the widest value over a row range, with a quarter
 * of the font height added as padding. The header name can then widen any column that already has
 * a positive width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.GUI
{
    public static class Utility
    {
        /// <summary>
        /// Center and Right map directly, and every other alignment, Left included, falls back to
        /// HorizontalAlignment.Left.
        /// </summary>
        public static HorizontalAlignment GetAlignment(this Column colSource)
        {
            switch (colSource.Alignment)
            {
                case Column.HAlignment.Center:
                    return HorizontalAlignment.Center;
                case Column.HAlignment.Right:
                    return HorizontalAlignment.Right;
                default:
                    return HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Measures across every row of the source.
        /// </summary>
        public static int[] MeasureColumnWidths(Graphics grColumns, Font fontRowHeader, Font fontRow, ICellSource rsSource)
        {
            return MeasureColumnWidths(grColumns, fontRowHeader, fontRow, rsSource, 0, rsSource.Rows.Count);
        }

        /// <summary>
        /// Returns one width per column, in source column order. A column that gets no positive
        /// width from the row range stays 0.
        /// </summary>
        public static int[] MeasureColumnWidths(Graphics grColumns, Font fontRowHeader, Font fontRow, ICellSource rsSource, int nStartRow, int nCount)
        {
            int[] intWidths             = new int[rsSource.Columns.Count];
            int intWidth;
            Array.Clear(intWidths, 0, intWidths.Length);

            
            // The loop stops at whichever comes first, the end of the source or nStartRow +
            // nCount, so a count that runs past the end is clipped rather than indexing beyond
            // Rows.Count.
            for (int intRow = nStartRow; intRow < rsSource.Rows.Count && intRow < nStartRow + nCount; intRow ++)
            {
                for (int intColumn = 0; intColumn < rsSource.Columns.Count; intColumn++)
                {
                    Column colSource = rsSource.Columns[intColumn];

                    if (colSource.AutoWidth)
                    {
                        // Auto-width columns measure the formatted text. For example, a 50.7 pixel
                        // string in a 16 pixel high font gives 50 + 16/4 = 54.
                        intWidth = (int)grColumns.MeasureString(rsSource.GetFormatedValue(intRow, colSource), fontRow).Width;
                        intWidth += (fontRow.Height / 4);
                    }
                    else
                    {
                        intWidth = colSource.Width.Value;
                    }

                    // Keeps the largest positive width seen, so a zero or negative width never
                    // replaces an earlier value.
                    if (intWidth > 0 && intWidth > intWidths[intColumn])
                    {
                        intWidths[intColumn] = intWidth;
                    }
                }
            }

            for (int intColumn = 0; intColumn < rsSource.Columns.Count; intColumn++)
            {
                Column colSource = rsSource.Columns[intColumn];
                intWidth = (int)grColumns.MeasureString(colSource.Name, fontRowHeader).Width;
                intWidth += (fontRowHeader.Height / 4);

                // The header widens only columns that already have a positive width. With an empty
                // row range or a zero count, every entry stays 0 whatever the header text is.
                if (intWidths[intColumn] > 0 && intWidth > intWidths[intColumn])
                {
                    intWidths[intColumn] = intWidth;
                }
            }

            return intWidths;
        }
    }
}
