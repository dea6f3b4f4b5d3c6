using System.Collections.Generic;
using GalroRo.Interior.Forms.Extensions.Collections;

namespace GalroRo.Interior.Forms.Collections
{
    /// <summary>
    /// The most recently used files, newest first. A file added again moves to the front instead
    /// of appearing twice (paths compare without case), and only the newest
    /// <see cref="MaxFiles"/> are kept.
    /// </summary>
    public class MRUFileList
    {
        #region Fields

        /// <summary>
        /// How many files the list keeps.
        /// </summary>
        public const int MaxFiles = 10;

        private List<string> _lstFiles = new List<string>();

        #endregion

        #region Properties

        public int Count
        {
            get { return _lstFiles.Count; }
        }

        /// <summary>
        /// The path at this place, 0 being the most recent.
        /// </summary>
        public string this[int iIndex]
        {
            get { return _lstFiles[iIndex]; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts the file at the front; an empty path is ignored.
        /// </summary>
        public void Add(string strFile)
        {
            if (string.IsNullOrEmpty(strFile))
            {
                return;
            }

            int iFound = _lstFiles.IndexOfIgnoreCase(strFile);
            if (iFound >= 0)
            {
                _lstFiles.RemoveAt(iFound);
            }
            _lstFiles.Insert(0, strFile);
            if (_lstFiles.Count > MaxFiles)
            {
                _lstFiles.RemoveRange(MaxFiles, _lstFiles.Count - MaxFiles);
            }
        }

        public void Clear()
        {
            _lstFiles.Clear();
        }

        #endregion
    }
}
