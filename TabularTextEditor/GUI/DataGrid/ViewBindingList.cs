using System;
using System.Collections;
using System.ComponentModel;

using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using GalroRo.Products.TabularTextEditor.Reporting.Events;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
    /// <summary>
    /// Binding list that wraps a TTE View (rows only). Intended to be used to provide a data source for GUI controls.
    /// 
    /// NOTE! TTE Views always contain all the row from the associated Report. Setting the 'MutedRowUpdates' means that no row
    /// change events are raised for filtered rows. 
    /// 
    /// </summary>
    public class ViewBindingList : IDisposable, IBindingList
    {
        #region Member Variables

        private bool _bDisposed = false;

        private View  _viewWrap = null;
        private bool _bMuteRowUpdates = false; // when true, no binding events will be raised for row changes

        private ListSortDirection _lsdSortDirection = ListSortDirection.Ascending;
        private PropertyDescriptor _spSortProperty = null;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ViewBindingList class.
        /// </summary>
        public ViewBindingList(View viewWrap)
        {
            _viewWrap = viewWrap;

            // A null view throws here. Both subscriptions last until Dispose removes them.
            _viewWrap.Columns.ColumnChange += new ColumnChangeEventHandler(Columns_ColumnChanged);
            _viewWrap.Rows.RowChange += new RowChangeEventHandler(Rows_RowChanged);
        }
        #endregion Constructors

        #region Cleanup

        /// <summary>
        /// Releases all resources used by the Binding object.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool bDisposing) below.
            Dispose(true);
            // Dispose already detached the handlers, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the Binding.
        /// </summary>
        /// <param name="bDisposing">true, if disposing</param>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!_bDisposed)
            {
                // The finalizer path skips the view, because during finalization the view may
                // already have been collected.
                if (bDisposing)
                {
                    if (_viewWrap != null)
                    {
                        // Removing a fresh delegate works because delegate equality compares the
                        // target and the method. Without this step the view would keep this list
                        // alive and keep calling into it.
                        _viewWrap.Columns.ColumnChange -= new ColumnChangeEventHandler(Columns_ColumnChanged);
                        _viewWrap.Rows.RowChange -= new RowChangeEventHandler(Rows_RowChanged);

                        this._viewWrap = null;
                    }
                }
            }
            // The flag is set on both paths, so later calls fail in _CheckDisposed and a second
            // Dispose does nothing.
            _bDisposed = true;
        }

        /// <summary>
        /// Returns true, if instance has been disposed
        /// </summary>
        protected bool _Disposed
        {
            get { return _bDisposed; }
        }

        /// <summary>
        /// Throws System.ObjectDisposedException, if instance has been already disposed
        /// </summary>
        protected void _CheckDisposed()
        {
            if (_bDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
        }

        /// <summary>
        /// Releases the resources used by the Binding
        /// </summary>
        ~ViewBindingList()
        {
            // Do not change this code. Put cleanup code in Dispose(bool bDisposing) above.
            Dispose(false);
        }

        #endregion Cleanup

        #region ICollection Specific

        /// <summary>
        /// number of row in Collection (table)
        /// </summary>
        public int Count
        {
            get
            {
                _CheckDisposed();
                // While muted, grids are shown an empty list, so they never index rows that are
                // still being rebuilt. Unmuting raises a Reset, which makes them read Count again.
                if(_bMuteRowUpdates)
                    return 0;
                // The unmuted count is the full row count of the view.
                return _viewWrap.Rows.Count;
            }
        }

        /// <summary>
        /// Mutes row events. Useful for building up indexes.
        /// </summary>
        public bool MuteRowUpdates
        {
            get { return _bMuteRowUpdates; }
            set
            {
                _CheckDisposed();
                if (_bMuteRowUpdates != value)
                {
                    _bMuteRowUpdates = value;
                    // A Reset is raised only on the change from muted to unmuted. Muting raises
                    // nothing, and setting the current value again does nothing.
                    if (!_bMuteRowUpdates)
                    {
                        // generate row notification so that everybody knows table has changed -Reset(-1)
                        ListChangedEventHandler handler = ListChanged;
                        // The handler is copied to a local first, so the null check and the call
                        // use the same delegate even if a subscriber detaches in between.
                        if (handler != null)
                        {
                            handler(this, (new ListChangedEventArgs(ListChangedType.Reset, -1)));
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Whether access to collection is synchronized (thread safe)
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; /* not currently thread safe */ }
        }

        /// <summary>
        /// Object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            // The view itself serves as the lock object. It becomes null after Dispose.
            get { return this._viewWrap; }
        }

        #endregion ICollection Specific

        #region IList Members

        /// <summary>
        /// Gets an object in the specified index.
        /// </summary>
        public object this[int index]
        {
            get
            {
                this._CheckDisposed();
               // The index goes straight to the view's rows. It is not checked against Count,
               // which reads 0 while muted.
               return _viewWrap.Rows[index];
            }
            set
            {
            }
        }

        #endregion IList Members

        #region IBindingList Members

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotImplementedException();
        }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotImplementedException();
        }

        public void RemoveSort()
        {
            throw new NotImplementedException();
        }

        public ListSortDirection SortDirection
        {
            get { return _lsdSortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return _spSortProperty; }
        }

        public bool IsSorted
        {
            // Sorting is read from the view's own Sort list, not from SortProperty or
            // SortDirection.
            get { return this._viewWrap.Rows.Sort.Count > 0; }
        }
        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotImplementedException();
        }

        #endregion IBindingList Members

        #region  IList Specific

        /// <summary>
        /// Add a new row to Table (and underlying table)
        /// </summary>
        /// <returns>The new row</returns>
        public object AddNew()
        {
            this._CheckDisposed();
            return _viewWrap.Rows.AddNew();
        }

        /// <summary>
        /// Append the item
        /// </summary>
        /// <param name="value">Row</param>
        /// <returns>Index</returns>
        public int Add(object value)
        {
            this._CheckDisposed();
            // A value that is not a Row throws InvalidCastException. A null value passes the cast
            // and reaches the view as null.
            return _viewWrap.Rows.Add((Row)value);
        }

        /// <summary>
        /// Removes all elements from the IList
        /// </summary>
        public void Clear()
        {
            this._CheckDisposed();
            _viewWrap.Rows.Clear();
        }

        /// <summary>
        /// Determines whether an element is in the IList.
        /// </summary>
        /// <param name="value">Row object</param>
        /// <returns>True contains</returns>
        public bool Contains(object value)
        {
            this._CheckDisposed();
            return _viewWrap.Rows.Contains((Row)value);
        }

        /// <summary>
        /// Determines the index of a specific item in the IList.
        /// </summary>
        /// <param name="value">Row</param>
        /// <returns>The index of object.</returns>
        public int IndexOf(object value)
        {
            this._CheckDisposed();
            return _viewWrap.Rows.IndexOf((Row)value);
        }

        /// <summary>
        /// Inserts an item to the IList at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index where value should be inserted.
        /// </param>
        /// <param name="value">The row object to insert into the System.Collections. IList.
        /// </param>
        public void Insert(int index, object value)
        {
            this._CheckDisposed();
            _viewWrap.Rows.Insert(index, (Row)value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the IList.
        /// </summary>
        /// <param name="value">Row</param>
        public void Remove(object value)
        {
            this._CheckDisposed();
            _viewWrap.Rows.Remove((Row)value);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            this._CheckDisposed();
            _viewWrap.Rows.RemoveAt(index);
        }

        /// <summary>
        /// Whether collection has fixed size
        /// </summary>
        public bool IsFixedSize
        {
            get { return false; }// always has variable length
        }

        /// <summary>
        /// Whether collection is nonreadonly
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; } // collection is always able to be written too (in memory RDB)
        }

        /// <summary>
        /// Copies the elements to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the data.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns an System.Collections.IEnumerator over the rows of the wrapped view.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            this._CheckDisposed();
            return _viewWrap.Rows.GetEnumerator();
        }

        #endregion  IList Specific

        #region ListChanged Event Definition

        /// <summary>
        /// The event to be generated upon list data change
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        #endregion ListChanged Event Definition

        #region Event Handlers

        /// <summary>
        /// Column changes raise no ListChanged notice. The handler is still removed in Dispose.
        /// </summary>
        private void Columns_ColumnChanged(GalroRo.Products.TabularTextEditor.Reporting.Interfaces.IColumnCollection sender, ColumnChangeEventArgs e)
        {
            
        }

        /// <summary>
        /// Raises the ListChange event
        /// </summary>
        /// <param name="sender">generating Collection</param>
        /// <param name="e">Row change event args object</param>
        private void Rows_RowChanged(GalroRo.Products.TabularTextEditor.Reporting.Interfaces.IRowCollection sender, RowChangeEventArgs e)
        {
            // Row changes made while muted are dropped, not queued. The single Reset raised on
            // unmuting stands in for all of them.
            if(_bMuteRowUpdates)
                return;

            // With no subscribers, no event args are built.
            if (ListChanged != null)
            {
                ListChangedEventArgs lce = null;
                // Only Added, Removed and Reset are mapped. Any other change type leaves lce null and
                // raises nothing.
                switch (e.Change)
                {
                    case RowChangeType.Added:
                        // e.Index is passed through unchanged, so it must be the row's position in
                        // the view as the grid sees it.
                        lce = new ListChangedEventArgs(ListChangedType.ItemAdded, e.Index);
                        break;
                    case RowChangeType.Removed:
                        lce = new ListChangedEventArgs(ListChangedType.ItemDeleted, e.Index);
                        break;
                    case RowChangeType.Reset:
                        // After a Clear no single index describes the change, so grids get a Reset
                        // with index -1 and reload everything.
                        lce = new ListChangedEventArgs(ListChangedType.Reset, -1);
                        break;
                }
                if (lce != null)
                {
                    ListChanged(this, lce);
                }
            }
        }

        #endregion Event Handlers

    }
}
