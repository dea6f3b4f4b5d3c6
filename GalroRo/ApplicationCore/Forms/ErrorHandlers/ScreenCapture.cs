using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.Interior.Logging;

namespace GalroRo.ApplicationCore.Forms.ErrorHandlers
{
    /// <summary>
    /// Saves a picture of the screen, as it was when the error happened, to the log folder and
    /// attaches it to the error report before passing the report on.
    /// </summary>
    public class ScreenCapture : IErrorHandler
    {
        #region IErrorHandler

        public void Handle(ErrorReport erReport, Action actNext)
        {
            Rectangle rcScreen = SystemInformation.VirtualScreen;
            string strFolder = Logging.LogFile != null ? Path.GetDirectoryName(Logging.LogFile) : Path.GetTempPath();
            string strFile = Path.Combine(strFolder, "ScreenCapture-" + erReport.Time.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture) + ".png");

            try
            {
                using (Bitmap bmpScreen = new Bitmap(rcScreen.Width, rcScreen.Height))
                {
                    using (Graphics grScreen = Graphics.FromImage(bmpScreen))
                    {
                        grScreen.CopyFromScreen(rcScreen.Location, Point.Empty, rcScreen.Size);
                    }
                    Directory.CreateDirectory(strFolder);
                    bmpScreen.Save(strFile, ImageFormat.Png);
                }
                erReport.Attachments.Add(strFile);
            }
            finally
            {
                // The report goes on without the picture when the screen cannot be read.
                actNext();
            }
        }

        #endregion
    }
}
