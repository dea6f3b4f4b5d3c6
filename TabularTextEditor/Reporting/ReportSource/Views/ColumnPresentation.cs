/*
 * Holds an ordered list of columns together with an ID index over the same list, giving lookup by
 * position, name and ID. Mutations are internal. Add, Insert, Update, Remove and Clear each raise
 * a ColumnChange notification carrying the change kind and position. HoldEvents silences
 * notifications so that a batch of changes can be followed by a single Reset from
 * ReleaseEvents(true). AlignOrder re-sorts the list against another collection and rebuilds the
 * index afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Events;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views
{
    public class ColumnPresentation : IColumnCollection
    {
        private event ColumnChangeEventHandler _onColumnChanged;

        private List<Column> m_listRecords = new List<Column>();
        /// <summary>
        /// Built over m_listRecords in the constructor, so the positions it reports must match the
        /// list; Clear and AlignOrder rebuild it after the list changes wholesale.
        /// </summary>
        private IDIndex<Column> _riIndex = null;
        private bool _bHoldEvents = false;

        internal ColumnPresentation()
        {
            _riIndex = new IDIndex<Column>(m_listRecords);
        }

        #region Overrides
        public int Count
        {
            get { return m_listRecords.Count; }
        }

        public Column this[int index]
        {
            get { return m_listRecords[index]; }
        }

        public Column this[string strName]
        {
            get
            {
                int nIndex = FindByName(strName);
                // Returns null, not an exception, when no column name matches.
                return nIndex == -1 ? null : m_listRecords[nIndex];
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_listRecords.GetEnumerator();
        }

        IEnumerator<Column> IEnumerable<Column>.GetEnumerator()
        {
            return m_listRecords.GetEnumerator();
        }
        #endregion //Overrides
        #region Methods

        internal int Add(Column value)
        {
            // The new column's position is the count before adding: with 3 columns it lands at,
            // and returns, 3.
            int nRet = m_listRecords.Count;
            m_listRecords.Add(value);
            _riIndex.Add(value, nRet);
            OnColumnChanged(ColumnChangeType.Added, nRet);
            return nRet;
        }
        internal bool Update(Column value)
        {
            // Replaces the entry at the position the index reports and leaves the order unchanged;
            // an unknown column returns false without raising an event.
            int nIndex = _riIndex.GetIndex(value);
            if (nIndex >= 0)
            {
                m_listRecords.RemoveAt(nIndex);
                m_listRecords.Insert(nIndex, value);
                OnColumnChanged(ColumnChangeType.Changed, nIndex);
                return true;
            }

            return false;
        }

        internal void Insert(int index, Column value)
        {
            m_listRecords.Insert(index, value);
            _riIndex.Add(value, index);
            OnColumnChanged(ColumnChangeType.Added, index);
        }
        internal void Remove(Column value)
        {
            int nIndex = _riIndex.GetIndex(value);
            if (nIndex >= 0)
            {
                // Removing fires before the column leaves the list, so handlers can still read it
                // at nIndex; unknown columns are ignored.
                OnColumnChanged(ColumnChangeType.Removing, nIndex);
                _riIndex.Remove(value);
                m_listRecords.RemoveAt(nIndex);
            }
        }
        internal void Clear()
        {
            m_listRecords.Clear();
            _riIndex.Rebuild();
            // Reset with -1 signals that the whole collection changed rather than one position.
            OnColumnChanged(ColumnChangeType.Reset, -1);
        }

        public int IndexOf(Column value)
        {
            return _riIndex.GetIndex(value);
        }

        public bool Contains(Column value)
        {
            return _riIndex.Contains(value);
        }

        public Column FindID(uint uintID)
        {
            return _riIndex[uintID];
        }

        public int GetIndex(Column value)
        {
            return _riIndex.GetIndex(value);
        }
        #endregion //Methods
        #region Notification
        protected virtual void OnColumnChanged (ColumnChangeType lctChange, int nIndex)
        {
            // Held notifications are dropped, not queued.
            if (_bHoldEvents) return;
            if (_onColumnChanged != null)
            {
                _onColumnChanged(this, new ColumnChangeEventArgs(lctChange, nIndex));
            }
        }
        #endregion //Notification

        internal void AlignOrder(IIdenifiableCollection<Column> idrcSource)
        {
            IDIndexComparer<Column> idrcComparer = new IDIndexComparer<Column>(idrcSource);
            m_listRecords.Sort(idrcComparer);
            // Sorting moves columns, so the index is rebuilt to report their new positions.
            _riIndex.Rebuild();
        }

        #region Events
        public event ColumnChangeEventHandler ColumnChange
        {
            add { _onColumnChanged += value; }
            remove { _onColumnChanged -= value; }
        }
        #endregion //Events
        #region Efficiency Supporting

        protected internal void HoldEvents()
        {
            _bHoldEvents = true;
        }

        protected internal void ReleaseEvents(bool bFireReset)
        {
            _bHoldEvents = false;
            // Because held changes were discarded, passing true is how listeners learn of them.
            if (bFireReset)
            {
                OnColumnChanged(ColumnChangeType.Reset, -1);
            }
        }

        #endregion //Efficiency Supporting

        private int FindByName(string strName)
        {
            for (int i = 0; i < m_listRecords.Count; i++)
            {
                // Matches DataName case-insensitively, and the first match in list order wins.
                if (string.Compare(strName, this[i].DataName, true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
