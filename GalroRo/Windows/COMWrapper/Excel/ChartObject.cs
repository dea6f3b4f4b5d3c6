/*
 * Declares the contract for a chart object on a sheet: its position, size, anchoring cells,
 * protection, visibility, formatting and contained chart, plus actions to copy, cut, duplicate,
 * delete, select and reorder it.
 */
using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Because the contract includes IDisposable, whoever obtains an instance must call Dispose
    /// when finished with it.
    /// </summary>
    public interface ChartObject : Common, IDisposable
    {
        Range BottomRightCell { get; }
        bool Enabled { get; set; }
        double Height { get; set; }
        int Index { get; }
        double Left { get; set; }
        bool Locked { get; set; }
        string Name { get; set; }
        string OnAction { get; set; }
        object Placement { get; set; }
        bool PrintObject { get; set; }
        double Top { get; set; }
        Range TopLeftCell { get; }
        bool Visible { get; set; }
        double Width { get; set; }
        int ZOrder { get; }
        ShapeRange ShapeRange { get; }
        Chart Chart { get; }
        bool ProtectChartObject { get; set; }
        bool RoundedCorners { get; set; }
        Border Border { get; }
        Interior Interior { get; }
        bool Shadow { get; set; }
        /// <summary>
        /// Each action method here returns an untyped object, so callers get no typed result from
        /// these calls.
        /// </summary>
        object Activate();
        object SendToBack();
        object Select(object Replace);
        object Duplicate();
        object Delete();
        object Cut();
        object CopyPicture(XlPictureAppearance Appearance, XlCopyPictureFormat Format);
        object Copy();
        object BringToFront();
    }
}
