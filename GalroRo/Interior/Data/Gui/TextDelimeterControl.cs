/*
 * A WinForms user control for choosing the record and field delimiters of delimited text, and
 * whether the first row is a header. Each delimiter is held only as the text of its combo box, and
 * the header flag as the check box state; the public properties read and write these controls
 * directly. On load, preset entries are added to four of the boxes. Picking a preset copies its
 * value into the box text after the selection event finishes. Typing, picking or toggling the
 * header box raises DelimetersChanged so a host can reread the properties.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Drawing;

using GalroRo.Interior.Text;
using GalroRo.Interior.Data;
using GalroRo.Interior.Forms.Collections;

namespace GalroRo.Interior.Data.Gui
{
    public class TextDelimeterControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.CheckBox cbHasHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbRecordClose;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbRecordOpen;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbFieldSeparate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbFieldClose;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbFieldOpen;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TextDelimeterControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


        #region PROPERTIES

		/// <summary>
		/// Each delimiter property returns whatever text the box holds, whether typed freely or
		/// copied from a preset, and setting it replaces that text without raising
		/// DelimetersChanged.
		/// </summary>
		public string RecordOpen
		{
            get { return cbRecordOpen.Text; }
            set { this.cbRecordOpen.Text = value; }
        }

        public string RecordClose
        {
            get { return cbRecordClose.Text; }
            set { this.cbRecordClose.Text = value; }
        }
 
        public string FieldOpen
        {
            get { return cbFieldOpen.Text; }
            set { this.cbFieldOpen.Text = value; }
       }
        
        public string FieldClose
        {
			get { return cbFieldClose.Text; }
			set { this.cbFieldClose.Text = value; }
        }

        public string FieldSeparate
        {
			get { return cbFieldSeparate.Text; }
			set { this.cbFieldSeparate.Text = value; }
         }
       
        public bool HasHeader
        {
            get { return cbHasHeader.Checked; }
            set { cbHasHeader.Checked = value; }
        }
        #endregion

        #region EVENTS

        /// <summary>
        /// Raised with this control as sender and EventArgs.Empty, so handlers must read the
        /// properties to learn the new values.
        /// </summary>
        public event System.EventHandler DelimetersChanged;


        private void TextDelimeterControl_Load(object sender, System.EventArgs e)
        {
            GUI_Initialise();
        }

        private void ComboBox_TextUpdate(object sender, System.EventArgs e)
        {
            FireChangedEvent();
        }

        private void cbHasHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            FireChangedEvent();
        }

        /// <summary>
        /// The selected entry's Value, not its display text, becomes the box text. Picking "Comma
        /// (,)" in the field separator box leaves "," as FieldSeparate.
        /// </summary>
        private void ComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            ComboBox oBox = sender as ComboBox;

            ListEntry oSelected = oBox.SelectedItem as ListEntry;
            
            if (oSelected != null)
            {
                // "None" entries carry a null Value, so picking one clears the box text to an
                // empty string.
                string strValue = string.Empty;

                if (! string.IsNullOrEmpty((string)oSelected.Value))
                    strValue = (string)oSelected.Value;
            
                // BeginInvoke posts the update to the message queue so the text is written after
                // the combo box has finished applying the selected item. Setting Text directly
                // here would be overwritten by that step.
                BeginInvoke(new SetComboText(this.UpdateComboText), new object[] { oBox, strValue });                
            }
        }

        private delegate void SetComboText(ComboBox cbTarget, string strValue);

        /// <summary>
        /// TextUpdate fires only for user edits, not for programmatic Text changes, so the change
        /// event is raised here explicitly.
        /// </summary>
        private void UpdateComboText(ComboBox cbTarget, string strValue)
        {
            cbTarget.Text = strValue;

            FireChangedEvent();
        }

        #endregion

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void FireChangedEvent()
        {
            if (DelimetersChanged != null)
                DelimetersChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// cbRecordOpen gets no presets, so its value can only be typed. The field open and close
        /// lists use the same order, so matching positions give matching pairs such as "(" and ")".
        /// </summary>
        private void GUI_Initialise()
        {
            cbFieldSeparate.Items.Add(new ListEntry("None", null));
            // "\\t" here and the record close values are literal backslash-letter pairs, not
            // control characters. For example, "\\r\\n" is four characters long.
            cbFieldSeparate.Items.Add(new ListEntry("Tab", "\\t"));
            cbFieldSeparate.Items.Add(new ListEntry("Comma (,)", ","));
            cbFieldSeparate.Items.Add(new ListEntry("Pipe (|)", "|"));
            cbFieldSeparate.Items.Add(new ListEntry("Space ( )", " "));

            cbFieldOpen.Items.Add(new ListEntry("None", null));
            cbFieldOpen.Items.Add(new ListEntry("Quote (\"-\")", "\""));
            cbFieldOpen.Items.Add(new ListEntry("Single Quote ('-')", "\'"));
            cbFieldOpen.Items.Add(new ListEntry("Bracket ((-))", "("));
            cbFieldOpen.Items.Add(new ListEntry("Square Braket ([-])", "["));
            cbFieldOpen.Items.Add(new ListEntry("Curly Braket ({-})", "{"));

            cbFieldClose.Items.Add(new ListEntry("None", null));
            cbFieldClose.Items.Add(new ListEntry("Quote (\"-\")", "\""));
            cbFieldClose.Items.Add(new ListEntry("Single Quote ('-')", "\'"));
            cbFieldClose.Items.Add(new ListEntry("Bracket ((-))", ")"));
            cbFieldClose.Items.Add(new ListEntry("Square Braket ([-])", "]"));
            cbFieldClose.Items.Add(new ListEntry("Curly Braket ({-})", "}"));

            cbRecordClose.Items.Add(new ListEntry("None", null));
            cbRecordClose.Items.Add(new ListEntry("CR", "\\r"));
            cbRecordClose.Items.Add(new ListEntry("NL", "\\n"));
            cbRecordClose.Items.Add(new ListEntry("CR/NL", "\\r\\n"));
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is released only on an explicit dispose, not when called from
            // a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            cbHasHeader = new System.Windows.Forms.CheckBox();
            label1 = new System.Windows.Forms.Label();
            cbRecordClose = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            cbRecordOpen = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            cbFieldSeparate = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            cbFieldClose = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            cbFieldOpen = new System.Windows.Forms.ComboBox();
            SuspendLayout();
            // 
            // cbHasHeader
            // 
            cbHasHeader.AutoSize = true;
            cbHasHeader.Location = new System.Drawing.Point(6, 142);
            cbHasHeader.Name = "cbHasHeader";
            cbHasHeader.Size = new System.Drawing.Size(140, 17);
            cbHasHeader.TabIndex = 32;
            cbHasHeader.Text = "First row is a header row";
            cbHasHeader.UseVisualStyleBackColor = true;
            cbHasHeader.CheckedChanged += new System.EventHandler(cbHasHeader_CheckedChanged);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 26);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(76, 20);
            label1.TabIndex = 31;
            label1.Text = "Record Close";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbRecordClose
            // 
            cbRecordClose.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            cbRecordClose.Location = new System.Drawing.Point(83, 26);
            cbRecordClose.Name = "cbRecordClose";
            cbRecordClose.Size = new System.Drawing.Size(136, 21);
            cbRecordClose.TabIndex = 23;
            cbRecordClose.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectionChangeCommitted);
            cbRecordClose.TextUpdate += new System.EventHandler(ComboBox_TextUpdate);
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(76, 20);
            label5.TabIndex = 30;
            label5.Text = "Record Open";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbRecordOpen
            // 
            cbRecordOpen.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            cbRecordOpen.Location = new System.Drawing.Point(83, 0);
            cbRecordOpen.Name = "cbRecordOpen";
            cbRecordOpen.Size = new System.Drawing.Size(136, 21);
            cbRecordOpen.TabIndex = 22;
            cbRecordOpen.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectionChangeCommitted);
            cbRecordOpen.TextUpdate += new System.EventHandler(ComboBox_TextUpdate);
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(3, 111);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(76, 20);
            label4.TabIndex = 29;
            label4.Text = "Field Separate";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbFieldSeparate
            // 
            cbFieldSeparate.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            cbFieldSeparate.Location = new System.Drawing.Point(83, 111);
            cbFieldSeparate.Name = "cbFieldSeparate";
            cbFieldSeparate.Size = new System.Drawing.Size(136, 21);
            cbFieldSeparate.TabIndex = 26;
            cbFieldSeparate.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectionChangeCommitted);
            cbFieldSeparate.TextUpdate += new System.EventHandler(ComboBox_TextUpdate);
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(3, 85);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(76, 20);
            label3.TabIndex = 28;
            label3.Text = "Field Close";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbFieldClose
            // 
            cbFieldClose.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            cbFieldClose.Location = new System.Drawing.Point(83, 85);
            cbFieldClose.Name = "cbFieldClose";
            cbFieldClose.Size = new System.Drawing.Size(136, 21);
            cbFieldClose.TabIndex = 25;
            cbFieldClose.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectionChangeCommitted);
            cbFieldClose.TextUpdate += new System.EventHandler(ComboBox_TextUpdate);
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(3, 59);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(76, 20);
            label2.TabIndex = 27;
            label2.Text = "Field Open";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbFieldOpen
            // 
            cbFieldOpen.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            cbFieldOpen.Location = new System.Drawing.Point(83, 59);
            cbFieldOpen.Name = "cbFieldOpen";
            cbFieldOpen.Size = new System.Drawing.Size(136, 21);
            cbFieldOpen.TabIndex = 24;
            cbFieldOpen.SelectionChangeCommitted += new System.EventHandler(ComboBox_SelectionChangeCommitted);
            cbFieldOpen.TextUpdate += new System.EventHandler(ComboBox_TextUpdate);
            // 
            // TextDelimeterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(cbHasHeader);
            this.Controls.Add(label1);
            this.Controls.Add(cbRecordClose);
            this.Controls.Add(label5);
            this.Controls.Add(cbRecordOpen);
            this.Controls.Add(label4);
            this.Controls.Add(cbFieldSeparate);
            this.Controls.Add(label3);
            this.Controls.Add(cbFieldClose);
            this.Controls.Add(label2);
            this.Controls.Add(cbFieldOpen);
            this.Name = "TextDelimeterControl";
            this.Size = new System.Drawing.Size(219, 165);
            this.Load += new System.EventHandler(this.TextDelimeterControl_Load);
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
