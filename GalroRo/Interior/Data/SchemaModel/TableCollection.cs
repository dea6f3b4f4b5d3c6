/*
 * Holds an ordered list of Table definitions. Add and Insert reject a name that clashes ignoring
 * case, then set this collection as the table's parent, which lets Table's Name setter call back
 * into _CheckName. Removal clears the parent again. Lookups by name compare ignoring case and
 * return the first match.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace GalroRo.Interior.Data.SchemaModel
{
    public class TableCollection : ITableCollection, IEnumerable<Table>
    {
        #region Members

        List<Table> _lstTables = new List<Table>();

        #endregion Members

        #region Constructors

        internal TableCollection()
        {
        }

        /// <summary>
        /// Tables are taken in input order and given this collection as their parent, without the
        /// name check that Add performs.
        /// </summary>
        internal TableCollection(IEnumerable<Table> lstTables)
        {
            int intIndex = 0;

            foreach (Table tblAdd in lstTables)
            {
                tblAdd.SetParent(this);
                _lstTables.Add(tblAdd);
                intIndex++;
            }
        }

        #endregion Constructors

        #region ReadOnly Properties

        public int Count
        {
            get { return _lstTables.Count; }
        }

        public Table this[int intIndex]
        {
            get { return _lstTables[intIndex]; }
        }

        ITable ITableCollection.this[int intIndex]
        {
            get { return _lstTables[intIndex]; }
        }

        /// <summary>
        /// An unknown name makes IndexOf return -1, and the list indexer then throws
        /// ArgumentOutOfRangeException. Find returns null instead.
        /// </summary>
        public Table this[string strName]
        {
            get
            {
                return _lstTables[IndexOf(strName)];
            }
        }

        #endregion ReadOnly Properties

        #region Methods

        public void Add(Table tblAdd)
        {
            // The name is checked before anything changes, so a clash throws
            // DuplicateNameException with the collection and the table's parent left untouched.
            _CheckName(tblAdd.Name);
            tblAdd.SetParent(this);
            _lstTables.Add(tblAdd);
        }

        public void Insert(int intIndex, Table tblAdd)
        {
            _CheckName(tblAdd.Name);
            tblAdd.SetParent(this);
            _lstTables.Insert(intIndex, tblAdd);
        }

        /// <summary>
        /// Removing a table that is not in the list does nothing.
        /// </summary>
        public void Remove(Table tblRemove)
        {
            int intIndex = IndexOf(tblRemove);

            if (intIndex != -1)
            {
                _lstTables.RemoveAt(intIndex);
                // The parent is cleared so that later renames of the detached table skip this
                // collection's name check.
                tblRemove.SetParent(null);
            }
        }

        public void Remove(string strName)
        {
            int   intIndex = IndexOf(strName);

            if (intIndex != -1)
            {
                Table tblRemove = _lstTables[intIndex];

                _lstTables.RemoveAt(intIndex);
                tblRemove.SetParent(null);
            }
        }

        public Table Find(string strName)
        {
            int intIndex = IndexOf(strName);

            if (intIndex != -1)
            {
                return _lstTables[intIndex];
            }
            return null;
        }

        public bool Contains(string strName)
        {
            return (IndexOf(strName) != -1);
        }

        public int IndexOf(Table fdFind)
        {
            return _lstTables.IndexOf(fdFind);
        }

        public int IndexOf(string strName)
        {
            // The comparison ignores case, so "orders" finds a table named "Orders". The result is
            // -1 when nothing matches.
            return _lstTables.FindIndex(fld => (string.Compare(strName, fld.Name, true) == 0));
        }

        #endregion Methods

        #region Implement : IEnumerable

        public IEnumerator<Table> GetEnumerator()
        {
            return _lstTables.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _lstTables.GetEnumerator();
        }

        #endregion Implement : IEnumerable

        #region Internal Methods

        // Checks that the supplied Table name does not clash with any
        // already in the collection, throwing if it does.
        internal void _CheckName(string strName)
        {
            // Every table is compared, including one that is being renamed, which is why Table's
            // Name setter calls this only for a name that differs from its current one.
            if (_lstTables.Find(fld => (string.Compare(strName, fld.Name, true) == 0)) != null)
            {
                throw new DuplicateNameException("A Table with the name '" + strName + "' already exists.");
            }
        }

        #endregion Private Methods
    }
}
