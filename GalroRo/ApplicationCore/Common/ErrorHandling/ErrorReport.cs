using System;
using System.Collections.Generic;
using System.Text;

namespace GalroRo.ApplicationCore.Common.ErrorHandling
{
    /// <summary>
    /// An unhandled error as it passes through the error handlers, which add to it what they
    /// gather (environment details, files such as a screen capture).
    /// </summary>
    public class ErrorReport
    {
        #region Fields

        private string _strContext;
        private Exception _exError;
        private bool _bTerminating;
        private DateTime _dtTime = DateTime.Now;
        private StringBuilder _sbDetails = new StringBuilder();
        private List<string> _lstAttachments = new List<string>();

        #endregion

        #region Constructors

        public ErrorReport(string strContext, Exception exError, bool bTerminating)
        {
            _strContext = strContext;
            _exError = exError;
            _bTerminating = bTerminating;
        }

        #endregion

        #region Properties

        /// <summary>
        /// What the program was doing when the error happened.
        /// </summary>
        public string Context
        {
            get { return _strContext; }
        }

        /// <summary>
        /// The error itself.
        /// </summary>
        public Exception Error
        {
            get { return _exError; }
        }

        /// <summary>
        /// True when the program cannot go on after this error.
        /// </summary>
        public bool IsTerminating
        {
            get { return _bTerminating; }
        }

        /// <summary>
        /// When the error was reported.
        /// </summary>
        public DateTime Time
        {
            get { return _dtTime; }
        }

        /// <summary>
        /// Text the handlers add, one detail a line.
        /// </summary>
        public StringBuilder Details
        {
            get { return _sbDetails; }
        }

        /// <summary>
        /// Files written for this error.
        /// </summary>
        public List<string> Attachments
        {
            get { return _lstAttachments; }
        }

        #endregion
    }
}
