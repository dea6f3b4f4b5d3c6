/*
 * Holds one named, typed parameter value. ValueNull and IsNull translate between C# null and
 * DBNull.Value, so callers can work with null while the stored value stays DBNull.
 */
using System;
using System.Data;

using GalroRo.Interior.Data;


namespace GalroRo.Interior.Data.DataHelper
{
    public class Parameter
    {
        /// <summary>
        /// A reference-only sentinel, distinct from both null and DBNull, that marks a value never
        /// assigned. A new Parameter holds it until Value or ValueNull is set.
        /// </summary>
        public static readonly object NotSet    = new object();
        public static readonly object DataEmpty = new object();

        private string   _strName    = string.Empty;
        private DbType   _dbType;
        private object   _objValue   = NotSet;

        public Parameter(string strName, DbType dbType)
        {
            _strName = strName;
            _dbType  = dbType;
        }

        public string Name
        {
            get { return _strName; }
        }

        public object Value
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        public object ValueNull
        {
            get
            {
                // Only DBNull maps back to null. The NotSet sentinel is returned as the sentinel
                // object itself.
                if (object.Equals(_objValue, DBNull.Value))
                {
                    return null;
                }
                return _objValue;
            }
            set
            {
                if (value == null)
                {
                    _objValue = DBNull.Value;
                }
                else
                {
                    _objValue = value;
                }
            }
        }

        public DbType DBType
        {
            get { return _dbType; }
        }

        public bool IsNull()
        {
            return object.Equals(_objValue, DBNull.Value);
        }
    }
}
