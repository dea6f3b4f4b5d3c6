using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalroRo.Interior.Forms.Extensions.Collections;

namespace GalroRo.Interior.Forms.Collections
{
    /// <summary>
    /// A named set of file extensions (for example the product's own file types), one line of an
    /// open dialog's filter.
    /// </summary>
    public class FileListGroup
    {
        #region Fields

        private string _strName;
        private List<string> _lstExtensions = new List<string>();

        #endregion

        #region Constructors

        internal FileListGroup(string strName)
        {
            _strName = strName;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _strName; }
        }

        /// <summary>
        /// The cleaned extensions ("csv") in the order added.
        /// </summary>
        public ReadOnlyCollection<string> Extensions
        {
            get { return _lstExtensions.AsReadOnly(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an extension, cleaned by <see cref="FileListCompiler.CleanExtension"/>; empty ones
        /// and ones already present are ignored.
        /// </summary>
        public void Add(string strExtension)
        {
            string strClean = FileListCompiler.CleanExtension(strExtension);
            if (strClean.Length > 0 && _lstExtensions.IndexOfIgnoreCase(strClean) < 0)
            {
                _lstExtensions.Add(strClean);
            }
        }

        #endregion
    }
}
