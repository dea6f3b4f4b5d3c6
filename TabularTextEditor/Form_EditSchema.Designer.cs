namespace GalroRo.Products.TabularTextEditor
{
    partial class Form_EditSchema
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tbMain = new System.Windows.Forms.ToolStrip();
            this.tbbAdd = new System.Windows.Forms.ToolStripButton();
            this.tbbCopy = new System.Windows.Forms.ToolStripButton();
            this.tbbRemove = new System.Windows.Forms.ToolStripButton();
            this.tbbUp = new System.Windows.Forms.ToolStripButton();
            this.tbbDown = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvFields = new System.Windows.Forms.ListView();
            this.lvcName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvcType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvcSize = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvcTextEditor = new System.Windows.Forms.ColumnHeader();
            this.pgEditField = new System.Windows.Forms.PropertyGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tbMain.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(646, 447);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(56, 28);
            this.btnDone.TabIndex = 6;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(580, 447);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 28);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tbMain
            // 
            this.tbMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbAdd,
            this.tbbCopy,
            this.tbbRemove,
            this.tbbUp,
            this.tbbDown});
            this.tbMain.Location = new System.Drawing.Point(0, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(714, 25);
            this.tbMain.TabIndex = 11;
            // 
            // tbbAdd
            // 
            this.tbbAdd.AutoToolTip = false;
            this.tbbAdd.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.NewDocumentHS;
            this.tbbAdd.Name = "tbbAdd";
            this.tbbAdd.Size = new System.Drawing.Size(49, 22);
            this.tbbAdd.Text = "Add";
            this.tbbAdd.ToolTipText = "Add a new column";
            this.tbbAdd.Click += new System.EventHandler(this.tbbAdd_Click);
            // 
            // tbbCopy
            // 
            this.tbbCopy.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.CopyHS;
            this.tbbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbbCopy.Name = "tbbCopy";
            this.tbbCopy.Size = new System.Drawing.Size(55, 22);
            this.tbbCopy.Text = "Copy";
            this.tbbCopy.ToolTipText = "Duplicate the selected columns";
            this.tbbCopy.Click += new System.EventHandler(this.tbbCopy_Click);
            // 
            // tbbRemove
            // 
            this.tbbRemove.AutoToolTip = false;
            this.tbbRemove.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DeleteHS;
            this.tbbRemove.Name = "tbbRemove";
            this.tbbRemove.Size = new System.Drawing.Size(70, 22);
            this.tbbRemove.Text = "Remove";
            this.tbbRemove.ToolTipText = "Remove the selected columns";
            this.tbbRemove.Click += new System.EventHandler(this.tbbRemove_Click);
            // 
            // tbbUp
            // 
            this.tbbUp.AutoToolTip = false;
            this.tbbUp.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.MoveUpHS;
            this.tbbUp.Name = "tbbUp";
            this.tbbUp.Size = new System.Drawing.Size(75, 22);
            this.tbbUp.Text = "Move Up";
            this.tbbUp.ToolTipText = "Move the selected columns up (left)";
            this.tbbUp.Click += new System.EventHandler(this.tbbUp_Click);
            // 
            // tbbDown
            // 
            this.tbbDown.AutoToolTip = false;
            this.tbbDown.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.MoveDownHS;
            this.tbbDown.Name = "tbbDown";
            this.tbbDown.Size = new System.Drawing.Size(91, 22);
            this.tbbDown.Text = "Move Down";
            this.tbbDown.ToolTipText = "Move the selected columns down (right)";
            this.tbbDown.Click += new System.EventHandler(this.tbbDown_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 28);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvFields);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pgEditField);
            this.splitContainer.Size = new System.Drawing.Size(690, 413);
            this.splitContainer.SplitterDistance = 425;
            this.splitContainer.SplitterWidth = 6;
            this.splitContainer.TabIndex = 12;
            // 
            // lvFields
            // 
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvcName,
            this.lvcType,
            this.lvcSize,
            this.lvcTextEditor});
            this.lvFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFields.FullRowSelect = true;
            this.lvFields.HideSelection = false;
            this.lvFields.Location = new System.Drawing.Point(0, 0);
            this.lvFields.Name = "lvFields";
            this.lvFields.Size = new System.Drawing.Size(425, 413);
            this.lvFields.TabIndex = 11;
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = System.Windows.Forms.View.Details;
            this.lvFields.SelectedIndexChanged += new System.EventHandler(this.lvFields_SelectedIndexChanged);
            // 
            // lvcName
            // 
            this.lvcName.Text = "Name";
            this.lvcName.Width = 150;
            // 
            // lvcType
            // 
            this.lvcType.Text = "Type";
            this.lvcType.Width = 80;
            // 
            // lvcSize
            // 
            this.lvcSize.Text = "Size";
            this.lvcSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.lvcSize.Width = 40;
            // 
            // lvcTextEditor
            // 
            this.lvcTextEditor.Text = "Text Editor";
            this.lvcTextEditor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.lvcTextEditor.Width = 75;
            // 
            // pgEditField
            // 
            this.pgEditField.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgEditField.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.pgEditField.Location = new System.Drawing.Point(0, 0);
            this.pgEditField.Name = "pgEditField";
            this.pgEditField.Size = new System.Drawing.Size(259, 413);
            this.pgEditField.TabIndex = 13;
            // 
            // Form_EditSchema
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(714, 482);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDone);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "Form_EditSchema";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Columns";
            this.Load += new System.EventHandler(this.EditSchemaDialog_Load);
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStrip tbMain;
        private System.Windows.Forms.ToolStripButton tbbAdd;
        private System.Windows.Forms.ToolStripButton tbbRemove;
        private System.Windows.Forms.ToolStripButton tbbUp;
        private System.Windows.Forms.ToolStripButton tbbDown;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListView lvFields;
        private System.Windows.Forms.ColumnHeader lvcName;
        private System.Windows.Forms.ColumnHeader lvcType;
        private System.Windows.Forms.ColumnHeader lvcSize;
        private System.Windows.Forms.PropertyGrid pgEditField;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripButton tbbCopy;
        private System.Windows.Forms.ColumnHeader lvcTextEditor;
    }
}
