/*
 * Keeps a view and a row index. Every navigation step changes the index and then calls ShowRecord,
 * which clamps the index to the view's current row count and refreshes the text, position label
 * and button states. The text box gets the plain-text layout, and Copy reuses that text alongside
 * a separately built HTML table of the same row. Escape and Close both close the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.GUI.ReportOutput;
using AFRM = GalroRo.ApplicationCore.Forms;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// Shows the rows of a view one record a page: each column's name and value on a line of its
    /// own. Copy puts the shown record on the clipboard as text and as an HTML table.
    /// </summary>
    public class Form_RowPerPage : Form
    {
        #region Variables
        private View _vwSource;
        private int _iRow;
        /// <summary>
        /// One formatter is reused for every record shown.
        /// </summary>
        private TextRecord _trText = new TextRecord();
        private TextBox tbRecord;
        private Label lblPosition;
        private Button btnPrevious;
        private Button btnNext;
        private Button btnCopy;
        private Button btnClose;
        #endregion

        #region Constructors
        public Form_RowPerPage(View vwSource, int iRow)
        {
            this._vwSource = vwSource;
            // The index may be out of range here, because ShowRecord clamps it.
            this._iRow = iRow;
            this.InitializeComponent();
            this.Text = vwSource.Name + " - Record per Page";
            // Must come after InitializeComponent, since it fills the controls.
            this.ShowRecord();
            this.ActiveControl = this.btnNext;
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            this.tbRecord = new TextBox();
            this.lblPosition = new Label();
            this.btnPrevious = new Button();
            this.btnNext = new Button();
            this.btnCopy = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // tbRecord
            // 
            this.tbRecord.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbRecord.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.tbRecord.Location = new Point(8, 8);
            this.tbRecord.Multiline = true;
            this.tbRecord.ReadOnly = true;
            this.tbRecord.ScrollBars = ScrollBars.Both;
            this.tbRecord.Size = new Size(456, 300);
            this.tbRecord.TabIndex = 0;
            this.tbRecord.WordWrap = false;
            // 
            // lblPosition
            // 
            this.lblPosition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblPosition.Location = new Point(8, 322);
            this.lblPosition.Size = new Size(130, 16);
            // 
            // buttons
            // 
            this.btnPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPrevious.Location = new Point(144, 318);
            this.btnPrevious.Size = new Size(75, 23);
            this.btnPrevious.TabIndex = 1;
            this.btnPrevious.Text = "< &Previous";
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new Point(225, 318);
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "&Next >";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCopy.Location = new Point(308, 318);
            this.btnCopy.Size = new Size(75, 23);
            this.btnCopy.TabIndex = 3;
            this.btnCopy.Text = "&Copy";
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(389, 318);
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // Form_RowPerPage
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(472, 349);
            this.Controls.AddRange(new Control[] { this.tbRecord, this.lblPosition, this.btnPrevious, this.btnNext, this.btnCopy, this.btnClose });
            this.MinimumSize = new Size(400, 200);
            this.Name = "Form_RowPerPage";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the record at the current position, kept within the rows the view has now.
        /// </summary>
        private void ShowRecord()
        {
            int iRows = this._vwSource.Rows.Count;
            // With 10 rows, an index of 12 becomes 9; with 0 rows, Min gives -1 and Max then gives
            // 0, so the checks below on iRows keep row 0 from being read.
            this._iRow = Math.Max(0, Math.Min(this._iRow, iRows - 1));
            this.tbRecord.Text = iRows > 0 ? this._trText.FormatRecord(this._vwSource, this._iRow) : string.Empty;
            this.lblPosition.Text = iRows > 0 ? string.Format("Record {0} of {1}", this._iRow + 1, iRows) : "No records";
            this.btnPrevious.Enabled = this._iRow > 0;
            // With no rows, 0 < -1 is false, so both navigation buttons end up disabled.
            this.btnNext.Enabled = this._iRow < iRows - 1;
            this.btnCopy.Enabled = iRows > 0;
        }
        #endregion

        #region Events
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            // There is no check here: Previous is disabled at row 0, and ShowRecord clamps the
            // index anyway.
            this._iRow--;
            this.ShowRecord();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            this._iRow++;
            this.ShowRecord();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            IDataObject dioCopy = new DataObject();
            // The plain text is taken from the text box, so it matches exactly what is on screen.
            dioCopy.SetData(DataFormats.UnicodeText, true, this.tbRecord.Text);
            AFRM.Windows.Functions.CopyHtmlToDataObject(new HTMLTableRecord(false).FormatRecord(this._vwSource, this._iRow), dioCopy);
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(dioCopy, true);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
