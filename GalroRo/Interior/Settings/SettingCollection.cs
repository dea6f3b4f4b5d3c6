using System;
using System.Collections.Generic;

namespace GalroRo.Interior.Settings
{
    /// <summary>
    /// The child nodes of a <see cref="Setting"/>, keyed by name. Names compare without case, so an
    /// extension typed as "CSV" is found again as "csv".
    /// </summary>
    public class SettingCollection : Dictionary<string, Setting>
    {
        #region Constructors

        public SettingCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Whether a child with this name exists.
        /// </summary>
        public bool Contains(string strName)
        {
            return strName != null && ContainsKey(strName);
        }

        #endregion
    }
}
