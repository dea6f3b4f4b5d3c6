/*
 * Edits how reports look through a live preview control, and sets two general options: line
 * numbers and the maximum column width. The preview control is the only working copy of a style.
 * The font and colour links change it through shared dialogs. Appearance_Load fills it from user
 * settings, and Appearance_Save writes it back under a key that is the list box item with its
 * spaces removed. The general options are read into their controls when the form loads and are
 * written only from the Done button, which is also the only place that calls
 * ExecutionContext.Current.SaveSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Forms;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Text;
using GalroRo.Interior.Data;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Forms;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.SettingsSpecialised;

namespace GalroRo.Products.TabularTextEditor
{
	public class Form_Settings : Form
	{
		#region Private Member Variables

		/// <summary>
		/// Holds the list box text of the style whose values are in the preview right now. The
		/// selection handler reads it before a new style is loaded and sets it afterwards.
		/// </summary>
		string strLastStyle = String.Empty;

		private ColorDialog colorDialog;
		private Button btnDone;
		private ToolTip toolTip;
		private TabControl tcMain;
		private TabPage tpAppearance;
		private LinkLabel lnkHeadBackColour;
		private ErrorProvider errorProvider;
		private ListBox lbReportStyle;
		private GroupBox gbHeader;
		private GroupBox gbReport;
		private LinkLabel lnkReportFont;
		private LinkLabel lnkReportAltBackColour;
		private LinkLabel lnkReportBackColour;
		/// <summary>
		/// Serves as both the preview and the store being edited. Its header and report font and
		/// colour properties are the values ViewStyle loads into and saves from.
		/// </summary>
		private Control_ViewReport control_ViewReport;
		private FontDialog fontDialog;
		private Button btnStyleReset;
		private LinkLabel lnkHeadFont;
		private LinkLabel lnkHeadFontColour;
		private LinkLabel lnkReportFontColour;
		private TabPage tpGeneral;
		private GroupBox gbMaxColumnWidth;
		/// <summary>
		/// InitializeComponent limits this box to 20 through 2000 and starts it at 200.
		/// </summary>
		private NumericUpDown nudMaxWidthWidth;
		private RadioButton rbMaxWidthNo;
		private RadioButton rbMaxWidthYes;
		private CheckBox cbShowLineNumbers;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Public Methods

		public Form_Settings()
		{
			// Must run first, because it creates every control that the following lines touch.
			InitializeComponent();

			// Set the tags to indicate each colour
			lnkReportBackColour.Tag   = 0;
			lnkHeadBackColour.Tag     = 1;
			lnkReportAltBackColour.Tag = 2;

			// Initialise the preview
			InitialisePreview();
		}

		#endregion

		#region Inherited Methods

		/// <summary>
		/// The tool tip and the error provider were created with components as their container, so
		/// disposing components here releases them along with the form.
		/// </summary>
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
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.btnDone = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lnkHeadBackColour = new System.Windows.Forms.LinkLabel();
			this.lnkReportAltBackColour = new System.Windows.Forms.LinkLabel();
			this.lnkReportBackColour = new System.Windows.Forms.LinkLabel();
			this.btnStyleReset = new System.Windows.Forms.Button();
			this.lbReportStyle = new System.Windows.Forms.ListBox();
			this.lnkHeadFontColour = new System.Windows.Forms.LinkLabel();
			this.lnkHeadFont = new System.Windows.Forms.LinkLabel();
			this.lnkReportFontColour = new System.Windows.Forms.LinkLabel();
			this.lnkReportFont = new System.Windows.Forms.LinkLabel();
			this.control_ViewReport = new Control_ViewReport();
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tpAppearance = new System.Windows.Forms.TabPage();
			this.gbHeader = new System.Windows.Forms.GroupBox();
			this.gbReport = new System.Windows.Forms.GroupBox();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.cbShowLineNumbers = new System.Windows.Forms.CheckBox();
			this.gbMaxColumnWidth = new System.Windows.Forms.GroupBox();
			this.nudMaxWidthWidth = new System.Windows.Forms.NumericUpDown();
			this.rbMaxWidthNo = new System.Windows.Forms.RadioButton();
			this.rbMaxWidthYes = new System.Windows.Forms.RadioButton();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.tcMain.SuspendLayout();
			this.tpAppearance.SuspendLayout();
			this.gbHeader.SuspendLayout();
			this.gbReport.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.gbMaxColumnWidth.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxWidthWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			// 
			// btnDone
			// 
			this.btnDone.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnDone.Location = new System.Drawing.Point(417, 301);
			this.btnDone.Name = "btnDone";
			this.btnDone.Size = new System.Drawing.Size(75, 24);
			this.btnDone.TabIndex = 1;
			this.btnDone.Text = "Done";
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// lnkHeadBackColour
			// 
			this.lnkHeadBackColour.Location = new System.Drawing.Point(12, 60);
			this.lnkHeadBackColour.Name = "lnkHeadBackColour";
			this.lnkHeadBackColour.Size = new System.Drawing.Size(84, 16);
			this.lnkHeadBackColour.TabIndex = 1;
			this.lnkHeadBackColour.TabStop = true;
			this.lnkHeadBackColour.Text = "Back Colour";
			this.toolTip.SetToolTip(this.lnkHeadBackColour, "Click to change the background colour of the report title");
			this.lnkHeadBackColour.Click += new System.EventHandler(this.lnkHeadBackColour_Click);
			// 
			// lnkReportAltBackColour
			// 
			this.lnkReportAltBackColour.Location = new System.Drawing.Point(12, 60);
			this.lnkReportAltBackColour.Name = "lnkReportAltBackColour";
			this.lnkReportAltBackColour.Size = new System.Drawing.Size(84, 16);
			this.lnkReportAltBackColour.TabIndex = 1;
			this.lnkReportAltBackColour.TabStop = true;
			this.lnkReportAltBackColour.Text = "Alt Back Colour";
			this.toolTip.SetToolTip(this.lnkReportAltBackColour, "Click to change the alternating background colour of the report");
			this.lnkReportAltBackColour.Click += new System.EventHandler(this.lnkReportAltBackColour_Click);
			// 
			// lnkReportBackColour
			// 
			this.lnkReportBackColour.Location = new System.Drawing.Point(12, 80);
			this.lnkReportBackColour.Name = "lnkReportBackColour";
			this.lnkReportBackColour.Size = new System.Drawing.Size(84, 16);
			this.lnkReportBackColour.TabIndex = 2;
			this.lnkReportBackColour.TabStop = true;
			this.lnkReportBackColour.Text = "Back Colour";
			this.toolTip.SetToolTip(this.lnkReportBackColour, "Click to change the background colour of the report");
			this.lnkReportBackColour.Click += new System.EventHandler(this.lnkReportBackColour_Click);
			// 
			// btnStyleReset
			// 
			this.btnStyleReset.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnStyleReset.Location = new System.Drawing.Point(115, 221);
			this.btnStyleReset.Name = "btnStyleReset";
			this.btnStyleReset.Size = new System.Drawing.Size(75, 24);
			this.btnStyleReset.TabIndex = 1;
			this.btnStyleReset.Text = "Reset";
			this.toolTip.SetToolTip(this.btnStyleReset, "Click to set all styles to their origional values");
			this.btnStyleReset.Click += new System.EventHandler(this.btnStyleReset_Click);
			// 
			// lbReportStyle
			// 
			this.lbReportStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lbReportStyle.IntegralHeight = false;
			this.lbReportStyle.Items.AddRange(new object[] {
															   "Main Report",
															   "Filtered Report",
															   "Quick Find",
															   "Summary"});
			this.lbReportStyle.Location = new System.Drawing.Point(8, 8);
			this.lbReportStyle.Name = "lbReportStyle";
			this.lbReportStyle.Size = new System.Drawing.Size(88, 237);
			this.lbReportStyle.TabIndex = 0;
			this.toolTip.SetToolTip(this.lbReportStyle, "The report style currently being shown");
			this.lbReportStyle.SelectedIndexChanged += new System.EventHandler(this.lbReportStyle_SelectedIndexChanged);
			// 
			// lnkHeadFontColour
			// 
			this.lnkHeadFontColour.Location = new System.Drawing.Point(12, 40);
			this.lnkHeadFontColour.Name = "lnkHeadFontColour";
			this.lnkHeadFontColour.Size = new System.Drawing.Size(84, 16);
			this.lnkHeadFontColour.TabIndex = 3;
			this.lnkHeadFontColour.TabStop = true;
			this.lnkHeadFontColour.Text = "Font Colour";
			this.toolTip.SetToolTip(this.lnkHeadFontColour, "Click to change the typeface colour of the report title");
			this.lnkHeadFontColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHeadFontColour_LinkClicked);
			// 
			// lnkHeadFont
			// 
			this.lnkHeadFont.Location = new System.Drawing.Point(12, 20);
			this.lnkHeadFont.Name = "lnkHeadFont";
			this.lnkHeadFont.Size = new System.Drawing.Size(84, 16);
			this.lnkHeadFont.TabIndex = 2;
			this.lnkHeadFont.TabStop = true;
			this.lnkHeadFont.Text = "Font";
			this.toolTip.SetToolTip(this.lnkHeadFont, "Click to change the typeface of the report title");
			this.lnkHeadFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHeadFont_LinkClicked);
			// 
			// lnkReportFontColour
			// 
			this.lnkReportFontColour.Location = new System.Drawing.Point(12, 40);
			this.lnkReportFontColour.Name = "lnkReportFontColour";
			this.lnkReportFontColour.Size = new System.Drawing.Size(84, 16);
			this.lnkReportFontColour.TabIndex = 3;
			this.lnkReportFontColour.TabStop = true;
			this.lnkReportFontColour.Text = "Font Colour";
			this.toolTip.SetToolTip(this.lnkReportFontColour, "Click to change the typeface colour of the report");
			this.lnkReportFontColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReportFontColour_LinkClicked);
			// 
			// lnkReportFont
			// 
			this.lnkReportFont.Location = new System.Drawing.Point(12, 20);
			this.lnkReportFont.Name = "lnkReportFont";
			this.lnkReportFont.Size = new System.Drawing.Size(84, 16);
			this.lnkReportFont.TabIndex = 0;
			this.lnkReportFont.TabStop = true;
			this.lnkReportFont.Text = "Font";
			this.toolTip.SetToolTip(this.lnkReportFont, "Click to change the typeface of the report");
			this.lnkReportFont.Click += new System.EventHandler(this.lnkReportFont_Click);
			// 
			// control_ViewReport
			// 
			this.control_ViewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.control_ViewReport.HeaderBackColor = System.Drawing.SystemColors.Info;
			this.control_ViewReport.HeaderFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.control_ViewReport.HeaderFontColor = System.Drawing.SystemColors.ControlText;
			this.control_ViewReport.Location = new System.Drawing.Point(209, 16);
			this.control_ViewReport.MaxColumnWidth = -1;
			this.control_ViewReport.Name = "control_ViewReport";
			this.control_ViewReport.ReportAlternatingBackColor = System.Drawing.SystemColors.Window;
			this.control_ViewReport.ReportBackColor = System.Drawing.SystemColors.Window;
			this.control_ViewReport.ReportFont = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.control_ViewReport.ReportFontColor = System.Drawing.SystemColors.ControlText;
			this.control_ViewReport.BaseSource = null;
			this.control_ViewReport.ShowLineNumbers = true;
			this.control_ViewReport.Size = new System.Drawing.Size(260, 229);
			this.control_ViewReport.TabIndex = 8;
			this.toolTip.SetToolTip(this.control_ViewReport, "Preview of the currently selected style");
			// 
			// tcMain
			// 
			this.tcMain.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tcMain.Controls.Add(this.tpAppearance);
			this.tcMain.Controls.Add(this.tpGeneral);
			this.tcMain.Location = new System.Drawing.Point(12, 12);
			this.tcMain.MinimumSize = new System.Drawing.Size(460, 250);
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			this.tcMain.Size = new System.Drawing.Size(480, 285);
			this.tcMain.TabIndex = 0;
			// 
			// tpAppearance
			// 
			this.tpAppearance.Controls.Add(this.btnStyleReset);
			this.tpAppearance.Controls.Add(this.control_ViewReport);
			this.tpAppearance.Controls.Add(this.lbReportStyle);
			this.tpAppearance.Controls.Add(this.gbHeader);
			this.tpAppearance.Controls.Add(this.gbReport);
			this.tpAppearance.Location = new System.Drawing.Point(4, 22);
			this.tpAppearance.Name = "tpAppearance";
			this.tpAppearance.Size = new System.Drawing.Size(472, 259);
			this.tpAppearance.TabIndex = 1;
			this.tpAppearance.Text = "Appearance";
			this.tpAppearance.UseVisualStyleBackColor = true;
			// 
			// gbHeader
			// 
			this.gbHeader.Controls.Add(this.lnkHeadFontColour);
			this.gbHeader.Controls.Add(this.lnkHeadFont);
			this.gbHeader.Controls.Add(this.lnkHeadBackColour);
			this.gbHeader.Location = new System.Drawing.Point(100, 8);
			this.gbHeader.Name = "gbHeader";
			this.gbHeader.Size = new System.Drawing.Size(100, 80);
			this.gbHeader.TabIndex = 5;
			this.gbHeader.TabStop = false;
			this.gbHeader.Text = "Header";
			// 
			// gbReport
			// 
			this.gbReport.Controls.Add(this.lnkReportFontColour);
			this.gbReport.Controls.Add(this.lnkReportAltBackColour);
			this.gbReport.Controls.Add(this.lnkReportBackColour);
			this.gbReport.Controls.Add(this.lnkReportFont);
			this.gbReport.Location = new System.Drawing.Point(100, 96);
			this.gbReport.Name = "gbReport";
			this.gbReport.Size = new System.Drawing.Size(100, 104);
			this.gbReport.TabIndex = 7;
			this.gbReport.TabStop = false;
			this.gbReport.Text = "Report";
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.cbShowLineNumbers);
			this.tpGeneral.Controls.Add(this.gbMaxColumnWidth);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Size = new System.Drawing.Size(472, 259);
			this.tpGeneral.TabIndex = 3;
			this.tpGeneral.Text = "General";
			this.tpGeneral.UseVisualStyleBackColor = true;
			// 
			// cbShowLineNumbers
			// 
			this.cbShowLineNumbers.AutoSize = true;
			this.cbShowLineNumbers.Location = new System.Drawing.Point(19, 13);
			this.cbShowLineNumbers.Name = "cbShowLineNumbers";
			this.cbShowLineNumbers.Size = new System.Drawing.Size(127, 17);
			this.cbShowLineNumbers.TabIndex = 2;
			this.cbShowLineNumbers.Text = "Shown Line Numbers";
			this.cbShowLineNumbers.UseVisualStyleBackColor = true;
			// 
			// gbMaxColumnWidth
			// 
			this.gbMaxColumnWidth.Controls.Add(this.nudMaxWidthWidth);
			this.gbMaxColumnWidth.Controls.Add(this.rbMaxWidthNo);
			this.gbMaxColumnWidth.Controls.Add(this.rbMaxWidthYes);
			this.gbMaxColumnWidth.Location = new System.Drawing.Point(13, 42);
			this.gbMaxColumnWidth.Name = "gbMaxColumnWidth";
			this.gbMaxColumnWidth.Size = new System.Drawing.Size(193, 68);
			this.gbMaxColumnWidth.TabIndex = 1;
			this.gbMaxColumnWidth.TabStop = false;
			this.gbMaxColumnWidth.Text = "Maximum Column Width";
			// 
			// nudMaxWidthWidth
			// 
			this.nudMaxWidthWidth.Location = new System.Drawing.Point(108, 19);
			this.nudMaxWidthWidth.Maximum = new decimal(new int[] {
																	  2000,
																	  0,
																	  0,
																	  0});
			this.nudMaxWidthWidth.Minimum = new decimal(new int[] {
																	  20,
																	  0,
																	  0,
																	  0});
			this.nudMaxWidthWidth.Name = "nudMaxWidthWidth";
			this.nudMaxWidthWidth.Size = new System.Drawing.Size(77, 20);
			this.nudMaxWidthWidth.TabIndex = 2;
			this.nudMaxWidthWidth.Value = new decimal(new int[] {
																	200,
																	0,
																	0,
																	0});
			// 
			// rbMaxWidthNo
			// 
			this.rbMaxWidthNo.AutoSize = true;
			this.rbMaxWidthNo.Location = new System.Drawing.Point(6, 42);
			this.rbMaxWidthNo.Name = "rbMaxWidthNo";
			this.rbMaxWidthNo.Size = new System.Drawing.Size(86, 17);
			this.rbMaxWidthNo.TabIndex = 1;
			this.rbMaxWidthNo.TabStop = true;
			this.rbMaxWidthNo.Text = "No Maximum";
			this.rbMaxWidthNo.UseVisualStyleBackColor = true;
			this.rbMaxWidthNo.CheckedChanged += new System.EventHandler(this.rbMaxWidthNo_CheckedChanged);
			// 
			// rbMaxWidthYes
			// 
			this.rbMaxWidthYes.AutoSize = true;
			this.rbMaxWidthYes.Location = new System.Drawing.Point(6, 19);
			this.rbMaxWidthYes.Name = "rbMaxWidthYes";
			this.rbMaxWidthYes.Size = new System.Drawing.Size(53, 17);
			this.rbMaxWidthYes.TabIndex = 0;
			this.rbMaxWidthYes.TabStop = true;
			this.rbMaxWidthYes.Text = "Width";
			this.rbMaxWidthYes.UseVisualStyleBackColor = true;
			this.rbMaxWidthYes.CheckedChanged += new System.EventHandler(this.rbMaxWidthYes_CheckedChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// fontDialog
			// 
			this.fontDialog.AllowScriptChange = false;
			this.fontDialog.AllowVerticalFonts = false;
			this.fontDialog.FontMustExist = true;
			this.fontDialog.MaxSize = 100;
			this.fontDialog.MinSize = 8;
			// 
			// Form_Settings
			// 
			this.AcceptButton = this.btnDone;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 337);
			this.Controls.Add(this.tcMain);
			this.Controls.Add(this.btnDone);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(520, 375);
			this.Name = "Form_Settings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.Form_Settings_Load);
			this.tcMain.ResumeLayout(false);
			this.tpAppearance.ResumeLayout(false);
			this.gbHeader.ResumeLayout(false);
			this.gbReport.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpGeneral.PerformLayout();
			this.gbMaxColumnWidth.ResumeLayout(false);
			this.gbMaxColumnWidth.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxWidthWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#endregion

		#region Events

		private void Form_Settings_Load(object sender, EventArgs e)
		{
			// Moving the selection from -1 to 0 raises SelectedIndexChanged, which loads the "Main
			// Report" style into the preview.
			lbReportStyle.SelectedIndex = 0;

			// Fills the General tab from the Appearance\General settings path.
			Settings_Load();
		}

		/// <summary>
		/// Saves the outgoing style before loading the new one, so edits made in the preview belong
		/// to the style that was showing. strLastStyle starts empty, so the first selection saves
		/// nothing. It must be updated only after loading, or the next switch would save under the
		/// wrong name.
		/// </summary>
		private void lbReportStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Save the old one
			Appearance_Save(strLastStyle);
			// Load the new one
			Appearance_Load((string)lbReportStyle.SelectedItem);
			strLastStyle = (string)lbReportStyle.SelectedItem;
		}

		/// <summary>
		/// Resets only the style settings; the General tab keeps its values. strLastStyle still
		/// names the style being shown, so the next switch saves the reset values back under that
		/// name.
		/// </summary>
		private void btnStyleReset_Click(object sender, EventArgs e)
		{
			// Resets every style under the reports path, then reloads the current one so the
			// preview shows the reset values.
			ViewStyle.Style_ResetSettings(ExecutionContext.Current.UserSettings, @"Appearance\Reports");

			// Reload the settings
			Appearance_Load((string)lbReportStyle.SelectedItem);
		}

		private void lnkHeadFont_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The dialog starts from the preview's current font. OK edits from that font, and
			// Cancel leaves the preview untouched.
			fontDialog.Font = control_ViewReport.HeaderFont;
			if (fontDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.HeaderFont = fontDialog.Font;
		}

		private void lnkHeadFontColour_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// One ColorDialog serves all five colour links. Setting its Color before each
			// ShowDialog stops one link's colour from leaking into another link's dialog.
			colorDialog.Color = control_ViewReport.HeaderFontColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.HeaderFontColor = colorDialog.Color;
		}

		private void lnkHeadBackColour_Click(object sender, EventArgs e)
		{
			colorDialog.Color = control_ViewReport.HeaderBackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.HeaderBackColor = colorDialog.Color;
		}

		private void lnkReportFont_Click(object sender, EventArgs e)
		{
			fontDialog.Font = control_ViewReport.ReportFont;
			if (fontDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.ReportFont = fontDialog.Font;
		}

		private void lnkReportFontColour_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			colorDialog.Color = control_ViewReport.ReportFontColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.ReportFontColor = colorDialog.Color;
		}

		private void lnkReportBackColour_Click(object sender, EventArgs e)
		{
			colorDialog.Color = control_ViewReport.ReportBackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.ReportBackColor = colorDialog.Color;
		}

		private void lnkReportAltBackColour_Click(object sender, EventArgs e)
		{
			colorDialog.Color = control_ViewReport.ReportAlternatingBackColor;
			if (colorDialog.ShowDialog() == DialogResult.OK)
				control_ViewReport.ReportAlternatingBackColor = colorDialog.Color;
		}

		private void rbDefCellString_CheckedChanged(object sender, EventArgs e)
		{
			GUIUpdate();
		}

		private void rbDefCellText_CheckedChanged(object sender, EventArgs e)
		{
			GUIUpdate();
		}

		/// <summary>
		/// Both radio buttons call GUIUpdate, because checking one unchecks the other, so either
		/// event can change which option is active.
		/// </summary>
		private void rbMaxWidthYes_CheckedChanged(object sender, EventArgs e)
		{
			GUIUpdate();
		}

		private void rbMaxWidthNo_CheckedChanged(object sender, EventArgs e)
		{
			GUIUpdate();
		}

		private void btnDone_Click(object sender, EventArgs e)
		{
			// Switching styles is the only other place a style is saved, so the style still
			// showing must be saved here. Settings_Save then writes the general options and
			// persists everything.
			Appearance_Save((string)lbReportStyle.SelectedItem);
			Settings_Save();

			// btnDone also carries DialogResult.OK, so a caller that showed this form modally sees
			// OK once it closes.
			Close();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Called from the radio button events, including the ones raised while Settings_Load sets
		/// the stored choice.
		/// </summary>
		private void GUIUpdate()
		{
			// The width box is only editable while "Width" is chosen.
			nudMaxWidthWidth.Enabled = rbMaxWidthYes.Checked;
		}

		/// <summary>
		/// ViewStyle copies the stored values for the Appearance\Reports\&lt;name&gt; entry into
		/// control_ViewReport. This overwrites any edits in the preview that have not been saved.
		/// </summary>
		private void Appearance_Load(string strName)
		{
			// Spaces are stripped to form the settings key, so "Main Report" is stored as
			// "MainReport". An empty name loads nothing.
			strName = strName.Replace(" ", String.Empty);

			if (strName.Length > 0)
				ViewStyle.Style_LoadSettings(ExecutionContext.Current.UserSettings, @"Appearance\Reports", strName, control_ViewReport);
		}

		/// <summary>
		/// Reads the preview's current fonts and colours and stores them under the same
		/// Appearance\Reports\&lt;name&gt; key that Appearance_Load uses.
		/// </summary>
		private void Appearance_Save(string strName)
		{
			// An empty name saves nothing, which covers the first selection when no style was
			// showing before.
			strName = strName.Replace(" ", String.Empty);

			if (strName.Length > 0)
				ViewStyle.Style_SaveSettings(ExecutionContext.Current.UserSettings, @"Appearance\Reports", strName, control_ViewReport);
		}

		private void Settings_Load()
		{
			// When a key is missing, GetValue falls back to the default given: line numbers on,
			// and -1 for the maximum width, meaning there is no maximum.
			Setting setGeneral = ExecutionContext.Current.UserSettings.AddPath(@"Appearance\General");

			// Show line numbers
			cbShowLineNumbers.Checked = setGeneral.GetValue<bool> ("ShownLineNumbers", true);

			// Column width
			int maxWidth = setGeneral.GetValue<int> ("MaximumColumnWidth", -1);

			// Setting these raises CheckedChanged, so GUIUpdate enables the width box to match.
			rbMaxWidthYes.Checked = maxWidth != -1;
			rbMaxWidthNo.Checked  = maxWidth == -1;

			// A stored width must lie within the box's 20 to 2000 range, or setting Value throws.
			if (maxWidth > -1)
				nudMaxWidthWidth.Value = maxWidth;
		}

		private void Settings_Save()
		{
			// The key names and the -1 value for no maximum must match Settings_Load, or saved
			// options would not come back the next time the form opens.
			Setting setGeneral = ExecutionContext.Current.UserSettings.AddPath(@"Appearance\General");

			// Show line numbers
			setGeneral["ShownLineNumbers"] = cbShowLineNumbers.Checked;

			// Column width
			setGeneral["MaximumColumnWidth"] = rbMaxWidthYes.Checked ? (int)nudMaxWidthWidth.Value : -1;

			// Save
			ExecutionContext.Current.SaveSettings();
		}

		/// <summary>
		/// Builds a five-row sample table with one text column, one date column and one decimal
		/// column, so the style changes have data to show in the preview.
		/// </summary>
		private void InitialisePreview()
		{
			Table tblPreview = new Table();
			tblPreview.Name = "Preview";

			tblPreview.Columns.BeginEdit();
			tblPreview.Columns.Add("Name", Column.ColumnType.Text);
			tblPreview.Columns.Add("Date", Column.ColumnType.DateTime);
			tblPreview.Columns.Add("Number", Column.ColumnType.Decimal);
			tblPreview.Columns.EndEdit();

			// Each row is created from the table, filled in by column name, then added to Rows.
			// The same variable is reused for the next row.
			Row row = tblPreview.CreateRow();
			row["Name"] = "One";
			row["Date"] = DateTime.Now;
			row["Number"] = (decimal)10;
			tblPreview.Rows.Add(row);

			row = tblPreview.CreateRow();
			row["Name"] = "Two";
			// 365.25 days is one year, allowing for leap years. 182.625 is half a year, so the
			// dates spread a year either side of today.
			row["Date"] = DateTime.Now - TimeSpan.FromDays(365.25);
			row["Number"] = (decimal)20;
			tblPreview.Rows.Add(row);

			row = tblPreview.CreateRow();
			row["Name"] = "Three";
			row["Date"] = DateTime.Now + TimeSpan.FromDays(365.25);
			row["Number"] = (decimal)30;
			tblPreview.Rows.Add(row);

			row = tblPreview.CreateRow();
			row["Name"] = "Four";
			row["Date"] = DateTime.Now - TimeSpan.FromDays(182.625);
			row["Number"] = "????";
			tblPreview.Rows.Add(row);

			row = tblPreview.CreateRow();
			row["Name"] = "Five";
			row["Date"] = DateTime.Now + TimeSpan.FromDays(182.625);
			row["Number"] = (decimal)-30;
			tblPreview.Rows.Add(row);

			// Editing is turned off before the table is attached, so the sample table cannot be
			// edited.
			this.control_ViewReport.EnableEditing = false;
			// Replaces the null BaseSource set in InitializeComponent, so the preview has rows to
			// draw in the chosen style.
			this.control_ViewReport.BaseSource = tblPreview.CreateSimpleView();
		}

		#endregion
	}
}
