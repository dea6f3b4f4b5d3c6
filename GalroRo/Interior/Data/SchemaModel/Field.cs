/*
 * Presents one schema column as a live view over a FieldRecord, with its position kept apart as
 * Ordinal. Every setter compares the new value with the stored one using object.Equals. Only when
 * they differ does it write the value to the record and report the change to the owning
 * FieldCollection through _FieldChanged. Renames are also checked against the other names through
 * the collection, and moving and deleting are delegated to it. SetParent must have run before any
 * setter or those methods, since they all go through the parent reference.
 */
using System;
namespace GalroRo.Interior.Data.SchemaModel
{
    public class Field : IField, IComparable
    {
        private FieldCollection _efcParent;
        private int _intOrdinal;
        private FieldRecord _recData;
        /// <summary>
        /// The parent is not given here and stays null until SetParent runs.
        /// </summary>
        internal Field(int intOrdinal, FieldRecord recData)
        {
            _intOrdinal = intOrdinal;
            _recData = recData;
        }
        public int Ordinal
        {
            get
            {
                return _intOrdinal;
            }
            // Changing the ordinal does not call _FieldChanged, unlike the public setters.
            internal set
            {
                _intOrdinal = value;
            }
        }
        public string Name
        {
            get
            {
                return _recData.Name;
            }
            set
            {
                // Equals compares with case, so renaming Id to ID still counts as a change and is
                // written and reported.
                if (!object.Equals(_recData.Name, value))
                {
                    // The parent's check ignores case and would find this field itself, so a name
                    // that differs from the field's own only in case skips it.
                    if (string.Compare(_recData.Name, value, true) != 0)
                    {
                        _efcParent._CheckName(value);
                    }
                    // The record is written only after the check returns, so if the check throws,
                    // the field keeps its old name.
                    _recData.Name = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public FieldType FieldType
        {
            get
            {
                return _recData.FieldType;
            }
            set
            {
                if (!object.Equals(_recData.FieldType, value))
                {
                    _recData.FieldType = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public Type DataType
        {
            get
            {
                // The type comes from the FieldType mapping rather than a stored Type, and a field
                // type with no mapping throws ArgumentOutOfRangeException.
                Type type = FieldExtensions.FieldTypeToType(_recData.FieldType);
                if (type != null)
                {
                    return type;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("No type for field type '" + _recData + "'.");
                }
            }
        }
        public int Size
        {
            get
            {
                return _recData.Size;
            }
            set
            {
                // object.Equals on the two boxed ints still compares by value, so setting the same
                // size again reports nothing.
                if (!object.Equals(_recData.Size, value))
                {
                    _recData.Size = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public int NumericPrecision
        {
            get
            {
                return _recData.NumericPrecision;
            }
            set
            {
                if (!object.Equals(_recData.NumericPrecision, value))
                {
                    _recData.NumericPrecision = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public int NumericScale
        {
            get
            {
                return _recData.NumericScale;
            }
            set
            {
                if (!object.Equals(_recData.NumericScale, value))
                {
                    _recData.NumericScale = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool Identity
        {
            get
            {
                return _recData.Identity;
            }
            set
            {
                if (!object.Equals(_recData.Identity, value))
                {
                    _recData.Identity = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public int IdentitySeed
        {
            get
            {
                return _recData.IdentitySeed;
            }
            set
            {
                if (!object.Equals(_recData.IdentitySeed, value))
                {
                    _recData.IdentitySeed = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public int IdentityStep
        {
            get
            {
                return _recData.IdentityStep;
            }
            set
            {
                if (!object.Equals(_recData.IdentityStep, value))
                {
                    _recData.IdentityStep = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool AllowNull
        {
            get
            {
                return _recData.AllowNull;
            }
            set
            {
                if (!object.Equals(_recData.AllowNull, value))
                {
                    _recData.AllowNull = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool ReadOnly
        {
            get
            {
                return _recData.ReadOnly;
            }
            set
            {
                if (!object.Equals(_recData.ReadOnly, value))
                {
                    _recData.ReadOnly = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool Unique
        {
            get
            {
                return _recData.Unique;
            }
            set
            {
                if (!object.Equals(_recData.Unique, value))
                {
                    _recData.Unique = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool Key
        {
            get
            {
                return _recData.Key;
            }
            set
            {
                if (!object.Equals(_recData.Key, value))
                {
                    _recData.Key = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public bool Auto
        {
            get
            {
                return _recData.Auto;
            }
            set
            {
                if (!object.Equals(_recData.Auto, value))
                {
                    _recData.Auto = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        public string DefaultValue
        {
            get
            {
                return _recData.DefaultValue;
            }
            set
            {
                if (!object.Equals(_recData.DefaultValue, value))
                {
                    _recData.DefaultValue = value;
                    _efcParent._FieldChanged(this);
                }
            }
        }
        /// <summary>
        /// True for a field flagged either Auto or Identity; fields read by DataSchema have both
        /// flags set from the same column flag.
        /// </summary>
        public bool IsAuto
        {
            get
            {
                return _recData.Auto || _recData.Identity;
            }
        }
        /// <summary>
        /// True for a key field or an identity field, so an identity column counts as an identifier
        /// even when Key is false.
        /// </summary>
        public bool IsIdentifier
        {
            get
            {
                return _recData.Key || _recData.Identity;
            }
        }
        /// <summary>
        /// Orders fields by name ignoring case, so fields named id and ID compare equal. An
        /// argument that is not an IField throws InvalidCastException, and null throws
        /// NullReferenceException when its Name is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            IField fldCompare = (IField)obj;
            return string.Compare(Name, fldCompare.Name, true);
        }
        /// <summary>
        /// Returns whatever the parent's move reports; this class keeps no position logic of its
        /// own.
        /// </summary>
        public bool MoveUp()
        {
            return _efcParent._RowMoveUp(this);
        }
        public bool MoveDown()
        {
            return _efcParent._RowMoveDown(this);
        }
        /// <summary>
        /// Removes the field through the parent's Remove, the same path as removing it from the
        /// collection directly.
        /// </summary>
        public void Delete()
        {
            _efcParent.Remove(this);
        }
        internal void SetParent(FieldCollection efcParent)
        {
            _efcParent = efcParent;
        }
    }
}
