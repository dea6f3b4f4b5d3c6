/*
 * Plain mutable description of one schema column: name, FieldType, size, numeric and identity
 * settings, nullability and flags. Every shorter constructor chains to the seven-argument one.
 * That constructor sets NumericPrecision, NumericScale, IdentitySeed and IdentityStep to 1, leaves
 * DefaultValue empty, and never sets ReadOnly or Unique, so they stay false.
 */
using System;
using System.Data.SqlClient;

namespace GalroRo.Interior.Data.SchemaModel
{
    public class FieldRecord
    {
        public String Name;
        public FieldType FieldType;
        public int Size;
        public int NumericPrecision;
        public int NumericScale;
        public Boolean Identity;
        public int IdentitySeed;
        public int IdentityStep;
        public Boolean AllowNull;
        public Boolean ReadOnly;
        public Boolean Unique;
        public Boolean Key;
        public Boolean Auto;
        public String DefaultValue;

        /// <summary>
        /// The CLR type is turned into a FieldType by TypeToFieldType. Size is -1, nulls are
        /// allowed, and the key, auto and identity flags are off.
        /// </summary>
        public FieldRecord(string strName, Type typData)
            :
            this(strName, typData.TypeToFieldType(), -1, true, false, false, false)
        {
        }

        public FieldRecord(string strName, FieldType ftFieldType)
            :
            this(strName, ftFieldType, -1, true, false, false, false)
        {
        }
        public FieldRecord(string strName, FieldType ftFieldType, int intSize)
            :
            this(strName, ftFieldType, intSize, true, false, false, false)
        {
        }

        public FieldRecord(string strName, FieldType ftFieldType, int intSize, Boolean bAllowNull)
            :
            this(strName, ftFieldType, intSize, bAllowNull, false, false, false)
        {
        }
        /// <summary>
        /// Auto stays false; bKey goes into the key position of the full constructor.
        /// </summary>
        public FieldRecord(string strName, FieldType ftFieldType, int intSize, Boolean bAllowNull, Boolean bKey)
            :
            this(strName, ftFieldType, intSize, bAllowNull, false, bKey, false)
        {
        }



        public FieldRecord(string strName, FieldType ftFieldType, Boolean bAllowNull)
            :
            this(strName, ftFieldType, -1, bAllowNull, false, false, false)
        {
        }

        /// <summary>
        /// Unlike the other short overloads, this one disallows nulls, as suits key and identity
        /// columns.
        /// </summary>
        public FieldRecord(string strName, FieldType ftFieldType, Boolean bKey, Boolean bIdentity)
            :
            this(strName, ftFieldType, -1, false, false, bKey, bIdentity)
        {
        }

        /// <summary>
        /// Parameter order is name, type, size, allowNull, auto, key, identity; the short overloads
        /// pass their flags in these positions.
        /// </summary>
        public FieldRecord(string strName, FieldType ftFieldType, int intSize, Boolean bAllowNull, Boolean bAuto, Boolean bKey, Boolean bIdentity)
        {
            Name = strName;
            this.FieldType = ftFieldType;
            Size = intSize;
            NumericPrecision = 1;  // Ignored
            NumericScale = 1; // Ignored
            Identity = bIdentity;
            IdentitySeed = 1;
            IdentityStep = 1;
            AllowNull = bAllowNull;
            Key = bKey;
            Auto = bAuto;

            
            DefaultValue = "";
            
        }

    }
}
