/*
 * Each test starts with an isolated registry, a new execution context and a settings file that
 * holds one association, psv, with its separator, record close and header flag. The tests open
 * Form_Main and drive its controls by their field names: they type an extension, set tokens, press
 * Set, Clear or Done and pick the Yes or No radio button. They then check the listed extensions,
 * the tokens shown, the settings saved and the keys under HKEY_CLASSES_ROOT. Dispose closes the
 * form and removes every extension key pointing at CLASS and the class key itself, so associations
 * made by one test do not reach the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Data.Gui;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Text.Parser;
using GalroRo.Products.TabularTextEditor.SettingsSpecialised;
using GalroRo.Products.TabularTextEditorExtensions;
using Microsoft.Win32;
using Tests.Shared;
using Xunit;

namespace Tests.Extensions
{
    /// <summary>
    /// The extensions manager's jobs, through its Form_Main, on a settings file made for each test
    /// (the product folder is moved under a temporary XDG_CONFIG_HOME).
    /// </summary>
    [Collection("ExecutionContext")]
    public class ManagerJobsTests : IDisposable
    {
        /// <summary>
        /// The class an extension's default registry value must name to count as associated with
        /// the editor.
        /// </summary>
        const string CLASS = "GalroRo.TabularTextEditor";

        readonly TestSession _tsSession = new TestSession(false);
        readonly string _strSettings;
        Form_Main _frm;

        public ManagerJobsTests()
        {
            TestRegistry.Isolate();
            new ExecutionContext();
            _strSettings = Path.Combine(ExecutionContext.Current.AppDataPath, "TabularTextEditor.settings");

            SettingStore ssApp = new SettingStore(_strSettings);
            Setting setPsv = ssApp.AddPath(@"Associations\psv");
            // Stored as the four characters backslash, r, backslash, n;
            // DoneSavesTokensThatTheEditorUses shows CSVTokens reading such text back as a real CR
            // LF.
            setPsv["RecordClose"] = @"\r\n";
            setPsv["FieldSeparate"] = "|";
            setPsv["HasHeader"] = true;
            ssApp.Save();
        }

        /// <summary>
        /// DeleteSubKeyTree with false does not throw when the key is absent, so cleanup works
        /// whether or not a test registered anything.
        /// </summary>
        public void Dispose()
        {
            if (_frm != null && !_frm.IsDisposed)
            {
                _frm.Dispose();
            }
            foreach (string strKey in Registry.ClassesRoot.GetSubKeyNames().Where(k => k.StartsWith(".")))
            {
                using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey(strKey))
                {
                    // The comparison ignores case, so an extension whose class was written in
                    // other letter case is removed too.
                    if (rk != null && string.Compare((string)rk.GetValue(null, ""), CLASS, true) == 0)
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(strKey, false);
                    }
                }
            }
            Registry.ClassesRoot.DeleteSubKeyTree(CLASS, false);
            _tsSession.Dispose();
        }

        #region Driving the form

        T Get<T>(string strField)
        {
            // Every control helper below goes through this with a designer name such as
            // lbExtensions, so renaming a field on the form breaks these tests.
            return Ui.Field<T>(_frm, strField);
        }

        ListBox List { get { return Get<ListBox>("lbExtensions"); } }
        TextDelimeterControl Tokens { get { return Get<TextDelimeterControl>("textDelimeterControl"); } }

        void Open()
        {
            _frm = new Form_Main();
            _frm.Show();
            // DoEvents after Show lets the form's loading finish before a test reads or changes
            // its controls.
            Application.DoEvents();
        }

        /// <summary>
        /// The extension is typed as given; the tests show it is cleaned before listing, so ".Sc-V"
        /// becomes "ScV" and ".-." adds nothing.
        /// </summary>
        void Set(string strExtension, string strSeparator)
        {
            Get<ComboBox>("tbExtension").Text = strExtension;
            Tokens.FieldSeparate = strSeparator;
            Get<Button>("btnSet").PerformClick();
        }

        void Select(string strExtension)
        {
            List.SelectedItem = strExtension;
        }

        void Associate(bool bYes)
        {
            Get<RadioButton>(bYes ? "rbAscFileYes" : "rbAscFileNo").Checked = true;
        }

        string[] Items()
        {
            return List.Items.Cast<string>().ToArray();
        }

        /// <summary>
        /// Gives null when the extension has no key, otherwise its default value, the class it
        /// opens with.
        /// </summary>
        static string ClassOf(string strExtension)
        {
            using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey(strExtension))
            {
                return rk == null ? null : (string)rk.GetValue(null);
            }
        }

        #endregion

        [Fact]
        public void ListsSettingsAndRegisteredExtensions()
        {
            SettingStore ssApp = new SettingStore(_strSettings);
            // The settings name keeps its mixed case, while the registry key below is the
            // lower-case .scv.
            ssApp.AddPath(@"Associations\ScV")["FieldSeparate"] = ";";
            ssApp.Save();
            foreach (string strKey in new[] { ".dat", ".psv", ".scv" })
            {
                using (RegistryKey rk = Registry.ClassesRoot.CreateSubKey(strKey)) { rk.SetValue("", CLASS); }
            }
            using (RegistryKey rk = Registry.ClassesRoot.CreateSubKey(".xyz")) { rk.SetValue("", "Tests.Other"); }
            try
            {
                Open();

                // Each once: an extension in both places is listed once whatever its case.
                Assert.Equal(new[] { "psv", "ScV", "dat" }, Items());
                // The order is psv and ScV from the settings, then dat, which is only registered;
                // .xyz is left out because its class is not CLASS.
                Assert.Equal("|", Tokens.FieldSeparate);
            }
            finally
            {
                // Dispose removes only keys pointing at CLASS, so the test deletes the foreign
                // .xyz key itself.
                Registry.ClassesRoot.DeleteSubKeyTree(".xyz", false);
            }
        }

        [Fact]
        public void SetListsAndSavesTheCleanedExtension()
        {
            Open();
            Set(".Sc-V", ";");
            // ".-." cleans to nothing, so the list below still holds only psv and ScV.
            Set(".-.", ",");

            Assert.Equal(new[] { "psv", "ScV" }, Items());
            Get<Button>("btnDone").PerformClick();
            // The settings path uses the cleaned name, ScV.
            Assert.Equal(";", new SettingStore(_strSettings).GotoPath(@"Associations\ScV").GetValue<string>("FieldSeparate", null));
        }

        [Fact]
        public void SwitchingShowsEachExtensionsTokens()
        {
            Open();
            Set("ScV", ";");
            Select("ScV");
            Select("psv");
            Assert.Equal("|", Tokens.FieldSeparate);
            // The edit goes to psv, the extension selected last.
            Tokens.FieldSeparate = "!";

            Select("ScV");
            Assert.Equal(";", Tokens.FieldSeparate);
            Select("psv");
            // Edits are kept for each extension while switching, without pressing Done.
            Assert.Equal("!", Tokens.FieldSeparate);
        }

        [Fact]
        public void AssociateYesRegistersTheEditorAndNoRemovesIt()
        {
            Open();
            Set(".Sc-V", ";");
            Associate(true);

            Assert.True(Get<RadioButton>("rbAscFileYes").Checked);
            // The key is written in lower case, .scv, though the extension is listed as ScV.
            Assert.Equal(CLASS, ClassOf(".scv"));
            using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey(CLASS + @"\shell\open\command"))
            {
                // The open command quotes both the editor's path and %1, so paths with spaces
                // reach the editor as one argument.
                Assert.Equal("\"" + Path.Combine(ExecutionContext.Current.ExeDirectory, "TabularTextEditor.exe") + "\" \"%1\"", rk.GetValue(null));
            }

            Associate(false);
            // No removes the extension's key altogether, so ClassOf gives null rather than an
            // empty class.
            Assert.Null(ClassOf(".scv"));
            Assert.True(Get<RadioButton>("rbAscFileNo").Checked);
        }

        [Fact]
        public void AnotherProgramsExtensionReadsAsNotAssociatedAndStaysItsOwn()
        {
            using (RegistryKey rk = Registry.ClassesRoot.CreateSubKey(".xyz")) { rk.SetValue("", "Tests.Other"); }
            // The foreign class gets a key of its own so that the test can see it left unchanged.
            using (RegistryKey rk = Registry.ClassesRoot.CreateSubKey("Tests.Other")) { rk.SetValue("", "Other"); }
            try
            {
                Open();
                Set("xyz", ";");
                Select("xyz");

                Assert.True(Get<RadioButton>("rbAscFileNo").Checked);
                // Setting tokens for xyz neither takes over nor removes another program's
                // association.
                Assert.Equal("Tests.Other", ClassOf(".xyz"));
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(".xyz", false);
                Registry.ClassesRoot.DeleteSubKeyTree("Tests.Other", false);
            }
        }

        [Fact]
        public void ClearRemovesTokensAndAssociationsAndTheClassWithTheLast()
        {
            Open();
            foreach (string strExtension in new[] { "ScV", "tsv", "psv" })
            {
                Set(strExtension, ";");
                Select(strExtension);
                Associate(true);
            }

            Select("psv");
            Get<Button>("btnClear").PerformClick();
            Select("ScV");
            Get<Button>("btnClear").PerformClick();
            Assert.Equal(new[] { "tsv" }, Items());
            Assert.Null(ClassOf(".psv"));
            Assert.Null(ClassOf(".scv"));
            // The class key stays while tsv still points at it.
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(CLASS));

            Select("tsv");
            Get<Button>("btnClear").PerformClick();
            Assert.Null(ClassOf(".tsv"));
            // Clearing the last associated extension also removes the class key.
            Assert.Null(Registry.ClassesRoot.OpenSubKey(CLASS));

            Get<Button>("btnDone").PerformClick();
            SettingStore ssRead = new SettingStore(_strSettings);
            // Clear also drops each extension's settings, which shows once Done has saved them.
            Assert.All(new[] { "psv", "ScV", "tsv" }, s => Assert.Null(ssRead.GotoPath(@"Associations\" + s)));
        }

        [Fact]
        public void DoneSavesTokensThatTheEditorUses()
        {
            Open();
            Get<ComboBox>("tbExtension").Text = "ScV";
            // Tokens are given as typed text: a quote, "\r\n" for CR LF and "\t" for a tab.
            Tokens.FieldOpen = "\"";
            Tokens.FieldClose = "\"";
            Tokens.RecordClose = @"\r\n";
            Tokens.FieldSeparate = @"\t";
            Tokens.HasHeader = false;
            Get<Button>("btnDone").PerformClick();

            // Done may either dispose the form or only hide it; both count as closed.
            Assert.True(_frm.IsDisposed || !_frm.Visible);
            // CSVTokens finds the association from the file name's extension, .scv, matched
            // against the saved ScV.
            CSVTokens csvRead = new CSVTokens(new SettingStore(_strSettings).AddPath("Associations"), "/data/report.scv");
            // The typed "\t" comes back as a real tab character.
            Assert.Equal("\t", csvRead.Tokens[TokenArray.TokenID.FieldSeparator]);
            Assert.Equal("\"", csvRead.Tokens[TokenArray.TokenID.FieldOpen]);
            Assert.Equal("\r\n", csvRead.Tokens[TokenArray.TokenID.RecordClose]);
            Assert.False(csvRead.HasHeader);
            // The extension match ignores case, so x.PSV finds the psv settings.
            Assert.Equal("|", CSVTokens.GetTokensFromFileName(new SettingStore(_strSettings).AddPath("Associations"), "x.PSV")[TokenArray.TokenID.FieldSeparator]);
            // Without settings, the extension still picks its own default tokens.
            Assert.Equal("|", CSVTokens.GetTokensFromFileName(null, "x.PSV")[TokenArray.TokenID.FieldSeparator]);
        }
    }
}
