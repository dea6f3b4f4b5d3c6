/*
 * Finds and replaces text in the cells of the main window's current view. FindNext walks the cells
 * row by row, starting after the current cell and wrapping round, and moves the current cell to
 * the first match. Replace rewrites the current cell and then calls FindNext, while ReplaceAll
 * collects every match before changing any. A cell's text is its column's formatted value, or
 * empty for null. Any shown view can be searched, but changes need the report view, and each
 * change is wrapped in an edit capture that is handed to the main window's command broker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// The find and the find/replace dialog of a main window. It searches the cells of the shown
    /// view as the grid shows them, from the current cell on, row by row, and finds the text
    /// anywhere in a cell, whatever its case. Replacing goes through an edit capture, so each
    /// Replace and each Replace All is one undo step.
    /// </summary>
    public class Form_FindReplace : Form
    {
        #region Variables
        /// <summary>
        /// The owning main window, from which the dialog reaches the current view host, the command
        /// broker and the large-update bracketing.
        /// </summary>
        private Form_Main _frmMain;
        private Label lblFind;
        private TextBox tbFind;
        private Label lblReplace;
        private TextBox tbReplace;
        private Button btnFindNext;
        private Button btnReplace;
        private Button btnReplaceAll;
        private Button btnClose;
        #endregion

        #region Constructors
        public Form_FindReplace(Form_Main frmMain)
        {
            this._frmMain = frmMain;
            this.InitializeComponent();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Find Next is the accept button and Close the cancel button, so Enter searches and Escape
        /// only hides the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFind = new Label();
            this.tbFind = new TextBox();
            this.lblReplace = new Label();
            this.tbReplace = new TextBox();
            this.btnFindNext = new Button();
            this.btnReplace = new Button();
            this.btnReplaceAll = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lblFind, tbFind
            // 
            this.lblFind.Location = new System.Drawing.Point(9, 15);
            this.lblFind.Size = new System.Drawing.Size(80, 16);
            this.lblFind.Text = "Fi&nd what:";
            this.tbFind.Location = new System.Drawing.Point(92, 12);
            this.tbFind.Size = new System.Drawing.Size(220, 20);
            this.tbFind.TabIndex = 1;
            // 
            // lblReplace, tbReplace
            // 
            this.lblReplace.Location = new System.Drawing.Point(9, 43);
            this.lblReplace.Size = new System.Drawing.Size(80, 16);
            this.lblReplace.Text = "Re&place with:";
            this.tbReplace.Location = new System.Drawing.Point(92, 40);
            this.tbReplace.Size = new System.Drawing.Size(220, 20);
            this.tbReplace.TabIndex = 3;
            // 
            // buttons
            // 
            this.btnFindNext.Location = new System.Drawing.Point(324, 10);
            this.btnFindNext.Size = new System.Drawing.Size(90, 23);
            this.btnFindNext.TabIndex = 6;
            this.btnFindNext.Text = "&Find Next";
            this.btnFindNext.Click += new EventHandler(this.btnFindNext_Click);
            this.btnReplace.Location = new System.Drawing.Point(324, 38);
            this.btnReplace.Size = new System.Drawing.Size(90, 23);
            this.btnReplace.TabIndex = 7;
            this.btnReplace.Text = "&Replace";
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            this.btnReplaceAll.Location = new System.Drawing.Point(324, 66);
            this.btnReplaceAll.Size = new System.Drawing.Size(90, 23);
            this.btnReplaceAll.TabIndex = 8;
            this.btnReplaceAll.Text = "Replace &All";
            this.btnReplaceAll.Click += new EventHandler(this.btnReplaceAll_Click);
            this.btnClose.Location = new System.Drawing.Point(324, 94);
            this.btnClose.Size = new System.Drawing.Size(90, 23);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // Form_FindReplace
            // 
            this.AcceptButton = this.btnFindNext;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(426, 128);
            this.Controls.AddRange(new Control[] { this.lblFind, this.tbFind, this.lblReplace, this.tbReplace,
                this.btnFindNext, this.btnReplace, this.btnReplaceAll, this.btnClose });
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_FindReplace";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.Form_FindReplace_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Selects the next matching cell after the current one, going round to the start once.
        /// False, after saying so, when no cell matches.
        /// </summary>
        public bool FindNext()
        {
            Control_View cvView = this.SearchView();
            if (cvView == null || this.FindText.Length == 0)
            {
                return false;
            }
            View vwSource = cvView.CurrentSource;
            int iColumns = vwSource.Columns.Count;
            // Cells are numbered row by row, so a cell's index is row times the column count plus
            // column.
            int iCells = iColumns * vwSource.Rows.Count;
            // With no current cell the search starts at the first cell.
            int iStart = cvView.CurrentCell.IsEmpty() ? -1 : cvView.CurrentCell.Row * iColumns + cvView.CurrentCell.Column;
            // Running i from 1 to iCells checks the current cell last, so a lone match there is
            // still found after a full round. For example, with 3 columns and 2 rows and the
            // current cell at (1, 2), iStart is 5 and i = 1 gives (5 + 1) % 6 = 0, the cell (0,
            // 0). With no rows, iCells is 0 and the loop is skipped.
            for (int i = 1; i <= iCells; i++)
            {
                int iCell = (iStart + i) % iCells;
                if (this.IsMatch(CellText(vwSource, iCell / iColumns, iCell % iColumns)))
                {
                    cvView.CurrentCell = new Cell(iCell / iColumns, iCell % iColumns);
                    return true;
                }
            }
            // While the dialog is hidden, the main window owns the message box.
            MessageBox.Show(this.Visible ? (IWin32Window)this : this._frmMain, "'" + this.FindText + "' was not found.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// Replaces the current cell if it matches, then finds the next match. An empty Find text
        /// does nothing, as in Find Next and Replace All.
        /// </summary>
        public void Replace()
        {
            if (this.FindText.Length == 0)
            {
                return;
            }
            Control_View cvView = this.EditableView();
            if (cvView == null)
            {
                return;
            }
            Cell cellCurrent = cvView.CurrentCell;
            if (!cellCurrent.IsEmpty())
            {
                string strText = CellText(cvView.CurrentSource, cellCurrent.Row, cellCurrent.Column);
                if (this.IsMatch(strText))
                {
                    // The capture is always executed, so it is closed even when the value fails.
                    CmdEditCapture cecCapture = new CmdEditCapture(cvView);
                    try
                    {
                        cvView.CurrentSource.SetTextValue(cellCurrent, this.ReplaceIn(strText));
                    }
                    finally
                    {
                        this._frmMain.CommandBroker.Execute(cecCapture);
                    }
                    // Only this cell is redrawn. FindNext then moves on, even when the current
                    // cell did not match.
                    cvView.RedrawCell(cellCurrent);
                }
            }
            this.FindNext();
        }

        /// <summary>
        /// Replaces every matching cell as one undo step and returns how many were replaced. The
        /// cells are found first, so rows that move while values change are neither missed nor
        /// replaced twice.
        /// </summary>
        public int ReplaceAll()
        {
            Control_View cvView = this.EditableView();
            if (cvView == null)
            {
                return 0;
            }
            View vwSource = cvView.CurrentSource;
            List<KeyValuePair<Row, Column>> lstMatches = new List<KeyValuePair<Row, Column>>();
            for (int iRow = 0; iRow < vwSource.Rows.Count; iRow++)
            {
                for (int iColumn = 0; iColumn < vwSource.Columns.Count; iColumn++)
                {
                    if (this.IsMatch(CellText(vwSource, iRow, iColumn)))
                    {
                        lstMatches.Add(new KeyValuePair<Row, Column>(vwSource.Rows[iRow], vwSource.Columns[iColumn]));
                    }
                }
            }
            if (lstMatches.Count > 0)
            {
                // The capture is executed and the large update ended in the finally block, so both
                // are closed even when an assignment throws.
                this._frmMain.BeginLargeUpdate();
                CmdEditCapture cecCapture = new CmdEditCapture(cvView);
                try
                {
                    foreach (KeyValuePair<Row, Column> kvpCell in lstMatches)
                    {
                        object objOld = vwSource[kvpCell.Key, kvpCell.Value];
                        // The new value is built from the formatted text the search saw and parsed
                        // back through the column. Text that the column cannot parse is stored as
                        // a plain string.
                        string strNew = this.ReplaceIn(objOld == null ? string.Empty : kvpCell.Value.FormatValue(objOld));
                        object objNew;
                        if (!kvpCell.Value.TryParseValue(strNew, out objNew))
                        {
                            objNew = strNew;
                        }
                        vwSource[kvpCell.Key, kvpCell.Value] = objNew;
                    }
                }
                finally
                {
                    this._frmMain.CommandBroker.Execute(cecCapture);
                    this._frmMain.EndLargeUpdate();
                }
                cvView.Redraw();
            }
            return lstMatches.Count;
        }

        private bool IsMatch(string strText)
        {
            // The comparison is ordinal and ignores case, so "abc" matches "xABCy". An empty Find
            // text would match every cell, which is why callers check for it first.
            return strText.IndexOf(this.FindText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Replaces each occurrence.
        /// </summary>
        private string ReplaceIn(string strText)
        {
            // For example, text "aXA" with find "a" and replace "b" gives "bXb", so the case of
            // each found occurrence is not kept. The search resumes after each match, so inserted
            // replacement text is never searched again. Replace and the Replace All button check
            // for an empty Find text before this runs.
            StringBuilder sbResult = new StringBuilder();
            int iPos = 0, iFound;
            while ((iFound = strText.IndexOf(this.FindText, iPos, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                sbResult.Append(strText, iPos, iFound - iPos).Append(this.tbReplace.Text);
                iPos = iFound + this.FindText.Length;
            }
            return sbResult.Append(strText.Substring(iPos)).ToString();
        }

        private static string CellText(View vwSource, int iRow, int iColumn)
        {
            // A null value reads as empty text, so it never matches a non-empty Find text.
            object objValue = vwSource[iRow, iColumn];
            return objValue == null ? string.Empty : vwSource.Columns[iColumn].FormatValue(objValue);
        }

        private Control_View SearchView()
        {
            Control_ViewHost vhPage = this._frmMain.GetCurrentHost();
            // The host's current view is searched, falling back to its report view. No host, or a
            // view without a source, gives null.
            Control_View cvView = vhPage != null ? (vhPage.CurrentView ?? vhPage.ReportView) : null;
            return cvView != null && cvView.CurrentSource != null ? cvView : null;
        }

        private Control_View EditableView()
        {
            Control_View cvView = this.SearchView();
            // Only the report view may be edited. For any other view the user is told and null is
            // returned, while no view at all returns null without a message.
            if (cvView != null && !(cvView is Control_ViewReport))
            {
                MessageBox.Show(this, "Only the main report can be changed; this page is read-only.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            return cvView;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Shows the replace box and buttons, or only the find part.
        /// </summary>
        public bool ReplaceMode
        {
            // The replace box's visibility stands for the whole mode, since the setter changes all
            // the replace controls together.
            get { return this.tbReplace.Visible; }
            set
            {
                this.lblReplace.Visible = value;
                this.tbReplace.Visible = value;
                this.btnReplace.Visible = value;
                this.btnReplaceAll.Visible = value;
                this.Text = value ? "Find and Replace" : "Find";
            }
        }

        public string FindText
        {
            get { return this.tbFind.Text; }
            set { this.tbFind.Text = value; }
        }
        #endregion

        #region Events
        private void btnFindNext_Click(object sender, EventArgs e)
        {
            this.FindNext();
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            this.Replace();
        }

        private void btnReplaceAll_Click(object sender, EventArgs e)
        {
            // ReplaceAll does not test the Find text itself, so the empty case is kept out here.
            // The count is then shown, zero included.
            if (this.SearchView() != null && this.FindText.Length > 0)
            {
                int iCount = this.ReplaceAll();
                MessageBox.Show(this, iCount + " cell(s) replaced.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hiding rather than closing keeps the instance and its texts for the next use.
            this.Hide();
        }

        /// <summary>
        /// Closing only hides the dialog, so the next search keeps its text.
        /// </summary>
        private void Form_FindReplace_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide. Other close reasons, such as the owner or
            // the application closing, let the dialog close.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        #endregion
    }
}
