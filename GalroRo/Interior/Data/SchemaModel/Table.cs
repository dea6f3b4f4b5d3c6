/*
 * A mutable table definition made of a name and a FieldCollection that is given this table as its
 * owner. OnFieldChanged raises the FieldChanged event with the action and the field concerned.
 * When the table belongs to a TableCollection, a rename first asks the collection to reject a
 * clashing name, which keeps names unique within it.
 */
using System;
using System.Collections.Generic;


namespace GalroRo.Interior.Data.SchemaModel
{
    public class Table : ITable
    {
        #region Inner Class : FieldChangeArgs

        public class FieldChangeArgs : EventArgs
        {
            public enum Action
            {
                Added = 0,
                Changed = 1,
                Removed = 2
            }

            #region Members

            private Action _actChange;
            private Field  _fldChanged;

            #endregion Members

            internal FieldChangeArgs(Action actChange, Field fldChanged)
            {
                _actChange  = actChange;
                _fldChanged = fldChanged;
            }

            public Action Change
            {
                get { return _actChange; }
            }

            public Field Field
            {
                get { return _fldChanged; }
            }
        }

        #endregion Inner Class : FieldChangedArgs

        #region Event : FieldChangedHandler

        public delegate void FieldChangeHandler(object sender, FieldChangeArgs e);

        public event FieldChangeHandler FieldChanged;

        #endregion Event : FieldChangedHandler

        #region Members

        /// <summary>
        /// Set by TableCollection when the table is added and cleared on removal. It is null for a
        /// table outside any collection.
        /// </summary>
        private TableCollection _tcParent          = null;
        private String          m_strName          = string.Empty;
        private FieldCollection m_fdcFields        = null;

        #endregion Members

        #region Constructors
        
        public Table()
        {
            m_fdcFields = new FieldCollection(this);
        }

        /// <summary>
        /// These constructors set the name directly or leave it empty, without the collection check
        /// that the Name setter performs.
        /// </summary>
        protected internal Table(IEnumerable<FieldRecord> lstTableFields)
        {
            m_fdcFields = new FieldCollection(this, lstTableFields);
        }

        protected internal Table(string strName, IEnumerable<FieldRecord> lstTableFields)
        {
            m_strName   = strName;
            m_fdcFields = new FieldCollection(this, lstTableFields);
        }

        #endregion Constructors

        public virtual string Name
        {
            get
            {
                return m_strName;
            }
            protected set
            {
                // The equality check lets a table be given its current name again. A case-only
                // change, such as "orders" to "Orders", passes this check, but _CheckName then
                // finds this table itself and throws DuplicateNameException.
                if (!object.Equals(m_strName, value))
                {
                    if (_tcParent != null)
                    {
                        // The check runs before the assignment, so a clash leaves the old name in
                        // place.
                        _tcParent._CheckName(value);
                    }
                    m_strName = value;
                }
            }
        }

        public FieldCollection Fields
        {
            get { return m_fdcFields; }
        }

        IFieldCollection ITable.Fields
        {
            get { return m_fdcFields; }
        }

        #region Protected & Internal Methods

        protected internal virtual void OnFieldChanged(FieldChangeArgs.Action actChange, Field fldUpdate)
        {
            // Does nothing when no handler is attached.
            if (FieldChanged != null)
            {
                FieldChanged(this, new FieldChangeArgs(actChange, fldUpdate));
            }
        }

        internal void SetParent(TableCollection tcParent)
        {
            _tcParent = tcParent;
        }

        #endregion Protected & Internal Methods
    }
}
