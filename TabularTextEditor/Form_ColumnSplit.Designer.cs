namespace GalroRo.Products.TabularTextEditor
{
    partial class Form_ColumnSplit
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
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tsbRemoveAll = new System.Windows.Forms.ToolStripButton();
            this.lvTargetColumns = new System.Windows.Forms.ListView();
            this.lvchTargetColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvSourceColumns = new System.Windows.Forms.ListView();
            this.lvchSourceColumn = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDone = new System.Windows.Forms.Button();
            this.tlpColumns = new System.Windows.Forms.TableLayoutPanel();
            this.cbSplitColumn = new System.Windows.Forms.ComboBox();
            this.cbFinalColumn = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSplitOn = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tsMain.SuspendLayout();
            this.tlpColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MovePreviousHS;
            this.btnAdd.Location = new System.Drawing.Point(265, 134);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.TabIndex = 0;
            this.toolTip.SetToolTip(this.btnAdd, "Move selected column(s) from Available to Target");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MoveNextHS;
            this.btnRemove.Location = new System.Drawing.Point(265, 163);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(60, 23);
            this.btnRemove.TabIndex = 1;
            this.toolTip.SetToolTip(this.btnRemove, "Move selected column(s) from Target to Available");
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // tsbMoveUp
            // 
            this.tsbMoveUp.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToPreviousMessage;
            this.tsbMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveUp.Name = "tsbMoveUp";
            this.tsbMoveUp.Size = new System.Drawing.Size(75, 22);
            this.tsbMoveUp.Text = "Move Up";
            this.tsbMoveUp.ToolTipText = "Move selected target columns up";
            this.tsbMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbMoveUp,
            this.tsbMoveDown,
            this.tsbRemoveAll});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(484, 25);
            this.tsMain.TabIndex = 4;
            this.tsMain.Text = "Main";
            // 
            // tsbMoveDown
            // 
            this.tsbMoveDown.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToNextMessage;
            this.tsbMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveDown.Name = "tsbMoveDown";
            this.tsbMoveDown.Size = new System.Drawing.Size(91, 22);
            this.tsbMoveDown.Text = "Move Down";
            this.tsbMoveDown.ToolTipText = "Move selected target columns down";
            this.tsbMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
            // 
            // tsbRemoveAll
            // 
            this.tsbRemoveAll.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.XSDSchema_RemoveAllButSelectionFromWorkspaceCmd;
            this.tsbRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRemoveAll.Name = "tsbRemoveAll";
            this.tsbRemoveAll.Size = new System.Drawing.Size(91, 22);
            this.tsbRemoveAll.Text = "Clear Target";
            this.tsbRemoveAll.ToolTipText = "Remove all the target columns";
            this.tsbRemoveAll.Click += new System.EventHandler(this.tsbRemoveAll_Click);
            // 
            // lvTargetColumns
            // 
            this.lvTargetColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchTargetColumn});
            this.lvTargetColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvTargetColumns.FullRowSelect = true;
            this.lvTargetColumns.HideSelection = false;
            this.lvTargetColumns.Location = new System.Drawing.Point(123, 58);
            this.lvTargetColumns.Name = "lvTargetColumns";
            this.tlpColumns.SetRowSpan(this.lvTargetColumns, 4);
            this.lvTargetColumns.Size = new System.Drawing.Size(136, 204);
            this.lvTargetColumns.TabIndex = 2;
            this.toolTip.SetToolTip(this.lvTargetColumns, "The columns in which to place the split column parts");
            this.lvTargetColumns.UseCompatibleStateImageBehavior = false;
            this.lvTargetColumns.View = System.Windows.Forms.View.Details;
            this.lvTargetColumns.SelectedIndexChanged += new System.EventHandler(this.lvTargetColumns_SelectedIndexChanged);
            // 
            // lvchTargetColumn
            // 
            this.lvchTargetColumn.Text = "Name";
            this.lvchTargetColumn.Width = 120;
            // 
            // lvSourceColumns
            // 
            this.lvSourceColumns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchSourceColumn});
            this.lvSourceColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSourceColumns.FullRowSelect = true;
            this.lvSourceColumns.HideSelection = false;
            this.lvSourceColumns.Location = new System.Drawing.Point(331, 58);
            this.lvSourceColumns.Name = "lvSourceColumns";
            this.tlpColumns.SetRowSpan(this.lvSourceColumns, 4);
            this.lvSourceColumns.Size = new System.Drawing.Size(137, 204);
            this.lvSourceColumns.TabIndex = 3;
            this.toolTip.SetToolTip(this.lvSourceColumns, "The available columns for selection");
            this.lvSourceColumns.UseCompatibleStateImageBehavior = false;
            this.lvSourceColumns.View = System.Windows.Forms.View.Details;
            this.lvSourceColumns.SelectedIndexChanged += new System.EventHandler(this.lvSourceColumns_SelectedIndexChanged);
            // 
            // lvchSourceColumn
            // 
            this.lvchSourceColumn.Text = "Name";
            this.lvchSourceColumn.Width = 120;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(319, 327);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(400, 327);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.TabIndex = 6;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            // 
            // tlpColumns
            // 
            this.tlpColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpColumns.ColumnCount = 4;
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.Controls.Add(this.btnAdd, 2, 3);
            this.tlpColumns.Controls.Add(this.btnRemove, 2, 4);
            this.tlpColumns.Controls.Add(this.lvTargetColumns, 1, 2);
            this.tlpColumns.Controls.Add(this.lvSourceColumns, 3, 2);
            this.tlpColumns.Controls.Add(this.cbSplitColumn, 1, 0);
            this.tlpColumns.Controls.Add(this.cbFinalColumn, 1, 6);
            this.tlpColumns.Controls.Add(this.label1, 0, 0);
            this.tlpColumns.Controls.Add(this.label2, 0, 6);
            this.tlpColumns.Controls.Add(this.label3, 0, 2);
            this.tlpColumns.Controls.Add(this.label4, 0, 1);
            this.tlpColumns.Controls.Add(this.tbSplitOn, 1, 1);
            this.tlpColumns.Location = new System.Drawing.Point(4, 28);
            this.tlpColumns.Name = "tlpColumns";
            this.tlpColumns.RowCount = 7;
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.Size = new System.Drawing.Size(471, 292);
            this.tlpColumns.TabIndex = 5;
            // 
            // cbSplitColumn
            // 
            this.tlpColumns.SetColumnSpan(this.cbSplitColumn, 2);
            this.cbSplitColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbSplitColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSplitColumn.FormattingEnabled = true;
            this.cbSplitColumn.Location = new System.Drawing.Point(123, 3);
            this.cbSplitColumn.Name = "cbSplitColumn";
            this.cbSplitColumn.Size = new System.Drawing.Size(202, 21);
            this.cbSplitColumn.TabIndex = 6;
            this.toolTip.SetToolTip(this.cbSplitColumn, "The column to split");
            this.cbSplitColumn.SelectedIndexChanged += new System.EventHandler(this.cbSplitColumn_SelectedIndexChanged);
            // 
            // cbFinalColumn
            // 
            this.tlpColumns.SetColumnSpan(this.cbFinalColumn, 2);
            this.cbFinalColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbFinalColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFinalColumn.FormattingEnabled = true;
            this.cbFinalColumn.Location = new System.Drawing.Point(123, 268);
            this.cbFinalColumn.Name = "cbFinalColumn";
            this.cbFinalColumn.Size = new System.Drawing.Size(202, 21);
            this.cbFinalColumn.TabIndex = 7;
            this.toolTip.SetToolTip(this.cbFinalColumn, "The column in which to place any remaining split column parts");
            this.cbFinalColumn.SelectedIndexChanged += new System.EventHandler(this.cbFinalColumn_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(114, 27);
            this.label1.TabIndex = 8;
            this.label1.Text = "Source Column";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(3, 265);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 27);
            this.label2.TabIndex = 9;
            this.label2.Text = "Final/Overflow Column";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(3, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(114, 76);
            this.label3.TabIndex = 10;
            this.label3.Text = "Target Column(s)";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(3, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(114, 28);
            this.label4.TabIndex = 11;
            this.label4.Text = "Split on";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbSplitOn
            // 
            this.tbSplitOn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSplitOn.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSplitOn.Location = new System.Drawing.Point(123, 30);
            this.tbSplitOn.Name = "tbSplitOn";
            this.tbSplitOn.Size = new System.Drawing.Size(136, 22);
            this.tbSplitOn.TabIndex = 12;
            this.tbSplitOn.Text = "|";
            this.toolTip.SetToolTip(this.tbSplitOn, "The text on which to split the source column");
            this.tbSplitOn.TextChanged += new System.EventHandler(this.tbSplitOn_TextChanged);
            // 
            // Form_ColumnSplit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 362);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.tlpColumns);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "Form_ColumnSplit";
            this.ShowInTaskbar = false;
            this.Text = "Split Column";
            this.SizeChanged += new System.EventHandler(this.Form_ColumnSplit_SizeChanged);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.tlpColumns.ResumeLayout(false);
            this.tlpColumns.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private System.Windows.Forms.ToolStripButton tsbRemoveAll;
        private System.Windows.Forms.ListView lvTargetColumns;
        private System.Windows.Forms.TableLayoutPanel tlpColumns;
        private System.Windows.Forms.ListView lvSourceColumns;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.ComboBox cbSplitColumn;
        private System.Windows.Forms.ComboBox cbFinalColumn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSplitOn;
        private System.Windows.Forms.ColumnHeader lvchTargetColumn;
        private System.Windows.Forms.ColumnHeader lvchSourceColumn;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
