/*
 * Displays a report source in a header-titled view. OpenReport builds a simple view from the
 * underlying table whether it receives a table or a view, and returns null for anything else.
 * UpdateInterface, UpdateName and CloseReport all refresh the header through UpdateTitle, which
 * keeps the label in step with CurrentSource.
 */
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using System.Windows.Forms;
using System.Drawing;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
    public partial class Control_ViewReport : Control_View
    {
        public Control_ViewReport()
        {
            InitializeComponent();
        }

        #region Properties        
        /// <summary>
        /// The header font and colour are redirected to the title label, so callers styling the
        /// header restyle the title text.
        /// </summary>
        public override Font HeaderFont
        {
            get
            {
                return lblTitle.Font;
            }
            set
            {
                lblTitle.Font = value;
            }
        }

        public override Color HeaderFontColor
        {
            get
            {
                return lblTitle.ForeColor;
            }
            set
            {
                lblTitle.ForeColor = value;
            }
        }
        #endregion

        #region Methods
        protected override View OpenReport(IReportSource rsNew)
        {
            // A view is not wrapped: a new simple view is built from its Source table.
            if (rsNew is Table)
                return ((Table)rsNew).CreateSimpleView();
            else if (rsNew is View)
                return ((View)rsNew).Source.CreateSimpleView();
            else
                return null;
        }

        protected internal override global::GalroRo.Interior.Forms.CommandStructure.Target CreateCommandTarget()
        {
            return new TabularTextEditor.CommandFrame.Targets.TargetViewReport(this);
        }

        protected override void UpdateInterface()
        {
            UpdateTitle();
        }

        protected override void UpdateName()
        {
            UpdateTitle();
        }

        protected override void CloseReport()
        {
            // The title is refreshed after the base close so it reflects whatever CurrentSource
            // remains, showing empty text when that is null.
            base.CloseReport();

            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (this.CurrentSource != null)
            {
                // This overwrites any name already set on the current source with the base
                // source's name.
                this.CurrentSource.Name = BaseSource.Name;
                this.lblTitle.Text = this.CurrentSource.Name;
            }
            else
            {
                this.lblTitle.Text = string.Empty;
            }
        }
        #endregion
    }
}
