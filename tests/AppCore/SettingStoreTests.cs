/*
 * Checks the settings tree that SettingStore keeps for one file: values written under backslash
 * paths survive Save and a fresh load, reads fall back to the caller's default, GotoPath only
 * finds while AddPath creates, and a missing or broken file loads as an empty tree. Each test
 * builds its own stores on a file path in a fresh temporary folder and shares no store with
 * another test.
 */
using System;
using System.IO;
using GalroRo.Interior.Settings;
using Xunit;

namespace Tests.AppCore
{
    /// <summary>
    /// The settings tree and its XML file: paths, defaults and the save/load round trip.
    /// </summary>
    public class SettingStoreTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per instance; xUnit makes one instance per test, so no two tests
        /// share a settings file.
        /// </summary>
        private readonly string _strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Test.settings");

        public SettingStoreTests()
        {
            // Only the folder is made here, so the damaged-file test can start with no file at
            // all; the file appears on the first Save.
            Directory.CreateDirectory(Path.GetDirectoryName(_strFile));
        }

        public void Dispose()
        {
            // The recursive delete takes the saved file with its folder.
            Directory.Delete(Path.GetDirectoryName(_strFile), true);
        }

        [Fact]
        public void ValuesRoundTripThroughTheFile()
        {
            SettingStore ssWrite = new SettingStore(_strFile);
            Setting setExt = ssWrite.AddPath("Associations\\TSV");

            // As CSVTokens and the extensions tool write them: text (with control characters), bool, int.
            setExt["FieldSeparate"] = "\t";
            setExt["RecordClose"] = "\r\n";
            setExt["HasHeader"] = false;
            ssWrite.AddPath(@"Appearance\General")["MaximumColumnWidth"] = 158;
            ssWrite.Save();

            SettingStore ssRead = new SettingStore(_strFile);
            // Lower case on purpose: this finds the node written as Associations\TSV, so path
            // lookup ignores case.
            Setting setRead = ssRead.GotoPath("associations\\tsv");

            Assert.NotNull(setRead);
            Assert.Equal("\t", setRead.GetValue<string>("FieldSeparate", null));
            Assert.Equal("\r\n", setRead.GetValue<string>("RecordClose", null));
            Assert.False(setRead.GetValue<bool>("HasHeader", true));
            Assert.Equal(158, ssRead.AddPath(@"Appearance\General").GetValue<int>("MaximumColumnWidth", -1));
            // The child keeps the case it was created with.
            Assert.True(ssRead.AddPath("Associations").Children.Contains("TSV"));
        }

        [Fact]
        public void MissingOrUnconvertibleValuesGiveTheDefault()
        {
            Setting setRoot = new SettingStore(_strFile).AddPath("EditPanel");

            setRoot["VirticalSize"] = "tall";
            // "tall" cannot become an int, so the default 42 comes back instead of an exception.
            Assert.Equal(42, setRoot.GetValue<int>("VirticalSize", 42));
            Assert.Equal(7, setRoot.GetValue<int>("Missing", 7));
            Assert.True(setRoot.GetValue<bool>("HasHeader", true));
        }

        [Fact]
        public void GotoPathCreatesNothingAndEmptyPathsGiveNull()
        {
            SettingStore ssStore = new SettingStore(_strFile);

            // GotoPath on a missing path gives null and adds nothing, as the empty Children check
            // confirms.
            Assert.Null(ssStore.GotoPath("A\\B"));
            Assert.Empty(ssStore.Children);
            Assert.Null(ssStore.AddPath(string.Empty));
            // AddPath on an existing path returns that same node, not a second one.
            Assert.Same(ssStore.AddPath("A\\B"), ssStore.AddPath("A").GotoPath("B"));
        }

        [Fact]
        public void MissingOrDamagedFileGivesAnEmptyStore()
        {
            Assert.Empty(new SettingStore(_strFile).Children);

            // Truncated XML: the constructor still gives an empty tree rather than throwing.
            File.WriteAllText(_strFile, "<Settings><Setting Name=\"A\"");
            Assert.Empty(new SettingStore(_strFile).Children);
        }
    }
}
