using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using GalroRo.ApplicationCore.Common;

namespace GalroRo.ApplicationCore.Forms.Dialogs
{
    /// <summary>
    /// The about box: logo, product name, version and copyright, a message given as simple HTML
    /// (shown as text, its anchors as links), the web site and feedback links of the product's
    /// online location and a link to the log folder. Links open through the shell.
    /// </summary>
    public class AboutDialog : Form
    {
        #region Fields

        private AboutText _atText = new AboutText();
        private string _strHTMLMessage = string.Empty;
        private string _strLogLocation = string.Empty;
        private Product.OnlineLocation _olLocation;

        private PictureBox picLogo;
        private Label lblName;
        private Label lblVersion;
        private LinkLabel llMessage;
        private LinkLabel llLinks;
        private Button btnOK;

        #endregion

        #region Constructors

        public AboutDialog()
        {
            InitializeComponent();

            lblName.Text = _atText.Name;
            lblVersion.Text = "Version " + _atText.Version + Environment.NewLine + _atText.Copyright;
            Text = "About " + _atText.Name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The program's name, version and copyright shown at the top.
        /// </summary>
        public AboutText AboutText
        {
            get { return _atText; }
        }

        /// <summary>
        /// The message, as simple HTML: paragraphs, line breaks and anchors.
        /// </summary>
        public string HTMLMessage
        {
            get { return _strHTMLMessage; }
            set
            {
                _strHTMLMessage = value ?? string.Empty;
                Message_Show();
            }
        }

        public Image AboutLogo
        {
            get { return picLogo.Image; }
            set { picLogo.Image = value; }
        }

        /// <summary>
        /// The product's online location, which gives the web site and feedback links.
        /// </summary>
        public Product.OnlineLocation InternetLocation
        {
            get { return _olLocation; }
            set
            {
                _olLocation = value;
                Links_Show();
            }
        }

        /// <summary>
        /// The folder the log is written to.
        /// </summary>
        public string LogLocation
        {
            get { return _strLogLocation; }
            set
            {
                _strLogLocation = value ?? string.Empty;
                Links_Show();
            }
        }

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The message box grows to its text and the dialog with it.
            Size szText = TextRenderer.MeasureText(llMessage.Text, llMessage.Font, new Size(llMessage.Width, 0), TextFormatFlags.WordBreak);
            int iGrow = Math.Max(szText.Height + 8, 40) - llMessage.Height;

            llMessage.Height += iGrow;
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + iGrow);
        }

        private void Link_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start((string)e.Link.LinkData);
                e.Link.Visited = true;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "The link could not be opened:\n\n" + err.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region Utility

