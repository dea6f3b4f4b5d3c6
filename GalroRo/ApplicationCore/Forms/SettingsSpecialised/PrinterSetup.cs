using System;
using System.Drawing.Printing;

using GalroRo.Interior.Settings;

namespace GalroRo.ApplicationCore.Forms.SettingsSpecialised
{
    /// <summary>
    /// Keeps a document's page setup under a settings path: printer, orientation, paper, colour,
    /// duplex and margins. Margins are stored as the page setup command hands them over, converted
    /// from thousandths of an inch to hundredths of a millimetre; loading converts them back the
    /// same way, so the next print gets the margins the page setup dialog gave.
    /// </summary>
    public static class PrinterSetup
    {
        #region Methods

        /// <summary>
        /// Applies the stored page setup to the document. Values that are not stored leave the
        /// document as it is; a stored printer or paper that is not installed is skipped.
        /// </summary>
        public static void Printing_LoadSettings(Setting setRoot, string strPath, PrintDocument pdDocument)
        {
            Setting setPrinting = setRoot.GotoPath(strPath);
            if (setPrinting == null)
            {
                return;
            }

            PageSettings psPage = pdDocument.DefaultPageSettings;
            PrinterSettings prsPrinter = pdDocument.PrinterSettings;
            string strPrinter = setPrinting.GetValue<string>("PrinterName", null);

            if (!string.IsNullOrEmpty(strPrinter) && strPrinter != prsPrinter.PrinterName)
            {
                foreach (string strInstalled in PrinterSettings.InstalledPrinters)
                {
                    if (strInstalled == strPrinter)
                    {
                        prsPrinter.PrinterName = strPrinter;
                        break;
                    }
                }
            }

            psPage.Landscape = setPrinting.GetValue<bool>("Landscape", psPage.Landscape);
            psPage.Color = setPrinting.GetValue<bool>("Color", psPage.Color);
            if (prsPrinter.CanDuplex)
            {
                prsPrinter.Duplex = setPrinting.GetValue<Duplex>("Duplex", prsPrinter.Duplex);
            }

            string strPaper = setPrinting.GetValue<string>("PaperName", null);
            if (!string.IsNullOrEmpty(strPaper))
            {
                foreach (PaperSize pzSize in prsPrinter.PaperSizes)
                {
                    if (pzSize.PaperName == strPaper)
                    {
                        psPage.PaperSize = pzSize;
                        break;
                    }
                }
            }

            psPage.Margins = new Margins(
                Margin_Read(setPrinting, "MarginLeft", psPage.Margins.Left),
                Margin_Read(setPrinting, "MarginRight", psPage.Margins.Right),
                Margin_Read(setPrinting, "MarginTop", psPage.Margins.Top),
                Margin_Read(setPrinting, "MarginBottom", psPage.Margins.Bottom));
        }

        /// <summary>
        /// Stores the document's page setup; its margins are taken as hundredths of a millimetre.
        /// </summary>
        public static void Printing_SaveSettings(Setting setRoot, string strPath, PrintDocument pdDocument)
        {
            Setting setPrinting = setRoot.AddPath(strPath);
            PageSettings psPage = pdDocument.DefaultPageSettings;
            PrinterSettings prsPrinter = pdDocument.PrinterSettings;

            setPrinting["PrinterName"] = prsPrinter.PrinterName;
            setPrinting["Landscape"] = psPage.Landscape;
            setPrinting["Color"] = psPage.Color;
            if (prsPrinter.CanDuplex)
            {
                setPrinting["Duplex"] = prsPrinter.Duplex.ToString();
            }
            if (psPage.PaperSize != null)
            {
                setPrinting["PaperName"] = psPage.PaperSize.PaperName;
            }
            setPrinting["MarginLeft"] = psPage.Margins.Left;
            setPrinting["MarginRight"] = psPage.Margins.Right;
            setPrinting["MarginTop"] = psPage.Margins.Top;
            setPrinting["MarginBottom"] = psPage.Margins.Bottom;
        }

        /// <summary>
        /// A stored margin (hundredths of a millimetre) converted back to thousandths of an inch, the
        /// inverse of the page setup command's conversion, or the current one when none is stored.
        /// </summary>
        private static int Margin_Read(Setting setPrinting, string strName, int iCurrent)
        {
            int iStored = setPrinting.GetValue<int>(strName, -1);

            return (iStored < 0) ? iCurrent : PrinterUnitConvert.Convert(iStored, PrinterUnit.HundredthsOfAMillimeter, PrinterUnit.ThousandthsOfAnInch);
        }

        #endregion
    }
}
