using System;
using System.Collections.Generic;
using System.Text;

namespace GalroRo.Interior.Forms.Collections
{
    /// <summary>
    /// Collects file extensions in named groups and builds the Filter strings of file dialogs
    /// from them. The open filter has one line per group; the save filter has one line per
    /// extension, so that the type picked decides the file written.
    /// </summary>
    public class FileListCompiler
    {
        #region Fields

        private List<FileListGroup> _lflgGroups = new List<FileListGroup>();

        #endregion

        #region Methods

        /// <summary>
        /// The group with this name (compared without case), created at the end when missing.
        /// </summary>
        public FileListGroup Add(string strGroupName)
        {
            FileListGroup flgFound = _lflgGroups.Find(flg => string.Equals(flg.Name, strGroupName, StringComparison.OrdinalIgnoreCase));
            if (flgFound == null)
            {
                flgFound = new FileListGroup(strGroupName);
                _lflgGroups.Add(flgFound);
            }
            return flgFound;
        }

        /// <summary>
        /// The bare lower-case extension: ".CSV", "*.csv" and "csv" all give "csv"; null gives "".
        /// </summary>
        public static string CleanExtension(string strExtension)
        {
            if (strExtension == null)
            {
                return string.Empty;
            }
            return strExtension.Trim().TrimStart('*', '.').ToLowerInvariant();
        }

        /// <summary>
        /// "Group (*.a;*.b)|*.a;*.b" for every group that has extensions, and
        /// "All Files (*.*)|*.*" last when <paramref name="bAllFiles"/> is set.
        /// </summary>
        public string MakeOpenFilter(bool bAllFiles)
        {
            StringBuilder sbFilter = new StringBuilder();
            foreach (FileListGroup flg in _lflgGroups)
            {
                if (flg.Extensions.Count > 0)
                {
                    string strPatterns = "*." + string.Join(";*.", flg.Extensions);
                    AppendFilter(sbFilter, flg.Name, strPatterns);
                }
            }
            if (bAllFiles)
            {
                AppendFilter(sbFilter, "All Files", "*.*");
            }
            return sbFilter.ToString();
        }

        /// <summary>
        /// "Group (*.a)|*.a" for every extension of every group, in order, and
        /// "All Files (*.*)|*.*" last when <paramref name="bAllFiles"/> is set.
        /// </summary>
        public string MakeSaveFilter(bool bAllFiles)
        {
            StringBuilder sbFilter = new StringBuilder();
            foreach (FileListGroup flg in _lflgGroups)
            {
                foreach (string strExtension in flg.Extensions)
                {
                    AppendFilter(sbFilter, flg.Name, "*." + strExtension);
                }
            }
            if (bAllFiles)
            {
                AppendFilter(sbFilter, "All Files", "*.*");
            }
            return sbFilter.ToString();
        }

        /// <summary>
        /// The 1-based FilterIndex of the extension's line in <see cref="MakeSaveFilter"/>; the
        /// extension may be given as ".csv". An unknown extension gives 1, the first line.
        /// </summary>
        public int GetSaveFilterIndex(string strExtension)
        {
            string strClean = CleanExtension(strExtension);
            int iIndex = 1;
            foreach (FileListGroup flg in _lflgGroups)
            {
                foreach (string strListed in flg.Extensions)
                {
                    if (strListed == strClean)
                    {
                        return iIndex;
                    }
                    iIndex++;
                }
            }
            return 1;
        }

        private static void AppendFilter(StringBuilder sbFilter, string strName, string strPatterns)
        {
            if (sbFilter.Length > 0)
            {
                sbFilter.Append('|');
            }
            sbFilter.Append(strName).Append(" (").Append(strPatterns).Append(")|").Append(strPatterns);
        }

        #endregion
    }
}
