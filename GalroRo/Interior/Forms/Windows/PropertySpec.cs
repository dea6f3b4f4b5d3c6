using System;

namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// One property shown by a <see cref="PropertyBag"/>: its name, type, category and
    /// description, and any further attributes (such as ReadOnlyAttribute) for the grid.
    /// </summary>
    public class PropertySpec
    {
        #region Fields

        private string _strName;
        private Type _tType;
        private string _strCategory;
        private string _strDescription;
        private Attribute[] _aattAttributes;

        #endregion

        #region Constructors

        public PropertySpec(string strName, Type tType, string strCategory, string strDescription)
        {
            _strName = strName;
            _tType = tType;
            _strCategory = strCategory;
            _strDescription = strDescription;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _strName; }
        }

        public Type Type
        {
            get { return _tType; }
        }

        public string Category
        {
            get { return _strCategory; }
        }

        public string Description
        {
            get { return _strDescription; }
        }

        /// <summary>
        /// Attributes added to the property as the grid sees it; null for none.
        /// </summary>
        public Attribute[] Attributes
        {
            get { return _aattAttributes; }
            set { _aattAttributes = value; }
        }

        #endregion
    }
}
