using System;

namespace GalroRo.Interior.Forms.Collections
{
    /// <summary>
    /// A list item with a display name and the value it stands for, for combo and list boxes
    /// (DisplayMember "Name", ValueMember "Value"). It shows its name, and it equals its value too,
    /// so a box's SelectedItem can be set with the bare value.
    /// </summary>
    public class ListEntry
    {
        #region Fields

        private string _strName;
        private object _objValue;

        #endregion

        #region Constructors

        /// <summary>
        /// An entry named after its value; underscores in an enum member's name show as spaces.
        /// </summary>
        public ListEntry(object objValue)
            : this(objValue is Enum ? objValue.ToString().Replace('_', ' ') : Convert.ToString(objValue), objValue)
        {
        }

        public ListEntry(string strName, object objValue)
        {
            _strName = strName;
            _objValue = objValue;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _strName; }
        }

        public object Value
        {
            get { return _objValue; }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return _strName;
        }

        /// <summary>
        /// True for an entry with the same name and value, and for an object equal to this value.
        /// </summary>
        public override bool Equals(object obj)
        {
            ListEntry leOther = obj as ListEntry;
            if (leOther != null)
            {
                return _strName == leOther._strName && object.Equals(_objValue, leOther._objValue);
            }
            return obj != null && obj.Equals(_objValue);
        }

        public override int GetHashCode()
        {
            return _objValue == null ? 0 : _objValue.GetHashCode();
        }

        #endregion
    }
}
