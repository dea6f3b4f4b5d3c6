using System;
using System.Text;
using System.Windows.Forms;

namespace GalroRo.ApplicationCore.Forms.Windows
{
    /// <summary>
    /// Helpers for the Windows clipboard formats.
    /// </summary>
    public static class Functions
    {
        #region Fields

        /// <summary>
        /// The HTML clipboard format's header: each offset is written as ten digits, so the header's
        /// length does not depend on the numbers.
        /// </summary>
        private const string HTML_HEADER = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        private const string HTML_START = "<html><body>\r\n<!--StartFragment-->";
        private const string HTML_END = "<!--EndFragment-->\r\n</body></html>";

        #endregion

        #region Methods

        /// <summary>
        /// Adds the HTML clipboard format ("HTML Format") of the markup to the data object: the
        /// header with the byte offsets (UTF-8) of the document and of the fragment, then the markup
        /// as the fragment of a page.
        /// </summary>
        public static void CopyHtmlToDataObject(string strHtml, IDataObject doTarget)
        {
            Encoding encUtf8 = new UTF8Encoding(false);
            int iHeader = string.Format(HTML_HEADER, 0, 0, 0, 0).Length;
            int iStartFragment = iHeader + encUtf8.GetByteCount(HTML_START);
            int iEndFragment = iStartFragment + encUtf8.GetByteCount(strHtml);
            int iEndHtml = iEndFragment + encUtf8.GetByteCount(HTML_END);
            StringBuilder sbData = new StringBuilder();

            sbData.AppendFormat(HTML_HEADER, iHeader, iEndHtml, iStartFragment, iEndFragment);
            sbData.Append(HTML_START);
            sbData.Append(strHtml);
            sbData.Append(HTML_END);

            doTarget.SetData(DataFormats.Html, sbData.ToString());
        }

        #endregion
    }
}
