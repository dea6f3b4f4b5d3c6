namespace GalroRo.Products.TabularTextEditor
{
	partial class Form_GotoRow
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.nudLine = new System.Windows.Forms.NumericUpDown();
			this.tbLine = new System.Windows.Forms.TrackBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnGoto = new System.Windows.Forms.Button();
			this.gbRowNumber = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.nudLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLine)).BeginInit();
			this.gbRowNumber.SuspendLayout();
			this.SuspendLayout();
			// 
			// nudLine
			// 
			this.nudLine.Location = new System.Drawing.Point(181, 19);
			this.nudLine.Name = "nudLine";
			this.nudLine.Size = new System.Drawing.Size(78, 20);
			this.nudLine.TabIndex = 0;
			this.nudLine.ValueChanged += new System.EventHandler(this.nudLine_ValueChanged);
			this.nudLine.Enter += new System.EventHandler(this.nudLine_Enter);
			this.nudLine.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudLine_KeyPress);
			this.nudLine.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudLine_KeyUp);
			// 
			// tbLine
			// 
			this.tbLine.AutoSize = false;
			this.tbLine.Location = new System.Drawing.Point(6, 45);
			this.tbLine.Margin = new System.Windows.Forms.Padding(0);
			this.tbLine.Name = "tbLine";
			this.tbLine.Size = new System.Drawing.Size(259, 43);
			this.tbLine.TabIndex = 1;
			this.tbLine.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.tbLine.Scroll += new System.EventHandler(this.tbLine_Scroll);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(127, 109);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnGoto
			// 
			this.btnGoto.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnGoto.Location = new System.Drawing.Point(208, 109);
			this.btnGoto.Name = "btnGoto";
			this.btnGoto.Size = new System.Drawing.Size(75, 23);
			this.btnGoto.TabIndex = 3;
			this.btnGoto.Text = "Goto";
			this.btnGoto.UseVisualStyleBackColor = true;
			this.btnGoto.Click += new System.EventHandler(this.btnGoto_Click);
			// 
			// gbRowNumber
			// 
			this.gbRowNumber.Controls.Add(this.tbLine);
			this.gbRowNumber.Controls.Add(this.nudLine);
			this.gbRowNumber.Location = new System.Drawing.Point(12, 12);
			this.gbRowNumber.Name = "gbRowNumber";
			this.gbRowNumber.Size = new System.Drawing.Size(271, 91);
			this.gbRowNumber.TabIndex = 0;
			this.gbRowNumber.TabStop = false;
			this.gbRowNumber.Text = "Row Number";
			// 
			// Form_GotoRow
			// 
			this.AcceptButton = this.btnGoto;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(295, 143);
			this.Controls.Add(this.gbRowNumber);
			this.Controls.Add(this.btnGoto);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_GotoRow";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Goto Row";
			((System.ComponentModel.ISupportInitialize)(this.nudLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbLine)).EndInit();
			this.gbRowNumber.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.NumericUpDown nudLine;
		private System.Windows.Forms.TrackBar tbLine;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnGoto;
		private System.Windows.Forms.GroupBox gbRowNumber;
	}
}
