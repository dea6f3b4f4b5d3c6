/*
 * Hosts one report view in the top half of a horizontal split and, in the bottom half, either an
 * edit panel or a summary view, which take turns in the single pnlSummary slot. Setting
 * ReportViewType builds the top view by reflection. The private _ReportView, _EditPanel and
 * _SummaryView properties read their control from the first child of a panel; when set, they clear
 * that panel, unhook and dispose the old control, then hook and dock the new one. Child events are
 * re-raised with this host as sender, and each bottom panel's splitter position is saved to user
 * settings when it closes and restored when it opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior;
using GalroRo.Interior.Forms;
using GalroRo.Interior.Settings;
using GalroRo.Products.TabularTextEditor.Events;

namespace GalroRo.Products.TabularTextEditor {
    public class Control_ViewHost : UserControl {

        #region Variables
        /// <summary>
        /// Backing field for ReportViewType; it is reset to null whenever an invalid type or null
        /// is assigned.
        /// </summary>
        private Type _typReportView;

        /// <summary>
        /// The view that most recently took focus, set by the _ReportView setter and by View_Enter;
        /// the edit panel calls StopEditing on it before attaching.
        /// </summary>
        private Control_View _cvCurrent;
        private ToolTip toolTip;
        protected Panel pnlReport;
        private SplitContainer scMain;
        private Panel pnlSummary;
        private IContainer components;
        #endregion

        #region Constructors
        public Control_ViewHost() {
            this.InitializeComponent();
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Designer layout: pnlReport fills Panel1 and pnlSummary fills Panel2 of a horizontal
        /// splitter, starting at 178 of 356 pixels.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlReport = new System.Windows.Forms.Panel();
            this.pnlSummary = new System.Windows.Forms.Panel();
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlReport
            // 
            this.pnlReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlReport.Location = new System.Drawing.Point(0, 0);
            this.pnlReport.Name = "pnlReport";
            this.pnlReport.Size = new System.Drawing.Size(364, 178);
            this.pnlReport.TabIndex = 2;
            // 
            // pnlSummary
            // 
            this.pnlSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSummary.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlSummary.Location = new System.Drawing.Point(0, 0);
            this.pnlSummary.Name = "pnlSummary";
            this.pnlSummary.Size = new System.Drawing.Size(364, 172);
            this.pnlSummary.TabIndex = 1;
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.pnlReport);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.pnlSummary);
            this.scMain.Size = new System.Drawing.Size(364, 356);
            this.scMain.SplitterDistance = 178;
            this.scMain.SplitterWidth = 6;
            this.scMain.TabIndex = 3;
            // 
            // Control_ViewHost
            // 
            this.Controls.Add(this.scMain);
            this.Name = "Control_ViewHost";
            this.Size = new System.Drawing.Size(364, 356);
            this.Load += new System.EventHandler(this.Control_ViewHost_Load);
            this.Enter += new System.EventHandler(this.Control_ViewHost_Enter);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Properties
        public Type ReportViewType {
            get {
                return this._typReportView;
            }
            set {
                // Null, or a type not derived from Control_View, tears everything down: both
                // bottom panels are hidden (saving their splitter positions), and the report view
                // is unhooked and disposed.
                if (value == null || !value.IsSubclassOf(typeof(Control_View))) {
                    this.EditPanelVisible = false;
                    this.SummaryViewVisible = false;
                    this._typReportView = null;
                    this._ReportView = null;
                    this._EditPanel = null;
                    this._SummaryView = null;
                    return;
                }
                // Assigning the type already shown keeps the live instance; a different type hides
                // the bottom panels and disposes the old view first, because those panels were
                // built from it.
                Boolean blCreate = true;
                if (this._ReportView != null) {
                    if (this._ReportView.GetType () != value) {
                        this.EditPanelVisible = false;
                        this.SummaryViewVisible = false;
                        this._ReportView = null;
                    }
                    else {
                        blCreate = false;
                    }
                }
                this._typReportView = value;
                if (blCreate) {
                    // CreateInstance calls the type's public parameterless constructor, and the
                    // _ReportView setter then hooks and docks the result; _typReportView is
                    // already updated if this throws.
                    this._ReportView = (Control_View) this._typReportView.InvokeMember (null, System.Reflection.BindingFlags.CreateInstance, null, null, null);
                }
            }
        }
        public Control_View ReportView {
            get {
                return this._ReportView;
            }
        }
        public Control_ViewSummary SummaryView {
            get {
                return this._SummaryView;
            }
        }
        public Control_EditPanel EditPanel {
            get {
                return this._EditPanel;
            }
        }
        /// <summary>
        /// Either the report view or another Control_View that last raised Enter into View_Enter.
        /// </summary>
        public Control_View CurrentView {
            get {
                return this._cvCurrent;
            }
        }
        /// <summary>
        /// Visibility equals presence of the control, so hiding disposes the panel rather than just
        /// collapsing it; PanelChanged fires only when a panel was actually created or removed.
        /// </summary>
        public Boolean EditPanelVisible {
            get {
                return (this._EditPanel != null);
            }
            set {
                Boolean blChanged = false;
                if (value) {
                    // The summary must be dropped first because both panels occupy pnlSummary.
                    this.SummaryViewVisible = false;
                    if (this._EditPanel == null) {
                        Control_EditPanel cepNew = new Control_EditPanel ();
                        this._EditPanel = cepNew;
                        cepNew.ViewEdit = this._ReportView;
                        blChanged = true;
                        // Runs after the panel is added, with minimum heights of 150 for the top
                        // and 150 for the bottom.
                        FetchPanelPosition ("EditPanel", 150, 150);
                    }
                    scMain.Panel2Collapsed = false;
                    this._EditPanel.Focus ();
                } else {
                    scMain.Panel2Collapsed = true;
                    if (this._EditPanel != null) {
                        StorePanelPosition ("EditPanel");
                        // Pushes pending edits back to the view before the editor is unbound from
                        // it and disposed; reversing these steps would lose the edits.
                        this._EditPanel.ControlToSource (true);
                        this._EditPanel.ViewEdit = null;
                        this._EditPanel = null;
                        blChanged = true;
                    }
                }
                if (blChanged) {
                    if (this.PanelChanged != null) {
                        this.PanelChanged (this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors EditPanelVisible, but uses a 200-pixel bottom minimum and the settings key
        /// "SummaryPanel".
        /// </summary>
        public Boolean SummaryViewVisible {
            get {
                return (this._SummaryView != null);
            }
            set {
                Boolean blChanged = false;
                if (value) {
                    this.EditPanelVisible = false;
                    if (this._SummaryView == null) {
                        Control_ViewSummary cvsNew = new Control_ViewSummary ();
                        // Showing the summary needs an existing report view, since its
                        // CurrentSource is read here.
                        cvsNew.BaseSource = this._ReportView.CurrentSource;
                        this._SummaryView = cvsNew;
                        blChanged = true;
                        FetchPanelPosition ("SummaryPanel", 150, 200);
                    }
                    scMain.Panel2Collapsed = false;
                } else {
                    scMain.Panel2Collapsed = true;
                    if (this._SummaryView != null) {
                        StorePanelPosition ("SummaryPanel");
                        this._SummaryView = null;
                        blChanged = true;
                    }
                }
                if (blChanged) {
                    if (this.PanelChanged != null) {
                        this.PanelChanged (this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Stored only as the first child of pnlReport, so removing the child clears the property
        /// too.
        /// </summary>
        private Control_View _ReportView {
            get {
                if (this.pnlReport.Controls.Count > 0) {
                    return this.pnlReport.Controls [0] as Control_View;
                }
                return null;
            }
            set {
                Control_View cvOld = this._ReportView;

                // Controls.Clear only detaches the old view; it is unhooked and disposed
                // explicitly below.
                this.pnlReport.Controls.Clear ();
                if (cvOld != null) {
                    cvOld.Enter -= new EventHandler (this.View_Enter);
                    cvOld.CellChanged -= new EventHandler (this.Cell_Changed);
                    cvOld.SelectionChanged -= new EventHandler (this.Selection_Changed);
                    cvOld.ViewChanged -= new EventHandler (this.View_Changed);
                    cvOld.CloseClicked -= new EventHandler (this.View_CloseClicked);
                    cvOld.ShowEditableRow -= new ShowEditableRowEventHandler (this.View_ShowEditableRow);
                    cvOld.Dispose ();
                }
                if (value != null) {
                    value.Enter += new EventHandler (this.View_Enter);
                    value.CellChanged += new EventHandler (this.Cell_Changed);
                    value.SelectionChanged += new EventHandler (this.Selection_Changed);
                    value.ViewChanged += new EventHandler (this.View_Changed);
                    value.CloseClicked += new EventHandler (this.View_CloseClicked);
                    value.ShowEditableRow += new ShowEditableRowEventHandler (this.View_ShowEditableRow);
                    value.TabIndex = 1;
                    value.Dock = DockStyle.Fill;
                    value.DockPadding.All = 2;
                    this.pnlReport.Controls.Add (value);

                    // A new report view becomes both the current view and the focused control.
                    this._cvCurrent = value;
                    this.ActiveControl = this._cvCurrent;
                } else {
                    // With no report view left, every child command target under the main form is
                    // removed from the broker.
                    Form_Main fmParent = this.FindForm () as Form_Main;
                    if (fmParent != null) {
                        fmParent.CommandBroker.Targets.RemoveChildren (fmParent);
                    }
                }
            }
        }
        /// <summary>
        /// Shares pnlSummary with _SummaryView; the as-cast makes this return null while the
        /// summary occupies the slot.
        /// </summary>
        private Control_EditPanel _EditPanel {
            get {
                if (this.pnlSummary.Controls.Count > 0) {
                    return this.pnlSummary.Controls [0] as Control_EditPanel;
                }
                return null;
            }
            set {
                Control_EditPanel cepOld = this._EditPanel;

                this.pnlSummary.Controls.Clear ();
                if (cepOld != null) {
                    cepOld.Enter -= new EventHandler (this.View_Enter);
                    cepOld.CloseClicked -= new EventHandler (this.Edit_CloseClicked);
                    cepOld.Dispose ();
                }
                if (value != null) {
                    // Ends any in-cell editing in the current view before the edit panel takes
                    // over.
                    this._cvCurrent.StopEditing ();

                    value.Enter += new EventHandler (this.View_Enter);
                    value.CloseClicked += new EventHandler (this.Edit_CloseClicked);
                    value.TabIndex = 2;
                    value.TabStop = false;
                    value.Dock = DockStyle.Fill;
                    value.DockPadding.All = 2;
                    this.pnlSummary.Controls.Add (value);
                }
            }
        }
        /// <summary>
        /// Same slot as _EditPanel; the as-cast returns null while the edit panel is shown.
        /// </summary>
        private Control_ViewSummary _SummaryView {
            get {
                if (this.pnlSummary.Controls.Count > 0) {
                    return this.pnlSummary.Controls [0] as Control_ViewSummary;
                }
                return null;
            }
            set {
                Control_ViewSummary cvsOld = this._SummaryView;

                this.pnlSummary.Controls.Clear ();
                if (cvsOld != null) {
                    cvsOld.Enter -= new EventHandler (View_Enter);
                    cvsOld.CellChanged -= new EventHandler (Cell_Changed);
                    cvsOld.SelectionChanged -= new EventHandler (Selection_Changed);
                    cvsOld.ViewChanged -= new EventHandler (View_Changed);
                    cvsOld.CloseClicked -= new EventHandler (Summary_CloseClicked);
                    cvsOld.Dispose ();
                }
                if (value != null) {
                    value.Enter += new EventHandler (View_Enter);
                    value.CellChanged += new EventHandler (Cell_Changed);
                    value.SelectionChanged += new EventHandler (Selection_Changed);
                    value.ViewChanged += new EventHandler (View_Changed);
                    value.CloseClicked += new EventHandler (Summary_CloseClicked);
                    value.TabIndex = 2;
                    value.TabStop = false;
                    value.Dock = DockStyle.Fill;
                    value.DockPadding.All = 2;
                    this.pnlSummary.Controls.Add (value);
                    // Focuses the new summary even though TabStop is false, so it is reached by
                    // clicking rather than tabbing.
                    this.ActiveControl = value;
                }
            }
        }

        /// <summary>
        /// The saved value is the bottom height (panel plus splitter). The default is intBottomMin
        /// + SplitterWidth + 2, so for the edit panel 150 + 6 + 2 = 158, which gives
        /// SplitterDistance 356 - 158 = 198 on a 356-pixel host; the summary defaults to 208.
        /// </summary>
        private void FetchPanelPosition (string strName,
            Int32 intTopMin,
            Int32 intBottomMin) {
            Setting us = ExecutionContext.Current.UserSettings.AddPath (strName);
            Int32 intDivision = us.GetValue<Int32> ("VirticalSize", intBottomMin + this.scMain.SplitterWidth + 2);
            this.scMain.Panel1MinSize = intTopMin;
            this.scMain.Panel2MinSize = intBottomMin;
            // Shown first: Mono's SplitContainer drops a distance set while the panel is collapsed.
            this.scMain.Panel2Collapsed = false;
            this.scMain.SplitterDistance = this.Height - intDivision;
        }

        /// <summary>
        /// Saves the same quantity FetchPanelPosition reads back. For example, Height 356 with
        /// SplitterDistance 198 stores 158, so the bottom panel keeps its height when the host is
        /// resized.
        /// </summary>
        private void StorePanelPosition (string strName) {
            Setting us = ExecutionContext.Current.UserSettings.AddPath (strName);
            us ["VirticalSize"] = this.Height - this.scMain.SplitterDistance;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the host as sender; the other five events below only forward the matching
        /// child events.
        /// </summary>
        public event EventHandler PanelChanged;
        public event EventHandler CellChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ViewChanged;
        public event EventHandler CloseClicked;
        public event ShowEditableRowEventHandler ShowEditableRow;

        /// <summary>
        /// Collapses the bottom half at load, since Panel2Collapsed is not set by the designer
        /// code.
        /// </summary>
        private void Control_ViewHost_Load (object sender, EventArgs e) {
            this.SummaryViewVisible = false;
        }
        /// <summary>
        /// Passes focus straight to the report view whenever the host itself is entered.
        /// </summary>
        private void Control_ViewHost_Enter (object sender, EventArgs e) {
            if (this._ReportView != null) {
                this._ReportView.Focus ();
            }
        }

        /// <summary>
        /// Reacts only when the sender is a Control_View. The old Control_View target is removed
        /// before the new one is added, so the broker routes commands to just the focused view.
        /// </summary>
        private void View_Enter (object sender, EventArgs e) {
            Form_Main fmParent = this.FindForm () as Form_Main;
            if (sender is Control_View) {
                this._cvCurrent = sender as Control_View;
                if ((fmParent != null) && (this._cvCurrent != null)) {
                    fmParent.CommandBroker.Targets.RemoveType (typeof (Control_View));
                    fmParent.CommandBroker.Targets.AddTarget (this._cvCurrent.CreateCommandTarget ());
                }
                if (this.ViewChanged != null) {
                    this.ViewChanged (this, e);
                }
            }
        }
        /// <summary>
        /// Each forwarder substitutes the host as sender but passes the child's event arguments
        /// unchanged.
        /// </summary>
        private void Cell_Changed (object sender, EventArgs e) {
            if (this.CellChanged != null) {
                this.CellChanged (this, e);
            }
        }
        private void Selection_Changed (object sender, EventArgs e) {
            if (this.SelectionChanged != null) {
                this.SelectionChanged (this, e);
            }
        }
        private void View_Changed (object sender, EventArgs e) {
            if (this.ViewChanged != null) {
                this.ViewChanged (this, e);
            }
        }
        private void View_CloseClicked (object sender, EventArgs e) {
            if (this.CloseClicked != null) {
                this.CloseClicked (this, e);
            }
        }
        private void View_ShowEditableRow (object sender, ShowEditableRowEventArgs e) {
            if (this.ShowEditableRow != null) {
                this.ShowEditableRow (this, e);
            }
        }

        /// <summary>
        /// Clicking close on a panel runs the full hide path, which saves the splitter position and
        /// disposes the panel.
        /// </summary>
        private void Edit_CloseClicked (object sender, EventArgs e) {
            this.EditPanelVisible = false;
        }
        private void Summary_CloseClicked (object sender, EventArgs e) {
            this.SummaryViewVisible = false;
        }
        #endregion
    }
}
