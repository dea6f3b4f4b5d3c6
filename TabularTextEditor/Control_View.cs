/*
 * A Windows Forms user control that shows a report source in a custom grid under a header panel
 * with a close button. Setting BaseSource closes any earlier report, asks OpenReport for the View
 * to show, builds one grid column per view column and binds a ViewBindingList over the view;
 * CloseReport undoes those steps. Column changes raised by the view are mirrored onto the grid
 * columns, and grid selection and current-cell changes become this control's SelectionChanged and
 * CellChanged events unless HoldUpdates is set. Row heights are measured in small batches by a 25
 * ms timer, cached by row ID and served back to the grid on request. Cell edits return through
 * UpdateCellValue, which writes to the view and then runs an edit-capture command through the main
 * form's command broker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GalroRo.Interior.Extensions;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Products.TabularTextEditor.GUI.DataGrid;
using GalroRo.Products.TabularTextEditor.GUI.Editors;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using static GalroRo.Products.TabularTextEditor.Reporting.ReportSource.RowSort;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Interior.Logging;
using DataGridView = System.Windows.Forms.DataGridView;
using Selection = GalroRo.Products.TabularTextEditor.GUI.DataGrid.Selection;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;
using GalroRo.Products.TabularTextEditor.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport;
using GalroRo.Interior.Forms.Controls;
using GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView;
using GalroRo.Interior;
using GalroRo.Products.TabularTextEditor.CommandFrame;

namespace GalroRo.Products.TabularTextEditor
{
    /// <summary>
    /// Provides an intermediate basis for a grid-like display of a report source.
    /// </summary>
    public class Control_View : System.Windows.Forms.UserControl
    {
        #region - constructors -
            #region -- initialization --
                /// <summary>
                /// InitializeComponent must run first so that Initialize can set the row template
                /// on a grid that already exists.
                /// </summary>
                public Control_View()
                {
                    InitializeComponent();
                    Initialize();
                }

                /// <summary>
                /// Report teardown runs only on an explicit dispose, not from the finalizer path,
                /// because it touches the grid and the report objects.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        if (components != null)
                        {
                            components.Dispose();
                        }

                        // Unbinds the grid, unhooks the report events, disposes the wrapper and
                        // any derived view, and resets the selection to an empty one.
                        CloseReport();
                    }
                    base.Dispose(disposing);
                }

                private System.ComponentModel.IContainer components;
                /// <summary>
                /// Grid that displays the current view; every row and column index used in this
                /// class is a grid index into it.
                /// </summary>
                private CustomDataGridView dgReport;
                protected GalroRo.Interior.Forms.Controls.ShadedPanel pnlHeader;
                private System.Windows.Forms.Splitter spltHorizontal;
                protected System.Windows.Forms.Button btnClose;
                /// <summary>
                /// Drives incremental row-height measurement. RowHeights_CheckTimer turns it on and
                /// off, and a tick that finds nothing left to measure turns it off.
                /// </summary>
                private System.Windows.Forms.Timer timRowHeight;

                /// <summary>
                /// Designer layout: the header panel (34 px) and the splitter dock to the top and
                /// the grid fills the rest. Docking is laid out from the control added last, so the
                /// header takes the top first, the splitter sits under it and the grid fills what
                /// remains. All grid event handlers used below are wired here.
                /// </summary>
                private void InitializeComponent()
                { 
			        this.components = new System.ComponentModel.Container();
            		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Control_View));
			        this.spltHorizontal = new System.Windows.Forms.Splitter();
			        this.timRowHeight = new System.Windows.Forms.Timer(this.components);
			        this.dgReport = new GalroRo.Products.TabularTextEditor.GUI.DataGrid.CustomDataGridView();
			        this.pnlHeader = new GalroRo.Interior.Forms.Controls.ShadedPanel();
			        this.btnClose = new System.Windows.Forms.Button();
			        ((System.ComponentModel.ISupportInitialize)(this.dgReport)).BeginInit();
			        this.pnlHeader.SuspendLayout();
			        this.SuspendLayout();
			        // 
			        // spltHorizontal
			        // 
			        this.spltHorizontal.Dock = System.Windows.Forms.DockStyle.Top;
			        this.spltHorizontal.Location = new System.Drawing.Point(0, 34);
			        this.spltHorizontal.Name = "spltHorizontal";
			        this.spltHorizontal.Size = new System.Drawing.Size(560, 8);
			        this.spltHorizontal.TabIndex = 3;
			        this.spltHorizontal.TabStop = false;
			        // 
			        // timRowHeight
			        // 
			        this.timRowHeight.Interval = 25;
			        this.timRowHeight.Tick += new System.EventHandler(this.timRowHeight_Tick);
			        // 
			        // dgReport
			        // 
			        this.dgReport.AllowUserToAddRows = false;
			        this.dgReport.AllowUserToDeleteRows = false;
			        this.dgReport.BackgroundColor = System.Drawing.SystemColors.Window;
			        this.dgReport.Dock = System.Windows.Forms.DockStyle.Fill;
			        this.dgReport.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
			        this.dgReport.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			        this.dgReport.Location = new System.Drawing.Point(0, 42);
			        this.dgReport.Name = "dgReport";
			        this.dgReport.RowHeadersWidth = 30;
			        this.dgReport.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			        this.dgReport.ShowLineNumbers = true;
			        this.dgReport.Size = new System.Drawing.Size(560, 318);
			        this.dgReport.SuspendPaint = false;
			        this.dgReport.TabIndex = 1;
			        this.dgReport.FontChanged += new System.EventHandler(this.dgReport_FontChanged);
			        this.dgReport.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgReport_CellBeginEdit);
			        this.dgReport.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgReport_CellContentDoubleClick);
			        this.dgReport.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgReport_CellEndEdit);
			        this.dgReport.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgReport_CellToolTipTextNeeded);
			        this.dgReport.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgReport_ColumnHeaderMouseClick);
			        this.dgReport.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgReport_ColumnHeaderMouseDoubleClick);
			        this.dgReport.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgReport_ColumnWidthChanged);
			        this.dgReport.CurrentCellChanged += new System.EventHandler(this.dgReport_CurrentCellChanged);
			        this.dgReport.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgReport_DataError);
			        this.dgReport.RowHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgReport_RowHeaderMouseDoubleClick);
			        this.dgReport.RowHeightInfoNeeded += new System.Windows.Forms.DataGridViewRowHeightInfoNeededEventHandler(this.dgReport_RowHeightInfoNeeded);
			        this.dgReport.RowHeightInfoPushed += new System.Windows.Forms.DataGridViewRowHeightInfoPushedEventHandler(this.dgReport_RowHeightInfoPushed);
			        this.dgReport.RowUnshared += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgReport_RowUnshared);
			        this.dgReport.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgReport_Scroll);
			        this.dgReport.SelectionChanged += new System.EventHandler(this.dgReport_SelectionChanged);
			        this.dgReport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgReport_MouseDown);
			        // 
			        // pnlHeader
			        // 
			        this.pnlHeader.Angle = 0.4F;
			        this.pnlHeader.BackColor = System.Drawing.Color.PaleGoldenrod;
			        this.pnlHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			        this.pnlHeader.Contrast = 0.8F;
			        this.pnlHeader.Controls.Add(this.btnClose);
			        this.pnlHeader.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			        this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			        this.pnlHeader.Location = new System.Drawing.Point(0, 0);
			        this.pnlHeader.Name = "pnlHeader";
			        this.pnlHeader.Size = new System.Drawing.Size(560, 34);
			        this.pnlHeader.TabIndex = 2;
			        // 
			        // btnClose
			        // 
			        this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			        this.btnClose.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			        this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.GradientActiveCaption;
			        this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			        this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			        this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			        this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
			        this.btnClose.Location = new System.Drawing.Point(537, 8);
			        this.btnClose.Margin = new System.Windows.Forms.Padding(0);
			        this.btnClose.Name = "btnClose";
			        this.btnClose.Size = new System.Drawing.Size(16, 16);
			        this.btnClose.TabIndex = 4;
			        this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			        // 
			        // Control_View
			        // 
			        this.Controls.Add(this.dgReport);
			        this.Controls.Add(this.spltHorizontal);
			        this.Controls.Add(this.pnlHeader);
			        this.Name = "Control_View";
			        this.Size = new System.Drawing.Size(560, 360);
			        this.Load += new System.EventHandler(this.Control_View_Load);
			        ((System.ComponentModel.ISupportInitialize)(this.dgReport)).EndInit();
			        this.pnlHeader.ResumeLayout(false);
			        this.ResumeLayout(false);
                }

            #endregion

            #region -- enums --
                #region --- AutoHeightMode ---
                    /// <summary>
                    /// Chooses how timRowHeight_Tick sizes visible rows. Only None lets the user
                    /// drag row heights, and in that mode user-set heights are remembered in the
                    /// cache.
                    /// </summary>
                    public enum AutoHeightMode
                    {
                        /// <summary>
                        /// Does not auto-height by buffering the grid.
                        /// </summary>
                        None,

                        /// <summary>
                        /// Does auto-height row heights, but auto-sizes them to the case where every cell is assumed to require only one line of text.
                        /// </summary>
                        SingleLine,

                        /// <summary>
                        /// Does full measureing of every cell before resizing.
                        /// </summary>
                        Measure
                    }
                #endregion
            #endregion
        #endregion

        #region - properties -
            #region -- access --
                /// <summary>
                /// Walks up the Parent chain from the direct parent until it meets a
                /// Control_ViewHost and returns that ancestor. The loop ends only on a host, so the
                /// control has to sit somewhere inside one.
                /// </summary>
                public Control_ViewHost Host
                { 
                    get
                    { 
                        Control ctlCurrent = Parent;
                        while (!(ctlCurrent is Control_ViewHost))
                        {
                            ctlCurrent = ctlCurrent.Parent;
                        }
                        return (Control_ViewHost)ctlCurrent;
                    }
                }

                /// <summary>
                /// Source handed in by the caller; the grid actually shows the View that OpenReport
                /// derives from it. Assigning an equal value does nothing, and assigning null
                /// leaves the control closed and empty.
                /// </summary>
                public IReportSource BaseSource
                { 
                    get
                    { 
                        return _rsBase;
                    }
                    set
                    { 
                        if (!Equals(_rsBase, value))
                        {
                            // Teardown has to come before the field is overwritten, because
                            // CloseReport unhooks NameChanged from whatever _rsBase still holds.
                            CloseReport();

                            _rsBase = value;
                            if (_rsBase != null)
                            { 
                                #region suppress rendering
                                    // Painting stays off while columns are rebuilt and the data
                                    // source is swapped, so no half-built grid is drawn; it is
                                    // turned back on below.
                                    dgReport.SuspendPaint = true;
                                #endregion
                                #region setup base source
                                    _rsBase.NameChanged += new EventHandler(Report_NameChanged);
                                #endregion
                                #region setup current source
                                    // The base OpenReport throws NotSupportedException, so a
                                    // derived class has to supply the view. A null result leaves
                                    // the grid with no columns and no data.
                                    _rsCurrent = OpenReport(_rsBase);
                                    if (_rsCurrent != null)
                                    { 
                                        #region create selection manager
                                            // Replaces the view-less Selection left by CloseReport
                                            // with one that maps grid cells onto the new view.
                                            _dgvsrSelection = new Selection(dgReport, _rsCurrent);
                                        #endregion
                                        #region bind current source
                                            // Subscribed before the columns are built, so any
                                            // column change after this point reaches the grid.
                                            _rsCurrent.Columns.ColumnChange += new ColumnChangeEventHandler(Columns_ColumnChanged);

                                            ColumnStyles_Reload();

                                            // The wrapper becomes the grid's data source only
                                            // after the columns exist, so the bound data lands in
                                            // the columns built from the view.
                                            _vblWrapper = new ViewBindingList(_rsCurrent);
                                            DisplayGrid.DataSource = _vblWrapper;
                                        #endregion

                                        UpdateInterface();

                                        // Sizes columns to the content of the rows on screen; a
                                        // width over MaxColumnWidth is pulled back in
                                        // dgReport_ColumnWidthChanged.
                                        dgReport.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

                                        // Copies the grid's current cell into _cellCurrent, then
                                        // starts the height timer if an auto-height mode is
                                        // active.
                                        _SyncCell();
                                        RowHeights_CheckTimer();
                                    }
                                #endregion
                                #region end suppression
                                    dgReport.SuspendPaint = false;
                                #endregion
                            }
                        }
                    }
                }

                /// <summary>
                /// View currently displayed, which may be a different object from BaseSource; it is
                /// null while no report is open.
                /// </summary>
                public View CurrentSource
                { 
                    get
                    { 
                        return _rsCurrent;
                    }
                }

                /// <summary>
                /// Null when the control is not on a Form_Main. The command broker and the CR
                /// format used below are reached through it.
                /// </summary>
                protected Form_Main MainForm
				{
					get
					{
						return FindForm() as Form_Main;
					}
				}

                /// <summary>
                /// The getter returns the copy kept by _SyncCell. The setter moves the grid's
                /// current cell and syncs at once, because the CurrentCellChanged handler skips the
                /// sync while HoldUpdates is set.
                /// </summary>
                public Cell CurrentCell 
                { 
                    get
                    {
                        return _cellCurrent;
                    }
                    set
                    { 
                        dgReport.CurrentCell = dgReport[value.Column, value.Row];
                        _SyncCell();
                    }
                }

                /// <summary>
                /// Cell under the most recent mouse press in the grid. It is Cell.Empty when the
                /// press hit a header or empty space, or when no report was open.
                /// </summary>
                public Cell LastCellHit
                { 
                    get
                    { 
                        return _cellHit;
                    }
                }

                /// <summary>
                /// Null when the last press missed every cell; otherwise the view column at that
                /// grid column index.
                /// </summary>
                public Column LastColumnHit
                { 
                    get
                    { 
                        Column colRtn = null;
                        if (!_cellHit.IsEmpty())
                        {
                            colRtn = _rsCurrent.Columns[_cellHit.Column];
                        }
                        return colRtn;
                    }
                }

                /// <summary>
                /// Raw view value at the last hit cell, not its formatted text; null when the last
                /// press missed every cell.
                /// </summary>
                public object LastValueHit
                { 
                    get
                    { 
                        object objRtn = null;
                        if (!_cellHit.IsEmpty())
                        {
                            objRtn = _rsCurrent[_cellHit.Row, _cellHit.Column];
                        }
                        return objRtn;
                    }
                }

            #endregion

            #region -- appearance --
                /// <summary>
                /// While true, grid selection and current-cell changes update only the Selection
                /// object: _cellCurrent is left as it is and no events are raised. There is no
                /// nesting count, so the first assignment of false ends the hold no matter who set
                /// it.
                /// </summary>
                public bool HoldUpdates 
                { 
                    get
                    {
                        return _bHoldUpdates;
                    }
                    set
                    { 
                        if (_bHoldUpdates != value)
                        {
                            // The old value is tested: true here means the hold is being released,
                            // so the state missed during the hold is caught up once.
                            if (_bHoldUpdates)
                            { 
                                // If holding changes, sync front end; Mono raises no SelectionChanged
                                // for a selection set in code, so the selection is read again here.
                                _dgvsrSelection.Refresh();
                                _SyncCell();
                                OnSelectionChanged();
                                OnCellChanged();
                            }

                            // Set only after the catch-up, so handlers of the events raised above
                            // still read HoldUpdates as true.
                            _bHoldUpdates = value;
                        }
                    }
                }

                /// <summary>
                /// Passes straight through to the custom grid's line-number display in the row
                /// headers.
                /// </summary>
                public bool ShowLineNumbers 
                { 
                    get
                    {
                        return dgReport.ShowLineNumbers;
                    }
                    set
                    {
                        dgReport.ShowLineNumbers = value;
                    }
                }

                /// <summary>
                /// -1 means no limit. The setter clamps existing columns only when the limit
                /// tightens. For example, 200 to 150 clamps, 150 to 200 changes nothing, and any
                /// value to -1 changes nothing. Later widenings are clamped in
                /// dgReport_ColumnWidthChanged.
                /// </summary>
                public int MaxColumnWidth
                { 
                    get
                    { 
                        return _intMaxColumnWidth;
                    }
                    set
                    { 
                        if (_intMaxColumnWidth != value)
                        {
                            bool bResize = false;
                            if (value != -1)
                            {
                                bResize = value < _intMaxColumnWidth || _intMaxColumnWidth == -1;
                            }
                            _intMaxColumnWidth = value;
                            if (bResize)
                            { 
                                CheckColumnWidths();
                            }
                        }
                    }
                }

				/// <summary>
				/// When true (the default), a left click on a column header toggles sorting; when
				/// false, it runs CmdSelectColumn for that column.
				/// </summary>
				public bool HeaderModeSort
				{ 
					get
					{ 
						return _bHeaderModeSort;
					}
					set
					{ 
						_bHeaderModeSort = value;
					}
				}

                #region --- header styling ---
                    /// <summary>
                    /// In this class the getter returns null and the setter discards the value;
                    /// overrides may give the header a font.
                    /// </summary>
                    public virtual Font HeaderFont
                    { 
                        get
                        { 
                            return null;
                        }
                        set
                        { 
                        }
                    }

                    /// <summary>
                    /// In this class the getter returns Color.Empty and the setter discards the
                    /// value.
                    /// </summary>
                    public virtual Color HeaderFontColor
                    { 
                        get
                        { 
                            return Color.Empty;
                        }
                        set
                        { 
                        }
                    }

                    /// <summary>
                    /// Reads and writes the header panel's BackColor.
                    /// </summary>
                    public Color HeaderBackColor
                    { 
                        get
                        { 
                            return pnlHeader.BackColor;
                        }
                        set
                        { 
                            pnlHeader.BackColor = value;
                        }
                    }

                #endregion

                #region --- report styling ---
                    /// <summary>
                    /// The setter also sets the row-header font to a bold copy of the new grid
                    /// font. dgReport and DisplayGrid are the same object, so dgReport.Font is the
                    /// value just assigned.
                    /// </summary>
                    public virtual Font ReportFont
                    { 
                        get
                        { 
                            return DisplayGrid.Font;
                        }
                        set
                        {
                            DisplayGrid.Font = value;
                            dgReport.RowHeadersDefaultCellStyle.Font = new Font(dgReport.Font, FontStyle.Bold);
                        }
                    }

                    /// <summary>
                    /// The getter reads the grid's ForeColor rather than the default cell style, so
                    /// the two match once this setter has run.
                    /// </summary>
                    public virtual Color ReportFontColor
                    { 
                        get
                        { 
                            return DisplayGrid.ForeColor;
                        }
                        set
                        { 
                            DisplayGrid.ForeColor = value;
                            // The cells paint from the grid's default cell style, which does not follow
                            // the grid's own colours (under Mono not even its fore colour); both go there.
                            DisplayGrid.DefaultCellStyle.ForeColor = value;
                        }
                    }
                    /// <summary>
                    /// As with the fore colour, the grid and its default cell style are both set so
                    /// the cells paint with the new colour.
                    /// </summary>
                    public virtual Color ReportBackColor
                    { 
                        get
                        { 
                            return DisplayGrid.BackColor;
                        }
                        set
                        { 
                            DisplayGrid.BackColor = value;
                            DisplayGrid.DefaultCellStyle.BackColor = value;
                        }
                    }
                    /// <summary>
                    /// Applies only to the alternating rows' style; the other rows take
                    /// ReportBackColor.
                    /// </summary>
                    public virtual Color ReportAlternatingBackColor
                    { 
                        get
                        { 
                            return DisplayGrid.AlternatingRowsDefaultCellStyle.BackColor;
                        }
                        set
                        { 
                            DisplayGrid.AlternatingRowsDefaultCellStyle.BackColor = value;
                        }
                    }

                #endregion

            #endregion

            #region -- behavior --

                /// <summary>
                /// Menu shown for the grid body; it lives on the grid itself.
                /// </summary>
                public ContextMenuStrip ContextMenuReport
                { 
                    get
                    { 
                        return DisplayGrid.ContextMenuStrip;
                    }

                    set
                    { 
                        DisplayGrid.ContextMenuStrip = value;
                    }
                }

                /// <summary>
                /// Stored and attached to each column as ColumnStyles_CreateViewColumn builds it,
                /// so columns that already exist keep their old menu until they are rebuilt.
                /// </summary>
                public ContextMenuStrip ContextMenuReportHeader
                { 
                    get
                    { 
                        return _cmsHeader;
                    }
                    set
                    { 
                        _cmsHeader = value;
                    }
                }
            #endregion
        #endregion

        #region - events -
            #region -- definition --
                /// <summary>
                /// Backing delegates for the hand-written event accessors below; each may be null
                /// when nothing is subscribed.
                /// </summary>
                private EventHandler _eventCellChanged;
                private EventHandler _eventSelectionChanged;
                private EventHandler _eventViewChanged;
                private EventHandler _eventCloseClicked;
                /// <summary>
                /// Backs the ShowEditableRow event.
                /// </summary>
                private ShowEditableRowEventHandler _eventGotoRow;
            #endregion

            #region -- declaration --
                #region --- CellChanged ---
                    /// <summary>
                    /// Raised when the grid's current cell changes outside a hold, and once more
                    /// when a hold is released.
                    /// </summary>
                    public event EventHandler CellChanged
                    { 
                        add
                        { 
                            _eventCellChanged += value;
                        }
                        remove
                        { 
                            _eventCellChanged -= value;
                        }
                    }

                    /// <summary>
                    /// Raises with this control as sender; does nothing when there are no
                    /// subscribers.
                    /// </summary>
                    protected internal virtual void OnCellChanged()
                    { 
                        if (_eventCellChanged != null)
                        { 
                            _eventCellChanged(this, EventArgs.Empty);
                        }
                    }
                #endregion

                #region --- SelectionChanged ---
                    /// <summary>
                    /// Raised for grid selection changes outside a hold, and once when a hold is
                    /// released.
                    /// </summary>
                    public event EventHandler SelectionChanged
                    { 
                        add
                        { 
                            _eventSelectionChanged += value;
                        }
                        remove
                        { 
                            _eventSelectionChanged -= value;
                        }
                    }

                    protected internal virtual void OnSelectionChanged()
                    { 
                        if (_eventSelectionChanged != null)
                        { 
                            _eventSelectionChanged(this, EventArgs.Empty);
                        }
                    }
                #endregion

                #region --- ViewChanged ---
                    /// <summary>
                    /// Subscribers are notified through OnViewChanged.
                    /// </summary>
                    public event EventHandler ViewChanged
                    { 
                        add
                        { 
                            _eventViewChanged += value;
                        }
                        remove
                        { 
                            _eventViewChanged -= value;
                        }
                    }

                    protected internal virtual void OnViewChanged()
                    { 
                        if (_eventViewChanged != null)
                        { 
                            _eventViewChanged(this, EventArgs.Empty);
                        }
                    }
                #endregion

                #region --- CloseClicked ---
                    /// <summary>
                    /// Raised when the header's close button is clicked.
                    /// </summary>
                    public event EventHandler CloseClicked
                    { 
                        add
                        { 
                            _eventCloseClicked += value;
                        }
                        remove
                        { 
                            _eventCloseClicked -= value;
                        }
                    }

                    protected internal virtual void OnCloseClicked()
                    { 
                        if (_eventCloseClicked != null)
                        { 
                            _eventCloseClicked(this, EventArgs.Empty);
                        }
                    }
                #endregion

                #region --- ShowEditableRow ---
                    /// <summary>
                    /// Carries a view Row. It is raised by a double-click on cell content, and by a
                    /// double-click on a row header when the view is not a ViewTable.
                    /// </summary>
                    public event ShowEditableRowEventHandler ShowEditableRow 
                    { 
                        add
                        { 
                            _eventGotoRow += value;
                        }
                        remove
                        { 
                            _eventGotoRow -= value;
                        }
                    }

                    /// <summary>
                    /// Wraps the row in ShowEditableRowEventArgs; does nothing without subscribers.
                    /// </summary>
                    protected internal virtual void OnGotoRow(Row rowSource)
                    { 
                        if (_eventGotoRow != null)
                        { 
                            _eventGotoRow(this, new ShowEditableRowEventArgs(rowSource));
                        }
                    }
                #endregion
            #endregion
        #endregion

        #region - methods -

            #region -- rendering --
                /// <summary>
                /// Needs an open report, since the wrapper is used directly. The steps are hold
                /// events, stop painting, then mute row updates from the wrapper.
                /// </summary>
                public void BeginLargeUpdate()
                {
                    HoldUpdates = true;
                    dgReport.SuspendPaint = true;
					_vblWrapper.MuteRowUpdates = true;
                }

                /// <summary>
                /// Reverses BeginLargeUpdate in the opposite order, so the held events are replayed
                /// only after painting and row updates resume.
                /// </summary>
                public void EndLargeUpdate()
                {
					_vblWrapper.MuteRowUpdates = false;
                    dgReport.SuspendPaint = false;
                    HoldUpdates = false;
                }

                /// <summary>
                /// Passing true also invalidates child controls, such as an open cell editor.
                /// </summary>
                public void Redraw()
                {
                    dgReport.Invalidate(true);
                }

                /// <summary>
                /// Returns an empty string when no view is open.
                /// </summary>
                public string GetFormatedValue(Cell cellFetch)
                {
                    if (_rsCurrent != null)
                    {
                        return _rsCurrent.GetFormatedValue(cellFetch);
                    }

                    return string.Empty;
                }

                /// <summary>
                /// Takes the column first but passes row first to the view; callers must keep the
                /// two orders apart.
                /// </summary>
                public string GetFormatedValue(int nColumn, int nRow)
                {
                    if (_rsCurrent != null)
                    {
                        return _rsCurrent.GetFormatedValue(nRow, nColumn);
                    }

                    return string.Empty;
                }

                /// <summary>
                /// Formats the cell cached by _SyncCell, which may lag behind the grid during a
                /// hold.
                /// </summary>
                public string GetCurrentFormatedValue()
                {
                    return GetFormatedValue(_cellCurrent);
                }

            #endregion

            #region -- selection --
                /// <summary>
                /// Never null: between reports it is a Selection with no view.
                /// </summary>
                public Selection Selection
                { 
                    get
                    { 
                        return _dgvsrSelection;
                    }
                }

                /// <summary>
                /// The Selection is refreshed here straight away rather than left to the grid's
                /// SelectionChanged event.
                /// </summary>
                public void SelectAll(bool bSet)
                { 
                    if (bSet)
                    { 
                        dgReport.SelectAll();
                    }
                    else
                    { 
                        dgReport.ClearSelection();
                    }
                    _dgvsrSelection.Refresh();
                }

                /// <summary>
                /// Clears the selection, selects the whole row and scrolls it into view, all inside
                /// a hold so that one set of events fires at the end. An index out of range leaves
                /// nothing selected.
                /// </summary>
                public void SelectRow(int nRow)
                {             
                    HoldUpdates = true;

                    dgReport.ClearSelection();

                    if (nRow >= 0 && nRow < dgReport.Rows.Count)
                    {
                        DataGridViewRow dgvrRow = dgReport.Rows[nRow];

                        dgvrRow.Selected = true;

                        int nTop = dgReport.FirstDisplayedScrollingRowIndex;
                        int nBottom = nTop + dgReport.DisplayedRowCount(false);

                        // Above the view: the row becomes the first one shown.
                        if (nRow < nTop)
                        { 
                            dgReport.FirstDisplayedScrollingRowIndex = nRow;
                        }

                        // Below the view: it becomes the last fully shown row. For example, with
                        // top 10 and 20 rows shown, row 35 gives a new top of 35 - 20 + 1 = 16.
                        if (nRow >= nBottom)
                        {
                            dgReport.FirstDisplayedScrollingRowIndex = nRow - dgReport.DisplayedRowCount(false) + 1;
                        }
                    }

                    HoldUpdates = false;
                }

                /// <summary>
                /// Replaces the selection with intCount rows starting at nRow; the indexes are used
                /// as given. A count of 0 just clears the selection.
                /// </summary>
                public void SelectRows(int nRow, int intCount)
                { 
                    HoldUpdates = true;
                    
                    dgReport.ClearSelection();
                    for (int nSelect = 0; nSelect < intCount; nSelect++)
                    { 
                        dgReport.Rows[nRow + nSelect].Selected = true;
                    }

                    HoldUpdates = false;
                }

                /// <summary>
                /// Unlike the other selectors, it does not clear first: the column's cells are
                /// added to what is already selected.
                /// </summary>
                public void SelectColumn(int nColumn)
                {
                    HoldUpdates = true;

                    for (int nRow = 0; nRow < dgReport.RowCount; nRow++)
                    { 
                        dgReport[nColumn, nRow].Selected = true;
                    }

                    HoldUpdates = false;
                }

                /// <summary>
                /// The rectangle is clipped to the view's extent first. If nothing is left, the
                /// selection stays cleared and events still fire once at the end.
                /// </summary>
                public void SelectCells(CellRect crTarget)
                {
                    HoldUpdates = true;
                    dgReport.ClearSelection();

                    crTarget.ClipTo(_CurrentSource);
                    if (!crTarget.IsEmpty())
                    {
                        for (int nRow = crTarget.TopRow; nRow <= crTarget.BottomRow; nRow++)
                        {
                            for (int nColumn = crTarget.LeftColumn; nColumn <= crTarget.RightColumn; nColumn++)
                            {
                                dgReport[nColumn, nRow].Selected = true;
                            }
                        }
                    }

                    HoldUpdates = false;
                }

                /// <summary>
                /// Moves the current cell to the row above the selection, in its left column. For
                /// example, bounds over rows 3-5 and columns 2-4 give column 2, row 2.
                /// </summary>
                public void SelectionMoveUp()
                { 
                    if (SelectionCanMoveUp())
                    {
                        int nColumn, nRow;

                        CellRect crSelection = _dgvsrSelection.Bounds;
                        nColumn = crSelection.LeftColumn;
                        nRow = _dgvsrSelection.Bounds.TopRow - 1;
                        dgReport.CurrentCell = dgReport[nColumn, nRow];
                    }
                }

                /// <summary>
                /// False when nothing is selected or the selection already touches row 0.
                /// </summary>
                public bool SelectionCanMoveUp()
                { 
                    if (_dgvsrSelection.CellCount > 0)
                    {
                        if (_dgvsrSelection.Bounds.TopRow > 0)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Moves the current cell to the row below the selection, in its left column.
                /// </summary>
                public void SelectionMoveDown()
                { 
                    if (SelectionCanMoveDown())
                    {
                        int nColumn, nRow;

                        CellRect crSelection = _dgvsrSelection.Bounds;
                        nColumn = crSelection.LeftColumn;
                        nRow = _dgvsrSelection.Bounds.BottomRow + 1;
                        dgReport.CurrentCell = dgReport[nColumn, nRow];
                    }
                }

                /// <summary>
                /// False when nothing is selected or the selection already reaches the grid's last
                /// row.
                /// </summary>
                public bool SelectionCanMoveDown()
                { 
                    if (_dgvsrSelection.CellCount > 0)
                    {
                        if (_dgvsrSelection.Bounds.BottomRow < dgReport.Rows.Count - 1)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Moves the current cell to the column left of the selection, in its top row.
                /// </summary>
                public void SelectionMoveLeft()
                { 
                    if (SelectionCanMoveLeft())
                    {
                        int nColumn, nRow;

                        CellRect crSelection = _dgvsrSelection.Bounds;
                        nColumn = crSelection.LeftColumn - 1;
                        nRow = _dgvsrSelection.Bounds.TopRow;
                        dgReport.CurrentCell = dgReport[nColumn, nRow];
                    }
                }

                /// <summary>
                /// False when nothing is selected or the selection starts at column 0.
                /// </summary>
                public bool SelectionCanMoveLeft()
                { 
                    if (_dgvsrSelection.CellCount > 0)
                    {
                        if (_dgvsrSelection.Bounds.LeftColumn > 0)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                /// <summary>
                /// Moves the current cell to the column right of the selection, in its top row.
                /// </summary>
                public void SelectionMoveRight()
                { 
                    if (SelectionCanMoveRight())
                    {
                        int nColumn, nRow;

                        CellRect crSelection = _dgvsrSelection.Bounds;
                        nColumn = crSelection.RightColumn + 1;
                        nRow = _dgvsrSelection.Bounds.TopRow;
                        dgReport.CurrentCell = dgReport[nColumn, nRow];
                    }
                }

                /// <summary>
                /// False when nothing is selected or the selection already reaches the last grid
                /// column.
                /// </summary>
                public bool SelectionCanMoveRight()
                { 
                    if (_dgvsrSelection.CellCount > 0)
                    {
                        if (_dgvsrSelection.Bounds.RightColumn < dgReport.Columns.Count - 1)
                        {
                            return true;
                        }
                    }

                    return false;
                }

                #region --- redrawing ---

                    /// <summary>
                    /// Only repaints: the cell is redrawn from the data it already has.
                    /// </summary>
                    public void RedrawCell(Cell cell)
                    {
                        dgReport.InvalidateCell(cell.Column, cell.Row);
                    }

                    /// <summary>
                    /// Clipped to the view first, so a rectangle partly outside the grid repaints
                    /// only its inside part.
                    /// </summary>
                    public void RedrawCells(CellRect crTarget)
                    { 
                        crTarget.ClipTo(_CurrentSource);

                        if (!crTarget.IsEmpty())
                        {
                            for (int nRow = crTarget.TopRow; nRow <= crTarget.BottomRow; nRow++)
                            {
                                for (int nColumn = crTarget.LeftColumn; nColumn <= crTarget.RightColumn; nColumn++)
                                {
                                    dgReport.InvalidateCell(nColumn, nRow);
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Repaints every cell the enumerator yields, without clipping.
                    /// </summary>
                    public void RedrawCells(ICellEnumerator crRange)
                    {
                        foreach (Cell cellTarget in crRange.Cells())
                        {
                            dgReport.InvalidateCell(cellTarget.Column, cellTarget.Row);
                        }
                    }

                #endregion
            #endregion

            #region -- grid behavior --
                /// <summary>
                /// Sizes columns to the rows on screen only; widths over MaxColumnWidth are cut
                /// back in dgReport_ColumnWidthChanged.
                /// </summary>
                public void AutoWidthColumns()
                { 
                    dgReport.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                }

                /// <summary>
                /// The setter stores None whenever the open view has 30,000 rows or more; 29,999
                /// rows keep the requested mode. The check runs only at set time. A real change
                /// clears cached heights, rechecks the timer and allows manual row resizing only in
                /// None.
                /// </summary>
                public AutoHeightMode AutoHeightColumns 
                { 
                    get
                    { 
                        return _ahmHeight;
                    }
                    set
                    { 
                        AutoHeightMode ahmUse = value;

                        if (_rsCurrent != null)
                        { 
                            // with 30,000 rows or more, we automatically disable all auto height support as it bogs down the client
                            if (_rsCurrent.Rows.Count >= 30000)
                            { 
                                ahmUse = AutoHeightMode.None;
                            }
                        }

                        if (_ahmHeight != ahmUse)
                        { 
                            _ahmHeight = ahmUse;

                            RowHeights_ClearCached();
                            RowHeights_CheckTimer();

                            dgReport.AllowUserToResizeRows = _ahmHeight == AutoHeightMode.None;

                            dgReport.Invalidate();
                        }
                    }
                }

                /// <summary>
                /// Keeps the current row; a current cell has to exist.
                /// </summary>
                public void GotoColumn(int nColumnIndex)
                { 
                    dgReport.CurrentCell = dgReport[nColumnIndex, dgReport.CurrentCell.RowIndex];
                }


                /// <summary>
                /// An offset of 0 resets the size to 9 pt; otherwise the size moves by the offset,
                /// for example 9 + 2 = 11. Sizes outside 0-100 or equal to the current one are
                /// ignored, so 98 + 3 is refused. The new font keeps the family but takes the
                /// regular style.
                /// </summary>
                public void Zoom(int nOffset)
                { 
                    Font fontHeader = dgReport.RowHeadersDefaultCellStyle.Font;
                    Font fontReport = DisplayGrid.Font;

                    float fLocalSize = 9;

                    #region Determine new font size
                        if (nOffset == 0)
                        {
                            fLocalSize = 9;
                        }
                        else
                        { 
                            fLocalSize = fontReport.Size + nOffset;
                        }
                    #endregion

                    if (fLocalSize > 0 && 
                        fLocalSize < 100 &&
                        fLocalSize != fontReport.Size)
                    { 
                        #region apply new font sizes
                            DisplayGrid.Font = new Font(fontReport.FontFamily, fLocalSize);
                            // The row headers follow the new grid font in bold.
                            dgReport.RowHeadersDefaultCellStyle.Font = new Font(dgReport.Font, FontStyle.Bold);
                        #endregion

                        #region cleanup helpers
                            // The old fonts are disposed only after the new ones are assigned, so
                            // the grid never holds a disposed font. Without a report font the grid
                            // showed its parent's font, which is not the grid's to dispose.
                            fontHeader.Dispose();
                            if (fontReport != Font)
                            {
                                fontReport.Dispose();
                            }
                        #endregion

                        #region fix fit
                            // Column widths, header height and cached row heights all depend on
                            // the font, so they are redone; the cleared heights are measured again
                            // when the timer next runs.
                            dgReport.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                            dgReport.AutoResizeColumnHeadersHeight();
                            RowHeights_ClearCached();
                        #endregion
                    }
                }

				/// <summary>
				/// Every glyph is first reset to none, then set from the view's sort entry for that
				/// column. A missing entry means unsorted, and any direction other than Ascending
				/// shows as descending.
				/// </summary>
				public void UpdateHeaderSort()
				{ 
					Property rowProperty = null;

					// Each grid column is a DataGridViewReportColumn, built by
					// ColumnStyles_CreateViewColumn.
					foreach (DataGridViewReportColumn column in dgReport.Columns)
					{
						column.HeaderCell.SortGlyphDirection = SortOrder.None;
						rowProperty = _rsCurrent.Rows.Sort[column.Column];

						if (rowProperty != null)
						{
							column.HeaderCell.SortGlyphDirection = rowProperty.Direction == Direction.Ascending ? SortOrder.Ascending : SortOrder.Descending;
						}
					}
				}

                /// <summary>
                /// Works only for a ViewTable and returns -1 otherwise. With bEnd, or with no
                /// current cell, the row is added at the end (5 rows give index 5); otherwise it is
                /// added at the current row's index. The returned index comes from InsertNew.
                /// </summary>
                public int AddNewRow(bool bEnd)
                { 
                    int nRtn = -1;
                    if (CurrentSource is ViewTable)
                    { 
                        // A pending edit is committed first, so its value is written before the
                        // rows shift.
                        if (dgReport.IsCurrentCellInEditMode)
                        { 
                            dgReport.EndEdit();
                        }

                        if (bEnd)
                        { 
                            nRtn = dgReport.Rows.Count;
                        }
                        else
                        {
                            if (dgReport.CurrentCell != null)
                            {
                                nRtn = dgReport.CurrentCell.RowIndex;
                            }
                            else
                            {
                                nRtn = dgReport.Rows.Count;
                            }
                        }

                        nRtn = CurrentSource.Rows.InsertNew(nRtn);
                    }
                    return nRtn;
                }

                /// <summary>
                /// Moves to column 0 of the row and opens its editor; false means the editor's
                /// contents are not pre-selected.
                /// </summary>
                public void StartEditRow(int intRow)
                { 
                    dgReport.CurrentCell = dgReport[0, intRow];
                    dgReport.BeginEdit(false);
                }

                /// <summary>
                /// Commits the editor's value through the column's update callback.
                /// </summary>
                public void StopEditing()
                {
                    dgReport.EndEdit();
                }

            #endregion
        #endregion

        #region - event handlers -
            private void Control_View_Load(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// The button only raises CloseClicked; closing is left to subscribers.
            /// </summary>
            private void btnClose_Click(object sender, EventArgs e)
            {
                OnCloseClicked();
            }

            /// <summary>
            /// Measures only rows that are on screen and not yet cached. The timer stops after a
            /// pass that measured nothing, and scrolling, edits and width changes turn it back on.
            /// </summary>
            private void timRowHeight_Tick(object sender, EventArgs e)
            {
                // exit early if we are not autoheighting
                if (_ahmHeight == AutoHeightMode.None)
                { 
                    return;
                }

                // determine which rows are in view
                //  load row height for those rows that are out of range
                int nTop;
                int nBottom;
                uint uintRowID;
                int nRowHeight;
                int nCount = 0;

                // With no rows this is -1; nBottom is then clamped below and the loop does not
                // run.
                nTop = dgReport.FirstDisplayedScrollingRowIndex;
                if (_ahmHeight == AutoHeightMode.SingleLine)
                {
                    // SingleLine estimates the visible count from the display height; for example,
                    // 300 px at 20 px per line gives 16 rows after the top one.
                    nBottom = nTop + (dgReport.DisplayRectangle.Height / dgReport.SingleLineHeight) + 1;
                }
                else
                {
                    // Measure counts the rows actually shown, partly visible ones included.
                    nBottom = nTop + dgReport.DisplayedRowCount(true);
                }
                // Clamped to the view's last row, so an estimate past the end is not measured.
                nBottom = Math.Min(nBottom, _rsCurrent.Rows.Count - 1);

                // Detached while heights are set, so that assigning Height does not feed back into
                // the cache or get overridden through the grid's height callbacks.
                dgReport.RowHeightInfoPushed -= new DataGridViewRowHeightInfoPushedEventHandler(dgReport_RowHeightInfoPushed);
                dgReport.RowHeightInfoNeeded -= new DataGridViewRowHeightInfoNeededEventHandler(dgReport_RowHeightInfoNeeded);
                {
                    DataGridViewRow dgvrMeasure;

                    for (int nRow = nTop; nRow <= nBottom; nRow++)
                    {
                        // Keyed by row ID rather than index, so a cached height stays with its row
                        // through sorting and inserts.
                        uintRowID = _rsCurrent.Rows[nRow].ID;
                        if (!_dictRowHeight.TryGetValue(uintRowID, out nRowHeight))
                        { 
                            dgvrMeasure = dgReport.Rows[nRow];

                            if (_ahmHeight == AutoHeightMode.Measure)
                            {
                                // Full measurement of every cell in the row; this is the expensive
                                // path.
                                nRowHeight = dgvrMeasure.GetPreferredHeight(nRow, DataGridViewAutoSizeRowMode.AllCells, true);
                            }
                            else
                            { 
                                nRowHeight = dgReport.SingleLineHeight;
                            }

                            // Add cannot meet a duplicate, because TryGetValue just failed for
                            // this ID.
                            _dictRowHeight.Add(uintRowID, nRowHeight);
                            dgvrMeasure.Height = nRowHeight;

                            nCount++;
                        }
                    }
                }

                // Reattached in reverse order once the batch is set.
                dgReport.RowHeightInfoNeeded += new DataGridViewRowHeightInfoNeededEventHandler(dgReport_RowHeightInfoNeeded);
                dgReport.RowHeightInfoPushed += new DataGridViewRowHeightInfoPushedEventHandler(dgReport_RowHeightInfoPushed);

                // A pass that cached nothing new means the visible rows are done, so the timer
                // stops.
                if (nCount == 0)
                { 
                    timRowHeight.Enabled = false;
                }
            }

            /// <summary>
            /// Scrolling can bring uncached rows into view.
            /// </summary>
            private void dgReport_Scroll(object sender, ScrollEventArgs e)
            {
                RowHeights_CheckTimer();
            }

            /// <summary>
            /// Keeps new rows at one line of the current font, and never below 10 px.
            /// </summary>
            private void dgReport_FontChanged(object sender, EventArgs e)
            {
                dgReport.RowTemplate.MinimumHeight = 10;
                dgReport.RowTemplate.Height = dgReport.SingleLineHeight;
            }

            /// <summary>
            /// Shift+click passes no limit to ToggleTop, while a plain click passes 1; when header
            /// sorting is off, the click runs the select-column command instead. A right click only
            /// opens the header menu.
            /// </summary>
            private void dgReport_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
            {
				// Only left clicks act here; a right click is left to the header's context menu.
				if (e.Button != MouseButtons.Left)
				{
					return;
				}
				if (_bHeaderModeSort)
				{ 
					// Only Shift on its own counts; Shift together with Ctrl is treated as a plain
					// click.
					if (ModifierKeys == Keys.Shift)
					{ 
						_rsCurrent.Rows.Sort.ToggleTop(_CurrentSource.Columns[e.ColumnIndex]);
						
					}
					else
					{ 
						_rsCurrent.Rows.Sort.ToggleTop(_CurrentSource.Columns[e.ColumnIndex], 1);
					}
					// Rows are repainted in the new order, then the header glyphs are refreshed
					// from the sort.
					dgReport.Invalidate();
					UpdateHeaderSort();
				}
				else
				{ 
					// The column index goes to the command as its argument.
					MainForm.CommandBroker.Execute(typeof(CmdSelectColumn), e.ColumnIndex);
				}
            }

            private void dgReport_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
            {
            }

            /// <summary>
            /// Row-header double-clicks are ignored for a ViewTable.
            /// </summary>
            private void dgReport_RowHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
            {
                if (!(_rsCurrent is ViewTable))
                {
                    OnGotoRow(_rsCurrent.Rows[e.RowIndex]);
                }
            }

            /// <summary>
            /// _bEditing keeps the timer off, so rows are not resized under an open editor; ending
            /// the edit rechecks it.
            /// </summary>
            private void dgReport_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
            {
                _bEditing = true;
                RowHeights_CheckTimer();
            }

            private void dgReport_CellEndEdit(object sender, DataGridViewCellEventArgs e)
            {
                _bEditing = false;
                RowHeights_CheckTimer();
            }

            /// <summary>
            /// The range check skips header double-clicks, which give row -1.
            /// </summary>
            private void dgReport_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
            {
                if (_rsCurrent.Rows.IsIndexInRange(e.RowIndex))
                { 
                    OnGotoRow(_rsCurrent.Rows[e.RowIndex]);
                }
            }

            /// <summary>
            /// A width over the limit is cut back, which raises this event again with an allowed
            /// width. The width is saved to the view's ColumnView, and the whole height cache is
            /// cleared because wrapped text depends on column width.
            /// </summary>
            private void dgReport_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
            {
                ColumnView cvView = _rsCurrent.ViewColumns[_rsCurrent.Columns[e.Column.Index]];

                if (_intMaxColumnWidth != -1 && e.Column.Width > _intMaxColumnWidth)
                { 
                    e.Column.Width = _intMaxColumnWidth;
                }

                cvView.UpdateWidth(e.Column.Width);

                _dictRowHeight.Clear();
                RowHeights_CheckTimer();
            }

            /// <summary>
            /// The Selection is refreshed even during a hold so it stays accurate; only the cell
            /// sync and the event wait.
            /// </summary>
            private void dgReport_CurrentCellChanged(object sender, EventArgs e)
            {
                _dgvsrSelection.Refresh();
                if (!_bHoldUpdates)
                {
                    _SyncCell();
                    OnCellChanged();
                }
            }

            /// <summary>
            /// Like the current-cell handler, only the event is held back.
            /// </summary>
            private void dgReport_SelectionChanged(object sender, EventArgs e)
            {
                _dgvsrSelection.Refresh();
                if (!_bHoldUpdates)
                {
                    OnSelectionChanged();
                }
            }

            /// <summary>
            /// A right click gives this control focus before the menu opens. The hit cell is
            /// recorded for the LastCellHit/Column/Value properties, and Cell takes row first.
            /// </summary>
            private void dgReport_MouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    Select();
                }
                if (_rsCurrent != null)
                {
                    _cellHit = Cell.Empty;

                    DataGridView.HitTestInfo hitInfo = dgReport.HitTest(e.X, e.Y);
                    if (hitInfo.Type == DataGridViewHitTestType.Cell)
                    {
                        _cellHit = new Cell(hitInfo.RowIndex, hitInfo.ColumnIndex);
                    }
                }
            }

            /// <summary>
            /// Only in None, the one mode where the user can drag heights, is the new height cached
            /// by row ID so it lasts.
            /// </summary>
            private void dgReport_RowHeightInfoPushed(object sender, DataGridViewRowHeightInfoPushedEventArgs e)
            {
                if (_ahmHeight == AutoHeightMode.None)
                {
                    uint rowID = _rsCurrent.Rows[e.RowIndex].ID;

                    _dictRowHeight[rowID] = e.Height;
                }
            }

            /// <summary>
            /// During an edit the grid keeps its own height. Rows outside the view, or without a
            /// cached height, keep the height the grid proposed.
            /// </summary>
            private void dgReport_RowHeightInfoNeeded(object sender, DataGridViewRowHeightInfoNeededEventArgs e)
            {
                if (dgReport.IsCurrentCellInEditMode)
                { 
                    return;
                }

                if (!_rsCurrent.Rows.IsIndexInRange(e.RowIndex))
                { 
                    return;
                }

                int nRowHeight;
                uint uintRowID = _rsCurrent.Rows[e.RowIndex].ID;

                if (_dictRowHeight.TryGetValue(uintRowID, out nRowHeight))
                { 
                    e.Height = nRowHeight; 
                }
            }

            /// <summary>
            /// Header cells, with row or column -1, get no tooltip.
            /// </summary>
            private void dgReport_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
            { 
                if (e.RowIndex == -1)
                { 
                    return;
                }
                if (e.ColumnIndex == -1)
                { 
                    return;
                }

                CellMessage cellMessage = null;
                cellMessage = _rsCurrent.CellMessages[e.RowIndex, e.ColumnIndex];
                if (cellMessage != null)
                {
                    // For example: Source value: 'abc', newline, Error: followed by the message.
                    string strOutput = "Source value: '";

                    strOutput += cellMessage.Value;
                    strOutput += "'\nError: ";
                    strOutput += cellMessage.Message;
                    
                    e.ToolTipText = strOutput;
                }

                object objValue;

                Column column = _rsCurrent.Columns[e.ColumnIndex];
                objValue = _rsCurrent[e.RowIndex, e.ColumnIndex];

                // When both apply, this conversion message replaces the cell message set above.
                if (!column.IsCorrectType(objValue))
                { 
                    string strOutput = "Conversion error: '";

                    strOutput += objValue.ToString();
                    strOutput += "' is not a valid ";
                    strOutput += column.OutputType.ToString();
                    
                    e.ToolTipText = strOutput;
                }
            }

            private void dgReport_RowUnshared(object sender, DataGridViewRowEventArgs e)
            {
            }

            /// <summary>
            /// Both the context and any exception are logged. ThrowException is cleared so the grid
            /// does not rethrow the error.
            /// </summary>
            private void dgReport_DataError(object sender, DataGridViewDataErrorEventArgs e)
            {
                Logging.WriteError("View Cell Error", e.Context.ToString());
                if (e.Exception != null)
                {
                    Logging.WriteError("View Cell Error", e.Exception);
                }

                e.ThrowException = false;
            }

            /// <summary>
            /// Hands name changes of the base source to UpdateName.
            /// </summary>
            private void Report_NameChanged(object sender, EventArgs e)
            {
                UpdateName();
            }

            /// <summary>
            /// Keeps the grid columns in step with the view's columns; e.Index is the same position
            /// in both.
            /// </summary>
            private void Columns_ColumnChanged(object sender, ColumnChangeEventArgs e)
            {
                switch (e.Change)
                {
                    case ColumnChangeType.Added:
                        // An insert shifts the indexes of later columns, so every column's
                        // reference is refreshed.
                        dgReport.Columns.Insert(e.Index, ColumnStyles_CreateViewColumn(e.Index));
                        ColumnStyles_ReReferenceColumns();
                        break;
                    case ColumnChangeType.Removing:
                        // Mono needs this: it moves the current cell off a removed column through
                        // the binding, which throws while the rows are muted (the list shows none).
                        if (_vblWrapper.MuteRowUpdates && dgReport.CurrentCellAddress.X == e.Index)
                        {
                            dgReport.CurrentCell = null;
                        }
                        dgReport.Columns.RemoveAt(e.Index);
                        ColumnStyles_ReReferenceColumns();
                        break;
                    case ColumnChangeType.Changed:
                        ColumnStyles_UpdateViewColumn(dgReport.Columns[e.Index], e.Index);
                        break;
                    // A reset rebuilds all columns and drops cached heights, since row content may
                    // differ.
                    case ColumnChangeType.Reset:
                        ColumnStyles_Reload();
                        RowHeights_ClearCached();
                        break;
                }
            }

            /// <summary>
            /// Rebuilds the columns in view order, with the widths stored in each ColumnView.
            /// </summary>
            private void ColumnStyles_Reload()
            {
                dgReport.Columns.Clear();

                for (int nColumn = 0; nColumn < _rsCurrent.Columns.Count; nColumn++)
                {
                    dgReport.Columns.Add(ColumnStyles_CreateViewColumn(nColumn));
                }
            }

            private DataGridViewColumn ColumnStyles_CreateViewColumn(int nColumn)
            {
                Column column = _rsCurrent.Columns[nColumn];
                ColumnView cvStyle = _rsCurrent.ViewColumns[column];

                // Each column holds the view, its Column and two callbacks: ConfigureCellEditor
                // for setting up editors and UpdateCellValue for writing edits back.
                DataGridViewReportColumn dgvrcColumn = new DataGridViewReportColumn(_rsCurrent, column, new ConfigureEditorDelegate(ConfigureCellEditor), new UpdateValueDelegate(UpdateCellValue));
                dgvrcColumn.Name = column.DataName;
                dgvrcColumn.HeaderText = column.Name;
                dgvrcColumn.DataPropertyName = column.DataName;
                dgvrcColumn.Width = cvStyle.Width;
                dgvrcColumn.ContextMenuStrip = _cmsHeader;

                return dgvrcColumn;
            }

            /// <summary>
            /// Updates a column in place from the view, with the same mapping as when the column is
            /// created.
            /// </summary>
            private void ColumnStyles_UpdateViewColumn(DataGridViewColumn dgvcTarget, int nColumn)
            {
                Column column = _rsCurrent.Columns[nColumn];
                ColumnView cvStyle = _rsCurrent.ViewColumns[column];

                dgvcTarget.Name = column.DataName;
                dgvcTarget.HeaderText = column.Name;
                dgvcTarget.DataPropertyName = column.DataName;
                dgvcTarget.Width = cvStyle.Width;
                ((DataGridViewReportColumn)dgvcTarget).UpdateColumnReference();

            }

            /// <summary>
            /// Refreshes every column's link to its view column after indexes shift.
            /// </summary>
            private void ColumnStyles_ReReferenceColumns()
            {
                DataGridViewReportColumn dgvrcColumn;
                for (int nColumn = 0; nColumn < dgReport.Columns.Count; nColumn++)
                {
                    dgvrcColumn = (DataGridViewReportColumn)dgReport.Columns[nColumn];
                    dgvrcColumn.UpdateColumnReference();
                }
            }

            /// <summary>
            /// Only text editors are changed: they get the main form's CR format.
            /// </summary>
            private void ConfigureCellEditor(ICellEditor iceEditor)
            {
                EditorText etEditor = iceEditor as EditorText;
                if (etEditor != null)
                {
                    etEditor.CRFormat = MainForm.DocumentCRFormat;
                }
            }

            /// <summary>
            /// The capture is built, the value is written (DBNull becomes null), then the capture
            /// runs through the command broker. The result is always true.
            /// </summary>
            private bool UpdateCellValue(DataGridViewReportColumn dgvrcSource, int intRow, object objValue)
            {
                CmdEditCapture cecCapture = new CmdEditCapture(this);
                _rsCurrent.SetValue(intRow, dgvrcSource.Index, objValue == System.DBNull.Value ? null : objValue);
                MainForm.CommandBroker.Execute(cecCapture);

                return true;
            }
        #endregion

        #region - control state -
            #region -- properties --
                /// <summary>
                /// Shows or hides the header's close button.
                /// </summary>
                protected bool EnableClose
                { 
                    get
                    { 
                        return btnClose.Visible;
                    }
                    set
                    { 
                        btnClose.Visible = value;
                    }
                }

                /// <summary>
                /// Also controls whether the user may delete rows.
                /// </summary>
                protected internal bool EnableEditing
                { 
                    get
                    { 
                        return !dgReport.ReadOnly;
                    }
                    set
                    { 
                        dgReport.ReadOnly = !value;
                        dgReport.AllowUserToDeleteRows = value;
                    }
                }
            #endregion
        #endregion
        #region - member -
            /// <summary>
            /// Supplied through BaseSource; this control only hooks and unhooks its NameChanged
            /// event.
            /// </summary>
            private IReportSource _rsBase;
            /// <summary>
            /// Created by OpenReport; CloseReport disposes it only when it is a different object
            /// from _rsBase.
            /// </summary>
            private View _rsCurrent;

			/// <summary>
			/// Owned here and disposed in CloseReport.
			/// </summary>
			private ViewBindingList _vblWrapper;

            /// <summary>
            /// Copy of the grid's current cell, updated only by _SyncCell.
            /// </summary>
            private Cell _cellCurrent = Cell.Empty;
            private Cell _cellHit = Cell.Empty;

            /// <summary>
            /// -1 means no column-width limit.
            /// </summary>
            private int _intMaxColumnWidth = -1;

            /// <summary>
            /// Defaults to None, the enum's first member.
            /// </summary>
            private AutoHeightMode _ahmHeight;
            /// <summary>
            /// Row ID to pixel height. It holds measured heights in the auto modes and user-set
            /// heights in None, and its count against the row count decides whether the timer runs.
            /// </summary>
            private Dictionary<uint, int> _dictRowHeight = new Dictionary<uint, int>();

            private Selection _dgvsrSelection;

            /// <summary>
            /// See HoldUpdates.
            /// </summary>
            private bool _bHoldUpdates;

            /// <summary>
            /// True between CellBeginEdit and CellEndEdit; it keeps the height timer off.
            /// </summary>
            private bool _bEditing;

			private bool _bHeaderModeSort = true;

            private ContextMenuStrip _cmsHeader;

        #endregion
        #region - protected -
            #region -- properties --
                /// <summary>
                /// This is the protected interface that is the internal representation of the source
                /// </summary>
                protected View _CurrentSource
                {
                    get
                    { 
                        return _rsCurrent;
                    }
                    // Replaces the field only; the grid binding and event hooks stay as they are.
                    set
                    { 
                        _rsCurrent = value;
                    }
                }

                /// <summary>
                /// Gives derived classes the grid typed as a plain DataGridView.
                /// </summary>
                protected DataGridView DisplayGrid
                {
                    get
                    { 
                        return dgReport;
                    }
                }

            #endregion

            #region -- methods --
                #region --- implement in descendent ---
                    /// <summary>
                    /// A derived class must return the view to display for the given source;
                    /// returning null leaves the grid empty.
                    /// </summary>
                    protected virtual View OpenReport(IReportSource rsNew)
                    {
                        throw new NotSupportedException("This needs to be overridden");
                    }
                #endregion

                /// <summary>
                /// A derived class must supply this.
                /// </summary>
                protected internal virtual Target CreateCommandTarget()
                { 
					throw new NotSupportedException("This needs to be overridden");
                }

                /// <summary>
                /// Called after a new view is bound, before column sizing and cell sync.
                /// </summary>
                protected virtual void UpdateInterface()
                {
                }

                protected virtual void UpdateName()
                {
                    // default behavior does nothing, because we don't show anything here. handled in descendent.
                }

                /// <summary>
                /// Can be called with nothing open. The data source is removed before the columns
                /// are cleared and the wrapper is disposed, so the grid stops reading from the
                /// wrapper first.
                /// </summary>
                protected virtual void CloseReport()
                {
                    // base clears values, descendent optimuum clears resources
                    // removes binding on the data grid view
                    dgReport.DataSource = null;

                    dgReport.Columns.Clear();
                    if (_vblWrapper != null)
                    {
                        _vblWrapper.Dispose();
                        _vblWrapper = null;
                    }

                    if (_rsBase != null)
                    {
                        _rsBase.NameChanged -= new EventHandler(Report_NameChanged);
                    }
                    if (_rsCurrent != null)
                    {
                        _rsCurrent.Columns.ColumnChange -= new ColumnChangeEventHandler(Columns_ColumnChanged);

                        // When the view is the base source itself, it is left undisposed.
                        if (_rsCurrent != _rsBase)
                        {
                            _rsCurrent.Dispose();
                        }
                    }

                    _dgvsrSelection = new Selection(dgReport, null);

                    _rsBase = null;
                    _rsCurrent = null;
                    // With _rsCurrent null, this turns the timer off.
                    RowHeights_CheckTimer();
                }
            #endregion
        #endregion 
        #region - private -
            #region -- methods --
                /// <summary>
                /// The Selection starts with no view so that it is never null, and row heights
                /// start at one line.
                /// </summary>
                private void Initialize()
                {
                     _dgvsrSelection = new Selection(dgReport, null);

                     dgReport.RowTemplate.MinimumHeight = 10;
                     dgReport.RowTemplate.Height = dgReport.SingleLineHeight;
                }

                /// <summary>
                /// Called only after a limit other than -1 has been set.
                /// </summary>
                private void CheckColumnWidths()
                { 
                    foreach (DataGridViewColumn dgvColumn in dgReport.Columns)
                    {
                        if (dgvColumn.Width > _intMaxColumnWidth)
                        {
                            dgvColumn.Width = _intMaxColumnWidth;
                        }
                    }
                }

                #region --- row height management ---
                    // this is the expensive part, reuse it

                    /// <summary>
                    /// This method will clear all currently cached row height values.
                    /// </summary>
                    private void RowHeights_ClearCached()
                    { 
                        _dictRowHeight.Clear();
                    }

                    /// <summary>
                    /// Forgets one row's height so the timer measures it again.
                    /// </summary>
                    private void RowHeights_UpdateRow(uint rowID)
                    {
                        _dictRowHeight.Remove(rowID);
                        RowHeights_CheckTimer();
                    }

                    /// <summary>
                    /// This call will check whether we have enough information for a timer autoheight redraw to become true.
                    /// </summary>
                    private void RowHeights_CheckTimer()
                    { 
                        // Runs only with an auto mode, an open view, fewer cached heights than
                        // rows and no open editor; for example, 100 heights cached for 100 rows
                        // keeps it off.
                        timRowHeight.Enabled = (_ahmHeight != AutoHeightMode.None) && _rsCurrent != null && _dictRowHeight.Count < _rsCurrent.Rows.Count && !_bEditing;
                    }
                #endregion

                #region --- cell control ---
                    /// <summary>
                    /// Sets _cellCurrent to Cell.Empty when the grid has no current cell.
                    /// </summary>
                    private void _SyncCell()
                    { 
                        if (dgReport.CurrentCell != null)
                        { 
                            _cellCurrent.Column = dgReport.CurrentCell.ColumnIndex;
                            _cellCurrent.Row = dgReport.CurrentCell.RowIndex;
                        }
                        else
                        { 
                            _cellCurrent = Cell.Empty;
                        }
                    }
                #endregion
            #endregion
        #endregion 
    }
}
