/*
 * Builds a compiler with a group named twice with the same case, once more in lower case, a second
 * group and an empty one, with extensions written as "csv", ".TSV" and "*.csv". The tests check
 * the open filter, the save filter and the mapping from an extension to a save FilterIndex.
 */
using GalroRo.Interior.Forms.Collections;
using Xunit;

namespace Tests.Forms
{
    /// <summary>
    /// The file-dialog filters built from grouped extensions (open, save, save index).
    /// </summary>
    public class FileListCompilerTests
    {
        private static FileListCompiler MakeCompiler()
        {
            FileListCompiler flcFiles = new FileListCompiler();

            // The same group is asked for again, as FileListCompilerExtensions does per extension.
            flcFiles.Add("Tabular Text Editor").Add("csv");
            flcFiles.Add("Tabular Text Editor").Add(".TSV");
            flcFiles.Add("tabular text editor").Add("*.csv");
            flcFiles.Add("Text Files").Add("txt");
            // A group with no extensions yields no line in any filter.
            flcFiles.Add("Empty");
            return flcFiles;
        }

        [Fact]
        public void OpenFilterHasOneLinePerGroup()
        {
            // The open filter has one name|patterns pair per group, with the patterns joined by
            // ';'; passing true appends the All Files line.
            Assert.Equal("Tabular Text Editor (*.csv;*.tsv)|*.csv;*.tsv|Text Files (*.txt)|*.txt|All Files (*.*)|*.*",
                MakeCompiler().MakeOpenFilter(true));
            Assert.Equal("Tabular Text Editor (*.csv;*.tsv)|*.csv;*.tsv|Text Files (*.txt)|*.txt",
                MakeCompiler().MakeOpenFilter(false));
        }

        [Fact]
        public void SaveFilterIndexPointsAtTheExtensionsLine()
        {
            FileListCompiler flcFiles = MakeCompiler();
            string[] astrFilter = flcFiles.MakeSaveFilter(true).Split('|');

            // The save filter instead has one line per extension, so the index can pick an exact
            // extension.
            Assert.Equal(new[] { "Tabular Text Editor (*.csv)", "*.csv", "Tabular Text Editor (*.tsv)", "*.tsv",
                "Text Files (*.txt)", "*.txt", "All Files (*.*)", "*.*" }, astrFilter);
            foreach (string strExtension in new[] { "csv", ".tsv", "TXT" })
            {
                // FilterIndex is 1-based and each line is a name and a pattern.
                int iIndex = flcFiles.GetSaveFilterIndex(strExtension);
                // For "TXT" the index is 3, and (3 - 1) * 2 + 1 = 5 points to "*.txt".
                Assert.Equal("*." + strExtension.TrimStart('.').ToLowerInvariant(), astrFilter[(iIndex - 1) * 2 + 1]);
            }
            // An unknown or empty extension falls back to index 1, the first line.
            Assert.Equal(1, flcFiles.GetSaveFilterIndex(".xyz"));
            Assert.Equal(1, flcFiles.GetSaveFilterIndex(""));
        }
    }
}
