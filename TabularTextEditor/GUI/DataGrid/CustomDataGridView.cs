/*
 * Shows a table in a DataGridView that numbers rows in the row header, can freeze its display to a
 * snapshot, and sizes column headers from the measured height of one text line. Adding or removing
 * rows and changing the font re-measure the row header through UpdateRowHeaderWidth while numbers
 * are shown, and OnRowPostPaint draws the numbers. Setting SuspendPaint to true captures the grid
 * into _bmBuffer, which OnPaint draws instead of the grid until it is set back to false. Several
 * overrides make Mono's grid handle keys, double clicks and cell leaving as .NET's does, and
 * Return outside editing acts as F2.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using GalroRo.Interior.Forms.Extensions;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
	public partial class CustomDataGridView : DataGridView
    {
        /// <summary>
        /// While true, OnPaint shows the snapshot or a plain back color instead of painting the
        /// grid.
        /// </summary>
        private bool _bSuspendPaint = false;
        /// <summary>
        /// Exists only while painting is suspended and a DataSource was set at that moment; it is
        /// disposed on resume.
        /// </summary>
        private Bitmap _bmBuffer = null;
        private bool _bShowLineNumbers = true;
        /// <summary>
        /// Stays -1 until the first font change fills it in.
        /// </summary>
        private int _intSingleLineHeight = -1;

        public CustomDataGridView()
        {
            DataGridViewExtensions.DoubleBuffered(this, true);
            // Columns are not created from a bound DataSource and must be added explicitly.
            AutoGenerateColumns = false;
            // Editing starts on F2 only; ProcessDataGridViewKey also turns Return into F2.
            EditMode = DataGridViewEditMode.EditOnF2;
        }

        public bool SuspendPaint
        {
            get { return _bSuspendPaint; }
            set
            {
                // Setting the same value again does nothing, so no second snapshot is taken and no
                // bitmap leaks.
                if (_bSuspendPaint != value)
                {
                    if (value)
                    {
                        if (DataSource != null)
                        {
                            _bmBuffer = new Bitmap(this.Width, this.Height);
                            // The snapshot is taken before _bSuspendPaint is set, so DrawToBitmap
                            // still paints the real grid rather than an empty buffer.
                            DrawToBitmap(_bmBuffer, this.ClientRectangle);
                        }
                    }
                    else
                    {
                        if (_bmBuffer != null)
                        {
                            _bmBuffer.Dispose();
                            _bmBuffer = null;
                        }
                        // Invalidate repaints the live grid over whatever the snapshot showed.
                        Invalidate();
                    }

                    _bSuspendPaint = value;
                }
            }
        }

        public bool ShowLineNumbers
        {
            get { return _bShowLineNumbers; }
            set
            {
                _bShowLineNumbers = value;
                // Hiding the numbers shrinks the header to a fixed 25 pixels; showing them
                // measures it again.
                if (_bShowLineNumbers)
                {
                    UpdateRowHeaderWidth();
                }
                else
                {
                    RowHeadersWidth = 25;
                }
            }
        }

        public int SingleLineHeight
        {
            get { return _intSingleLineHeight; }
        }

        #region DataGridView Event Handling

        /// <summary>
        /// Header width depends on the digit count of RowCount, so every add and every removal
        /// re-measures it.
        /// </summary>
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            if (_bShowLineNumbers)
            {
                UpdateRowHeaderWidth();
            }

            base.OnRowsAdded(e);
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            if (_bShowLineNumbers)
            {
                UpdateRowHeaderWidth();
            }

            base.OnRowsRemoved(e);
        }

        /// <summary>
        /// Mono's grid keeps a removed row's cell as the current cell when that row was being
        /// edited (the undo of an added row); leaving that cell has nothing to leave.
        /// </summary>
        protected override void OnCellLeave(DataGridViewCellEventArgs e)
        {
            // A negative column index means there is no real cell, and base is skipped so no
            // CellLeave is raised for it.
            if (e.ColumnIndex < 0) return;
            base.OnCellLeave(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (_bShowLineNumbers)
            {
                UpdateRowHeaderWidth();
            }

            _intSingleLineHeight = GetSingleLineHeight();
            // For example, a 20-pixel line gives column headers of (int)(20 * 1.6) = 32 pixels.
            ColumnHeadersHeight = (int)(_intSingleLineHeight * 1.6);
            // Mono's grid keeps the font it had when it was made for its cells; as in .NET, they
            // follow the grid's font.
            DefaultCellStyle.Font = Font;

            base.OnFontChanged(e);
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Outside editing, Return starts an edit of the current cell; while editing, it
                // falls through to the base handling.
                if (!IsCurrentCellInEditMode)
                {
                    return ProcessF2Key(e.KeyData);
                }
            }

            return base.ProcessDataGridViewKey(e);
        }

        /// <summary>
        /// While editing, Return and Tab go to the grid unless the editor wants them, as .NET's
        /// grid does; Mono's grid hands Return to the editor and asks for Tab as if the grid did
        /// not want it.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // WParam carries the virtual key code; ModifierKeys adds whichever of Shift, Ctrl and
            // Alt are held down.
            Keys keyData = (Keys)(int)m.WParam | ModifierKeys;
            IDataGridViewEditingControl decEditor = EditingControl as IDataGridViewEditingControl;
            // 0x0100 is WM_KEYDOWN. The key goes to the grid only when an editor is active and
            // declines the key.
            if (m.Msg == 0x0100 && decEditor != null && ((keyData & Keys.KeyCode) == Keys.Return || (keyData & Keys.KeyCode) == Keys.Tab)
                && !decEditor.EditingControlWantsInputKey(keyData, true))
            {
                return ProcessDataGridViewKey(new KeyEventArgs(keyData));
            }
            return base.ProcessKeyPreview(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_bSuspendPaint)
            {
                if (_bmBuffer != null)
                {
                    // The snapshot is drawn at the origin without scaling; with no snapshot, only
                    // the back color is painted.
                    e.Graphics.DrawImageUnscaled(_bmBuffer, 0, 0);
                }
                else
                {
                    e.Graphics.Clear(this.BackColor);
                }
            }
            else
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                e.Graphics.TextContrast = 6;

                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Mono's grid never raises CellContentDoubleClick or RowHeaderMouseDoubleClick; there a
        /// double click on a cell or on a row header raises them here.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            HitTestInfo htiHit = HitTest(e.X, e.Y);
            // The Mono.Runtime type resolves only under Mono, so on .NET these events are left to
            // the base grid.
            if (Type.GetType("Mono.Runtime") != null && htiHit.Type == DataGridViewHitTestType.Cell)
                OnCellContentDoubleClick(new DataGridViewCellEventArgs(htiHit.ColumnIndex, htiHit.RowIndex));
            else if (Type.GetType("Mono.Runtime") != null && htiHit.Type == DataGridViewHitTestType.RowHeader)
                OnRowHeaderMouseDoubleClick(new DataGridViewCellMouseEventArgs(-1, htiHit.RowIndex, e.X, e.Y, e));
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (_bShowLineNumbers)
            {
                // With RowCount 250, Log10 gives 2.39, so the width is 3 digits and row index 6
                // prints as "007". The text is drawn 15 pixels in from the row's left edge and
                // centered vertically.
                int intDigits = (int)(Math.Floor(Math.Log10(RowCount))) + 1;
                string strLineNumber = String.Format(
                    "{0:" + new String('0', intDigits) + "}", e.RowIndex + 1);
                SizeF sSize = e.Graphics.MeasureString(strLineNumber, this.Font);
                e.Graphics.DrawString(strLineNumber, this.Font, SystemBrushes.GrayText,
                    (float)(e.RowBounds.Location.X + 15), e.RowBounds.Location.Y + ((e.RowBounds.Height - sSize.Height) / 2.0f));
            }

            base.OnRowPostPaint(e);
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Does nothing without a DataSource or with no rows. It measures RowCount + 1, zero-padded
        /// to RowCount's digit count, and adds 25 pixels. With RowCount 99, the format is "00" and
        /// "100" is measured.
        /// </summary>
        private void UpdateRowHeaderWidth()
        {
            if (DataSource == null) { return; }
            if (RowCount == 0) { return; }

            using (Graphics g = CreateGraphics())
            {
                int intDigits = (int)(Math.Floor(Math.Log10(RowCount))) + 1;
                string strLineNumber = String.Format(
                    "{0:" + new String('0', intDigits) + "}", RowCount + 1);

                SizeF sSize = g.MeasureString(strLineNumber, Font);
                // The width is assigned only when it differs, so an unchanged value is not set
                // again.
                if (this.RowHeadersWidth != (int)(sSize.Width + 25.0f))
                {
                    this.RowHeadersWidth = (int)(sSize.Width + 25.0f);
                }
            }
        }

        private int GetSingleLineHeight()
        {
            SizeF sSize;
            float fMarginY = Font.Height * 0.1f;
            string strSingleLine = "@Hg";

            using (Graphics g = CreateGraphics())
            {
                StringFormat sfFormatter = null;
                sfFormatter = new StringFormat(StringFormat.GenericTypographic);
                sfFormatter.FormatFlags = StringFormatFlags.NoClip;
                sfFormatter.Trimming = StringTrimming.None;

                fMarginY = Math.Max(2.0f, fMarginY);

                sSize = g.MeasureString(strSingleLine, Font, 1000, sfFormatter);
                sSize.Height += fMarginY;
            }

            return (int)Math.Round(sSize.Height, MidpointRounding.AwayFromZero);
        }

        #endregion
    }
}
