/*
 * Shows an error report to the user as the last step of the error-handler chain. It first runs the
 * later handlers, then builds a modal window and shows it. The window has a short message at the
 * top and a read-only text box with the context, the exception, the gathered details, the log path
 * and every attachment path. A bottom panel shows the first PNG screen capture and a Close button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Forms.ErrorHandlers
{
    /// <summary>
    /// Shows an error to the user once the handlers added before it have run: the message, the
    /// details they gathered, where the log is kept and the screen capture.
    /// </summary>
    public class ErrorDialog : IErrorHandler
    {
        #region IErrorHandler

        public void Handle(ErrorReport erReport, Action actNext)
        {
            // The capture and the log are made first, while the screen still shows the error.
            actNext();

            // The form and the controls on it are disposed once the modal window has closed.
            using (Form frmDialog = Dialog_Create(erReport))
            {
                frmDialog.ShowDialog();
            }
        }

        #endregion

        #region Methods

        private static Form Dialog_Create(ErrorReport erReport)
        {
            ExecutionContextCommon eccCurrent = ExecutionContextCommon.Current;
            // When no execution context exists yet, the name comes from Application.ProductName.
            string strProduct = eccCurrent != null ? eccCurrent.ProductName : Application.ProductName;
            Form frmDialog = new Form();
            Label lblMessage = new Label();
            TextBox tbDetails = new TextBox();
            Panel pnlBottom = new Panel();
            Button btnClose = new Button();
            StringBuilder sbDetails = new StringBuilder();

            sbDetails.AppendLine(erReport.Context);
            if (erReport.Error != null)
            {
                sbDetails.AppendLine(erReport.Error.ToString());
            }
            sbDetails.AppendLine();
            sbDetails.Append(erReport.Details.ToString());
            if (Logging.LogFile != null)
            {
                sbDetails.AppendLine("Log: " + Logging.LogFile);
            }
            foreach (string strFile in erReport.Attachments)
            {
                sbDetails.AppendLine("Screen capture: " + strFile);
            }

            frmDialog.Text = strProduct + " - Error";
            frmDialog.StartPosition = FormStartPosition.CenterScreen;
            frmDialog.ClientSize = new Size(620, 460);
            frmDialog.MinimizeBox = false;
            frmDialog.ShowInTaskbar = true;

            lblMessage.Dock = DockStyle.Top;
            lblMessage.Height = 60;
            lblMessage.Padding = new Padding(8);
            // For example, a terminating report whose exception says "Access denied" shows "The
            // program has to close after this error." with "Access denied" on the next line.
            // Without an exception, the context is shown instead.
            lblMessage.Text = (erReport.IsTerminating ? "The program has to close after this error." : "An error has occurred; the program can go on.")
                + Environment.NewLine + (erReport.Error != null ? erReport.Error.Message : erReport.Context);

            tbDetails.Dock = DockStyle.Fill;
            tbDetails.Multiline = true;
            tbDetails.ReadOnly = true;
            tbDetails.ScrollBars = ScrollBars.Both;
            // With no wrapping and both scroll bars, long stack-trace lines stay whole and scroll
            // sideways.
            tbDetails.WordWrap = false;
            tbDetails.Text = sbDetails.ToString();

            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Height = 130;
            foreach (string strFile in erReport.Attachments)
            {
                // The extension check ignores case, so ".PNG" also matches. The break means only
                // the first existing PNG is shown.
                if (File.Exists(strFile) && string.Equals(Path.GetExtension(strFile), ".png", StringComparison.OrdinalIgnoreCase))
                {
                    PictureBox pbCapture = new PictureBox();

                    pbCapture.SetBounds(8, 8, 200, 114);
                    pbCapture.SizeMode = PictureBoxSizeMode.Zoom;
                    pbCapture.BorderStyle = BorderStyle.FixedSingle;
                    // Loaded from a copy so the file is not held open.
                    using (Image imgFile = Image.FromFile(strFile))
                    {
                        pbCapture.Image = new Bitmap(imgFile);
                    }
                    pnlBottom.Controls.Add(pbCapture);
                    break;
                }
            }

            // The panel is not laid out yet, so its width is set by hand to place the button. At
            // 620 wide, the button sits at 525 across and 95 down, and its anchor keeps it in that
            // corner when the window is resized.
            pnlBottom.Width = frmDialog.ClientSize.Width;
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.OK;
            btnClose.SetBounds(pnlBottom.Width - 95, pnlBottom.Height - 35, 85, 27);
            btnClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            pnlBottom.Controls.Add(btnClose);

            // Docking lays out the last-added control first. Adding the Fill text box first leaves
            // it only the space between the top label and the bottom panel.
            frmDialog.Controls.Add(tbDetails);
            frmDialog.Controls.Add(pnlBottom);
            frmDialog.Controls.Add(lblMessage);
            // Enter and Escape both press Close, which returns OK and ends ShowDialog.
            frmDialog.ActiveControl = btnClose;
            frmDialog.AcceptButton = btnClose;
            frmDialog.CancelButton = btnClose;
            return frmDialog;
        }

        #endregion
    }
}
