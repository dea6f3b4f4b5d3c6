#region

using System;
using System.Collections;
using System.Collections.Generic;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

#endregion

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
    /// <summary>
    /// Manages the elements of the View, that are a segment of data Rows olong with sort and filter definitions.
    /// </summary>
    public class RowPresentation : IDisposable, IRowCollection, IEnumerable<Row>, IEnumerable, IIdenifiableCollection<Row>
    {
        private event RowBlockChangeEventHandler _evtRowBlockChange;
        private event RowChangeEventHandler _onRowChanged;

        /// <summary>
        /// Holds if the object has been disposed.
        /// </summary>
        private bool _bDisposed = false;

        /// <summary>
        /// Reference to the owner.
        /// </summary>
        private View _viewOwner = null;

        private readonly List<Row> _lstEntries = new List<Row>();
        private IDIndex<Row> _riIndex = null;
        private RowSort _rcSort = new RowSort();

        /// <summary>
        /// Set when the sort or filter changes, and cleared once the rows have been re-sorted.
        /// </summary>
        private bool _bSortRows = false;
        /// <summary>
        /// The position the next _Add will insert at. -1 means append at the end.
        /// </summary>
        private int _intPositionTarget = -1;
        /// <summary>
        /// The position of the most recent row placed by _Add. Add and Insert report it back.
        /// </summary>
        private int _intPositionAdded = -1;

        /// <summary>
        /// While true, OnRowChanged raises nothing.
        /// </summary>
        private bool _bHoldEvents = false;

        internal RowPresentation(View viewOwner)
        {
            _viewOwner = viewOwner;
            // Any filter or sort change marks the rows for re-sorting on the next access.
            _rcSort.FilterChanged += _rcSort_FilterChanged;

            // The index is built over this same list instance. Every bulk reorder or clear of the
            // list must be followed by Rebuild.
            _riIndex = new IDIndex<Row>(_lstEntries);
        }

        #region IDisposable Members

        /// <summary>
        /// Performs the object-defined task associated with freeing, releasing, or resetting 
        /// unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            //	Clean-up.
            Dispose(true);

            //	Avoid the finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the object.
        /// </summary>
        /// <param name="bDisposing"></param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Repeated calls are harmless, because the clean-up only runs once.
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    //	Clean-up resources.
                    if (_rcSort != null)
                    {
                        // Unsubscribes so the sort object no longer keeps a reference to this
                        // presentation through its handler.
                        _rcSort.FilterChanged -= _rcSort_FilterChanged;
                        _rcSort = null;
                    }
                }
            }

            //	Mark as disposed.
            _bDisposed = true;
        }

        /// <summary>
        /// Holds if the object has been disposed.
        /// </summary>
        protected bool _Disposed
        {
            get { return _bDisposed; }
        }

        /// <summary>
        /// Checks if the object has been disposed and throw an exception if so.
        /// </summary>
        protected void _CheckDisposed()
        {
            if (_bDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        ~RowPresentation()
        {
            // Called with false from the finalizer, so the handler is not touched. Only the
            // disposed flag is set.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Provides the view owner.
        /// </summary>
        public View View
        {
            get { return _viewOwner; }
        }

        /// <summary>
        /// Provides the number of positions in the Row collection.
        /// </summary>
        public int Count
        {
            get { return _lstEntries.Count; }
        }

        /// <summary>
        /// Provides the means to sort and filter the RowPresentation.
        /// </summary>
        public RowSort Sort
        {
            get { return _rcSort; }
        }

        /// <summary>
        /// Provides access to a Row by position.
        /// </summary>
        /// <param name="index">The zero-based position of the Row in the presentation.</param>
        /// <returns>A Row.</returns>
        public Row this[int index]
        {
            get
            {
                // Applies any pending sort first, so positions read here match the current sort
                // and filter.
                _CheckSort();
                return _lstEntries[index];
            }
        }

        /// <summary>
        /// Provides an enumerator that can iterate thought all Rows present.
        /// </summary>
        /// <returns>An enumerator for this collection.</returns>
        public IEnumerator GetEnumerator()
        {
            // Applies any pending sort before enumeration starts. The list must not change while
            // the enumerator is in use.
            _CheckSort();
            return _lstEntries.GetEnumerator();
        }

        /// <summary>
        /// Provides an enumerator that can iterate thought all Rows present.
        /// </summary>
        /// <returns>An enumerator for this collection.</returns>
        IEnumerator<Row> IEnumerable<Row>.GetEnumerator()
        {
            _CheckSort();
            return _lstEntries.GetEnumerator();
        }

        /// <summary>
        /// Creates a new Row and adds it to the collection.
        /// </summary>
        /// <returns>The newly created Row.</returns>
        public Row AddNew()
        {
            //	Create the definition.
            Row rowNew = _viewOwner.Source.CreateRow();

            //	Add the new row.
            Add(rowNew);

            //	Provide the new item.
            return rowNew;
        }

        /// <summary>
        /// Adds the given Row to the collection.
        /// </summary>
        /// <param name="value">The value to add.</param>
        public int Add(Row value)
        {
            //	Reset position if we no longers have sorting options.
            _ClearSort();

            //	Setup to add the new item at the end or wherever the last operation was.
            _intPositionTarget = _lstEntries.Count;

            //	Add the Row to the collection.
            _viewOwner.Source.Rows.Add(value);

            //	Provide the location.
            return _intPositionAdded;
        }

        /// <summary>
        /// Creates a new Row and inserts it to the given position in the collection.
        /// </summary>
        /// <param name="nIndex">The zero-based position of the Row to insert.</param>
        /// <returns>The position of the newly created Row.</returns>
        public int InsertNew(int nIndex)
        {
            //	Create the Row.
            Row row = _viewOwner.Source.CreateRow();

            //	Insert the Row.
            return Insert(nIndex, row);
        }

        /// <summary>
        /// Inserts the given Row to the given position in the collection.
        /// </summary>
        /// <param name="nIndex">The zero-based position of the Row to insert.</param>
        /// <param name="value">The value to Insert.</param>
        public int Insert(int nIndex, Row value)
        {
            //	Reset position if we no longers have sorting options.
            _ClearSort();

            //	Setup to add the new item at the index.
            _intPositionTarget = nIndex;

            //	Add the Row to the collection.
            _viewOwner.Source.Rows.Add(value);

            //	Provide the location.
            return _intPositionAdded;
        }

        /// <summary>
        /// Removes the Row matching the given value.
        /// </summary>
        /// <param name="value">The value to remove.</param>
        public void Remove(Row value)
        {
            _viewOwner.Source.Rows.Remove(value);
        }

        /// <summary>
        /// Removes the Rows matching the given values.
        /// </summary>
        /// <param name="arowRemove">The values to remove.</param>
        public void RemoveBlock(Row[] arowRemove)
        {
            _viewOwner.Source.Rows.RemoveBlock(arowRemove);
        }

        /// <summary>
        /// Removes a Row at the given position.
        /// </summary>
        /// <param name="nIndex">The zero-based position of the Row to remove.</param>
        public void RemoveAt(int nIndex)
        {
            _viewOwner.Source.Rows.Remove(_lstEntries[nIndex]);
        }

        /// <summary>
        /// Removes all Rows in the collection.
        /// </summary>
        public void Clear()
        {
            //	Reset position if we no longers have sorting options.
            _ClearSort();

            //	Clear all rows from the master list.
            _viewOwner.Source.Rows.Clear();
        }

        /// <summary>
        /// Searches for the specified Row and returns the zero-based index
        /// of the first occurrence within the collection.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The zero-based index of the first occurrence of value within the entire collection, if found; otherwise, –1.</returns>
        public int IndexOf(Row value)
        {
            _CheckSort();
            return _riIndex.GetIndex(value);
        }

        /// <summary>
        /// Provides if the collection contains the given Row.
        /// </summary>
        /// <param name="value">The value to detect.</param>
        /// <returns>True if the value is present.</returns>
        public bool Contains(Row value)
        {
            return _riIndex.Contains(value);
        }

        /// <summary>
        /// Provides the index for the given Row considering sort and filters applied.
        /// </summary>
        /// <param name="value">The Row to test.</param>
        /// <returns>The position of the Row within the presentation of presented Rows or -1 if not found.</returns>
        public int GetIndex(Row value)
        {
            _CheckSort();
            return _riIndex.GetIndex(value);
        }

        /// <summary>
        /// Provides if the given index is within the range of presented Rows.
        /// </summary>
        /// <param name="intIndex">The index to test.</param>
        /// <returns>True if the index addresses a presented Row.</returns>
        public bool IsIndexInRange(int intIndex)
        {
            // Checks against the list as it stands, without applying a pending sort.
            return intIndex >= 0 && intIndex < _lstEntries.Count;
        }

        internal void AlignOrder(IIdenifiableCollection<Row> idrcSource)
        {
            IDIndexComparer<Row> idiComparer = new IDIndexComparer<Row>(idrcSource);
            // Reorders the rows to follow the order of the given collection. The index is rebuilt
            // after because every position may have moved.
            _lstEntries.Sort(idiComparer);

            //	Rebuild the position index.
            _riIndex.Rebuild();
        }

        internal int _Add(Row value)
        {
            //	Add the item to the position target if exists, otherwise add it to the end.
            if (_CheckSort())
            {
                //	Determine where to insert this row in the sorted arrangement.
                _intPositionAdded = _lstEntries.BinarySearch(value, _rcSort);
                // BinarySearch gives a negative number when no row compares equal. Its bitwise
                // complement is the insertion point that keeps the list sorted. For example, -3
                // becomes 2.
                if (_intPositionAdded < 0)
                {
                    _intPositionAdded = ~_intPositionAdded;
                }
                else
                {
                    // An equal row was found, so the new row goes directly after that match rather
                    // than in front of it.
                    _intPositionAdded++;
                }

                //	Insert it into that zone.
                _lstEntries.Insert(_intPositionAdded, value);
            }
            else
            {
                // Clamps the target into the range -1 to Count. With 5 rows, a target of 9 becomes
                // 5 (append) and -7 becomes -1, which also appends.
                _intPositionTarget = _CleanIndex(_intPositionTarget);
                if (_intPositionTarget != -1)
                {
                    //	Setup to add the new item at the existing or new position.
                    _intPositionAdded = _intPositionTarget;

                    //	Insert the item at the requrested location.
                    _lstEntries.Insert(_intPositionAdded, value);
                }
                else
                {
                    //	Setup to add the new item at the end of the collection.
                    _intPositionAdded = _lstEntries.Count;

                    //	Append the item into the collection.
                    _lstEntries.Add(value);
                }
            }

            //	Track the position.
            _riIndex.Add(value, _intPositionAdded);

            //	Setup to add into next positions in sequence unless something else changes this value.
            _intPositionTarget = _intPositionAdded + 1;

            //	Report the event.
            OnRowChanged(RowChangeType.Added, value, _intPositionAdded);

            //	Provide the last position.
            return _intPositionAdded;
        }

        internal void _Remove(Row value)
        {
            //	Find the position of the given row.
            int nIndex = _riIndex.GetIndex(value);
            if (nIndex >= 0)
            {
                // Raised before anything changes, so listeners still find the row at nIndex.
                OnRowChanged(RowChangeType.Removing, value, nIndex);

                //	Remove the item.
                _riIndex.Remove(value);
                _lstEntries.RemoveAt(nIndex);

                //	Reset position to allow sequential operations.
                _intPositionTarget = nIndex;

                OnRowChanged(RowChangeType.Removed, value, nIndex);
            }
        }

        internal void _RemoveBlock(Row[] arowRemove)
        {
            // Raised before the block leaves the index and list, so listeners can still look up
            // the rows. Holding events does not suppress it.
            OnRowBlockChange(RowBlockChangeType.Removing, arowRemove);

            // The index hands back the positions of the removed rows, and the list is trimmed at
            // those positions.
            List<int> arIndexRemove = _riIndex.RemoveBlock(arowRemove);
            for (int nRemove = 0; nRemove < arIndexRemove.Count; nRemove++)
            {
                int nIndex = arIndexRemove[nRemove];

                //	Reset position to allow sequential operations.
                _intPositionTarget = nIndex;

                //	Remove the row.
                _lstEntries.RemoveAt(nIndex);
            }
        }

        internal void _RemoveAt(int nIndex)
        {
            // The row is captured first because it is still needed for the Removed event after
            // RemoveAt.
            Row value = _lstEntries[nIndex];

            OnRowChanged(RowChangeType.Removing, value, nIndex);

            //	Remove the item.
            _riIndex.Remove(_lstEntries[nIndex]);
            _lstEntries.RemoveAt(nIndex);

            //	Reset position to allow sequential operations.
            _intPositionTarget = nIndex;

            OnRowChanged(RowChangeType.Removed, value, nIndex);
        }

        internal void _Clear(bool bFire)
        {
            _lstEntries.Clear();
            // The index is rebuilt after the list is emptied, so it holds no stale positions.
            _riIndex.Rebuild();

            //	Reset position.
            _intPositionTarget = -1;

            // Passing false empties the presentation silently. When true, listeners get a Reset
            // with no row and position -1.
            if (bFire) OnRowChanged(RowChangeType.Reset, null, -1);
        }

        internal bool _Contains(Row value)
        {
            return _riIndex.Contains(value);
        }

        /// <summary>
        /// Provides the overridable event when the row changed.
        /// </summary>
        /// <param name="lctChange">Describes the type of change.</param>
        /// <param name="rowChange">The row being changed or added.</param>
        /// <param name="nIndex">The location of the change.</param>
        protected virtual void OnRowChanged(RowChangeType lctChange, Row rowChange, int nIndex)
        {
            //	Hold events if required.
            if (_bHoldEvents) return;

            //	Raise appropriate events for row-by-row scenarios.
            if (_onRowChanged != null)
            {
                _onRowChanged(this, new RowChangeEventArgs(lctChange, rowChange, nIndex));
            }
        }

        /// <summary>
        /// The event that indicates that a row has changed.
        /// </summary>
        public event RowChangeEventHandler RowChange
        {
            add { _onRowChanged += value; }
            remove { _onRowChanged -= value; }
        }

        /// <summary>
        /// Provides the overridable event when the row changed as a block.
        /// </summary>
        /// <remarks>
        /// This event is faster for communication because it represents mutltiple rows as
        /// one event.
        /// 
        /// This event does not provide the position at which the rows are located as it tires
        /// to be neutral to both cases of a irregular selection or a continuous set by using
        /// an array.
        /// 
        /// NOTE: This event is not suppressed by the "HoldEvents" arrangement.
        /// </remarks>
        /// <param name="lctChange">Describes the type of change.</param>
        /// <param name="arowChange">The rows being removed.</param>
        protected internal virtual void OnRowBlockChange(RowBlockChangeType lctChange, Row[] arowChange)
        {
            //	Raise appropriate events for block scenarios.
            if (_evtRowBlockChange != null)
            {
                _evtRowBlockChange(this, new RowBlockChangeEventArgs(lctChange, arowChange));
            }
        }

        /// <summary>
        /// The event that indicates that a block of rows has changed.
        /// </summary>
        public event RowBlockChangeEventHandler RowBlockChange
        {
            add { _evtRowBlockChange += value; }
            remove { _evtRowBlockChange -= value; }
        }

        /// <summary>
        /// Stops event communication.
        /// </summary>
        protected internal void HoldEvents()
        {
            // Only RowChange notifications are held. RowBlockChange keeps firing.
            _bHoldEvents = true;
        }

        /// <summary>
        /// Restarts event communication.
        /// </summary>
        /// <param name="bFireReset">True if event communication should be issued to update recipient about a modifications event if it is supressed.</param>
        protected internal void ReleaseEvents(bool bFireReset)
        {
            // The hold is cleared before the Reset is raised. In the opposite order, OnRowChanged
            // would swallow the Reset.
            _bHoldEvents = false;

            if (bFireReset)
            {
                OnRowChanged(RowChangeType.Reset, null, -1);
            }
        }

        private int _CleanIndex(int intIndex)
        {
            //	Clean the index value.
            int intResult = intIndex;
            intResult = Math.Max(-1, intResult);
            intResult = Math.Min(_lstEntries.Count, intResult);

            return intResult;
        }

        /// <summary>
        /// Removes all sorting information and make the set order exactly as it was in range collection.
        /// </summary>
        private void _ClearSort()
        {
            _rcSort.Clear();
            // The flag is dropped after the keys are cleared, so any pending re-sort is discarded.
            // Add and Insert then keep the position they requested.
            _bSortRows = false;
        }

        /// <summary>
        /// Determines if the data has been sorted and sorts it if it has not.
        /// </summary>
        private bool _CheckSort()
        {
            // Sorting is lazy. The flag is only raised by a filter change and is consumed here on
            // the next read, so one change costs at most one sort.
            if (_bSortRows)
            {
                //	Reset the flag now that we are sorting the result.
                _bSortRows = false;

                //	Sort the results.
                if (_rcSort.Count == 0)
                {
                    //	Align with the order of the keys.
                    IDIndexComparer<Row> idiComparer = new IDIndexComparer<Row>(_viewOwner.Source.Rows);
                    _lstEntries.Sort(idiComparer);
                }
                else
                {
                    //	Sort by the keys.
                    _lstEntries.Sort(_rcSort);
                }

                //	Rebuild the position index.
                _riIndex.Rebuild();
            }

            // True means sort keys are active. _Add relies on this to choose between binary search
            // and positional insert.
            return _rcSort.Count > 0;
        }

        /// <summary>
        /// Handle the event of the filter changing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private void _rcSort_FilterChanged(object sender, EventArgs e)
        {
            //	Set a flag to track sorting.
            _bSortRows = true;
        }
    }
}
