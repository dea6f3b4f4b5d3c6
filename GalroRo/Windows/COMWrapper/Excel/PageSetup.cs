/*
 * Page and print settings of a worksheet, read and written by name through LateBoundProxy. Enum
 * properties go out as int and come back through Enum.ToObject; double and bool results are
 * converted under the en-US culture when the returned type differs.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface PageSetup : Common, IDisposable
    {
        string PrintTitleRows { get; set; }
        string PrintTitleColumns { get; set; }
        string PrintArea { get; set; }
        string LeftHeader { get; set; }
        string CenterHeader { get; set; }
        string RightHeader { get; set; }
        string LeftFooter { get; set; }
        string CenterFooter { get; set; }
        string RightFooter { get; set; }
        bool PrintHeadings { get; set; }
        bool PrintGridlines { get; set; }
        XlPrintLocation PrintComments { get; set; }
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        double TopMargin { get; set; }
        double BottomMargin { get; set; }
        double HeaderMargin { get; set; }
        double FooterMargin { get; set; }
        bool CenterHorizontally { get; set; }
        bool CenterVertically { get; set; }
        XlPageOrientation Orientation { get; set; }
        bool Draft { get; set; }
        int FirstPageNumber { get; set; }
        XlOrder Order { get; set; }
        /// <summary>
        /// A percentage, or false so that FitToPagesWide and FitToPagesTall apply.
        /// </summary>
        object Zoom { get; set; }
        /// <summary>
        /// Typed object, like Zoom, so whatever value is given or returned passes through
        /// unchanged.
        /// </summary>
        object FitToPagesWide { get; set; }
        object FitToPagesTall { get; set; }
    }
}
