/*
 * Checks CopyHtmlToDataObject, which puts an HTML table on a DataObject in the clipboard HTML
 * format, whose header names offsets into the data. The test re-encodes the stored string as UTF-8
 * and slices the bytes at those offsets.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Forms.Windows;
using Xunit;

namespace Tests.AppCoreDialogs
{
    /// <summary>
    /// The HTML clipboard format: the header's offsets count UTF-8 bytes and frame the document and
    /// the fragment.
    /// </summary>
    public class CopyHtmlTests
    {
        /// <summary>
        /// Reads the ten-digit value after "strName:" on its own header line; Multiline lets ^
        /// match at each line start.
        /// </summary>
        static int Offset(string strData, string strName)
        {
            return int.Parse(Regex.Match(strData, "^" + strName + ":(\\d{10})\r\n", RegexOptions.Multiline).Groups[1].Value);
        }

        [Fact]
        public void OffsetsFrameTheFragmentInBytes()
        {
            // ë takes two UTF-8 bytes and € three, so offsets counted in characters would fall
            // three bytes short and the fragment slice would not match.
            const string HTML = "<TABLE><TR><TD>Zoë</TD><TD>5 €</TD></TR></TABLE>";
            DataObject doTarget = new DataObject();

            Functions.CopyHtmlToDataObject(HTML, doTarget);

            string strData = (string)doTarget.GetData(DataFormats.Html);
            byte[] abData = Encoding.UTF8.GetBytes(strData);
            int iStartHtml = Offset(strData, "StartHTML"), iEndHtml = Offset(strData, "EndHTML");
            int iStartFragment = Offset(strData, "StartFragment"), iEndFragment = Offset(strData, "EndFragment");

            // The bytes between the fragment offsets give back the HTML exactly as passed in.
            Assert.Equal(HTML, Encoding.UTF8.GetString(abData, iStartFragment, iEndFragment - iStartFragment));
            Assert.StartsWith("<html>", Encoding.UTF8.GetString(abData, iStartHtml, iEndHtml - iStartHtml));
            // EndHTML counts to the very end of the data.
            Assert.Equal(abData.Length, iEndHtml);
            // The fragment begins right after the marker comment.
            Assert.EndsWith("<!--StartFragment-->", Encoding.UTF8.GetString(abData, 0, iStartFragment));
        }
    }
}
