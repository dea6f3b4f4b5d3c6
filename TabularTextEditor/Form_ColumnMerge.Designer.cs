namespace GalroRo.Products.TabularTextEditor
{
    partial class Form_ColumnMerge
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
        /// Laid out as Form_ColumnSplit: target and separator on top, the merge order on the left,
        /// the available columns on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tsbRemoveAll = new System.Windows.Forms.ToolStripButton();
            this.lvSourceColumns = new System.Windows.Forms.ListView();
            this.lvchSourceColumn = new System.Windows.Forms.ColumnHeader();
            this.lvAvailableColumns = new System.Windows.Forms.ListView();
            this.lvchAvailableColumn = new System.Windows.Forms.ColumnHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDone = new System.Windows.Forms.Button();
            this.tlpColumns = new System.Windows.Forms.TableLayoutPanel();
            this.cbTargetColumn = new System.Windows.Forms.ComboBox();
            this.tbSeperator = new System.Windows.Forms.TextBox();
            this.chkDeleteSource = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tsMain.SuspendLayout();
            this.tlpColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd / btnRemove
            // 
            this.btnAdd.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MovePreviousHS;
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.Text = "<";
            this.toolTip.SetToolTip(this.btnAdd, "Move selected column(s) from Available to Merge");
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnRemove.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.DataContainer_MoveNextHS;
            this.btnRemove.Size = new System.Drawing.Size(60, 23);
            this.btnRemove.Text = ">";
            this.toolTip.SetToolTip(this.btnRemove, "Move selected column(s) from Merge to Available");
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // tsMain
            // 
            this.tsbMoveUp.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToPreviousMessage;
            this.tsbMoveUp.Text = "Move Up";
            this.tsbMoveUp.ToolTipText = "Move selected merge columns up";
            this.tsbMoveUp.Click += new System.EventHandler(this.tsbMoveUp_Click);
            this.tsbMoveDown.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.GoToNextMessage;
            this.tsbMoveDown.Text = "Move Down";
            this.tsbMoveDown.ToolTipText = "Move selected merge columns down";
            this.tsbMoveDown.Click += new System.EventHandler(this.tsbMoveDown_Click);
            this.tsbRemoveAll.Image = global::GalroRo.Products.TabularTextEditor.Properties.Resources.XSDSchema_RemoveAllButSelectionFromWorkspaceCmd;
            this.tsbRemoveAll.Text = "Clear Merge";
            this.tsbRemoveAll.ToolTipText = "Remove all the columns to merge";
            this.tsbRemoveAll.Click += new System.EventHandler(this.tsbRemoveAll_Click);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbMoveUp,
            this.tsbMoveDown,
            this.tsbRemoveAll});
            this.tsMain.Name = "tsMain";
            // 
            // lvSourceColumns / lvAvailableColumns
            // 
            this.lvSourceColumns.Columns.Add(this.lvchSourceColumn);
            this.lvSourceColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSourceColumns.FullRowSelect = true;
            this.lvSourceColumns.HideSelection = false;
            this.lvSourceColumns.View = System.Windows.Forms.View.Details;
            this.toolTip.SetToolTip(this.lvSourceColumns, "The columns to merge, in merge order");
            this.lvSourceColumns.SelectedIndexChanged += new System.EventHandler(this.lvSourceColumns_SelectedIndexChanged);
            this.lvchSourceColumn.Text = "Name";
            this.lvchSourceColumn.Width = 120;
            this.lvAvailableColumns.Columns.Add(this.lvchAvailableColumn);
            this.lvAvailableColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAvailableColumns.FullRowSelect = true;
            this.lvAvailableColumns.HideSelection = false;
            this.lvAvailableColumns.View = System.Windows.Forms.View.Details;
            this.toolTip.SetToolTip(this.lvAvailableColumns, "The available columns for selection");
            this.lvAvailableColumns.SelectedIndexChanged += new System.EventHandler(this.lvAvailableColumns_SelectedIndexChanged);
            this.lvchAvailableColumn.Text = "Name";
            this.lvchAvailableColumn.Width = 120;
            // 
            // btnCancel / btnDone
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(319, 327);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnDone.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(400, 327);
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.Text = "Done";
            // 
            // cbTargetColumn / tbSeperator / chkDeleteSource
            // 
            this.cbTargetColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTargetColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolTip.SetToolTip(this.cbTargetColumn, "The column in which to place the merged values");
            this.tbSeperator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbSeperator.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.tbSeperator.Text = "|";
            this.toolTip.SetToolTip(this.tbSeperator, "The text placed between the merged values");
            this.chkDeleteSource.AutoSize = true;
            this.chkDeleteSource.Text = "Delete the merged columns";
            this.toolTip.SetToolTip(this.chkDeleteSource, "Remove the merged columns (never the target) after merging");
            // 
            // labels
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Text = "Target Column";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Text = "Merge Column(s)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Text = "Merge with";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpColumns
            // 
            this.tlpColumns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tlpColumns.ColumnCount = 4;
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowCount = 7;
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpColumns.Controls.Add(this.label1, 0, 0);
            this.tlpColumns.Controls.Add(this.cbTargetColumn, 1, 0);
            this.tlpColumns.SetColumnSpan(this.cbTargetColumn, 2);
            this.tlpColumns.Controls.Add(this.label3, 0, 1);
            this.tlpColumns.Controls.Add(this.tbSeperator, 1, 1);
            this.tlpColumns.Controls.Add(this.label2, 0, 2);
            this.tlpColumns.Controls.Add(this.lvSourceColumns, 1, 2);
            this.tlpColumns.SetRowSpan(this.lvSourceColumns, 4);
            this.tlpColumns.Controls.Add(this.btnAdd, 2, 3);
            this.tlpColumns.Controls.Add(this.btnRemove, 2, 4);
            this.tlpColumns.Controls.Add(this.lvAvailableColumns, 3, 2);
            this.tlpColumns.SetRowSpan(this.lvAvailableColumns, 4);
            this.tlpColumns.Controls.Add(this.chkDeleteSource, 1, 6);
            this.tlpColumns.SetColumnSpan(this.chkDeleteSource, 3);
            this.tlpColumns.Location = new System.Drawing.Point(4, 28);
            this.tlpColumns.Size = new System.Drawing.Size(471, 292);
            // 
            // Form_ColumnMerge
            // 
            this.AcceptButton = this.btnDone;
            this.CancelButton = this.btnCancel;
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
            this.Name = "Form_ColumnMerge";
            this.ShowInTaskbar = false;
            this.Text = "Merge Columns";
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
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMoveDown;
        private System.Windows.Forms.ToolStripButton tsbRemoveAll;
        private System.Windows.Forms.ListView lvSourceColumns;
        private System.Windows.Forms.ColumnHeader lvchSourceColumn;
        private System.Windows.Forms.ListView lvAvailableColumns;
        private System.Windows.Forms.ColumnHeader lvchAvailableColumn;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.TableLayoutPanel tlpColumns;
        private System.Windows.Forms.ComboBox cbTargetColumn;
        private System.Windows.Forms.TextBox tbSeperator;
        private System.Windows.Forms.CheckBox chkDeleteSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
