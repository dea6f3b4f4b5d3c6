/*
 * Draws a Label as a bar with rounded corners. The property setters store their value and call
 * Invalidate, so each change shows on the next paint. OnPaintBackground first fills the whole
 * control with the parent's colour. OnPaint then builds the rounded path, has GradientPainter
 * shade it, outlines it when a border is set, and draws the text itself with flags built from
 * TextAlign. Because the UserPaint style is set and OnPaint does not call the base, this code
 * replaces the label's own drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Gui;

namespace GalroRo.Interior.Forms.Controls
{
    /// <summary>
    /// A title label drawn as a bar with rounded corners, shaded from a light tint of BackColor to
    /// BackColor (see <see cref="GradientPainter"/> for Angle and Contrast). A border other than
    /// None is drawn as the rounded outline.
    /// </summary>
    public class RoundedTitleBar : Label
    {
        #region Fields

        private float _fAngle = 0.5F;
        private float _fContrast = 0.5F;
        private LinearGradientMode _lgmDirection = LinearGradientMode.Vertical;
        private BorderStyle _bsBorder = BorderStyle.None;

        #endregion

        #region Constructors

        public RoundedTitleBar()
        {
            // ResizeRedraw repaints the whole bar on every resize, because both the corner radius
            // and the gradient depend on its size. Double buffering, with all painting done in
            // WM_PAINT, keeps the background clear and the fill from flickering.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        [DefaultValue(0.5F)]
        public float Angle
        {
            get { return _fAngle; }
            set { _fAngle = value; Invalidate(); }
        }

        [DefaultValue(0.5F)]
        public float Contrast
        {
            get { return _fContrast; }
            set { _fContrast = value; Invalidate(); }
        }

        [DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode Direction
        {
            get { return _lgmDirection; }
            set { _lgmDirection = value; Invalidate(); }
        }

        /// <summary>
        /// Kept here rather than passed to the label, whose square border would frame the corners.
        /// </summary>
        [DefaultValue(BorderStyle.None)]
        public new BorderStyle BorderStyle
        {
            get { return _bsBorder; }
            set { _bsBorder = value; Invalidate(); }
        }

        #endregion

        #region Overrides

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Using the parent's colour makes the areas outside the rounded corners look
            // transparent. Without a parent, the system control colour is used.
            e.Graphics.Clear(Parent != null ? Parent.BackColor : SystemColors.Control);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // One pixel is taken off the width and height so that the outline's right and bottom
            // edges stay inside the control. A control only one pixel wide or tall gives an empty
            // rectangle, and then nothing is drawn, not even the text.
            Rectangle rcBar = new Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            if (rcBar.Width <= 0 || rcBar.Height <= 0)
            {
                return;
            }

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The radius is half the bar height, capped at 8, using integer division. A 40x12
            // control gives an 11-pixel-high bar and a radius of 5; a 200x30 control gives 8.
            using (GraphicsPath gpBar = MakeRoundedPath(rcBar, Math.Min(rcBar.Height / 2, 8)))
            {
                // The gradient spans the full client rectangle while only the path is filled, so
                // the shading matches that of a square bar of the same size.
                GradientPainter.Fill(e.Graphics, ClientRectangle, gpBar, BackColor, _fAngle, _fContrast, _lgmDirection);
                if (_bsBorder != BorderStyle.None)
                {
                    e.Graphics.DrawPath(SystemPens.ControlDark, gpBar);
                }
            }
            // The text is drawn last, over the fill and the outline, and it is greyed out while
            // the control is disabled.
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText, MakeTextFlags(TextAlign));
        }

        #endregion

        #region Methods

        private static GraphicsPath MakeRoundedPath(Rectangle rcBar, int iRadius)
        {
            GraphicsPath gpBar = new GraphicsPath();
            // Keeping the diameter at least 1 stops AddArc from getting a zero size when the
            // radius is 0. The four arcs run clockwise from the top left, and the path joins them
            // with the straight edges.
            int iDiameter = Math.Max(1, iRadius * 2);
            gpBar.AddArc(rcBar.Left, rcBar.Top, iDiameter, iDiameter, 180, 90);
            gpBar.AddArc(rcBar.Right - iDiameter, rcBar.Top, iDiameter, iDiameter, 270, 90);
            gpBar.AddArc(rcBar.Right - iDiameter, rcBar.Bottom - iDiameter, iDiameter, iDiameter, 0, 90);
            gpBar.AddArc(rcBar.Left, rcBar.Bottom - iDiameter, iDiameter, iDiameter, 90, 90);
            gpBar.CloseFigure();
            return gpBar;
        }

        private static TextFormatFlags MakeTextFlags(ContentAlignment caAlign)
        {
            TextFormatFlags tffFlags = TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            // Left and top alignments add no flag, because they are the defaults of
            // TextFormatFlags. BottomRight, for example, adds Right here and Bottom in the second
            // switch.
            switch (caAlign)
            {
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    tffFlags |= TextFormatFlags.HorizontalCenter; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    tffFlags |= TextFormatFlags.Right; break;
            }
            switch (caAlign)
            {
                case ContentAlignment.MiddleLeft: case ContentAlignment.MiddleCenter: case ContentAlignment.MiddleRight:
                    tffFlags |= TextFormatFlags.VerticalCenter; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    tffFlags |= TextFormatFlags.Bottom; break;
            }
            return tffFlags;
        }

        #endregion
    }
}
