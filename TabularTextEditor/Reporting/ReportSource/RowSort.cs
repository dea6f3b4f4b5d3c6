/*
 * Orders Rows by a list of column/direction sort keys, most significant first. The list holds at
 * most SizeLimit entries (default 3, clamped to 1–10). Each change to the keys bumps Version and
 * calls OnFilterChanged, which raises FilterChanged. While HoldEvents is set, changes are only
 * counted, and one event follows when holding ends. Keys are matched by Column.ID: adding a column
 * already present moves it instead of duplicating it, and keys past the limit are dropped from the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalroRo.Products.TabularTextEditor.Reporting.Extensions;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
    public class RowSort : IComparer<Row>
    {
        private event EventHandler _eventFilterChanged;

        #region Types / Enums

        public enum Direction
        {
            Ascending = 0,
            Descending = 1,
        }

        /// <summary>
        /// One sort key. GetValue converts the row's cell with the column's GetTypedValue and casts
        /// the result to IComparable, so the typed values must implement it for the cast to
        /// succeed.
        /// </summary>
        public class Property
        {
            #region Member Variables

            private Column _colCompare;
            private Direction _dirDirection;

            #endregion

            internal Property(Column colCompare, Direction dirDirection)
            {
                _colCompare = colCompare;
                _dirDirection = dirDirection;
            }

            public Column Column { get { return _colCompare; } }
            public Direction Direction { get { return _dirDirection; } internal set { _dirDirection = value; } }

            internal IComparable GetValue(Row tSource)
            {
                return (IComparable)_colCompare.GetTypedValue( tSource[_colCompare] );
            }
        } 

        #endregion

        #region Member Variables

        private List<Property> _lstProperties = new List<Property>();
        private int _intSizeLimit = 3;
        /// <summary>
        /// Incremented by each mutating call, including Remove of an absent column. Copy does not
        /// carry it over.
        /// </summary>
        private int _intVersion = 0;

        private bool _bHoldEvents = false;
        private int _nEventsOutstanding = 0;

        #endregion

        #region Constructors

        internal RowSort ()
        {
            
        }

        /// <summary>
        /// Copies the size limit and rebuilds each key as a new Property. Version, subscribers and
        /// hold state are not copied, so edits to the copy leave this instance untouched.
        /// </summary>
        private RowSort(RowSort rcCopy)
        {
            _intSizeLimit = rcCopy._intSizeLimit;

            for (int i = 0; i < rcCopy._lstProperties.Count; i++)
            {
                Property sProperty = rcCopy._lstProperties[i];
                _lstProperties.Add( new Property( sProperty.Column, sProperty.Direction) ); 
            }

            _intSizeLimit = rcCopy._intSizeLimit;
        }

        #endregion

        #region Public Properties

        public int Count { get { return _lstProperties.Count; } }

        public int SizeLimit { 
            get { return _intSizeLimit; }
            // The value is clamped first, so 0 becomes 1 and 15 becomes 10. Only a real change
            // trims the excess low-priority keys and raises a notification.
            set
            {
                value = Math.Max(value, 1);
                value = Math.Min(value, 10);

                if (!object.Equals(value, _intSizeLimit))
                {
                    _intSizeLimit = value;
                    Trim(_intSizeLimit);

                    _intVersion++;
                    OnFilterChanged();
                }
            }
        }

        public int Version { get { return _intVersion; } }

        public Property this[int intIndex]
        {
            get { return _lstProperties[intIndex]; }
        }

        public Property this[Column colIndex]
        {
            get
            {
                int nIndex = IndexOf(colIndex);

                if (nIndex != -1)
                    return _lstProperties[nIndex];

                return null;
            }
        }

        /// <summary>
        /// causes changes to be colaesed into one event
        /// </summary>
        public bool HoldEvents 
        { 
            get { return _bHoldEvents; }
            // Setting false raises a single FilterChanged if at least one change was counted while
            // holding, however many there were.
            set
            {
                _bHoldEvents = value;

                // resuming issue events
                if (!_bHoldEvents)
                {
                    // anything to do?
                    if (_nEventsOutstanding > 0)
                    {
                        OnFilterChanged();
                    }
                }
            }
        }

        #endregion

        #region Events

        public event EventHandler FilterChanged
        {
            add
            {
                _eventFilterChanged += value;
            }
            remove
            {
                _eventFilterChanged -= value;
            }
        }

        #endregion

        #region Comparer

        /// <summary>
        /// Only changes the direction of a column already in the list. An absent column or an
        /// unchanged direction returns without bumping Version or raising an event.
        /// </summary>
        public void Set(Column colCompare, Direction dirDirection)
        {
            // make sure we have it
            int nIndex = IndexOf(colCompare);
            if (nIndex == -1)
                return;

            // set
            Property sProperty = _lstProperties[nIndex];

            // nothing to do?
            if (sProperty.Direction == dirDirection)
                return;

            // set
            sProperty.Direction = dirDirection;

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        /// <summary>
        /// Makes the column the most significant key, removing any earlier entry for it first, then
        /// trims from the end down to SizeLimit.
        /// </summary>
        public void AddTop(Column colCompare, Direction dirDirection)
        {
            RemoveExisting(colCompare);

            _lstProperties.Insert(0, new Property(colCompare, dirDirection));

            // do rollover removal
            Trim(_intSizeLimit);

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        public void ToggleTop(Column colCompare)
        {
            ToggleTop(colCompare, -1);
        }

        /// <summary>
        /// A limit below 1 means SizeLimit, and a larger one is capped at SizeLimit, so this can
        /// only trim harder. The new direction flips the previous one: Ascending becomes
        /// Descending, and the column moves to the front. A column not yet present starts
        /// Ascending, because RemoveExisting reports Descending for it.
        /// </summary>
        public void ToggleTop(Column colCompare, int intSizeLimit)
        {
            // previous
            if (intSizeLimit < 1)
            {
                intSizeLimit = _intSizeLimit;
            }
            else
            {
                intSizeLimit = Math.Min(intSizeLimit, _intSizeLimit);
            }
            Direction dirDirection = (RemoveExisting(colCompare) == Direction.Ascending) ? Direction.Descending : Direction.Ascending;
            _lstProperties.Insert(0, new Property(colCompare, dirDirection));

            // do rollover removal
            Trim(intSizeLimit);

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        public void Insert(int intIndex, Column colCompare, Direction dirDirection)
        {
            // previous
            int nCountBefore = _lstProperties.Count;
            RemoveExisting(colCompare);
            // nCountBefore is read before removal so that appending still works when the column
            // was present. With keys A, B, C, Insert(3, B) leaves A, C and inserts at 2, giving A,
            // C, B.
            _lstProperties.Insert((intIndex == nCountBefore) ? _lstProperties.Count : intIndex, new Property(colCompare, dirDirection));

            // do rollover removal
            Trim(_intSizeLimit);

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        /// <summary>
        /// Bumps Version and raises FilterChanged even when the column was not in the list.
        /// </summary>
        public void Remove(Column colCompare)
        {
            RemoveExisting(colCompare);

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        public bool Contains(Column colCompare)
        {
            return IndexOf(colCompare) != -1;
        }

        public void Clear()
        {
            _lstProperties.Clear();

            // update
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        public RowSort Copy()
        {
            return new RowSort(this);
        }

        /// <summary>
        /// Replaces all keys with the given one; no trim is needed because SizeLimit is at least 1.
        /// </summary>
        public void SetFromColumn(Column colCompare, Direction dirDirection)
        {
            _lstProperties.Clear();
            _lstProperties.Add(new Property(colCompare, dirDirection));

            // update index
            _intVersion++;

            // issue event
            OnFilterChanged();
        }

        public void SetFromCopy(RowSort rcCopy)
        {
            _intSizeLimit = rcCopy._intSizeLimit;

            // clear all
            _lstProperties.Clear();

            for (int i = 0; i < rcCopy._lstProperties.Count; i++)
            {
                Property sProperty = rcCopy._lstProperties[i];
                _lstProperties.Add(new Property(sProperty.Column, sProperty.Direction));
            }

            _intVersion++;

            // trigger one event
            OnFilterChanged();
        }

        /// <summary>
        /// Walks the keys in priority order and stops at the first one that tells the rows apart.
        /// Null counts as less than any value, and a string first value is compared ordinally
        /// ignoring case. Other values use CompareTo, and Descending negates that key's result.
        /// With no keys, every pair compares equal.
        /// </summary>
        public int Compare(Row x, Row y)
        {
            int nResult = 0;

            for (int i = 0; i < _lstProperties.Count; i++)
            {
                // end of test
                if (nResult != 0)
                    break;

                Property sProperty = _lstProperties[i];

                IComparable tX = sProperty.GetValue(x);
                IComparable tY = sProperty.GetValue(y);

                if (tX == null)
                {
                    nResult = (tY == null) ? 0 : -1;
                }
                else if (tY == null)
                {
                    nResult = 1;
                }
                else if (tX is String)
                {
                    nResult = String.Compare(tX as String, tY as String, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    nResult = tX.CompareTo(tY);
                }

                // direction
                if (sProperty.Direction == Direction.Descending)
                {
                    // invert
                    nResult *= -1;
                }
            }

            return nResult;
        }

        #endregion

        #region Support

        /// <summary>
        /// Removes the column's entry if present and returns its direction. An absent column
        /// reports Descending, which ToggleTop turns into Ascending.
        /// </summary>
        private Direction RemoveExisting(Column colCompare)
        {
            Direction dirDirection = Direction.Descending;
            int nIndex = IndexOf(colCompare);

            if (nIndex != -1)
            {
                dirDirection = _lstProperties[nIndex].Direction;
                _lstProperties.RemoveAt(nIndex);
            }

            return dirDirection;
        }

        /// <summary>
        /// Drops keys from the end, the least significant ones first. A size of 0 or less leaves
        /// the list alone.
        /// </summary>
        private void Trim(int intSize)
        {
            if (intSize > 0)
            {
                while (_lstProperties.Count > intSize)
                {
                    _lstProperties.RemoveAt(_lstProperties.Count - 1);
                }
            }
        }

        private int IndexOf(Column colCompare)
        {
            return _lstProperties.FindIndex(ent => (ent.Column.ID == colCompare.ID));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// While holding, it only counts. Otherwise it resets the count and invokes subscribers
        /// with EventArgs.Empty.
        /// </summary>
        protected internal virtual void OnFilterChanged()
        {
            // if we are holding then don't issue, but count
            if (_bHoldEvents)
            {
                // outstanding events
                _nEventsOutstanding++;

                // done
                return;
            }
            else
            {
                _nEventsOutstanding = 0;
            }

            // issue event
            if (_eventFilterChanged != null)
                _eventFilterChanged(this, EventArgs.Empty);
        }

        #endregion
    }

}
