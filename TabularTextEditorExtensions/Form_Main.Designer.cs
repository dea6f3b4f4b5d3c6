using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GalroRo.Interior.Data.Gui;

namespace GalroRo.Products.TabularTextEditorExtensions
{
    partial class Form_Main
    {
        private System.Windows.Forms.Label label6;
        private RadioButton rbAscFileNo;
        private RadioButton rbAscFileYes;
        private Label label7;
        private ComboBox tbExtension;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
            this.rbAscFileNo = new System.Windows.Forms.RadioButton();
            this.rbAscFileYes = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbExtension = new System.Windows.Forms.ComboBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textDelimeterControl = new GalroRo.Interior.Data.Gui.TextDelimeterControl();
            this.gbExtensions = new System.Windows.Forms.GroupBox();
            this.lbExtensions = new System.Windows.Forms.ListBox();
            this.btnDone = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.gbExtensions.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbAscFileNo
            // 
            this.rbAscFileNo.AutoSize = true;
            this.rbAscFileNo.Location = new System.Drawing.Point(291, 47);
            this.rbAscFileNo.Name = "rbAscFileNo";
            this.rbAscFileNo.Size = new System.Drawing.Size(39, 17);
            this.rbAscFileNo.TabIndex = 25;
            this.rbAscFileNo.TabStop = true;
            this.rbAscFileNo.Text = "No";
            this.rbAscFileNo.UseVisualStyleBackColor = true;
            this.rbAscFileNo.CheckedChanged += new System.EventHandler(this.rbAscFileNo_CheckedChanged);
            // 
            // rbAscFileYes
            // 
            this.rbAscFileYes.AutoSize = true;
            this.rbAscFileYes.Location = new System.Drawing.Point(242, 47);
            this.rbAscFileYes.Name = "rbAscFileYes";
            this.rbAscFileYes.Size = new System.Drawing.Size(43, 17);
            this.rbAscFileYes.TabIndex = 24;
            this.rbAscFileYes.TabStop = true;
            this.rbAscFileYes.Text = "Yes";
            this.rbAscFileYes.UseVisualStyleBackColor = true;
            this.rbAscFileYes.CheckedChanged += new System.EventHandler(this.rbAscFileYes_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(162, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "Associate File";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(162, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Extension";
            // 
            // tbExtension
            // 
            this.tbExtension.Location = new System.Drawing.Point(242, 21);
            this.tbExtension.Name = "tbExtension";
            this.tbExtension.Size = new System.Drawing.Size(100, 21);
            this.tbExtension.TabIndex = 18;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(368, 44);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 24);
            this.btnClear.TabIndex = 19;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSet
            // 
            this.btnSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSet.Location = new System.Drawing.Point(368, 14);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(75, 24);
            this.btnSet.TabIndex = 17;
            this.btnSet.Text = "Set";
            this.btnSet.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.textDelimeterControl);
            this.groupBox2.Location = new System.Drawing.Point(154, 74);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(289, 195);
            this.groupBox2.TabIndex = 21;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Seperator Tokens";
            // 
            // textDelimeterControl
            // 
            this.textDelimeterControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textDelimeterControl.FieldClose = "";
            this.textDelimeterControl.FieldOpen = "";
            this.textDelimeterControl.FieldSeparate = "";
            this.textDelimeterControl.HasHeader = false;
            this.textDelimeterControl.Location = new System.Drawing.Point(11, 19);
            this.textDelimeterControl.Name = "textDelimeterControl";
            this.textDelimeterControl.RecordClose = "";
            this.textDelimeterControl.RecordOpen = "";
            this.textDelimeterControl.Size = new System.Drawing.Size(272, 170);
            this.textDelimeterControl.TabIndex = 1;
            // 
            // gbExtensions
            // 
            this.gbExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.gbExtensions.Controls.Add(this.lbExtensions);
            this.gbExtensions.Location = new System.Drawing.Point(12, 12);
            this.gbExtensions.Name = "gbExtensions";
            this.gbExtensions.Size = new System.Drawing.Size(136, 257);
            this.gbExtensions.TabIndex = 20;
            this.gbExtensions.TabStop = false;
            this.gbExtensions.Text = "Extensions";
            // 
            // lbExtensions
            // 
            this.lbExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbExtensions.IntegralHeight = false;
            this.lbExtensions.Location = new System.Drawing.Point(8, 19);
            this.lbExtensions.Name = "lbExtensions";
            this.lbExtensions.Size = new System.Drawing.Size(122, 232);
            this.lbExtensions.TabIndex = 1;
            this.lbExtensions.SelectedIndexChanged += new System.EventHandler(this.lbExtensions_SelectedIndexChanged);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(368, 275);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.TabIndex = 26;
            this.btnDone.Text = "Done";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // Form_Main
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 310);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.rbAscFileNo);
            this.Controls.Add(this.rbAscFileYes);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbExtension);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbExtensions);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Main";
            this.Text = "Tabular Text Editor Extensions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Main_FormClosing);
            this.Load += new System.EventHandler(this.Form_Main_Load);
            this.groupBox2.ResumeLayout(false);
            this.gbExtensions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
        private Button btnClear;
        private Button btnSet;
        private GroupBox groupBox2;
        private TextDelimeterControl textDelimeterControl;
        private GroupBox gbExtensions;
        private ListBox lbExtensions;
        private Button btnDone;
    }
}
