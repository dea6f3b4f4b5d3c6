using System;

using GalroRo.Interior.Data;
using GalroRo.Interior.Data.DataModel;


namespace GalroRo.Interior.Data.DataModel.Attributes
{
    /// <summary>
    /// Specifies that all fields of the defining Class are to be mapped to database columns 
    /// using one of the reserved workings. Mapping can be overridden using datum Attributes
    /// or field name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ObjectMapAttribute : Attribute
    {
        private string _strFieldPrefix;
        private string _strSpaceChar;

        /// <summary>
        /// The prefix and the space character are stored as given; this class does not check them.
        /// </summary>
        public ObjectMapAttribute(string strFieldPrefix, string strSpaceChar)
        {
            _strFieldPrefix = strFieldPrefix;
            _strSpaceChar   = strSpaceChar;
        }

        public string FieldPrefix
        {
            get { return _strFieldPrefix; }
        }

        public string SpaceChar
        {
            get { return _strSpaceChar; }
        }
    }
}
