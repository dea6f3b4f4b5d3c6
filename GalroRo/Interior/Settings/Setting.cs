using System;
using System.ComponentModel;
using System.Globalization;

namespace GalroRo.Interior.Settings
{
    /// <summary>
    /// A named node in a settings tree. A node holds an optional value and any number of child
    /// nodes; values of a node are kept as children, so "MainWindow\MRUList" is the value of the
    /// child MRUList of the node MainWindow. Paths separate their segments with a backslash.
    /// </summary>
    public class Setting
    {
        #region Fields

        private string _strName;
        private object _objValue;
        private SettingCollection _scChildren = new SettingCollection();

        #endregion

        #region Constructors

        public Setting(string strName)
        {
            _strName = strName ?? string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The name of this node (its key in the parent's children).
        /// </summary>
        public string Name
        {
            get { return _strName; }
        }

        /// <summary>
        /// The value of this node; null when it holds none. Values read back from a file are text.
        /// </summary>
        public object Value
        {
            get { return _objValue; }
            set { _objValue = value; }
        }

        /// <summary>
        /// The child nodes, keyed by name.
        /// </summary>
        public SettingCollection Children
        {
            get { return _scChildren; }
        }

        /// <summary>
        /// The value of the child <paramref name="strName"/>. Setting it creates the child when it
        /// is missing; reading a missing child gives null.
        /// </summary>
        public object this[string strName]
        {
            get
            {
                Setting setChild;

                return _scChildren.TryGetValue(strName, out setChild) ? setChild.Value : null;
            }
            set
            {
                Child_Add(strName).Value = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The value of the child <paramref name="strName"/> converted to <typeparamref name="T"/>,
        /// or <paramref name="tDefault"/> when the child is missing, has no value or does not
        /// convert. Text converts with the invariant culture ("True", "158").
        /// </summary>
        public T GetValue<T>(string strName, T tDefault)
        {
            Setting setChild;

            if (strName == null || !_scChildren.TryGetValue(strName, out setChild) || setChild.Value == null)
            {
                return tDefault;
            }

            try
            {
                return (T)ConvertValue(setChild.Value, typeof(T));
            }
            catch (Exception)
            {
                return tDefault;
            }
        }

        /// <summary>
        /// Walks the path "A\B" from this node, creating the nodes that are missing, and returns the
        /// last one. An empty path gives null.
        /// </summary>
        public Setting AddPath(string strPath)
        {
            return Path_Walk(strPath, true);
        }

        /// <summary>
        /// Walks the path "A\B" from this node without creating anything; null when a node on the
        /// way is missing or the path is empty.
        /// </summary>
        public Setting GotoPath(string strPath)
        {
            return Path_Walk(strPath, false);
        }

        /// <summary>
        /// The text a value is stored as: the invariant form its type converter gives.
        /// </summary>
        internal static string ValueToText(object objValue)
        {
            if (objValue == null)
            {
                return null;
            }
            if (objValue is string)
            {
                return (string)objValue;
            }

            TypeConverter tcValue = TypeDescriptor.GetConverter(objValue.GetType());

            if (tcValue != null && tcValue.CanConvertTo(typeof(string)))
            {
                return tcValue.ConvertToInvariantString(objValue);
            }
            return Convert.ToString(objValue, CultureInfo.InvariantCulture);
        }

        private static object ConvertValue(object objValue, Type tTarget)
        {
            if (tTarget.IsInstanceOfType(objValue))
            {
                return objValue;
            }
            if (tTarget == typeof(string))
            {
                return ValueToText(objValue);
            }

            string strValue = objValue as string;

            if (strValue != null)
            {
                return TypeDescriptor.GetConverter(tTarget).ConvertFromInvariantString(strValue);
            }

            Type tCore = Nullable.GetUnderlyingType(tTarget) ?? tTarget;

            if (tCore.IsEnum)
            {
                return Enum.ToObject(tCore, objValue);
            }
            if (objValue is IConvertible && typeof(IConvertible).IsAssignableFrom(tCore))
            {
                return Convert.ChangeType(objValue, tCore, CultureInfo.InvariantCulture);
            }
            return TypeDescriptor.GetConverter(tTarget).ConvertFrom(null, CultureInfo.InvariantCulture, objValue);
        }

        private Setting Path_Walk(string strPath, bool bCreate)
        {
            if (string.IsNullOrEmpty(strPath))
            {
                return null;
            }

            string[] astrSegments = strPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            Setting setNode = astrSegments.Length > 0 ? this : null;

            foreach (string strSegment in astrSegments)
            {
                Setting setNext;

                if (setNode._scChildren.TryGetValue(strSegment, out setNext))
                {
                    setNode = setNext;
                }
                else if (bCreate)
                {
                    setNode = setNode.Child_Add(strSegment);
                }
                else
                {
                    return null;
                }
            }

            return setNode;
        }

        /// <summary>
        /// The child with this name, created when missing.
        /// </summary>
        internal Setting Child_Add(string strName)
        {
            Setting setChild;

            if (!_scChildren.TryGetValue(strName, out setChild))
            {
                setChild = new Setting(strName);
                _scChildren.Add(strName, setChild);
            }
            return setChild;
        }

        #endregion
    }
}
