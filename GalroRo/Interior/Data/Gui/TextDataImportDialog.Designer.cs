using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GalroRo.Interior.Data.Gui
{
	public partial class TextDataImportDialog
	{
		private Button btnCancel;
		private OpenFileDialog openFileDialog;
		private Button btnDone;
		private Button btnFile;
		private TextBox tbxFileName;
		private NumericUpDown nudPreviewLines;
		private ToolTip toolTip;
		private Label label2;
		private Label label3;
		private DataGridView dgMappings;
		private DataGridViewCheckBoxColumn dgvcRequired;
		private DataGridViewTextBoxColumn dgvcLocalName;
		private DataGridViewComboBoxColumn dgvcMappedSource;
		private DataGridView dgvPreview;
		private GalroRo.Interior.Forms.Controls.RoundedTitleBar label5;
		private GalroRo.Interior.Forms.Controls.RoundedTitleBar label6;
		private SplitContainer splitContainer;
		private TextDelimeterControl textDelimeterControl;
		private Button btnSeperators;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label3 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.btnDone = new System.Windows.Forms.Button();
			this.nudPreviewLines = new System.Windows.Forms.NumericUpDown();
			this.btnFile = new System.Windows.Forms.Button();
			this.tbxFileName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.dgMappings = new System.Windows.Forms.DataGridView();
			this.dgvcRequired = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.dgvcLocalName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dgvcMappedSource = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.dgvPreview = new System.Windows.Forms.DataGridView();
			this.label5 = new GalroRo.Interior.Forms.Controls.RoundedTitleBar();
			this.label6 = new GalroRo.Interior.Forms.Controls.RoundedTitleBar();
			this.btnSeperators = new System.Windows.Forms.Button();
			this.textDelimeterControl = new TextDelimeterControl();
			((System.ComponentModel.ISupportInitialize)(this.nudPreviewLines)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgMappings)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(21, 46);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(76, 16);
			this.label3.TabIndex = 11;
			this.label3.Text = "Preview Lines";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(450, 357);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnDone
			// 
			this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDone.Location = new System.Drawing.Point(531, 357);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(76, 23);
			this.btnDone.TabIndex = 11;
			this.btnDone.Text = "Done";
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// nudPreviewLines
			// 
			this.nudPreviewLines.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudPreviewLines.Location = new System.Drawing.Point(103, 42);
			this.nudPreviewLines.Name = "nudPreviewLines";
			this.nudPreviewLines.Size = new System.Drawing.Size(44, 20);
			this.nudPreviewLines.TabIndex = 7;
			this.toolTip.SetToolTip(this.nudPreviewLines, "Enter the number of line of the import file to preview.");
			this.nudPreviewLines.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nudPreviewLines.ValueChanged += new System.EventHandler(this.nudPreviewLines_ValueChanged);
			// 
			// btnFile
			// 
			this.btnFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFile.Location = new System.Drawing.Point(531, 12);
			this.btnFile.Name = "btnFile";
			this.btnFile.Size = new System.Drawing.Size(75, 23);
			this.btnFile.TabIndex = 2;
			this.btnFile.Text = "Browse...";
			this.toolTip.SetToolTip(this.btnFile, "Click to browse for the import text file.");
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			// 
			// tbxFileName
			// 
			this.tbxFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbxFileName.Location = new System.Drawing.Point(103, 12);
			this.tbxFileName.Name = "tbxFileName";
			this.tbxFileName.Size = new System.Drawing.Size(422, 20);
			this.tbxFileName.TabIndex = 1;
			this.toolTip.SetToolTip(this.tbxFileName, "Enter the path of the file to import, or click Browse to select a file.");
			this.tbxFileName.TextChanged += new System.EventHandler(this.tbxFileName_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(21, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "File Name";
			// 
			// dgMappings
			// 
			this.dgMappings.AllowUserToAddRows = false;
			this.dgMappings.AllowUserToDeleteRows = false;
			this.dgMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgMappings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvcRequired,
            this.dgvcLocalName,
            this.dgvcMappedSource});
			this.dgMappings.Location = new System.Drawing.Point(0, 27);
			this.dgMappings.Name = "dgMappings";
			this.dgMappings.RowHeadersVisible = false;
			this.dgMappings.Size = new System.Drawing.Size(321, 254);
			this.dgMappings.TabIndex = 9;
			this.toolTip.SetToolTip(this.dgMappings, "Align the required fields with the import file fields.");
			this.dgMappings.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMappings_CellEndEdit);
			this.dgMappings.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMappings_CellValueChanged);
			this.dgMappings.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgMappings_DataError);
			// 
			// dgvcRequired
			// 
			this.dgvcRequired.DataPropertyName = "Required";
			this.dgvcRequired.HeaderText = "Required";
			this.dgvcRequired.Name = "dgvcRequired";
			this.dgvcRequired.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// dgvcLocalName
			// 
			this.dgvcLocalName.DataPropertyName = "LocalName";
			this.dgvcLocalName.HeaderText = "Local Name";
			this.dgvcLocalName.Name = "dgvcLocalName";
			this.dgvcLocalName.ReadOnly = true;
			// 
			// dgvcMappedSource
			// 
			this.dgvcMappedSource.DataPropertyName = "MappedSource";
			this.dgvcMappedSource.HeaderText = "Mapped Source";
			this.dgvcMappedSource.Name = "dgvcMappedSource";
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer.Location = new System.Drawing.Point(12, 70);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.dgvPreview);
			this.splitContainer.Panel1.Controls.Add(this.label5);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.dgMappings);
			this.splitContainer.Panel2.Controls.Add(this.label6);
			this.splitContainer.Size = new System.Drawing.Size(595, 281);
			this.splitContainer.SplitterDistance = 268;
			this.splitContainer.SplitterWidth = 6;
			this.splitContainer.TabIndex = 13;
			// 
			// dgvPreview
			// 
			this.dgvPreview.AllowUserToAddRows = false;
			this.dgvPreview.AllowUserToDeleteRows = false;
			this.dgvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPreview.Location = new System.Drawing.Point(0, 27);
			this.dgvPreview.Name = "dgvPreview";
			this.dgvPreview.ReadOnly = true;
			this.dgvPreview.Size = new System.Drawing.Size(268, 254);
			this.dgvPreview.TabIndex = 0;
			this.dgvPreview.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvPreview_ColumnHeaderMouseClick);
			// 
			// label5
			// 
			this.label5.Angle = 0.5F;
			this.label5.BackColor = System.Drawing.Color.Lavender;
			this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label5.Contrast = 0.5F;
			this.label5.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.label5.Dock = System.Windows.Forms.DockStyle.Top;
			this.label5.Location = new System.Drawing.Point(0, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(268, 24);
			this.label5.TabIndex = 15;
			this.label5.Text = "File Preview";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label6
			// 
			this.label6.Angle = 0.5F;
			this.label6.BackColor = System.Drawing.Color.Thistle;
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label6.Contrast = 0.5F;
			this.label6.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.label6.Dock = System.Windows.Forms.DockStyle.Top;
			this.label6.Location = new System.Drawing.Point(0, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(321, 24);
			this.label6.TabIndex = 16;
			this.label6.Text = "Column Mappings";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSeperators
			// 
			this.btnSeperators.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSeperators.Image = global::GalroRo.Interior.Data.Gui.Properties.Resources.DataContainer_MoveNextHS;
			this.btnSeperators.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSeperators.Location = new System.Drawing.Point(153, 41);
			this.btnSeperators.Name = "btnSeperators";
			this.btnSeperators.Size = new System.Drawing.Size(75, 23);
			this.btnSeperators.TabIndex = 18;
			this.btnSeperators.Text = "Delimeters";
			this.btnSeperators.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSeperators.UseVisualStyleBackColor = true;
			this.btnSeperators.Click += new System.EventHandler(this.btnSeperators_Click);
			// 
			// textDelimeterControl
			// 
			this.textDelimeterControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textDelimeterControl.FieldClose = "";
			this.textDelimeterControl.FieldOpen = "";
			this.textDelimeterControl.FieldSeparate = "";
			this.textDelimeterControl.HasHeader = false;
			this.textDelimeterControl.Location = new System.Drawing.Point(227, 41);
			this.textDelimeterControl.Name = "textDelimeterControl";
			this.textDelimeterControl.Padding = new System.Windows.Forms.Padding(2);
			this.textDelimeterControl.RecordClose = "";
			this.textDelimeterControl.RecordOpen = "";
			this.textDelimeterControl.Size = new System.Drawing.Size(219, 164);
			this.textDelimeterControl.TabIndex = 17;
			this.textDelimeterControl.Visible = false;
			this.textDelimeterControl.DelimetersChanged += new System.EventHandler(this.textDelimeterControl_DelimetersChanged);
			this.textDelimeterControl.VisibleChanged += new System.EventHandler(this.textDelimeterControl_VisibleChanged);
			// 
			// TextDataImportDialog
			// 
			this.AcceptButton = this.btnDone;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(619, 392);
			this.Controls.Add(this.btnSeperators);
			this.Controls.Add(this.textDelimeterControl);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.nudPreviewLines);
			this.Controls.Add(this.btnDone);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbxFileName);
			this.Controls.Add(this.btnFile);
			this.Controls.Add(this.label2);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(500, 400);
			this.Name = "TextDataImportDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "File Import Dialog";
			this.Load += new System.EventHandler(this.TextDataImportDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudPreviewLines)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgMappings)).EndInit();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
