/*
 * Keeps DataList entries by name for one DataManager and links each stored list back to this
 * collection. That link is how a list reaches the DataManager whose Sources resolve its data
 * source. Add sets the list's Owner before storing it, and Remove clears it. Names use the
 * dictionary's default comparer, so lookups are case-sensitive.
 */
using System;
using System.Collections.Generic;
using GalroRo.Interior.Data.DataHelper.Specialised;

namespace GalroRo.Interior.Data.DataConnectionManager
{
    public class DataListCollection
    {
        #region Members

        private DataManager _dmOwner;

        private Dictionary<String, DataList> _dictLists = new Dictionary<String, DataList>();

        #endregion

        #region Constructor(s)

        internal DataListCollection(DataManager dmOwner)
        {
            _dmOwner = dmOwner;
        }

        #endregion


        #region Properties
        public Int32 Count
        {
            get { return _dictLists.Count; }
        }

        public DataList this[String strName]
        {
            get
            {
                // A missing name raises ArgumentException with the name in the message, rather
                // than KeyNotFoundException.
                if (!_dictLists.ContainsKey(strName))
                {
                    throw new ArgumentException("Data List does not contain an entry named '" + strName + "'.");
                }

                return _dictLists[strName];
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Add an additional list to the collection
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="dlAdd"></param>
        public void Add(String strName, DataList dlAdd)
        {
            // A duplicate name throws before Owner is touched, so neither the stored list nor
            // dlAdd changes.
            if (_dictLists.ContainsKey(strName))
            {
                throw new ArgumentException("Data List already contains and entry named '" + strName + "'.");
            }

            dlAdd.Owner = this;

            _dictLists.Add(strName, dlAdd);
        }

        /// <summary>
        /// Remove a list from the collection
        /// </summary>
        /// <param name="strName"></param>
        public void Remove(String strName)
        {

            DataList dlTemp = null;

            // An unknown name is ignored without error; a found list is detached before it is
            // dropped, so it can no longer load data.
            if (_dictLists.TryGetValue(strName, out dlTemp))
            {
                dlTemp.Owner = null;
                _dictLists.Remove(strName);
            }

        }

        #endregion

        #region Internal properties

        internal DataManager Owner
        {
            get { return _dmOwner; }
        }

        #endregion
    }
}
