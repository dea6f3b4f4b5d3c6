using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GalroRo.Interior.Forms.Gui
{
    /// <summary>
    /// Paints the shaded backgrounds of <see cref="Controls.ShadedPanel"/> and
    /// <see cref="Controls.RoundedTitleBar"/>: a gradient from a light tint of the base colour to
    /// the base colour. Contrast (0..1) sets how light the tint is, from the base colour itself to
    /// white; Angle (0..1) sets how far along the direction the base colour is reached.
    /// </summary>
    public static class GradientPainter
    {
        /// <summary>
        /// Fills the rectangle, or the path inside it when one is given.
        /// </summary>
        public static void Fill(Graphics grTarget, Rectangle rcArea, GraphicsPath gpShape, Color clrBase, float fAngle, float fContrast, LinearGradientMode lgmDirection)
        {
            if (rcArea.Width <= 0 || rcArea.Height <= 0)
            {
                return;
            }

            float fTint = Math.Max(0F, Math.Min(1F, fContrast));
            float fFocus = Math.Max(0.01F, Math.Min(1F, fAngle));
            Color clrLight = Color.FromArgb(clrBase.A,
                clrBase.R + (int)((255 - clrBase.R) * fTint),
                clrBase.G + (int)((255 - clrBase.G) * fTint),
                clrBase.B + (int)((255 - clrBase.B) * fTint));

            using (LinearGradientBrush lgbFill = new LinearGradientBrush(rcArea, clrLight, clrBase, lgmDirection))
            {
                Blend blShade = new Blend(fFocus < 1F ? 3 : 2);
                blShade.Factors = fFocus < 1F ? new float[] { 0F, 1F, 1F } : new float[] { 0F, 1F };
                blShade.Positions = fFocus < 1F ? new float[] { 0F, fFocus, 1F } : new float[] { 0F, 1F };
                lgbFill.Blend = blShade;

                if (gpShape != null)
                {
                    grTarget.FillPath(lgbFill, gpShape);
                }
                else
                {
                    grTarget.FillRectangle(lgbFill, rcArea);
                }
            }
        }
    }
}
