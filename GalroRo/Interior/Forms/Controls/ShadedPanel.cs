using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Gui;

namespace GalroRo.Interior.Forms.Controls
{
    /// <summary>
    /// A panel whose background is shaded from a light tint of BackColor to BackColor (see
    /// <see cref="GradientPainter"/> for Angle and Contrast).
    /// </summary>
    public class ShadedPanel : Panel
    {
        #region Fields

        private float _fAngle = 0.5F;
        private float _fContrast = 0.5F;
        private LinearGradientMode _lgmDirection = LinearGradientMode.Vertical;

        #endregion

        #region Constructors

        public ShadedPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// How far along the direction (0..1) the shade reaches BackColor.
        /// </summary>
        [DefaultValue(0.5F)]
        public float Angle
        {
            get { return _fAngle; }
            set { _fAngle = value; Invalidate(); }
        }

        /// <summary>
        /// How light the tint at the start is (0..1, 1 being white).
        /// </summary>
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

        #endregion

        #region Overrides

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            GradientPainter.Fill(e.Graphics, ClientRectangle, null, BackColor, _fAngle, _fContrast, _lgmDirection);
        }

        #endregion
    }
}
