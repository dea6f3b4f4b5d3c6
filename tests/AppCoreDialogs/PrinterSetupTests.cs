/*
 * Runs PrinterSetup's save and load against a settings node named Printing. Margins and
 * orientation are written from one PrintDocument and read into another, and a load leaves alone
 * whatever the settings do not hold.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using GalroRo.ApplicationCore.Forms.SettingsSpecialised;
using GalroRo.Interior.Settings;
using Xunit;

namespace Tests.AppCoreDialogs
{
    /// <summary>
    /// Page setup kept under "Printing": margins are saved as the page setup command converts them
    /// (thousandths of an inch to hundredths of a millimetre) and the next print gets them back as
    /// the dialog gave them.
    /// </summary>
    public class PrinterSetupTests
    {
        [Fact]
        public void MarginsRoundTripThroughTheSettingsFile()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".settings");
            PrintDocument pdSetup = new PrintDocument();

            pdSetup.DefaultPageSettings.Landscape = true;
            pdSetup.DefaultPageSettings.Margins = new Margins(100, 75, 50, 125);
            // As CmdPrintSetup does after the dialog.
            pdSetup.DefaultPageSettings.Margins = PrinterUnitConvert.Convert(pdSetup.DefaultPageSettings.Margins, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.HundredthsOfAMillimeter);
            // Worked number: 100 thousandths of an inch is 2.54 mm, so the left margin is saved as
            // MarginLeft 254.
            try
            {
                SettingStore ssApp = new SettingStore(strFile);
                PrinterSetup.Printing_SaveSettings(ssApp, "Printing", pdSetup);
                ssApp.Save();
                Assert.Equal(254, new SettingStore(strFile).GotoPath("Printing").GetValue<int>("MarginLeft", 0));

                PrintDocument pdNext = new PrintDocument();
                // Portrait on purpose: the later landscape check shows that the load brought the
                // orientation back from the file.
                pdNext.DefaultPageSettings.Landscape = false;
                PrinterSetup.Printing_LoadSettings(new SettingStore(strFile), "Printing", pdNext);

                Margins mrgRead = pdNext.DefaultPageSettings.Margins;
                Assert.Equal(new[] { 100, 75, 50, 125 }, new[] { mrgRead.Left, mrgRead.Right, mrgRead.Top, mrgRead.Bottom });
                Assert.True(pdNext.DefaultPageSettings.Landscape);
            }
            finally
            {
                // The file goes even when an assertion fails.
                File.Delete(strFile);
            }
        }

        [Fact]
        public void MissingValuesLeaveTheDocument()
        {
            // A bare in-memory node with no Printing child, so the first load finds nothing.
            Setting setRoot = new Setting("");
            PrintDocument pdDoc = new PrintDocument();

            pdDoc.DefaultPageSettings.Margins = new Margins(40, 40, 60, 60);
            pdDoc.DefaultPageSettings.Landscape = true;
            // No Printing node yet: the margins 40, 40, 60, 60 and landscape stay as set.
            PrinterSetup.Printing_LoadSettings(setRoot, "Printing", pdDoc);
            // Only MarginTop is stored: 508 hundredths of a millimetre is 200 thousandths of an
            // inch, which the load writes into Top, while the other margins and landscape keep
            // their values.
            setRoot.AddPath("Printing")["MarginTop"] = 508;
            PrinterSetup.Printing_LoadSettings(setRoot, "Printing", pdDoc);

            Margins mrgRead = pdDoc.DefaultPageSettings.Margins;
            Assert.Equal(new[] { 40, 40, 200, 60 }, new[] { mrgRead.Left, mrgRead.Right, mrgRead.Top, mrgRead.Bottom });
            Assert.True(pdDoc.DefaultPageSettings.Landscape);
        }
    }
}
