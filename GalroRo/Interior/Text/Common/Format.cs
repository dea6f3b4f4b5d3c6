using System;
using System.Text.RegularExpressions;

namespace GalroRo.Interior.Text.Common
{
    /// <summary>
    /// Line-break handling for text values: finding the style of line break a text uses and
    /// rewriting every line break to one style.
    /// </summary>
    public static class Format
    {
        #region Fields

        /// <summary>
        /// Matches one line break: CR LF as a whole, or a lone CR or LF.
        /// </summary>
        public static readonly Regex LineBreak = new Regex("\r\n|\r|\n", RegexOptions.Compiled);

        #endregion

        #region Methods

        /// <summary>
        /// The first line break in the text: "\r\n", "\r" or "\n"; "" when there is none.
        /// </summary>
        public static string GetCRFormat(string strSource)
        {
            if (strSource == null) { return (string.Empty); }

            Match mtBreak = LineBreak.Match(strSource);

            return (mtBreak.Success ? mtBreak.Value : string.Empty);
        }

        /// <summary>
        /// Rewrites every line break as CR LF, the form a multi-line text box needs.
        /// </summary>
        public static string RepairCRFormat(string strSource)
        {
            return RepairCRFormat(strSource, "\r\n");
        }

        /// <summary>
        /// Rewrites every line break as strCRFormat, or as Environment.NewLine when that is empty.
        /// Null stays null.
        /// </summary>
        public static string RepairCRFormat(string strSource, string strCRFormat)
        {
            if (strSource == null) { return (null); }
            if (string.IsNullOrEmpty(strCRFormat)) { strCRFormat = Environment.NewLine; }
            return LineBreak.Replace(strSource, delegate(Match mtBreak) { return strCRFormat; });
        }

        #endregion
    }
}