        /// <summary>
        /// Shows the HTML message as text: tags go, paragraphs and breaks become line breaks,
        /// entities are decoded and each anchor becomes a link to its href.
        /// </summary>
        private void Message_Show()
        {
            StringBuilder sbText = new StringBuilder();
            List<LinkLabel.Link> lstLinks = new List<LinkLabel.Link>();
            string strHref = null;
            int iAnchorStart = 0;

            foreach (Match mPart in Regex.Matches(_strHTMLMessage, @"<(/?)(\w+)([^>]*)>|[^<]+|<"))
            {
                if (!mPart.Groups[2].Success)
                {
                    // Text: runs of white space (line ends in the source too) are one space.
                    string strPart = WebUtility.HtmlDecode(Regex.Replace(mPart.Value, @"\s+", " "));
                    if (sbText.Length == 0 || sbText[sbText.Length - 1] == '\n')
                    {
                        strPart = strPart.TrimStart();
                    }
                    sbText.Append(strPart);
                    continue;
                }

                string strTag = mPart.Groups[2].Value.ToLowerInvariant();
                bool bClose = mPart.Groups[1].Value.Length > 0;

                if (strTag == "br")
                {
                    Text_EndLine(sbText, 1);
                }
                else if (strTag == "p")
                {
                    Text_EndLine(sbText, 2);
                }
                else if (strTag == "a" && !bClose)
                {
                    Match mHref = Regex.Match(mPart.Groups[3].Value, "href\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
                    strHref = mHref.Success ? WebUtility.HtmlDecode(mHref.Groups[1].Value + mHref.Groups[2].Value + mHref.Groups[3].Value) : null;
                    iAnchorStart = sbText.Length;
                }
                else if (strTag == "a" && strHref != null)
                {
                    if (sbText.Length > iAnchorStart)
                    {
                        lstLinks.Add(new LinkLabel.Link(iAnchorStart, sbText.Length - iAnchorStart, strHref));
                    }
                    strHref = null;
                }
            }

            // Setting the text makes it one whole link, so the anchors replace that afterwards.
            llMessage.Text = sbText.ToString().TrimEnd();
            llMessage.Links.Clear();
            foreach (LinkLabel.Link lnk in lstLinks)
            {
                llMessage.Links.Add(lnk);
            }
        }

        /// <summary>
        /// Ends the text with a line break (1) or a blank line (2), unless it is empty or already
        /// ends so.
        /// </summary>
        private static void Text_EndLine(StringBuilder sbText, int iBreaks)
        {
            while (sbText.Length > 0 && sbText[sbText.Length - 1] == ' ')
            {
                sbText.Length--;
            }

            int iHave = 0;
            while (iHave < sbText.Length && sbText[sbText.Length - 1 - iHave] == '\n')
            {
                iHave++;
            }
            if (sbText.Length > iHave)
            {
                for (; iHave < iBreaks; iHave++)
                {
                    sbText.Append('\n');
                }
            }
        }

        /// <summary>
        /// The link row: the product's web site, feedback (the maker's page) when the online location
        /// gives them, and the log folder.
        /// </summary>
        private void Links_Show()
        {
            StringBuilder sbText = new StringBuilder();
            List<LinkLabel.Link> lstLinks = new List<LinkLabel.Link>();

            if (_olLocation != null && _olLocation.IsValid())
            {
                Link_Add(sbText, lstLinks, "Web site", _olLocation.ProductURL);
            }
            if (_olLocation != null && Uri.IsWellFormedUriString(_olLocation.CompanyURL, UriKind.Absolute))
            {
                Link_Add(sbText, lstLinks, "Feedback", _olLocation.CompanyURL);
            }
            if (_strLogLocation.Length > 0)
            {
                Link_Add(sbText, lstLinks, "Log folder", _strLogLocation);
            }

            llLinks.Text = sbText.ToString();
            llLinks.Links.Clear();
            foreach (LinkLabel.Link lnk in lstLinks)
            {
                llLinks.Links.Add(lnk);
            }
        }

        private static void Link_Add(StringBuilder sbText, List<LinkLabel.Link> lstLinks, string strCaption, string strTarget)
        {
            if (sbText.Length > 0)
            {
                sbText.Append("    ");
            }
            lstLinks.Add(new LinkLabel.Link(sbText.Length, strCaption.Length, strTarget));
            sbText.Append(strCaption);
        }

        private void InitializeComponent()
        {
            picLogo = new PictureBox();
            lblName = new Label();
            lblVersion = new Label();
            llMessage = new LinkLabel();
            llLinks = new LinkLabel();
            btnOK = new Button();
            SuspendLayout();
            // 
            // picLogo
            // 
            picLogo.Location = new Point(12, 12);
            picLogo.Name = "picLogo";
            picLogo.Size = new Size(48, 48);
            picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Font = new Font(Font.FontFamily, 11F, FontStyle.Bold);
            lblName.Location = new Point(72, 12);
            lblName.Name = "lblName";
            // 
            // lblVersion
            // 
            lblVersion.Location = new Point(72, 34);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(336, 30);
            // 
            // llMessage
            // 
            llMessage.Location = new Point(12, 72);
            llMessage.Name = "llMessage";
            llMessage.Size = new Size(396, 40);
            llMessage.TabIndex = 1;
            llMessage.LinkClicked += new LinkLabelLinkClickedEventHandler(Link_Clicked);
            // 
            // llLinks
            // 
            llLinks.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            llLinks.AutoSize = true;
            llLinks.Location = new Point(12, 128);
            llLinks.Name = "llLinks";
            llLinks.TabIndex = 2;
            llLinks.LinkClicked += new LinkLabelLinkClickedEventHandler(Link_Clicked);
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(333, 123);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            // 
            // AboutDialog
            // 
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ClientSize = new Size(420, 158);
            Controls.Add(picLogo);
            Controls.Add(lblName);
            Controls.Add(lblVersion);
            Controls.Add(llMessage);
            Controls.Add(llLinks);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
