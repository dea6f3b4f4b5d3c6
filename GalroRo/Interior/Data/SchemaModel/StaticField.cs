/*
 * Read-only IField view over a FieldRecord, with an ordinal fixed at construction. Every property
 * reads through to the record, so later changes to the record's public fields show up here.
 * DataType maps FieldType to a CLR type and throws when there is none. IsAuto and IsIdentifier
 * combine record flags. CompareTo orders fields by name alone, ignoring case.
 */
using System;
using System.Data.SqlClient;

namespace GalroRo.Interior.Data.SchemaModel
{
    public class StaticField : IField, IComparable
    {
        #region Members
        private readonly int _intOrdinal;

        private readonly FieldRecord _recData;
        #endregion

        #region Constructor(s)

        public StaticField( int intOrdinal, FieldRecord recData)
        {
            _intOrdinal = intOrdinal;

            _recData = recData;
        }
        #endregion

        #region Properties

        public int Ordinal
        {
            get { return _intOrdinal; }
        }
        public string Name
        {
            get { return _recData.Name; }
        }

        public FieldType FieldType
        {
            get { return _recData.FieldType; }
        }

        /// <summary>
        /// FieldTypeToType returning null means there is no mapping, and an
        /// ArgumentOutOfRangeException names the field type.
        /// </summary>
        public Type DataType
        {
            get 
            {
                Type typTemp;
                
                typTemp = _recData.FieldType.FieldTypeToType();

                if (typTemp == null)
                    throw new ArgumentOutOfRangeException("No type for field type '" + _recData.FieldType + "'.");

                return typTemp;
            }
        }

        public int Size
        {
            get { return _recData.Size; }
        }
        public int NumericPrecision
        {
            get { return _recData.NumericPrecision; }
        }
        public int NumericScale
        {
            get { return _recData.NumericScale; }
        }
        public Boolean Identity
        {
            get { return _recData.Identity; }
        }
        public int IdentitySeed
        {
            get { return _recData.IdentitySeed; }
        }
        public int IdentityStep
        {
            get { return _recData.IdentityStep; }
        }
        public Boolean AllowNull
        {
            get { return _recData.AllowNull; }
        }
        public Boolean ReadOnly
        {
            get { return _recData.ReadOnly; }
        }
        public Boolean Unique
        {
            get { return _recData.Unique; }
        }
        public Boolean Key
        {
            get { return _recData.Key; }
        }

        public Boolean Auto
        {
            get { return _recData.Auto; }
        }

        public String DefaultValue
        {
            get { return _recData.DefaultValue; }
        }

        /// <summary>
        /// True for columns the database fills: either Auto or Identity set.
        /// </summary>
        public Boolean IsAuto
        {
            get { return _recData.Auto || _recData.Identity; }
        }

        /// <summary>
        /// An identity column counts as an identifier even when Key is false.
        /// </summary>
        public Boolean IsIdentifier
        {
            get { return _recData.Key || _recData.Identity; }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// The argument must be a non-null IField: another type throws InvalidCastException, and
        /// null fails when its Name is read. Two fields with the same name in different case
        /// compare as equal, whatever their ordinals.
        /// </summary>
        public int CompareTo(Object obj)
        {
            IField ifTemp = (IField)obj;

            return String.Compare(this.Name, ifTemp.Name, true);
        }

        #endregion
    }
}
