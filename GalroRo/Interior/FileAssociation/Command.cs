using System;

namespace GalroRo.Interior.FileAssociation
{
    /// <summary>
    /// A shell verb of a file class and the command line it runs, e.g. ("Open", "\"app.exe\" \"%1\"");
    /// kept in the registry under &lt;class&gt;\shell\&lt;verb&gt;\command.
    /// </summary>
    public class Command
    {
        #region Fields

        private string _strVerb;
        private string _strCommandLine;

        #endregion

        #region Constructors

        public Command(string strVerb, string strCommandLine)
        {
            _strVerb = strVerb;
            _strCommandLine = strCommandLine;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The verb, the key name under the class's shell key.
        /// </summary>
        public string Verb
        {
            get { return _strVerb; }
        }

        /// <summary>
        /// The command line run for the verb; %1 stands for the file.
        /// </summary>
        public string CommandLine
        {
            get { return _strCommandLine; }
        }

        #endregion
    }
}
