/*
 * Shows a start page of links for opening, importing and creating reports, plus a panel of
 * recent-file links, and wires each link as a source in a command broker owned by the hosting
 * Form_Main. On Load the fixed links and a start-page target are registered. SetMRUList rebuilds
 * the recent links, passing each full path as the command argument. The two New links also hand
 * the broker callbacks that copy the row and column boxes into the new command through BoxValue.
 * On dispose the recent links and all registrations are removed again, using the broker found
 * lazily through the parent form.
 */
#region

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.CommandFrame.Targets;

#endregion

namespace GalroRo.Products.TabularTextEditor
{

    public class Control_StartPage : UserControl
    {

        public Control_StartPage()
        {

            InitializeComponent();
            // Drops the recent-file links and the command registrations when the control is
            // disposed.
            Disposed +=
                Control_StartPage_Disposed;
        }


        /// <summary>
        /// Rebuilds the recent-files panel in the list's index order, first entry on top; an empty
        /// list leaves the panel empty. Each link is registered with Broker, so the control must
        /// already sit on a Form_Main.
        /// </summary>
        public void SetMRUList(MRUFileList mflSource)
        {
            // Running y position of the next link inside the panel.
            int iTop = 0;
            // Old links are unregistered before new ones are added, so repeated calls never leave
            // stale broker sources or tooltips behind.
            MRUListClear();
            for (int i = 0; i < mflSource.Count; i++)
            {

                string strPath = mflSource[i];
                string strFile = Path.GetFileName(strPath);
                // The link shows only the file name; the full path goes to CmdOpenReport as its
                // argument and appears as the tooltip.
                LinkLabel llblFile = new LinkLabel
                {
                    Text = strFile,
                    Location =
                        new System.Drawing.Point(
                        0, iTop),
                    AutoSize = true
                };
                pnlRecentFiles.Controls.Add(llblFile);
                Broker.Sources.Add(llblFile,
                    typeof(CmdOpenReport),
                    strPath);
                toolTip.SetToolTip(llblFile, strPath);
                // Links stack downward by their own height, e.g. heights of 20 give tops 0, 20,
                // 40.
                iTop += llblFile.Height;
            }
        }



        #region
        /// <summary>
        /// Commands are registered on Load, not in the constructor, because only then can FindForm
        /// reach the hosting Form_Main.
        /// </summary>
        private void Control_StartPage_Load(
            object sender,
            EventArgs e)
        {

            InitializeCommands();
        }

        /// <summary>
        /// Recent links are cleared before the fixed links and the target, and both steps go
        /// through the cached Broker.
        /// </summary>
        private void Control_StartPage_Disposed(
            object sender,
            EventArgs e)
        {

            MRUListClear();
            RemoveCommands();
        }


        /// <summary>
        /// Cache behind Broker, filled on the first access that finds a Form_Main.
        /// </summary>
        private GalroRo
            .Interior.Forms.CommandStructure
            .CommandBroker _cmdBroker;

        /// <summary>
        /// Resolved lazily and cached because FindForm returns null until this control sits on a
        /// Form_Main; stays null while hosted elsewhere.
        /// </summary>
        private GalroRo
            .Interior.Forms.CommandStructure
            .CommandBroker Broker
        {
            get
            {
                if (_cmdBroker == null)
                {
                    Form_Main frmMain = FindForm() as
                        Form_Main;
                    if (frmMain != null)
                    {
                        _cmdBroker = frmMain.CommandBroker;
                    }

                }
                return _cmdBroker;
            }
        }


        /// <summary>
        /// Open, Import and Clipboard links are registered with no argument or callback. Empty and
        /// Filled also get an initializer that sizes the command before it runs. The target added
        /// here wraps this control.
        /// </summary>
        private void InitializeCommands()
        {
            Form_Main frmMain = FindForm() as
                Form_Main;
            // Without a Form_Main host nothing is registered, neither the links nor the target.
            if (frmMain != null)
            {
                Broker.Sources.Add(
                    llblOpenFile,
                    typeof(CmdOpenReport));
                Broker.Sources.Add(
                    llblImportFile,
                    typeof(CmdImportFile));
                Broker.Sources.Add(
                    llblNewFromClipboard,
                    typeof(CmdNewReportClipboard));
                Broker.Sources.Add(
                    llblNewEmpty,
                    typeof(CmdNewReport),
                    InitializeNewEmptyCommand);
                Broker.Sources.Add(
                    llblNewFilled,
                    typeof(CmdNewReportRandom),
                    InitializeNewFilledCommand);

                Broker.Targets.AddTarget(
                    new TargetStartPage(this));
            }

        }


