namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
    using System;
    using System.Collections.Generic;
    using GalroRo.Products.TabularTextEditor.Reporting.Events;
    using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

    /// <summary>
    /// Provides an abstract base class for connecting to tabular text streams.
    /// </summary>
    public abstract class View : IDisposable, IReportSource, ICellSource
    {
        #region Declarations

        private bool _bDisposed = false;
        private ReportSource.Table _tblSource = null;
        private string _strName = String.Empty;
        private ColumnViewCollection _cvcColumnsActual = null;
        private ColumnPresentation _cpColumnsInterface = null;
        private ViewColumnsSync _vcsResyncColumns = ViewColumnsSync.None;
        private RowPresentation _rpRows = null;
        private bool _bResyncRows = false;
        private CellMessagesView _cmMessagesInterface = null;

        private event EventHandler _eventNameChanged;

        #endregion Declarations


        #region Constructors

        protected View(ReportSource.Table tblSource)
        {
            _tblSource = tblSource;
            _cvcColumnsActual = new ColumnViewCollection();
            _cpColumnsInterface = new ColumnPresentation();
            _rpRows = new RowPresentation(this);
            _cmMessagesInterface = new CellMessagesView(this);

            _tblSource.Columns.EditStarted += new EventHandler(Table_ColumnsEditStarted);
            _tblSource.Columns.ColumnChange += new ColumnChangeEventHandler(Table_ColumnChanged);
            _tblSource.Columns.EditCompleted += new EventHandler(Table_ColumnsEditCompleted);
            _tblSource.Rows.RowChange += new RowChangeEventHandler(Table_RowChanged);
            _tblSource.Rows.RowBlockChange += new RowBlockChangeEventHandler(Table_RowBlockChange);
            _tblSource.Cells.CellChanged += new CellChangedEventHandler(Table_CellChanged);
            // This handler is attached before the initial SyncAll, so any change events that sync
            // raises fill the interface columns.
            _cvcColumnsActual.ColumnViewChanged += new ColumnViewChangedEventHandler(View_ColumnsChanged);

            _cvcColumnsActual._UpdateSource(_tblSource.Columns);
            _cvcColumnsActual.SyncAll();
            // Rows start out invalid and are built on first access to Rows or RefreshRows.
            _bResyncRows = true;
        }

        #endregion Constructors


        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// bDisposing is false when called from the finalizer. Other managed objects may already be
        /// finalized then, so they are not touched.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    if (_tblSource != null)
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // by target and method.
                        _tblSource.Columns.EditStarted -= new EventHandler(Table_ColumnsEditStarted);
                        _tblSource.Columns.ColumnChange -= new ColumnChangeEventHandler(Table_ColumnChanged);
                        _tblSource.Columns.EditCompleted -= new EventHandler(Table_ColumnsEditCompleted);
                        _tblSource.Rows.RowChange -= new RowChangeEventHandler(Table_RowChanged);
                        _tblSource.Rows.RowBlockChange -= new RowBlockChangeEventHandler(Table_RowBlockChange);
                        _tblSource.Cells.CellChanged -= new CellChangedEventHandler(Table_CellChanged);
                        _tblSource = null;
                    }

                    if (_cvcColumnsActual != null)
                    {
                        _cvcColumnsActual.ColumnViewChanged -= new ColumnViewChangedEventHandler(View_ColumnsChanged);
                        _cvcColumnsActual = null;
                    }
                    if (_cpColumnsInterface != null)
                    {
                        _cpColumnsInterface = null;
                    }

                    if (_rpRows != null)
                    {
                        _rpRows.Dispose();
                        _rpRows = null;
                    }

                    _vcsResyncColumns = ViewColumnsSync.None;
                }
            }
            // The flag is also set on the finalizer path, where no managed cleanup runs.
            _bDisposed = true;
        }

        protected bool _Disposed
        {
            get
            {
                 return _bDisposed;
            }
        }

        protected void _CheckDisposed()
        {
            if (_bDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }

        ~View()
        {
            Dispose(false);
        }

        #endregion IDisposable


        #region Properties

        /// <summary>
        /// Gets or sets the friendly name of this report.
        /// </summary>
        public string Name
        {
            get
            {
                _CheckDisposed();
                return _strName;
            }
            set
            {
                _CheckDisposed();
                // Object.Equals handles null on either side, and NameChanged fires only on a real
                // change.
                if (!Object.Equals(_strName, value))
                {
                    _strName = value;
                    OnNameChanged();
                }
            }
        }

        /// <summary>
        /// Gets the table that this view observes.
        /// </summary>
        public Table Source
        {
            get
            {
                _CheckDisposed();
                return _tblSource;
            }
        }

        /// <summary>
        /// Gets the table that this view observes.
        /// </summary>
        IReportSource IReportSource.Source
        {
            get
            {
                return _tblSource;
            }
        }

        /// <summary>
        /// Gets the columns that are currently visible in this report view in their current order.
        /// </summary>
        public ColumnPresentation Columns
        {
            get
            {
                _CheckDisposed();
                return _cpColumnsInterface;
            }
        }

        /// <summary>
        /// Gets the columns that are currently visible in this report view in their current order.
        /// </summary>
        IColumnCollection ICellSource.Columns
        {
            get
            {
                return this.Columns;
            }
        }

        /// <summary>
        /// Gets the view control information for each column.
        /// </summary>
        public ColumnViewCollection ViewColumns
        {
            get
            {
                _CheckDisposed();
                return _cvcColumnsActual;
            }
        }

        /// <summary>
        /// Gets the rows in this view.
        /// </summary>
        public RowPresentation Rows
        {
            get
            {
                _CheckDisposed();
                // Reading Rows runs any pending rebuild first, so callers get rows that match the
                // current source and filter.
                Rows_CheckSync();
                return _rpRows;
            }
        }

        /// <summary>
        /// Gets the rows in this view.
        /// </summary>
        IRowCollection ICellSource.Rows
        {
            get
            {
                return this.Rows;
            }
        }

        /// <summary>
        /// Gets the collection of messages fo the cells visible in this view.
        /// </summary>
        public ICellMessageCollection CellMessages
        {
            get
            {
                _CheckDisposed();
                return _cmMessagesInterface;
            }
        }

        #endregion Properties


        #region Indexers
        /// <summary>
        /// Gets or sets the value of a cell given its view column and row indexes.
        /// </summary>
        public object this[int nRow, int nColumn]
        {
            get
            {
                _CheckDisposed();
                Rows_CheckSync();
                return _rpRows[nRow][_cpColumnsInterface[nColumn]];
            }
            set
            {
                _CheckDisposed();
                Rows_CheckSync();
                _rpRows[nRow][_cpColumnsInterface[nColumn]] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of a cell given its view row index and a source column reference.
        /// </summary>
        public object this[int nRow, Column column]
        {
            get
            {
                _CheckDisposed();
                Rows_CheckSync();
                return _rpRows[nRow][column];
            }
            set
            {
                _CheckDisposed();
                Rows_CheckSync();
                _rpRows[nRow][column] = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of a cell given a source row and column references.
        /// </summary>
        public object this[Row row, Column column]
        {
            get
            {
                _CheckDisposed();
                return _tblSource.Cells[column, row];
            }
            set
            {
                _CheckDisposed();
                 _tblSource.Cells[column, row] = value;
            }
        }
        #endregion Indexers


        #region Events

                /// <summary>
        /// Occurs when the Name property value changes.
        /// </summary>
        public event EventHandler NameChanged
        {
            add { _eventNameChanged += value; }
            remove { _eventNameChanged -= value; }
        }

        /// <summary>
        /// Raises the NameChanged event.
        /// </summary>
        internal virtual protected void OnNameChanged()
        {
            if (_eventNameChanged != null)
            {
                _eventNameChanged(this, EventArgs.Empty);
            }
        }

        #endregion Events


        #region Public Methods

        /// <summary>
        /// Updates the contents of this view if the source has changed.
        /// </summary>
        public bool RefreshRows()
        {
            _CheckDisposed();
            return Rows_CheckSync();
        }

        #region AlignContent

        /// <summary>
        /// Reorders this views rows and columns to match those of another report.
        /// </summary>
        public void AlignContent(ICellSource rsFrom)
        {
            // Columns are aligned only when the other report's columns can be identified.
            // Otherwise the current column order is kept.
            IIdenifiableCollection<Column> colTemp = rsFrom.Columns as IIdenifiableCollection<Column>;
            if (colTemp != null)
            {
                _cpColumnsInterface.AlignOrder(colTemp);
            }

            // Reading Rows from another View runs that view's pending rebuild first.
            IIdenifiableCollection<Row> ricTemp = rsFrom.Rows;
            if (ricTemp != null)
            {
                _rpRows.AlignOrder(ricTemp);
            }
        }

        #endregion AlignContent

        #endregion Public Methods

        #region Interface Methods


        /// <summary>
        /// Invalidates cached rows.
        /// </summary>
        protected internal void MarkRefreshRows()
        {
            _CheckDisposed();
            Rows_SetSync(true);
        }

        /// <summary>
        /// Converts a view column index to its corresponding source column index.
        /// </summary>
        protected internal int MapColumn(int nColumn)
        {
            _CheckDisposed();
            // This maps a visible column position to the column's Ordinal in the source table.
            return this.Columns[nColumn].Ordinal;
        }

        /// <summary>
        /// Overridable called each time the source schema changes.
        /// </summary>
        /// <returns>Returns true if changes require rows to be resynchronized, otherwise false.</returns>
        protected virtual bool OnSchemaChanged()
        {
            return false;
        }

        /// <summary>
        /// Overridable method that determines synchronization of rows after modification.
        /// </summary>
        /// <returns>True if results depend on content, otherwise false.</returns>
        protected abstract bool AreRowsContentDependand();

        /// <summary>
        /// Overridable method called during synchronization to determine if a row should be added or ignored.
        /// </summary>
        /// <param name="rowFilter">Candidate row to filter.</param>
        /// <returns>True if the row should be included in the view, otherwise false.</returns>
        protected abstract bool FilterRow(ReportSource.Row rowFilter);

        #endregion Interface Methods


        #region Event Handlers

        /// <summary>
        /// Handles the EditStarted event of the source column collection.
        /// </summary>
        private void Table_ColumnsEditStarted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the EditCompleted event of the source column collection.
        /// </summary>
        private void Table_ColumnsEditCompleted(object sender, EventArgs e)
        {
            // Columns are synced before OnSchemaChanged so an override sees the new column set.
            Columns_CheckSync(false);
            if (OnSchemaChanged())
            {
                // Passing true invalidates rows whenever OnSchemaChanged asks for it.
                Rows_SetSync(true);
            }
        }

        /// <summary>
        /// Handles the ColumnChanged event of the source column collection.
        /// </summary>
        private void Table_ColumnChanged(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            switch (e.Change)
            {
            case ColumnChangeType.Added:
            case ColumnChangeType.Removing:
            case ColumnChangeType.Changed:
                if (_vcsResyncColumns < ViewColumnsSync.Update)
                    _vcsResyncColumns = ViewColumnsSync.Update;
                break;

            // Reset asks for a full SyncAll. Added, Removing and Changed ask only for SyncChanges.
            // Any other change kind leaves the pending mode as it was.
            case ColumnChangeType.Reset:
                _vcsResyncColumns = ViewColumnsSync.Full;
                break;
            }
        }

        /// <summary>
        /// Determines and preforms required synchronization of columns.
        /// </summary>
        private void Columns_CheckSync(bool bForce)
        {
            if ((_vcsResyncColumns != ViewColumnsSync.None) || bForce)
            {
                // The mode is read and then reset before syncing. Column events raised during the
                // sync then start from None. With bForce and no pending mode, an incremental
                // SyncChanges runs.
                bool bFull = (_vcsResyncColumns == ViewColumnsSync.Full);
                _vcsResyncColumns = ViewColumnsSync.None;

                if (bFull)
                {
                    _cvcColumnsActual.SyncAll();
                }
                else
                {
                    _cvcColumnsActual.SyncChanges();
                }
            }
        }

        /// <summary>
        /// Handles the recieving view column changed events.
        /// </summary>
        private void View_ColumnsChanged(IColumnViewCollection sender, ColumnViewChangedEventArgs e)
        {
            ColumnView cvTemp;
            switch (e.Change)
            {
            case ColumnViewChangeType.Added:
                cvTemp = _cvcColumnsActual[e.Index];
                if (cvTemp.Visible)
                {
                    InterfaceColumn_Add(e.Index);
                }
                break;

            // Changed covers visibility toggles. A column that became visible is added, and one
            // that became hidden is removed.
            case ColumnViewChangeType.Changed:
                cvTemp = _cvcColumnsActual[e.Index];
                if (cvTemp.Visible)
                {
                    InterfaceColumn_Add(e.Index);
                }
                else
                {
                    // The column is looked up through sender while it is still at e.Index.
                    InterfaceColumn_Remove(sender[e.Index].Column);
                }
                break;

            case ColumnViewChangeType.Removing:
                // Removing arrives before the entry leaves the collection, so sender[e.Index]
                // still gives its column.
                InterfaceColumn_Remove(sender[e.Index].Column);
                break;

            case ColumnViewChangeType.Reset:
                InterfaceColumn_ReloadAll();
                break;
            }
        }

        /// <summary>
        /// Adds the specified column using its sibling columns.
        /// </summary>
        /// <param name="nViewIndex">Position of a corresponding column in the view column collection.</param>
        private void InterfaceColumn_Add(int nViewIndex)
        {
            Column col = _cvcColumnsActual[nViewIndex].Column;
            // A column already shown is updated in place and is never inserted twice.
            if (_cpColumnsInterface.Contains(col))
            {
                _cpColumnsInterface.Update(col);
            }
            else
            {
                // A new visible column goes right after the nearest earlier visible view column,
                // so the interface keeps the view order. If PreviousVisible(1) gives 0 for column
                // A, and A is at interface position 0, the new column is inserted at 1. A result
                // of -1 means there is no earlier visible column, so it goes first.
                int nPrevSibling = _cvcColumnsActual.PreviousVisible(nViewIndex - 1);
                int nInterfaceIndex;
                if (nPrevSibling == -1)
                {
                    nInterfaceIndex = 0;
                }
                else
                {
                    nInterfaceIndex = _cpColumnsInterface.IndexOf(_cvcColumnsActual[nPrevSibling].Column) + 1;
                }
                _cpColumnsInterface.Insert(nInterfaceIndex, col);
            }
        }

        /// <summary>
        /// Removes a column from the interface.
        /// </summary>
        /// <param name="colRemove">Column to remove from the interface column collection.</param>
        private void InterfaceColumn_Remove(Column colRemove)
        {
            _cpColumnsInterface.Remove(colRemove);
        }

        /// <summary>
        /// Forces a refresh of the interface column collection to reflect the view column collection.
        /// </summary>
        private void InterfaceColumn_ReloadAll()
        {
            // Events are held so the clear and refill reach listeners as one notification on
            // release.
            _cpColumnsInterface.HoldEvents();
            _cpColumnsInterface.Clear();
            foreach (ColumnView cvItem in _cvcColumnsActual)
            {
                if (cvItem.Visible)
                    _cpColumnsInterface.Add(cvItem.Column);
            }
            _cpColumnsInterface.ReleaseEvents(true);
        }

        /// <summary>
        /// Handles the RowChanged events form the source table.
        /// </summary>
        private void Table_RowChanged(IRowCollection sender, RowChangeEventArgs e)
        {
            switch (e.Change)
            {
            case RowChangeType.Added:
                // New source rows join the view only if they pass FilterRow.
                if (FilterRow(e.Row))
                {
                    _rpRows._Add(e.Row);
                }
                break;

            case RowChangeType.Removing:
                // This runs for every removed source row, including rows the filter had already
                // left out.
                _rpRows._Remove(e.Row);
                break;

            case RowChangeType.Reset:
                // A source Reset always forces a full rebuild, even for views whose rows do not
                // depend on content.
                Rows_SetSync(true);
                break;
            }
        }

        /// <summary>
        /// Handles the BlockChanged events form the source table.
        /// </summary>
        private void Table_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            switch (e.Change)
            {
            // Only block removals are mirrored here. Other block change kinds leave the view
            // unchanged.
            case RowBlockChangeType.Removing:
                _rpRows._RemoveBlock(e.Rows);
                break;
            }
        }

        /// <summary>
        /// Handles the CellChanged event of the source table.
        /// </summary>
        private void Table_CellChanged(CellCollection sender, CellChangedEventArgs e)
        {
            Rows_SetSync(false);
        }

        /// <summary>
        /// Determines if synchronization of rows is required and sets the flag.
        /// </summary>
        private void Rows_SetSync(bool bForce)
        {
            if (!_bResyncRows)
            {
                // With bForce false, only views whose rows depend on cell content (per
                // AreRowsContentDependand) are invalidated. Other views keep their rows through
                // cell edits.
                if (bForce || AreRowsContentDependand())
                {
                    // The flag is set before clearing, so a later change or Reset finds it already
                    // set and skips a second clear. Rows stay empty until the next Rows_CheckSync
                    // rebuilds them.
                    _bResyncRows = true;
                    _rpRows._Clear(false);
                }
            }
        }

        /// <summary>
        /// Performs row synchronization as required.
        /// </summary>
        private bool Rows_CheckSync()
        {
            if (!_bResyncRows)
                return false;
            
            else
            {
                Row r;
                RowCollection cr = _tblSource.Rows;

                // The flag is cleared before rebuilding. A handler or FilterRow call that
                // invalidates rows during the loop sets it again, and the next access rebuilds
                // once more.
                _bResyncRows = false;
                // Events are held while the list is cleared and refilled, and released once at the
                // end. Listeners never see the half-built list.
                _rpRows.HoldEvents();
                _rpRows._Clear(true);

                for (int i = 0; i < cr.Count; i++)
                {
                    r = cr[i];
                    if (FilterRow(r))
                    {
                        _rpRows._Add(r);
                    }
                }

                _rpRows.ReleaseEvents(true);
                // The return is true only when a rebuild ran, which is what RefreshRows reports to
                // its caller.
                return true;
            }
        }

        #endregion Event Handlers


        #region Sub-Classes


        /// <summary>
        /// The order runs None, then an incremental update, then a full resync.
        /// </summary>
        private enum ViewColumnsSync : int
        {
            None = 0,
            Update,
            Full
        }

        #endregion Sub-Classes
    }
}
