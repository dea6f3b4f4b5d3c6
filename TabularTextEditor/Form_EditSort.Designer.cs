namespace GalroRo.Products.TabularTextEditor
{
    partial class Form_EditSort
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
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tsbAscending = new System.Windows.Forms.ToolStripButton();
            this.tsbDescending = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRemoveAll = new System.Windows.Forms.ToolStripButton();
            this.tlpColumns = new System.Windows.Forms.TableLayoutPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lvSort = new System.Windows.Forms.ListView();
            this.lvhSort = new System.Windows.Forms.ColumnHeader();
            this.lvhDirection = new System.Windows.Forms.ColumnHeader();
            this.lvColumns = new System.Windows.Forms.ListView();
            this.lvhAvailable = new System.Windows.Forms.ColumnHeader();
            this.label1 = new GalroRo.Interior.Forms.Controls.RoundedTitleBar();
            this.label2 = new GalroRo.Interior.Forms.Controls.RoundedTitleBar();
            this.label3 = new System.Windows.Forms.Label();
            this.nudMaxSortColumns = new System.Windows.Forms.NumericUpDown();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tsMain.SuspendLayout();
            this.tlpColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxSortColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbMoveUp,
            this.tsbMoveDown,
            this.tsbAscending,
            this.tsbDescending,
            this.toolStripSeparator1,
            this.tsbRemoveAll});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(484, 25);
            this.tsMain.TabIndex = 0;
            this.tsMain.Text = "Main";
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToPreviousMessage;
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(75, 22);
            this.tsbMoveUp.Text = "Move Up";
            this.tsbMoveUp.ToolTipText = "Move selected sort columns up";
            this.tsbMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToNextMessage;
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(91, 22);
            this.tsbMoveDown.Text = "Move Down";
            this.tsbMoveDown.ToolTipText = "Move selected sort columns down";
            this.tsbMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
            // 
            // tsbAscending
            // 
            this.tsbAscending.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.SortUpHS;
            this.tsbAscending.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAscending.Name = "tsbAscending";
            this.tsbAscending.Size = new System.Drawing.Size(83, 22);
            this.tsbAscending.Text = "Ascending";
            this.tsbAscending.ToolTipText = "Make selected sort columns sort ascending";
            this.tsbAscending.Click += new System.EventHandler(this.tsbAscending_Click);
            // 
            // tsbDescending
            // 
            this.tsbDescending.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.SortDownHS;
            this.tsbDescending.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDescending.Name = "tsbDescending";
            this.tsbDescending.Size = new System.Drawing.Size(89, 22);
            this.tsbDescending.Text = "Descending";
            this.tsbDescending.ToolTipText = "Make selected sort columns sort descending";
            this.tsbDescending.Click += new System.EventHandler(this.tsbDescending_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbRemoveAll
            // 
            this.tsbRemoveAll.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.XSDSchema_RemoveAllButSelectionFromWorkspaceCmd;
            this.tsbRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemoveAll.Name = "tsbRemoveAll";
            this.tsbRemoveAll.Size = new System.Drawing.Size(78, 22);
            this.tsbRemoveAll.Text = "Clear Sort";
            this.tsbRemoveAll.ToolTipText = "Remove all the sort columns";
            this.tsbRemoveAll.Click += new System.EventHandler(this.tsbRemoveAll_Click);
            // 
            // tlpColumns
            // 
            this.tlpColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpColumns.ColumnCount = 3;
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.Controls.Add(this.btnAdd, 1, 3);
            this.tlpColumns.Controls.Add(this.btnRemove, 1, 4);
            this.tlpColumns.Controls.Add(this.lvSort, 0, 2);
            this.tlpColumns.Controls.Add(this.lvColumns, 2, 2);
            this.tlpColumns.Controls.Add(this.label1, 0, 0);
            this.tlpColumns.Controls.Add(this.label2, 2, 0);
            this.tlpColumns.Controls.Add(this.label3, 0, 7);
            this.tlpColumns.Controls.Add(this.nudMaxSortColumns, 1, 7);
            this.tlpColumns.Location = new System.Drawing.Point(12, 28);
            this.tlpColumns.Name = "tlpColumns";
            this.tlpColumns.RowCount = 8;
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.Size = new System.Drawing.Size(460, 193);
            this.tlpColumns.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MovePreviousHS;
            this.btnAdd.Location = new System.Drawing.Point(200, 67);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.TabIndex = 0;
            this.toolTip.SetToolTip(this.btnAdd, "Move selected column(s) from Available to Sort");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MoveNextHS;
            this.btnRemove.Location = new System.Drawing.Point(200, 96);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(60, 23);
            this.btnRemove.TabIndex = 1;
            this.toolTip.SetToolTip(this.btnRemove, "Move selected column(s) from Sort to Available");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lvSort
            // 
            this.lvSort.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvhSort,
            this.lvhDirection});
            this.lvSort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSort.FullRowSelect = true;
            this.lvSort.HideSelection = false;
            this.lvSort.Location = new System.Drawing.Point(3, 28);
            this.lvSort.Name = "lvSort";
            this.tlpColumns.SetRowSpan(this.lvSort, 4);
            this.lvSort.Size = new System.Drawing.Size(191, 130);
            this.lvSort.TabIndex = 2;
            this.toolTip.SetToolTip(this.lvSort, "Current sort columns");
            this.lvSort.UseCompatibleStateImageBehavior = false;
            this.lvSort.View = System.Windows.Forms.View.Details;
            this.lvSort.SelectedIndexChanged += new System.EventHandler(this.lvSort_SelectedIndexChanged);
            // 
            // lvhSort
            // 
            this.lvhSort.Text = "Column";
            this.lvhSort.Width = 120;
            // 
            // lvhDirection
            // 
            this.lvhDirection.Text = "Direction";
            this.lvhDirection.Width = 65;
            // 
            // lvColumns
            // 
            this.lvColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvhAvailable});
            this.lvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvColumns.FullRowSelect = true;
            this.lvColumns.HideSelection = false;
            this.lvColumns.Location = new System.Drawing.Point(266, 28);
            this.lvColumns.Name = "lvColumns";
            this.tlpColumns.SetRowSpan(this.lvColumns, 4);
            this.lvColumns.Size = new System.Drawing.Size(191, 130);
            this.lvColumns.TabIndex = 3;
            this.toolTip.SetToolTip(this.lvColumns, "The available columns for selection");
            this.lvColumns.UseCompatibleStateImageBehavior = false;
            this.lvColumns.View = System.Windows.Forms.View.Details;
            this.lvColumns.SelectedIndexChanged += new System.EventHandler(this.lvColumns_SelectedIndexChanged);
            // 
            // lvhAvailable
            // 
            this.lvhAvailable.Text = "Column";
            this.lvhAvailable.Width = 150;
            // 
            // label1
            // 
            this.label1.Angle = 0.5F;
            this.label1.AutoSize = true;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Contrast = 0.5F;
            this.label1.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(191, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Sort Columns";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Angle = 0.5F;
            this.label2.AutoSize = true;
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Contrast = 0.5F;
            this.label2.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(266, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(191, 20);
            this.label2.TabIndex = 5;
            this.label2.Text = "Available Columns";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(3, 166);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(191, 27);
            this.label3.TabIndex = 6;
            this.label3.Text = "Maximum sort columns";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudMaxSortColumns
            // 
            this.nudMaxSortColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudMaxSortColumns.Location = new System.Drawing.Point(200, 169);
            this.nudMaxSortColumns.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudMaxSortColumns.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxSortColumns.Name = "nudMaxSortColumns";
            this.nudMaxSortColumns.Size = new System.Drawing.Size(60, 20);
            this.nudMaxSortColumns.TabIndex = 7;
            this.toolTip.SetToolTip(this.nudMaxSortColumns, "The maximum number of columns held on the sort list");
            this.nudMaxSortColumns.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMaxSortColumns.ValueChanged += new System.EventHandler(this.nudMaxSortColumns_ValueChanged);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(397, 227);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.TabIndex = 2;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(316, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Form_EditSort
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(484, 262);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.tlpColumns);
            this.Controls.Add(this.tsMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "Form_EditSort";
            this.ShowInTaskbar = false;
            this.Text = "Edit Column Sort";
            this.Load += new System.EventHandler(this.Form_EditSort_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tlpColumns.ResumeLayout(false);
            this.tlpColumns.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMaxSortColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.TableLayoutPanel tlpColumns;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ListView lvSort;
        private System.Windows.Forms.ListView lvColumns;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private System.Windows.Forms.ToolStripButton tsbAscending;
        private System.Windows.Forms.ToolStripButton tsbDescending;
        private System.Windows.Forms.ToolStripButton tsbRemoveAll;
        private System.Windows.Forms.ColumnHeader lvhSort;
        private System.Windows.Forms.ColumnHeader lvhDirection;
        private System.Windows.Forms.ColumnHeader lvhAvailable;
        private GalroRo.Interior.Forms.Controls.RoundedTitleBar label1;
        private GalroRo.Interior.Forms.Controls.RoundedTitleBar label2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudMaxSortColumns;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
