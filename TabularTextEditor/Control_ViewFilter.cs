using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;
using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;

using GalroRo.Interior.Forms.CommandStructure;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
    // *******************************************************************************
    /// <summary>
    /// Control for viewing a ViewFilter object.
    /// </summary>
    // *******************************************************************************
    public class Control_ViewFilter : Control_View
    {
        private LinkLabel llblFilter;
        private System.ComponentModel.IContainer components;

        public Control_ViewFilter()
        {
            InitializeComponent();
        }

        #region Overrides

        /// <see cref="Control_View">
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <see cref="Control_View">
        private void InitializeComponent()
        {
            llblFilter = new System.Windows.Forms.LinkLabel();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.LightGreen;
            this.pnlHeader.Controls.Add(this.llblFilter);
            this.pnlHeader.Controls.SetChildIndex(this.llblFilter, 0);
            this.pnlHeader.Controls.SetChildIndex(this.btnClose, 0);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // llblFilter
            // 
            this.llblFilter.ActiveLinkColor = System.Drawing.Color.DarkGreen;
            this.llblFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.llblFilter.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.llblFilter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.llblFilter.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.llblFilter.LinkColor = System.Drawing.Color.DarkGreen;
            this.llblFilter.Location = new System.Drawing.Point(3, 4);
            this.llblFilter.Name = "llblFilter";
            this.llblFilter.Size = new System.Drawing.Size(529, 24);
            this.llblFilter.TabIndex = 0;
            this.llblFilter.VisitedLinkColor = System.Drawing.Color.DarkGreen;
            // 
            // Control_ViewFilter
            // 
            this.DoubleBuffered = false;
            this.HeaderBackColor = System.Drawing.Color.LightGreen;
            this.Name = "Control_ViewFilter";
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <see cref="Control_View.HeaderFont">
        public override System.Drawing.Font HeaderFont
        {
            get { return llblFilter.Font; }
            set { llblFilter.Font = value; }
        }

        /// <see cref="Control_View.HeaderFontColor">
        public override System.Drawing.Color HeaderFontColor
        {
            get { return llblFilter.ForeColor; }
            set
            {
                llblFilter.ForeColor = value;
                // LinkColor is set as well, otherwise the linked descriptions would keep the
                // designer's DarkGreen.
                llblFilter.LinkColor = value;
            }
        }

        /// <see cref="Control_View">
        protected internal override global::GalroRo.Interior.Forms.CommandStructure.Target CreateCommandTarget()
        {
            return new TargetViewFilter(this);
        }

        /// <see cref="Control_View">
        protected override void UpdateInterface()
        {
            // The label is registered as a CmdFilterEdit source only when hosted in Form_Main;
            // CloseReport removes it the same way.
            Form_Main frmMain = this.FindForm() as Form_Main;
            if (frmMain != null)
                frmMain.CommandBroker.Sources.Add(llblFilter, typeof(CmdFilterEdit));

            // Update filter display.
            _TypedSource.Filter.FilterChanged += new EventHandler(Filter_FilterChanged);
            this.EnableEditing = false;
        }

        /// <see cref="Control_View">
        protected override void UpdateName()
        {
            UpdateFilterDisplay();
        }

        /// <see cref="Control_View">
        protected override void CloseReport()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in UpdateInterface.
            if (_TypedSource != null)
                _TypedSource.Filter.FilterChanged -= new EventHandler(Filter_FilterChanged);
            Form_Main frmMain = this.FindForm() as Form_Main;
            if (frmMain != null)
                frmMain.CommandBroker.Sources.Remove(llblFilter);

            // Unhooking comes before base.CloseReport.
            base.CloseReport();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the current filter.
        /// </summary>
        public FilterGroup CurrentFilter { get { return _TypedSource.Filter; } }

        /// <summary>
        /// Returns the current source typed as a ViewFilter object.
        /// </summary>
        private ViewFilter _TypedSource { get { return (ViewFilter)CurrentSource; } }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the FilterChanged event of the ReportData.Filter object.
        /// </summary>
        private void Filter_FilterChanged(object sender, EventArgs e)
        {
            // The rows go first, so the grid keeps in step with them when a filter cannot be
            // described (a value it needs is missing). The display also sets the source name, so
            // listeners of ViewChanged see the new title.
            UpdateView();
            UpdateFilterDisplay();
            OnViewChanged();
        }
        #endregion

        #region Factory methods

        /// <see cref="Control_View"/>
        protected override View OpenReport(IReportSource rsNew)
        {
            // If the source is a table, return a view filter for one table.
            if (rsNew is Table)
                return new ViewFilter((Table)rsNew);
            
            // Else if the source is a view return a view filter for the view.
            else if (rsNew is View)
                return new ViewFilter((View)rsNew);
            
            // Else return null.
            else 
                return null;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reapplies the filter to the view rows.
        /// </summary>
        private void UpdateView()
        {
            // Columns are resized only when RefreshRows reports true.
            if (_TypedSource.RefreshRows())
                this.AutoWidthColumns();
        }
        
        /// <summary>
        /// Refreshes the filter display.
        /// </summary>
        private void UpdateFilterDisplay()
        {
            // Clear the display string.
            int i = 0;
            // Links hold character ranges into the current text, so they are cleared before the
            // text is rebuilt. This keeps ranges from the old description from remaining.
            llblFilter.Links.Clear();
            // Mono's LinkLabel keeps the index of the last clicked link when its links are rebuilt,
            // and every later click reads past fewer links; Mono needs it put back to none.
            typeof(LinkLabel).GetField("focused_index", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(llblFilter, -1);

            // Iterate filter groups.
            llblFilter.Text = string.Empty;
            // With no filter groups the loop does nothing, so the text stays empty and the name
            // ends with "filtered by ''".
            foreach (KeyValuePair<Column, FilterCollection> kvp in _TypedSource.Filter)
            {
                // Append field relation, if applicable.
                if (i > 0)
                {
                    llblFilter.Text += " ";
                    // FieldRelation joins the column groups and DataRelation joins filters inside
                    // one group, giving text shaped like "( d1 R2 d2 ) R1 ( d3 )".
                    llblFilter.Text += _TypedSource.Filter.FieldRelation.ToString();
                    llblFilter.Text += " ";
                }

                // Append open parenthesis.
                llblFilter.Text += "( ";
                int j = 0;

                // Interate filters.
                foreach (Filter f in kvp.Value)
                {
                    // Append data relation, if applicable.
                    if (j > 0)
                    {
                        llblFilter.Text += " ";
                        llblFilter.Text += _TypedSource.Filter.DataRelation.ToString();
                        llblFilter.Text += " ";
                    }
                    
                    // Append filter description.
                    int iStart = llblFilter.Text.Length;
                    llblFilter.Text += f.MakeDescription();
                    int iEnd = llblFilter.Text.Length;

                    // Add all filters as link so that they can be commanded.
                    llblFilter.Links.Add(iStart, iEnd - iStart, f);
                    j++;
                }

                // Append close parenthesis.
                llblFilter.Text += " )";
                i++;
            }

            // Update the name of the data source accordingly.
            CurrentSource.Name = BaseSource.Name + " - filtered by '" + llblFilter.Text + "'";
        }
        #endregion
    }
}
