using System;

namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// The property a <see cref="PropertyBag"/> reads or writes, and its value: a GetValue
    /// handler sets <see cref="Value"/>, a SetValue handler reads the new value from it.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        #region Fields

        private PropertySpec _psProperty;
        private object _objValue;

        #endregion

        #region Constructors

        public PropertySpecEventArgs(PropertySpec psProperty, object objValue)
        {
            _psProperty = psProperty;
            _objValue = objValue;
        }

        #endregion

        #region Properties

        public PropertySpec Property
        {
            get { return _psProperty; }
        }

        public object Value
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        #endregion
    }
}
