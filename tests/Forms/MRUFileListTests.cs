/*
 * Covers MRUFileList's order, repeats and size limit, and General's setting helpers. A list
 * written to a Setting and read back keeps the newest-first order and replaces what the reader
 * held. Fonts and colours written to a Setting read back with their size, style and value; missing
 * or unreadable keys give null or the given fallback.
 */
using System.Drawing;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Forms.SettingsSpecialised;
using GalroRo.Interior.Settings;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// The recent-files list (order, repeats, limit) and the settings it, fonts and colours are
    /// kept in (General).
    /// </summary>
    public class MRUFileListTests
    {
        [Fact]
        public void ReopenedFileMovesToTheFrontOnce()
        {
            MRUFileList mflFiles = new MRUFileList();

            mflFiles.Add(@"C:\a.csv");
            mflFiles.Add(@"C:\b.csv");
            // The same path in other case counts as a repeat: it moves to the front in its new
            // spelling, and the empty string is not added, leaving two entries.
            mflFiles.Add(@"C:\A.CSV");
            mflFiles.Add("");

            Assert.Equal(2, mflFiles.Count);
            Assert.Equal(@"C:\A.CSV", mflFiles[0]);
            Assert.Equal(@"C:\b.csv", mflFiles[1]);
        }

        [Fact]
        public void OnlyTheNewestFilesAreKept()
        {
            MRUFileList mflFiles = new MRUFileList();

            // MaxFiles + 1 adds, so f0, the oldest, is dropped and fN is at the front.
            for (int i = 0; i <= MRUFileList.MaxFiles; i++)
            {
                mflFiles.Add("f" + i);
            }

            Assert.Equal(MRUFileList.MaxFiles, mflFiles.Count);
            Assert.Equal("f" + MRUFileList.MaxFiles, mflFiles[0]);
            Assert.Equal("f1", mflFiles[MRUFileList.MaxFiles - 1]);
        }

        [Fact]
        public void ListReadsBackInTheOrderWritten()
        {
            Setting setWindow = new Setting("MainWindow");
            MRUFileList mflSaved = new MRUFileList();
            MRUFileList mflRead = new MRUFileList();

            mflSaved.Add("old.csv");
            mflSaved.Add("new.csv");
            // The entry already in the reader must be gone after reading, so reading replaces the
            // list rather than adding to it.
            mflRead.Add("stale.csv");
            General.MRUFileListWrite(setWindow, "MRUList", mflSaved);
            General.MRUFileListRead(setWindow, "MRUList", mflRead);

            Assert.Equal(2, mflRead.Count);
            Assert.Equal("new.csv", mflRead[0]);
            Assert.Equal("old.csv", mflRead[1]);
        }

        [Fact]
        public void FontsAndColoursReadBackOrFallBack()
        {
            Setting setStyle = new Setting("MainReport");

            General.FontWrite(setStyle, "HeaderFont", "Arial", 12.5f, FontStyle.Bold | FontStyle.Italic);
            General.ColorWrite(setStyle, "HeaderBackColor", Color.PaleGoldenrod);
            General.ColorWrite(setStyle, "ReportBackColor", SystemColors.Window);
            General.ColorWrite(setStyle, "ReportFontColor", Color.FromArgb(128, 10, 20, 30));
            // A value that cannot be read as a colour, for the fallback case below.
            setStyle["Broken"] = "no colour";

            using (Font fntHeader = General.FontRead(setStyle, "HeaderFont"))
            {
                Assert.Equal(12.5f, fntHeader.Size);
                Assert.Equal(FontStyle.Bold | FontStyle.Italic, fntHeader.Style);
            }
            // No ReportFont key was written, so null is returned.
            Assert.Null(General.FontRead(setStyle, "ReportFont"));
            Assert.Equal(Color.PaleGoldenrod, General.ColorRead(setStyle, "HeaderBackColor", Color.Black));
            // Color equality also compares the known-colour name, so this passes only if the
            // system colour comes back as SystemColors.Window itself.
            Assert.Equal(SystemColors.Window, General.ColorRead(setStyle, "ReportBackColor", Color.Black));
            // Compared by ToArgb, so only the four channels matter, including the alpha of 128.
            Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), General.ColorRead(setStyle, "ReportFontColor", Color.Black).ToArgb());
            // Both an unreadable value and a missing key return the fallback.
            Assert.Equal(Color.Cornsilk, General.ColorRead(setStyle, "Broken", Color.Cornsilk));
            Assert.Equal(Color.Cornsilk, General.ColorRead(setStyle, "Missing", Color.Cornsilk));
        }
    }
}
