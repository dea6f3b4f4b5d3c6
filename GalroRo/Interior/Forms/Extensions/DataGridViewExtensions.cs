using System.Reflection;
using System.Windows.Forms;

namespace GalroRo.Interior.Forms.Extensions
{
    /// <summary>
    /// Reaches protected parts of a DataGridView from outside it.
    /// </summary>
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Sets the grid's protected DoubleBuffered property, which stops large grids flickering.
        /// </summary>
        public static void DoubleBuffered(this DataGridView dgvTarget, bool bEnabled)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(dgvTarget, bEnabled, null);
        }

        /// <summary>
        /// True while the grid shows its vertical scroll bar.
        /// </summary>
        public static bool HasVScrollBar(this DataGridView dgvTarget)
        {
            ScrollBar sbVertical = (ScrollBar)typeof(DataGridView)
                .GetProperty("VerticalScrollBar", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(dgvTarget, null);
            return sbVertical != null && sbVertical.Visible;
        }
    }
}
