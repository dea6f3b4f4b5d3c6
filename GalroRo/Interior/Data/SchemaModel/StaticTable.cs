/*
 * Base class for table definitions whose fields are fixed when the object is built. A derived
 * class either supplies the fields through FillTableFields or passes them to the protected
 * constructor. The row-identifier fields and the identity field are found on first request and
 * then cached. This is sound because StaticFieldCollection offers no way to add or remove fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using GalroRo.Interior.Data.SchemaModel;


namespace GalroRo.Interior.Data.SchemaModel
{
    public abstract class StaticTable : ITable
    {
        #region Members

        private StaticFieldCollection   _fcTableFields     = null;
        private StaticFieldCollection   _fcRowIDFields     = null;
        /// <summary>
        /// -2 means not yet searched, -1 means searched with no identity field found, and any other
        /// value is the index of the first identity field.
        /// </summary>
        private int                     _intIdentityColumn = -2;

        #endregion Members

        #region Constructors

        public abstract string Name { get; }

        protected StaticTable()
        {
            List<FieldRecord> lstFields = new List<FieldRecord>();

            // FillTableFields is called from the base constructor, so it runs before the derived
            // class's constructor body and must not rely on anything that body sets.
            FillTableFields(lstFields);

            _fcTableFields = new StaticFieldCollection(lstFields);
        }

        protected StaticTable(IEnumerable<FieldRecord> lstTableFields)
        {
            _fcTableFields = new StaticFieldCollection(lstTableFields);
        }

        #endregion Constructors

        protected abstract void FillTableFields(List<FieldRecord> lstFields);

        public StaticFieldCollection Fields
        {
            get { return _fcTableFields; }
        }

        IFieldCollection ITable.Fields
        {
            get { return _fcTableFields; }
        }

        public StaticFieldCollection RowIDFields
        {
            get
            {
                if (_fcRowIDFields == null)
                {
                    List<StaticField> lstFields = new List<StaticField>();

                    // Fields keep their original order, and the result is cached even when it is
                    // empty.
                    for (int i = 0;  i < _fcTableFields.Count;  i++)
                    {
                        if (_fcTableFields[i].IsIdentifier)
                        {
                            lstFields.Add(_fcTableFields[i]);
                        }
                    }

                    _fcRowIDFields = new StaticFieldCollection(lstFields);
                }
                return _fcRowIDFields;
            }
        }

        public StaticField IdentityField
        {
            get
            {
                if (_intIdentityColumn == -2)
                {
                    _intIdentityColumn = -1;
                    for (int i = 0;  i < _fcTableFields.Count;  i++)
                    {
                        // Only the first identity field counts; any later identity field is
                        // ignored.
                        if (_fcTableFields[i].Identity)
                        {
                            _intIdentityColumn = i;
                            break;
                        }
                    }
                }
                if (_intIdentityColumn != -1)
                {
                    return _fcTableFields[_intIdentityColumn];
                }
                return null;
            }
        }

        /// <summary>
        /// Names are split on commas and trimmed, so "Id, Name" selects Id then Name, and "Id,Id"
        /// selects Id twice. Lookup goes through the collection's case-insensitive string indexer,
        /// which throws for an unknown or empty name because IndexOf returns -1.
        /// </summary>
        public StaticFieldCollection GetNamedFields(string strNameList)
        {
            List<StaticField> lstSelected = new List<StaticField>();
            string[]          aStrNames   = strNameList.Split(',');
            string            strName     = null;

            for (int i = 0;  i < aStrNames.Length;  i++)
            {
                strName = aStrNames[i].Trim();
                lstSelected.Add(_fcTableFields[strName]);
            }

            return new StaticFieldCollection(lstSelected);
        }
    }
}