        /// <summary>
        /// Undoes InitializeCommands. It returns early when no broker was ever found, for example
        /// when the control never sat on a Form_Main.
        /// </summary>
        private void RemoveCommands()
        {
            if (Broker == null)
            {
                return;
            }
            Broker.Targets.Remove(this);
            Broker.Sources.Remove(llblOpenFile);
            Broker.Sources.Remove(
                llblNewFilled);
            Broker.Sources.Remove(
                llblNewFromClipboard);
            Broker.Sources.Remove(llblImportFile);
            Broker.Sources.Remove(llblNewEmpty);
        }


        /// <summary>
        /// Called by the broker to give the command its size; commands of other types are left
        /// unchanged.
        /// </summary>
        private void InitializeNewFilledCommand(
            Interior.Forms.CommandStructure.
                Interfaces.ICommand cmdInit)
        {

            CmdNewReportRandom cmdNew =
                cmdInit as CmdNewReportRandom;
            if (cmdNew != null)
            {
                // Columns range from 1 to 100 and rows from 0 to 100000, so both casts to int keep
                // the value.
                cmdNew.Columns =
                    BoxValue(nudColumns);
                cmdNew.Rows =
                    BoxValue(nudRows);
            }
        }


        /// <summary>
        /// Mirrors InitializeNewFilledCommand for CmdNewReport. Both read the same two boxes, so
        /// one size setting applies to both kinds of new report.
        /// </summary>
        private void InitializeNewEmptyCommand(
            Interior.Forms.CommandStructure.
                Interfaces.ICommand cmdInit)
        {

            CmdNewReport cmdNew =
                cmdInit as
                    CmdNewReport;
            if (cmdNew != null)
            {
                cmdNew.Columns =
                    BoxValue(nudColumns);
                cmdNew.Rows =
                    BoxValue(nudRows);
            }
        }


        /// <summary>
        /// The number the box shows, within its bounds. Mono needs it: its NumericUpDown leaves a
        /// typed change out of Value when the box had set its own text last (as at start and after
        /// each commit), so a typed number was read as the one before it.
        /// </summary>
        private static int BoxValue(NumericUpDown nudBox)
        {
            decimal decShown;
            // When the text is not a number, such as an empty box, Value is left as it stands and
            // returned. A parsed number is clamped and written back, so the box then shows it. For
            // example, a Columns text of "0" gives Max(1, Min(100, 0)) = 1.
            if (decimal.TryParse(nudBox.Text, out decShown))
            {
                nudBox.Value = Math.Max(nudBox.Minimum, Math.Min(nudBox.Maximum, decShown));
            }
            // The int cast drops any fraction, so a typed 2.7 gives 2.
            return (int)nudBox.Value;
        }


        /// <summary>
        /// With an empty panel the loop body never runs, so Broker is not touched.
        /// </summary>
        private void MRUListClear()
        {

            // Expects the panel to hold only LinkLabels, since every child is cast to one.
            foreach (LinkLabel llblFile
                in pnlRecentFiles.Controls)
            {
                // Tooltip and broker entries are released before Clear removes the links from the
                // panel.
                toolTip.SetToolTip(llblFile,null);
                Broker.Sources.Remove(llblFile);
            }
            pnlRecentFiles.Controls.Clear();
        }

        #endregion

