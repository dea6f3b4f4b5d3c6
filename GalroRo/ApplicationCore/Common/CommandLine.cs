using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace GalroRo.ApplicationCore.Common
{
    /// <summary>
    /// The arguments a program was started with. Every argument is an entry (a document path);
    /// entries are made absolute, so they stay right when handed to an instance that runs in
    /// another folder.
    /// </summary>
    public class CommandLine
    {
        #region Fields

        private ReadOnlyCollection<string> _rcEntries;

        #endregion

        #region Constructors

        public CommandLine(string[] astrArgs)
        {
            List<string> lstEntries = new List<string>();

            foreach (string strArg in astrArgs ?? new string[0])
            {
                if (!string.IsNullOrEmpty(strArg))
                {
                    try
                    {
                        lstEntries.Add(Path.GetFullPath(strArg));
                    }
                    catch (Exception)
                    {
                        // Not a path (bad characters): kept as given.
                        lstEntries.Add(strArg);
                    }
                }
            }
            _rcEntries = lstEntries.AsReadOnly();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The document paths given.
        /// </summary>
        public IList<string> Entries
        {
            get { return _rcEntries; }
        }

        #endregion
    }
}
