/*
 * Drives AboutDialog with an HTML message and an OnlineLocation, then reads back the LinkLabel it
 * builds. The markup turns into plain text, and each anchor turns into one link whose span covers
 * the anchor's text and whose data is its address.
 */
using System;
using System.Windows.Forms;
using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Forms.Dialogs;
using Xunit;

namespace Tests.AppCoreDialogs
{
    /// <summary>
    /// The about box shows its HTML message as text, with the anchors as links to their addresses.
    /// </summary>
    public class AboutDialogTests
    {
        [Fact]
        public void MessageAnchorsBecomeLinks()
        {
            Product.OnlineLocation olLocation = new Product.OnlineLocation("http://maker.example/", "http://product.example/?a=1&b=2", null);

            using (AboutDialog dlgAbout = new AboutDialog())
            {
                // Worked case: the leading <br> adds nothing, the two paragraphs are parted by one
                // blank line, and the line break with indent inside the second paragraph collapses
                // to one space, giving "...utility.\n\nVisit us.".
                dlgAbout.HTMLMessage = "<br><p>Thank you for using the " + olLocation.MakeProductAnchor("Tab & Text") + " utility.</p>\r\n"
                    + "<p>Visit\r\n <A HREF='http://maker.example/'>us</A>.</p>\r\n";
                dlgAbout.InternetLocation = olLocation;

                LinkLabel llMessage = (LinkLabel)dlgAbout.Controls["llMessage"];
                Assert.Equal("Thank you for using the Tab & Text utility.\n\nVisit us.", llMessage.Text);
                // One link per anchor, the product anchor first.
                Assert.Equal(2, llMessage.Links.Count);
                // Start and Length index into the plain text, not into the HTML.
                Assert.Equal("Tab & Text", llMessage.Text.Substring(llMessage.Links[0].Start, llMessage.Links[0].Length));
                // The & in the query string reaches the link data unchanged.
                Assert.Equal("http://product.example/?a=1&b=2", llMessage.Links[0].LinkData);
                Assert.Equal("us", llMessage.Text.Substring(llMessage.Links[1].Start, llMessage.Links[1].Length));
                Assert.Equal("http://maker.example/", llMessage.Links[1].LinkData);
            }
        }
    }
}