        #region Dispose
        /// <summary>
        /// components holds the toolTip. base.Dispose then raises Disposed, which runs
        /// Control_StartPage_Disposed.
        /// </summary>
        protected
            override void Dispose(
            bool disposing)
        {

            if (disposing &&
                (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        // ReSharper disable InconsistentNaming
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;


        private TableLayoutPanel tlpMain;
        private
            Label label1,
            label2,
            label3;
        private LinkLabel llblOpenFile;
        private LinkLabel llblNewEmpty;
        private LinkLabel llblImportFile;
        private
            LinkLabel llblNewFromClipboard;
        private
            Panel pnlRecentFiles;

        private
            Label label4;
        private
            LinkLabel llblNewFilled;

        private Label label5;
        private Label label6, label7;
        /// <summary>
        /// Rows keeps the default Minimum and Value of 0, so an untouched box gives zero rows.
        /// Columns starts at 5.
        /// </summary>
        private NumericUpDown nudRows;
        private NumericUpDown nudColumns;
        private ToolTip toolTip;

        /// <summary>
        /// Builds a 7-column, 13-row grid, with most rows fixed at 20 px. Headings sit in row 3 and
        /// links start at row 5. The recent-files panel spans 8 rows in the widest column. The Load
        /// handler that registers commands is hooked up at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tlpMain = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            llblOpenFile = new LinkLabel();
            llblImportFile = new LinkLabel();
            llblNewEmpty = new LinkLabel();
            llblNewFromClipboard = new LinkLabel();
            pnlRecentFiles = new Panel();
            label4 = new Label();
            llblNewFilled = new LinkLabel();
            label5 = new Label();
            label6 = new Label();
            label7 = new Label();
            nudRows = new NumericUpDown();
            nudColumns = new NumericUpDown();
            toolTip = new ToolTip(components);
            tlpMain.SuspendLayout();
            ((ISupportInitialize)(nudRows)).BeginInit();
            ((ISupportInitialize)(nudColumns)).BeginInit();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.BackColor = System.Drawing.SystemColors.Window;
            tlpMain.ColumnCount = 7;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55F));
            tlpMain.Controls.Add(label1, 1, 3);
            // present label "Open File"
            tlpMain.Controls.Add(label2, 3, 3);
            // present label "New File"
            tlpMain.Controls.Add(label3, 6, 3);
            // present label "Recent Files"
            tlpMain.Controls.Add(llblOpenFile, 1, 5);
            // link "Open File"
            tlpMain.Controls.Add(llblImportFile, 1, 6);
            // link "Import File"
            tlpMain.Controls.Add(llblNewEmpty, 3, 6);
            // link "Empty"
            tlpMain.Controls.Add(llblNewFromClipboard, 3, 5);
            // link "From Clipboard"
            tlpMain.Controls.Add(pnlRecentFiles, 6, 5);
            // panel for recent files
            tlpMain.Controls.Add(label4, 1, 1);
            // "Tabular Text Editor Start Page"
            tlpMain.Controls.Add(llblNewFilled, 3, 7);
            // link "Filled (Random)"
            tlpMain.Controls.Add(label5, 3, 9);
            // label "New File Dimensions"
            tlpMain.Controls.Add(label6, 3, 10);
            // label "Rows"
            tlpMain.Controls.Add(label7, 3, 11);
            // label "Columns"
            tlpMain.Controls.Add(nudRows, 4, 10);
            // entry for Rows
            tlpMain.Controls.Add(nudColumns, 4, 11);
            // entry for Columns
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 13;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(562, 274);
            tlpMain.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Dock = DockStyle.Fill;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(54, 60);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(78, 20);
            label1.TabIndex = 0;
            label1.Text = "Open File";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            label2.AutoSize = true;
            tlpMain.SetColumnSpan(label2, 2);
            label2.Dock = DockStyle.Fill;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.Location = new System.Drawing.Point(189, 60);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(128, 20);
            label2.TabIndex = 1;
            label2.Text = "New File";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Dock = DockStyle.Fill;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(374, 60);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(185, 20);
            label3.TabIndex = 2;
            label3.Text = "Recent Files";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // llblOpenFile
            // 
            llblOpenFile.AutoSize = true;
            llblOpenFile.Dock = DockStyle.Fill;
            llblOpenFile.Location = new System.Drawing.Point(54, 100);
            llblOpenFile.Name = "llblOpenFile";
            llblOpenFile.Size = new System.Drawing.Size(78, 20);
            llblOpenFile.TabIndex = 3;
            llblOpenFile.TabStop = true;
            llblOpenFile.Text = "Open File";
            llblOpenFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // llblImportFile
            // 
            llblImportFile.AutoSize = true;
            llblImportFile.Dock = DockStyle.Fill;
            llblImportFile.Location = new System.Drawing.Point(54, 120);
            llblImportFile.Name = "llblImportFile";
            llblImportFile.Size = new System.Drawing.Size(78, 20);
            llblImportFile.TabIndex = 5;
            llblImportFile.TabStop = true;
            llblImportFile.Text = "Import File";
            llblImportFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // llblNewEmpty
            // 
            llblNewEmpty.AutoSize = true;
            tlpMain.SetColumnSpan(llblNewEmpty, 2);
            llblNewEmpty.Dock = DockStyle.Fill;
            llblNewEmpty.Location = new System.Drawing.Point(189, 120);
            llblNewEmpty.Name = "llblNewEmpty";
            llblNewEmpty.Size = new System.Drawing.Size(128, 20);
            llblNewEmpty.TabIndex = 4;
            llblNewEmpty.TabStop = true;
            llblNewEmpty.Text = "Empty";
            llblNewEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // llblNewFromClipboard
            // 
            llblNewFromClipboard.AutoSize = true;
            tlpMain.SetColumnSpan(llblNewFromClipboard, 2);
            llblNewFromClipboard.Dock = DockStyle.Fill;
            llblNewFromClipboard.Location = new System.Drawing.Point(189, 100);
            llblNewFromClipboard.Name = "llblNewFromClipboard";
            llblNewFromClipboard.Size = new System.Drawing.Size(128, 20);
            llblNewFromClipboard.TabIndex = 7;
            llblNewFromClipboard.TabStop = true;
            llblNewFromClipboard.Text = "From Clipboard";
            llblNewFromClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlRecentFiles
            // 
            pnlRecentFiles.AutoScroll = true;
            pnlRecentFiles.Dock = DockStyle.Fill;
            pnlRecentFiles.Location = new System.Drawing.Point(374, 103);
            pnlRecentFiles.Name = "pnlRecentFiles";
            tlpMain.SetRowSpan(pnlRecentFiles, 8);
            pnlRecentFiles.Size = new System.Drawing.Size(185, 168);
            pnlRecentFiles.TabIndex = 8;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.SystemColors.Window;
            tlpMain.SetColumnSpan(label4, 6);
            label4.Dock = DockStyle.Fill;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(54, 20);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(505, 20);
            label4.TabIndex = 9;
            label4.Text = "Tabular Text Editor Start Page";
            // 
            // llblNewFilled
            // 
            llblNewFilled.AutoSize = true;
            tlpMain.SetColumnSpan(llblNewFilled, 2);
            llblNewFilled.Dock = DockStyle.Fill;
            llblNewFilled.Location = new System.Drawing.Point(189, 140);
            llblNewFilled.Name = "llblNewFilled";
            llblNewFilled.Size = new System.Drawing.Size(128, 20);
            llblNewFilled.TabIndex = 10;
            llblNewFilled.TabStop = true;
            llblNewFilled.Text = "Filled (Random)";
            llblNewFilled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            label5.AutoSize = true;
            tlpMain.SetColumnSpan(label5, 2);
            label5.Dock = DockStyle.Fill;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(189, 180);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(128, 20);
            label5.TabIndex = 11;
            label5.Text = "New File Dimensions";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Dock = DockStyle.Fill;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(189, 200);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(47, 26);
            label6.TabIndex = 12;
            label6.Text = "Rows";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Dock = DockStyle.Fill;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new System.Drawing.Point(189, 226);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(47, 28);
            label7.TabIndex = 13;
            label7.Text = "Columns";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudRows
            // 
            nudRows.Dock = DockStyle.Fill;
            nudRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            nudRows.Location = new System.Drawing.Point(242, 203);
            nudRows.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudRows.Name = "nudRows";
            nudRows.Size = new System.Drawing.Size(75, 20);
            nudRows.TabIndex = 14;
            // 
            // nudColumns
            // 
            nudColumns.Dock = DockStyle.Fill;
            nudColumns.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            nudColumns.Location = new System.Drawing.Point(242, 229);
            nudColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudColumns.Name = "nudColumns";
            nudColumns.Size = new System.Drawing.Size(75, 20);
            nudColumns.TabIndex = 15;
            nudColumns.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // Control_StartPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tlpMain);
            this.Name = "Control_StartPage";
            Size = new System.Drawing.Size(562, 274);
            Load += new System.EventHandler(Control_StartPage_Load);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((ISupportInitialize)(nudRows)).EndInit();
            ((ISupportInitialize)(nudColumns)).EndInit();
            ResumeLayout(false);
        }
        #endregion

        // ReSharper restore InconsistentNaming
    }
}
