using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace GalroRo.Interior.Logging
{
    /// <summary>
    /// Writes errors to the program's log file (in the user data folder, set by the execution
    /// context at start-up through <see cref="Initialise"/>). It is safe to call from any thread and
    /// never throws; before a log file is set, or when the file cannot be written, entries go to
    /// <see cref="Trace"/>.
    /// </summary>
    public static class Logging
    {
        #region Fields

        private static readonly object _objLock = new object();
        private static string _strLogFile;

        #endregion

        #region Properties

        /// <summary>
        /// The full path of the log file; null until <see cref="Initialise"/> is called.
        /// </summary>
        public static string LogFile
        {
            get { return _strLogFile; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the file that later entries are appended to.
        /// </summary>
        public static void Initialise(string strLogFile)
        {
            lock (_objLock)
            {
                _strLogFile = strLogFile;
            }
        }

        /// <summary>
        /// Logs an error raised while doing <paramref name="strContext"/>.
        /// </summary>
        public static void WriteError(string strContext, Exception exError)
        {
            Entry_Write(strContext, null, exError != null ? exError.ToString() : null);
        }

        /// <summary>
        /// Logs an error message for <paramref name="strContext"/>.
        /// </summary>
        public static void WriteError(string strContext, string strMessage)
        {
            Entry_Write(strContext, null, strMessage);
        }

        /// <summary>
        /// Logs an error raised in <paramref name="strSource"/> while doing <paramref name="strContext"/>.
        /// </summary>
        public static void WriteError(string strContext, string strSource, Exception exError)
        {
            Entry_Write(strContext, strSource, exError != null ? exError.ToString() : null);
        }

        private static void Entry_Write(string strContext, string strSource, string strMessage)
        {
            StringBuilder sbEntry = new StringBuilder();

            sbEntry.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            sbEntry.Append(" ERROR ").Append(strContext);
            if (!string.IsNullOrEmpty(strSource))
            {
                sbEntry.Append(" (").Append(strSource).Append(')');
            }
            sbEntry.AppendLine();
            if (!string.IsNullOrEmpty(strMessage))
            {
                sbEntry.AppendLine(strMessage);
            }

            try
            {
                lock (_objLock)
                {
                    if (_strLogFile != null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_strLogFile)));
                        File.AppendAllText(_strLogFile, sbEntry.ToString(), Encoding.UTF8);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // The log cannot be written; the entry still reaches the trace below.
            }

            try
            {
                Trace.Write(sbEntry.ToString());
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
