using System;
using System.Windows.Forms;
using System.Text;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.ApplicationCore.Forms.Dialogs;
using GalroRo.ApplicationCore.Common;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsMain
{
    /// <summary>
    /// Provides a command implementation which opens the about dialog.
    /// </summary>
    public class CmdAbout : ICommand
    {
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        CmdAbout()
        {
        }
        #region "ICommand Implementation"
        /// <summary>
        /// Starts this command by displaying the about dialog to the user.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command is the form that will recieve focus on completion.</param>
        /// <param name="aobjParams">Command specific parameters (unused).</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            //Convert the target into the expected form. In most cases the UI should be modified
            Form_Main frmCaller = (Form_Main)target.Control;

            //Create and initialise the about dialog.
            using (AboutDialog dlgAbout = new AboutDialog())
            {
                //Local variables to generate the about HTML string.
                StringBuilder sbHTML = new StringBuilder();
                // Both anchors are built once and reused, so the product link appears twice in the
                // text while being generated only once.
                string strCompanyLink;
                string strProductLink;

                //Generate the link data and names
                Product.OnlineLocation objProduct = ExecutionContext.Current.GetOnlineLocation();
                // The company anchor points at the same online location that is handed to the
                // dialog below, so the text and the dialog links agree.
                strCompanyLink = objProduct.MakeCompanyAnchor("Example Studio");
                // The product name comes from the dialog's own about text, so the anchor is built
                // after the dialog has been created.
                strProductLink = objProduct.MakeProductAnchor(dlgAbout.AboutText.Name);

                //Append the about text to the dialog
                sbHTML.Append("<br><p>Thank you for using the ");
                sbHTML.Append(strProductLink);
                sbHTML.AppendLine(" utility. Feel free to use it as you wish; I hope that it will be useful to you.</p>");
                sbHTML.Append("<p>The ");
                sbHTML.Append(strProductLink);
                sbHTML.AppendLine(" utility has been designed to be simple and efficient to use, but if you have any suggestions please feel free to contact me by visiting the WEB site below, or clicking the feedback link.</p>");
                sbHTML.Append("<p>To check for updates please visit ");
                sbHTML.Append(strCompanyLink);
                sbHTML.AppendLine(".</p>");

                //Then send that to the dialog.
                dlgAbout.HTMLMessage = sbHTML.ToString();
                // ToBitmap assumes the calling form has an icon set; the logo is taken from it
                // rather than from a separate resource.
                dlgAbout.AboutLogo = frmCaller.Icon.ToBitmap();
                dlgAbout.InternetLocation = objProduct;
                // The log location is the per-user data path, the same root used for user
                // settings.
                dlgAbout.LogLocation = ExecutionContext.Current.UserDataPath;
                // The dialog is modal and owned by the caller, so the using block disposes it only
                // after the user closes it.
                dlgAbout.ShowDialog(frmCaller);
            }

            //Reset the calling form
            frmCaller.Activate();
            // The about box has no failure path here; it always reports success.
            return true;
        }
        #endregion
    }
}
