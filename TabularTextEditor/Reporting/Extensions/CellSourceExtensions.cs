/*
 * Adds read helpers to ICellSource: copying a row into an array, fetching raw or column-formatted
 * values, and sorting a row list with a comparer built from the source's Rows.
 */
using System;
using System.Collections.Generic;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;

namespace GalroRo.Products.TabularTextEditor.Reporting.Extensions
{
    public static class CellSourceExtensions
    {
        public static void GetRowData(this Interfaces.ICellSource rsTarget, int nRow, object[] aobjDest)
        {
            // Copies only as many values as both the column count and the array allow; with 5
            // columns and a 3-slot array, columns 0 to 2 are filled and nothing else changes.
            for (int nColumn = 0; nColumn < rsTarget.Columns.Count && nColumn < aobjDest.Length; nColumn++)
            {
                aobjDest[nColumn] = rsTarget[nRow, nColumn];
            }
        }

        public static object GetValue(this Interfaces.ICellSource rsSource, int nRow, Column colSource)
        {
            return rsSource[nRow, colSource];
        }

        public static string GetFormatedValue(this Interfaces.ICellSource rsSource, int nRow, int nColumn)
        {
            Column colSource = rsSource.Columns[nColumn];
            return colSource.FormatValue(rsSource[nRow, colSource]);
        }

        /// <summary>
        /// Uses Cell.Column as a position in Columns and Cell.Row as the row, then formats through
        /// that column.
        /// </summary>
        public static string GetFormatedValue(this Interfaces.ICellSource rsSource, Cell cellSource)
        {
            Column colSource = rsSource.Columns[cellSource.Column];
            return colSource.FormatValue(rsSource[cellSource.Row, colSource]);
        }

        public static string GetFormatedValue(this Interfaces.ICellSource rsSource, int nRow, Column colSource)
        {
            return colSource.FormatValue(rsSource[nRow, colSource]);
        }

        public static void AlignContent(this Interfaces.ICellSource rsSource, List<Row> lstRet)
        {
            // Sorts lstRet in place, and List.Sort is not stable, so rows the comparer ranks equal
            // may change relative order.
            IDIndexComparer<Row> idrcComparer = new IDIndexComparer<Row>(rsSource.Rows);
            lstRet.Sort(idrcComparer);
        }
    }
}
