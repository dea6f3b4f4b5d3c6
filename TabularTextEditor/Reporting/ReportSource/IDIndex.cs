/*
 * Keeps a lazily updated map from each item's ID to its position in a list that the caller owns
 * and edits. A change only lowers _intRebuildIndex to the first position that may now be stale.
 * Each read then re-maps IDs from there to the end of the list, so a burst of edits costs one
 * rescan. The caller changes the list itself and reports each change through Add, Remove or
 * RemoveBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
    [Serializable]
    internal class IDIndex<T> where T : IIdenifiable
    {
        /// <summary>
        /// The list is not serialized, so after deserialization UpdateSource must supply it before
        /// items are looked up.
        /// </summary>
        [NonSerialized]
        private List<T> _lstSource;
        private Dictionary<uint, int> _dictIndex = new Dictionary<uint,int>();
        /// <summary>
        /// int.MaxValue means the map is current. A new index starts current and empty, so items
        /// already in the list are not found until Rebuild or UpdateSource is called.
        /// </summary>
        private int _intRebuildIndex = int.MaxValue;

        public IDIndex(List<T> lstSource)
        {
            _lstSource = lstSource;
        }

        public void UpdateSource(List<T> lstSource)
        {
             UpdateSource(lstSource, true);  
        }

        internal void UpdateSource(List<T> lstSource, bool bClear)
        {
            _lstSource = lstSource;

            // clear index
            if (bClear)
            {
                _dictIndex.Clear();
                _intRebuildIndex = 0;
            }
        }

        public void Rebuild()
        {
            // need to rebuild all
            _dictIndex.Clear();
            _intRebuildIndex = 0;
        }

        public int Count { get { _CheckRebuild(); return _dictIndex.Count; } }

        public T this[uint index]
        {
            get
			{
                // see if we need to rebuild
                _CheckRebuild();

                // see if we do it
                int intIndex;
                if (_dictIndex.TryGetValue(index, out intIndex))
                {
                    // return item
                    return _lstSource[intIndex];
                }
                return default(T);
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate ID. Items from intIndex on are re-mapped on the
        /// next read, since an insert shifts them.
        /// </summary>
        public void Add(T tAdd, int intIndex)
        {
            // update our index
            _dictIndex.Add(tAdd.ID, intIndex);
            _UpdateRebuildPoint(intIndex);
        }

        /// <summary>
        /// The item should be gone from the list before the next read, because the rebuild from its
        /// old position would otherwise map it again.
        /// </summary>
        public void Remove(T tRemove)
        {
            _CheckRebuild();

            int nIndex;
            if (_dictIndex.TryGetValue(tRemove.ID, out nIndex))
            {
                _dictIndex.Remove(tRemove.ID);
                _UpdateRebuildPoint(nIndex);
            }
        }

        /// <summary>
        /// Returns the positions of the IDs that were found, sorted descending (2, 7, 4 becomes 7,
        /// 4, 2). Removing list entries in that order keeps the lower positions correct.
        /// </summary>
        public List<int> RemoveBlock(T[] atRemove)
        {
            List<int> lstPositions = new List<int>(atRemove.Length);

            _CheckRebuild();

            for (int i = 0; i < atRemove.Length; i++)
            {
                T tRemove = atRemove[i];

                int nIndex;
                if (_dictIndex.TryGetValue(tRemove.ID, out nIndex))
                {
                    _dictIndex.Remove(tRemove.ID);
                    _UpdateRebuildPoint(nIndex);

                    lstPositions.Add(nIndex);
                }
            }

            // sort
            lstPositions.Sort((left, right) => right - left);

            return lstPositions;
        }

        public int GetIndex(T tIndex)
        {
            _CheckRebuild();

            int nIndex;
            if (_dictIndex.TryGetValue(tIndex.ID, out nIndex))
            {
                return nIndex;
            }
            return -1;
        }

        public bool Contains(T tIndex)
        {
            _CheckRebuild();

            return _dictIndex.ContainsKey(tIndex.ID);
        }

        #region Support

        private void _UpdateRebuildPoint(int intIndex)
        {
            _intRebuildIndex = Math.Min(_intRebuildIndex, intIndex);
        }

        private void _CheckRebuild()
        {
            if (_intRebuildIndex < Int32.MaxValue)
            {
                for (int i = _intRebuildIndex; i < _lstSource.Count; i++)
                {
                    T tRow = _lstSource[i];

                    _dictIndex[tRow.ID] = i;
                }

                _intRebuildIndex = Int32.MaxValue;
            }
        }

        #endregion
    }
}
