namespace GalroRo.Products.TabularTextEditor
{
    partial class Control_ViewQuickFind
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbFind = new System.Windows.Forms.TextBox();
            this.timeRefresh = new System.Windows.Forms.Timer(this.components);
            this.pbFilter = new System.Windows.Forms.ProgressBar();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.LightBlue;
            this.pnlHeader.Controls.Add(this.pbFilter);
            this.pnlHeader.Controls.Add(this.tbFind);
            this.pnlHeader.Controls.SetChildIndex(this.btnClose, 0);
            this.pnlHeader.Controls.SetChildIndex(this.tbFind, 0);
            this.pnlHeader.Controls.SetChildIndex(this.pbFilter, 0);
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            // 
            // tbFind
            // 
            this.tbFind.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFind.Location = new System.Drawing.Point(3, 3);
            this.tbFind.Name = "tbFind";
            this.tbFind.Size = new System.Drawing.Size(368, 20);
            this.tbFind.TabIndex = 0;
            this.tbFind.TextChanged += new System.EventHandler(this.tbFind_TextChanged);
            // 
            // timeRefresh
            // 
            this.timeRefresh.Interval = 25;
            this.timeRefresh.Tick += new System.EventHandler(this.timeRefresh_Tick);
            // 
            // pbFilter
            // 
            this.pbFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbFilter.Location = new System.Drawing.Point(377, 3);
            this.pbFilter.Name = "pbFilter";
            this.pbFilter.Size = new System.Drawing.Size(150, 25);
            this.pbFilter.TabIndex = 5;
            // 
            // Control_ViewQuickFind
            // 
            this.HeaderBackColor = System.Drawing.Color.LightBlue;
            this.Name = "Control_ViewQuickFind";
            this.Load += new System.EventHandler(this.Control_ViewQuickFind_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox tbFind;
        private System.Windows.Forms.Timer timeRefresh;
        private System.Windows.Forms.ProgressBar pbFilter;
    }
}
