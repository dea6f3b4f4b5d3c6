using System;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using System.Drawing;

namespace GalroRo.Products.TabularTextEditor
{
    public partial class Control_ViewQuickFind : Control_View
    {
        #region Fields
        DateTime _dtLastPress = DateTime.Now;
        #endregion

        #region Constructors
        public Control_ViewQuickFind()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        private ViewQuickFilter _TypedSource
        {
            get
            {
                return ((ViewQuickFilter)this.CurrentSource);
            }
        }

        public override Font HeaderFont
        {
            get
            {
                return tbFind.Font;
            }
            set
            {
                tbFind.Font = value;
            }
        }

        public override Color HeaderFontColor
        {
            get
            {
                return tbFind.ForeColor;
            }
            set
            {
                tbFind.ForeColor = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The box font is sized from the progress bar height so both fit the header.
        /// </summary>
        private void Control_ViewQuickFind_Load(object sender, EventArgs e)
        {
            // Fix the quirky size of the filter textbox based on the height
            tbFind.Font = GetFontForTextBoxHeight(pbFilter.Height, tbFind.Font);
            
            // Focus on the find box
            this.ActiveControl = this.tbFind;
            tbFind.Focus();
        }

        private void tbFind_TextChanged(object sender, EventArgs e)
        {
            this.UpdateView();
            OnViewChanged();
            timeRefresh.Enabled = true;
        }

        /// <summary>
        /// Block processing waits until 0.25 s has passed since the last text change, so typing is
        /// not slowed by filtering. The timer only stops once ProcessBlock returns 0.
        /// </summary>
        private void timeRefresh_Tick(object sender, EventArgs e)
        {
            // Calculate if important events have happened during the last refresh interval
            if (DateTime.Now - _dtLastPress < TimeSpan.FromSeconds(00.25))
                return;
            
            // Process some rows
            if (_TypedSource.ProcessBlock() == 0)
            {
                // If the source is ready to yield, shut the timer off and autosize the columns
                timeRefresh.Enabled = false;
                this.AutoWidthColumns();
                // This fills the bar to the Maximum that UpdateView set from the same row count.
                pbFilter.Value = _TypedSource.Source.Rows.Count;
            }
            else
            {
                // Otherwise, update the progress bar every processing block that passes without interruption from the user
                pbFilter.Value = _TypedSource.ItemsProcessed;
            }
        }
        #endregion

        #region Methods
        protected override View OpenReport(IReportSource rsNew)
        {
            if (rsNew is Table)
                return new ViewQuickFilter((Table)rsNew);
            else if (rsNew is View)
                return new ViewQuickFilter((View)rsNew);
            else
                return null;
        }

        protected internal override global::GalroRo.Interior.Forms.CommandStructure.Target CreateCommandTarget()
        {
            return new TabularTextEditor.CommandFrame.Targets.TargetView(this);
        }

        protected override void UpdateName()
        {
            this.UpdateView();
        }

        protected override void UpdateInterface()
        {
            // The filtered view is read-only
            this.EnableEditing = false;
        }

        protected override void CloseReport()
        {
            base.CloseReport();
        }

        /// <summary>
        /// Stamping the time first delays the next ticks. The bar is reset to the range 0 to row
        /// count before the filter restarts.
        /// </summary>
        private void UpdateView()
        {
            _dtLastPress = DateTime.Now;
            pbFilter.Minimum = 0;
            pbFilter.Maximum = _TypedSource.Source.Rows.Count;
            pbFilter.Value = 0;

            _TypedSource.Filter = this.tbFind.Text;
            _TypedSource.RefreshRows();

            // For example, base name "Orders" with text "abc" gives "Orders - containing 'abc'".
            if (tbFind.Text.Length > 0)
                this.CurrentSource.Name = BaseSource.Name + " - containing '" + tbFind.Text + "'";
            else
                this.CurrentSource.Name = BaseSource.Name;
        }

        /// <summary>
        /// The size in pixels is (height - 7) * em height / line spacing. For example, a height of
        /// 25 with em height 2048 and line spacing 2355 gives about 15.65 px.
        /// </summary>
        private Font GetFontForTextBoxHeight(int TextBoxHeight, Font OriginalFont)
        {
            // Maintain a reasonable minimum the text size
            float fTextBoxHeight = TextBoxHeight;
            Font fontDefined = new Font(OriginalFont.FontFamily, OriginalFont.Size, OriginalFont.Style, GraphicsUnit.Pixel);

            // Clamping to 8 keeps the computed size at least 1 px, so it never goes to zero or
            // below.
            if (fTextBoxHeight < 8) fTextBoxHeight = 8;

            // Get the actual height of the font in pixels
            float fEmHeight = fontDefined.FontFamily.GetEmHeight(fontDefined.Style);
            float fLineSpacing = fontDefined.FontFamily.GetLineSpacing(fontDefined.Style);

            // Roll back the font size to account for "unused" spaces in the height
            float fontSize = ((fTextBoxHeight - 7) * fEmHeight) / fLineSpacing;
            fontDefined = new Font(fontDefined.FontFamily, fontSize, fontDefined.Style, GraphicsUnit.Pixel);

            return fontDefined;
        }
        #endregion
    }
}
