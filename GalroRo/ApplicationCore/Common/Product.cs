using System;
using System.Net;

namespace GalroRo.ApplicationCore.Common
{
    /// <summary>
    /// Facts about the product that live outside the program.
    /// </summary>
    public static class Product
    {
        /// <summary>
        /// The web addresses of the product, its maker and the contribution page. They come from
        /// the program's settings (see <see cref="ExecutionContextCommon.GetOnlineLocation"/>); an
        /// address that is not set is empty.
        /// </summary>
        public class OnlineLocation
        {
            #region Fields

            private string _strCompanyURL;
            private string _strProductURL;
            private string _strContributeURL;

            #endregion

            #region Constructors

            public OnlineLocation(string strCompanyURL, string strProductURL, string strContributeURL)
            {
                _strCompanyURL = strCompanyURL ?? string.Empty;
                _strProductURL = strProductURL ?? string.Empty;
                _strContributeURL = strContributeURL ?? string.Empty;
            }

            #endregion

            #region Properties

            /// <summary>
            /// The maker's web page.
            /// </summary>
            public string CompanyURL
            {
                get { return _strCompanyURL; }
            }

            /// <summary>
            /// The product's (download) page.
            /// </summary>
            public string ProductURL
            {
                get { return _strProductURL; }
            }

            /// <summary>
            /// The contribution page.
            /// </summary>
            public string ContributeURL
            {
                get { return _strContributeURL; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Whether the product page is a usable absolute web or file address.
            /// </summary>
            public bool IsValid()
            {
                return Address_IsValid(_strProductURL);
            }

            /// <summary>
            /// Whether a usable contribution address is set.
            /// </summary>
            public bool HaveContributeURL()
            {
                return Address_IsValid(_strContributeURL);
            }

            /// <summary>
            /// An HTML link with <paramref name="strText"/> to the maker's page; the plain text when
            /// that page is not set.
            /// </summary>
            public string MakeCompanyAnchor(string strText)
            {
                return Anchor_Make(_strCompanyURL, strText);
            }

            /// <summary>
            /// An HTML link with <paramref name="strText"/> to the product page; the plain text when
            /// that page is not set.
            /// </summary>
            public string MakeProductAnchor(string strText)
            {
                return Anchor_Make(_strProductURL, strText);
            }

            private static bool Address_IsValid(string strAddress)
            {
                Uri uriAddress;

                return Uri.TryCreate(strAddress, UriKind.Absolute, out uriAddress)
                    && (uriAddress.Scheme == Uri.UriSchemeHttp || uriAddress.Scheme == Uri.UriSchemeHttps || uriAddress.Scheme == Uri.UriSchemeFile);
            }

            private static string Anchor_Make(string strAddress, string strText)
            {
                string strHTML = WebUtility.HtmlEncode(strText ?? string.Empty);

                if (Address_IsValid(strAddress))
                {
                    return "<a href=\"" + WebUtility.HtmlEncode(strAddress) + "\">" + strHTML + "</a>";
                }
                return strHTML;
            }

            #endregion
        }
    }
}
