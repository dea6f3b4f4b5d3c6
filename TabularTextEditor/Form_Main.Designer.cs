using System;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewFilter;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsEditPanel;

namespace GalroRo.Products.TabularTextEditor
{
    partial class Form_Main
    {
        #region Variables
        private System.ComponentModel.IContainer components = null;
        private MenuStrip msMain;
        private Panel pnlDocument;
        private TabControl tcPages;
        private ContextMenuStrip cmsReport;
        private ContextMenuStrip cmsReportHeader;
        #endregion

        #region Overrides
        /// <summary>
        /// The find dialog and record pages go with the window; left to the finalizer, Mono fails
        /// while taking a form from its owner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Form frmOwned in this.OwnedForms)
                {
                    frmOwned.Dispose();
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Every menu item is a broker source: the broker runs its command on the active target and
        /// keeps the item enabled only while a target accepts the command.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msMain = new MenuStrip();
            this.pnlDocument = new Panel();
            this.tcPages = new TabControl();
            this.cmsReport = new ContextMenuStrip(this.components);
            this.cmsReportHeader = new ContextMenuStrip(this.components);
            this.msMain.SuspendLayout();
            this.pnlDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMain
            // 
            ToolStripMenuItem tsmiFile = this.MenuGroup("&File");
            this.MenuCommand(tsmiFile, "&New Report...", Keys.Control | Keys.N, typeof(CmdNewReport));
            this.MenuCommand(tsmiFile, "New Report from &Clipboard", Keys.None, typeof(CmdNewReportClipboard));
            this.MenuCommand(tsmiFile, "&Open...", Keys.Control | Keys.O, typeof(CmdOpenReport));
            this.MenuCommand(tsmiFile, "&Import File...", Keys.Control | Keys.I, typeof(CmdImportFile));
            this.MenuCommand(tsmiFile, "&Refresh", Keys.F5, typeof(CmdRefreshReport));
            tsmiFile.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiFile, "&Save", Keys.Control | Keys.S, typeof(CmdSaveReport));
            this.MenuCommand(tsmiFile, "Save &As...", Keys.Control | Keys.Shift | Keys.S, typeof(CmdSaveReportAs));
            this.MenuCommand(tsmiFile, "Export to &Text...", Keys.None, typeof(CmdExportText));
            this.MenuCommand(tsmiFile, "Export to &HTML...", Keys.None, typeof(CmdExportHTML));
            this.MenuCommand(tsmiFile, "Export to E&xcel", Keys.None, typeof(CmdExportExcel));
            tsmiFile.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiFile, "Page Set&up...", Keys.None, typeof(CmdPrintSetup));
            this.MenuCommand(tsmiFile, "Print Pre&view...", Keys.None, typeof(CmdPrintPreview));
            this.MenuCommand(tsmiFile, "&Print...", Keys.Control | Keys.P, typeof(CmdPrint));
            tsmiFile.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiFile, "&Close Report", Keys.Control | Keys.F4, typeof(CmdCloseReport));
            this.MenuCommand(tsmiFile, "E&xit", Keys.None, typeof(CmdExit));

            ToolStripMenuItem tsmiEdit = this.MenuGroup("&Edit");
            this.MenuCommand(tsmiEdit, "&Undo", Keys.Control | Keys.Z, typeof(CmdUndo));
            this.MenuCommand(tsmiEdit, "&Redo", Keys.Control | Keys.Y, typeof(CmdRedo));
            tsmiEdit.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiEdit, "Cu&t", Keys.Control | Keys.X, typeof(CmdCut));
            this.MenuCommand(tsmiEdit, "&Copy", Keys.Control | Keys.C, typeof(CmdCopy));
            this.MenuCommand(tsmiEdit, "Copy as &HTML", Keys.Control | Keys.Shift | Keys.C, typeof(CmdCopyHTML));
            this.MenuCommand(tsmiEdit, "&Paste", Keys.Control | Keys.V, typeof(CmdPaste));
            this.MenuCommand(tsmiEdit, "&Delete", Keys.Delete, typeof(CmdDelete));
            tsmiEdit.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiEdit, "Select &All", Keys.Control | Keys.A, typeof(CmdSelectAll));
            this.MenuCommand(tsmiEdit, "Select &None", Keys.None, typeof(CmdSelect));
            this.MenuCommand(tsmiEdit, "Select Co&lumn", Keys.Control | Keys.Space, typeof(CmdSelectColumn));
            tsmiEdit.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiEdit, "&Find...", Keys.Control | Keys.F, typeof(CmdFind));
            this.MenuCommand(tsmiEdit, "Find &Next", Keys.F3, typeof(CmdFindNext));
            this.MenuCommand(tsmiEdit, "R&eplace...", Keys.Control | Keys.H, typeof(CmdReplace));
            this.MenuCommand(tsmiEdit, "&Quick Find", Keys.Control | Keys.Q, typeof(CmdQuickFind));
            this.MenuCommand(tsmiEdit, "&Go To Row...", Keys.Control | Keys.G, typeof(CmdGoto));
            tsmiEdit.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiEdit, "Clear E&rrors", Keys.None, typeof(CmdClearErrors));
            this.MenuCommand(tsmiEdit, "Clear All Error&s", Keys.None, typeof(CmdClearAllErrors));

            ToolStripMenuItem tsmiData = this.MenuGroup("&Data");
            this.MenuCommand(tsmiData, "&Insert Row", Keys.Insert, typeof(CmdAddRow));
            this.MenuCommand(tsmiData, "&Append Row", Keys.Control | Keys.Shift | Keys.Insert, typeof(CmdAddRowEnd));
            this.MenuCommand(tsmiData, "Fill &Down", Keys.Control | Keys.D, typeof(CmdFillDown));
            this.MenuCommand(tsmiData, "Fill &Up", Keys.Control | Keys.Shift | Keys.D, typeof(CmdFillUp));
            tsmiData.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiData, "Selected Row to &Header", Keys.None, typeof(CmdMakeRowHeader), true);
            this.MenuCommand(tsmiData, "Header to &Row", Keys.None, typeof(CmdMakeHeaderRow));
            this.MenuCommand(tsmiData, "Edit &Columns...", Keys.None, typeof(CmdEditSchema));
            this.MenuCommand(tsmiData, "&Merge Columns...", Keys.None, typeof(CmdColumnMerge));
            this.MenuCommand(tsmiData, "S&plit Column...", Keys.None, typeof(CmdColumnSplit));
            tsmiData.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiData, "&Sort...", Keys.None, typeof(CmdEditSort));
            ToolStripMenuItem tsmiFilter = this.MenuGroup(tsmiData, "&Filter Page");
            this.MenuCommand(tsmiFilter, "Columns: &AND", Keys.None, typeof(CmdFilterColAnd));
            this.MenuCommand(tsmiFilter, "Columns: &OR", Keys.None, typeof(CmdFilterColOr));
            this.MenuCommand(tsmiFilter, "Values: A&ND", Keys.None, typeof(CmdFilterDataAnd));
            this.MenuCommand(tsmiFilter, "Values: O&R", Keys.None, typeof(CmdFilterDataOr));
            this.MenuCommand(tsmiFilter, "&Close Filter Page", Keys.None, typeof(CmdFilterClose));

            ToolStripMenuItem tsmiView = this.MenuGroup("&View");
            this.MenuCommand(tsmiView, "&Edit Panel", Keys.Control | Keys.E, typeof(CmdEditPanel));
            this.MenuCommand(tsmiView, "&Summary", Keys.None, typeof(CmdSummary));
            this.MenuCommand(tsmiView, "&Record per Page", Keys.None, typeof(CmdRowPerPage));
            this.MenuCommand(tsmiView, "&Columns...", Keys.None, typeof(CmdColumns));
            tsmiView.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiView, "Zoom &In", Keys.Control | Keys.Add, typeof(CmdZoomIn));
            this.MenuCommand(tsmiView, "Zoom &Out", Keys.Control | Keys.Subtract, typeof(CmdZoomOut));
            this.MenuCommand(tsmiView, "&Normal Size", Keys.Control | Keys.D0, typeof(CmdZoom));
            tsmiView.DropDownItems.Add(new ToolStripSeparator());
            this.MenuCommand(tsmiView, "Fit Column &Widths", Keys.None, typeof(CmdAutoWidth));
            ToolStripMenuItem tsmiHeight = this.MenuGroup(tsmiView, "Row &Heights");
            this.MenuCommand(tsmiHeight, "&Fixed", Keys.None, typeof(CmdAutoHeight), this.InitializeHeightNone);
            this.MenuCommand(tsmiHeight, "&Single Line", Keys.None, typeof(CmdAutoHeight), this.InitializeHeightSingleLine);
            this.MenuCommand(tsmiHeight, "&Measured", Keys.None, typeof(CmdAutoHeight), this.InitializeHeightMeasure);
            ToolStripMenuItem tsmiPanel = this.MenuGroup(tsmiView, "Edit Panel &Actions");
            this.MenuCommand(tsmiPanel, "&Commit Edit", Keys.None, typeof(CmdComitEdit));
            this.MenuCommand(tsmiPanel, "C&ancel Edit", Keys.None, typeof(CmdCancelEdit));
            this.MenuCommand(tsmiPanel, "Move &Up", Keys.None, typeof(CmdMoveUp));
            this.MenuCommand(tsmiPanel, "Move &Down", Keys.None, typeof(CmdMoveDown));
            this.MenuCommand(tsmiPanel, "Move &Left", Keys.None, typeof(CmdMoveLeft));
            this.MenuCommand(tsmiPanel, "Move &Right", Keys.None, typeof(CmdMoveRight));

            ToolStripMenuItem tsmiTools = this.MenuGroup("&Tools");
            this.MenuCommand(tsmiTools, "&Options...", Keys.None, typeof(CmdOptions));

            ToolStripMenuItem tsmiHelp = this.MenuGroup("&Help");
            this.MenuCommand(tsmiHelp, "&Contribute...", Keys.None, typeof(CmdPayPal));
            this.MenuCommand(tsmiHelp, "&About...", Keys.None, typeof(CmdAbout));

            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(784, 24);
            this.msMain.TabIndex = 0;
            // 
            // cmsReport, cmsReportHeader
            // 
            this.ContextCommands(this.cmsReport);
            this.cmsReport.Name = "cmsReport";
            this.ContextCommands(this.cmsReportHeader);
            this.cmsReportHeader.Name = "cmsReportHeader";
            // 
            // tcPages
            // 
            this.tcPages.Dock = DockStyle.Fill;
            this.tcPages.Name = "tcPages";
            this.tcPages.TabIndex = 0;
            this.tcPages.Visible = false;
            this.tcPages.SelectedIndexChanged += new EventHandler(this.tcPages_SelectedIndexChanged);
            // 
            // pnlDocument
            // 
            this.pnlDocument.Controls.Add(this.tcPages);
            this.pnlDocument.Dock = DockStyle.Fill;
            this.pnlDocument.Location = new System.Drawing.Point(0, 24);
            this.pnlDocument.Name = "pnlDocument";
            this.pnlDocument.Size = new System.Drawing.Size(784, 538);
            this.pnlDocument.TabIndex = 1;
            // 
            // Form_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.pnlDocument);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "Form_Main";
            this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            this.Activated += new EventHandler(this.Form_Main_Activated);
            this.FormClosing += new FormClosingEventHandler(this.Form_Main_FormClosing);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.pnlDocument.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ToolStripMenuItem MenuGroup(string strText)
        {
            ToolStripMenuItem tsmiGroup = new ToolStripMenuItem(strText);
            this.msMain.Items.Add(tsmiGroup);
            return tsmiGroup;
        }

        private ToolStripMenuItem MenuGroup(ToolStripMenuItem tsmiParent, string strText)
        {
            ToolStripMenuItem tsmiGroup = new ToolStripMenuItem(strText);
            tsmiParent.DropDownItems.Add(tsmiGroup);
            return tsmiGroup;
        }

        /// <summary>
        /// Adds an item that runs the command; fixed arguments are passed to every run.
        /// </summary>
        private void MenuCommand(ToolStripMenuItem tsmiParent, string strText, Keys kShortcut, Type typCommand, params object[] aobjParams)
        {
            this.CommandBroker.Sources.Add(this.MenuItem(tsmiParent, strText, kShortcut), typCommand, aobjParams);
        }

        /// <summary>
        /// Adds an item whose command gets its settings from the initializer before it runs.
        /// </summary>
        private void MenuCommand(ToolStripMenuItem tsmiParent, string strText, Keys kShortcut, Type typCommand, CommandInitializer ciInit)
        {
            this.CommandBroker.Sources.Add(this.MenuItem(tsmiParent, strText, kShortcut), typCommand, ciInit);
        }

        private ToolStripMenuItem MenuItem(ToolStripMenuItem tsmiParent, string strText, Keys kShortcut)
        {
            ToolStripMenuItem tsmiItem = new CommandMenuItem(strText);
            tsmiItem.ShortcutKeys = kShortcut;
            tsmiParent.DropDownItems.Add(tsmiItem);
            return tsmiItem;
        }

        /// <summary>
        /// The grid and the header menus hold the same items. Their arguments depend on the cell or
        /// header clicked, so they are registered with the broker when the menu opens.
        /// </summary>
        private void ContextCommands(ContextMenuStrip cmsMenu)
        {
            cmsMenu.Items.Add(new ToolStripMenuItem("Filter...") { Name = "FilterAdd" });
            cmsMenu.Items.Add(new ToolStripMenuItem("Remove Filters on Column") { Name = "FilterRemove" });
            cmsMenu.Items.Add(new ToolStripSeparator());
            cmsMenu.Items.Add(new ToolStripMenuItem("Use Row as Header") { Name = "MakeRowHeader" });
            cmsMenu.Items.Add(new ToolStripMenuItem("Select Column") { Name = "SelectColumn" });
            cmsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmsReport_Opening);
        }
        #endregion
    }
}
