/*
 * Edits the record and field delimiter tokens for each file extension, and creates or removes the
 * Windows file association that opens that extension in the tabular text editor. On load it opens
 * a settings file in the application data folder. It fills the list from that file's Associations
 * entries plus any HKEY_CLASSES_ROOT extension whose default value names the editor. Choosing
 * another extension first saves the extension in the text box with the current tokens, then loads
 * the chosen one, so edits survive switching. Tokens live in the shared setting store under
 * Associations\<extension>, saved when the form closes. The Yes and No buttons change the registry
 * and then read it back.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using GalroRo.Interior.Data;
using GalroRo.Interior.Settings;
using GalroRo.Interior.FileAssociation;
using GalroRo.Interior.Logging;

namespace GalroRo.Products.TabularTextEditorExtensions
{
    public partial class Form_Main : Form
    {

        #region Fields

        /// <summary>
        /// Set while Clear removes items, so a SelectedIndexChanged raised by the removals does not
        /// save the text box's extension, and so add it back to the list before it is deleted.
        /// </summary>
        bool _bUpdateingExts = false;
        
        /// <summary>
        /// Created in Form_Main_Load and used by every list and token method, so all of them assume
        /// Load has run; it is set back to null once the form closes.
        /// </summary>
        SettingStore _ssTTEApp;

        #endregion

        #region Constructors

        public Form_Main()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        private void Form_Main_Load(object sender, EventArgs e)
        {
            // Must exist before Associations_LoadList, which reads its Associations node.
            _ssTTEApp = new SettingStore(ExecutionContext.Current.AppDataPath + Path.DirectorySeparatorChar + "TabularTextEditor.settings");

            Associations_LoadList();
            // Selecting index 0 raises SelectedIndexChanged, which loads that extension's tokens
            // and association state; an empty list just leaves blank tokens.
            Extension_SelectTop();
        }

        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The null check and reset mean a second FormClosing does not save again.
            if (_ssTTEApp != null)
            {
                _ssTTEApp.Save();
                _ssTTEApp = null;
            }
        }

        private void lbExtensions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save runs before load because the text box still names the extension shown until
            // now, so its edited tokens are stored under that name before Tokens_Load overwrites
            // the controls.
            if (!_bUpdateingExts && lbExtensions.SelectedItem != null)
            {
                Extension_Save(tbExtension.Text);
                Extension_Load((string)lbExtensions.SelectedItem);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Extension_Save(tbExtension.Text);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The selection is copied first because each removal changes SelectedItems, which
            // would shift under a loop over that collection.
            Stack stkExtensions = new Stack(lbExtensions.SelectedItems);

            _bUpdateingExts = true;

            while (stkExtensions.Count > 0)
            {
                Extension_Delete((string)stkExtensions.Pop());
            }

            _bUpdateingExts = false;
            Extension_SelectTop();
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Stores pending edits for the extension in the box before closing; the store itself
            // is written by Form_Main_FormClosing.
            Extension_Save(tbExtension.Text);
            Close();
        }

        private void rbAscFileYes_CheckedChanged(object sender, EventArgs e)
        {
            // A toggle raises CheckedChanged on both buttons, so save and sync run once for each;
            // Extension_Load also ends up here when it sets Checked to the detected state.
            Extension_Save(tbExtension.Text);
            Associations_Sync(tbExtension.Text);
        }

        private void rbAscFileNo_CheckedChanged(object sender, EventArgs e)
        {
            Extension_Save(tbExtension.Text);
            Associations_Sync(tbExtension.Text);
        }

        #endregion

        #region Utility

        private void Extension_SelectTop()
        {
            // Clearing the text box first means the selection change below finds nothing to save
            // (empty text cleans to empty) and only loads the new top item.
            Tokens_Load(string.Empty);

            if (lbExtensions.Items.Count > 0)
            {
                lbExtensions.SelectedIndex = 0;
            }
        }

        private void Extension_Save(string strExtension)
        {
            // Input with no letters or digits is ignored, e.g. "." cleans to "" and nothing is
            // saved.
            string sExtension = CleanExtension(strExtension);
            if (sExtension.Length > 0)
            {
                // The box shows the cleaned name, so Yes and No register the extension as listed.
                tbExtension.Text = sExtension;
                // Contains uses string equality, so this check is case-sensitive.
                if (!lbExtensions.Items.Contains(sExtension))
                {
                    lbExtensions.Items.Add(sExtension);
                }

                Tokens_Save(sExtension);
            }
        }

        private void Extension_Load(string strExtension)
        {
            Tokens_Load(strExtension);

            // The radio state comes from the registry, not the settings; changing Checked fires
            // the handlers, which re-save this extension and sync it to what was detected.
            rbAscFileYes.Checked = Association_Detect(strExtension);
            rbAscFileNo.Checked = !rbAscFileYes.Checked;
        }

        private void Extension_Delete(string strExtension)
        {
            lbExtensions.Items.Remove(strExtension);

            // bExtesionOnly is false only when this was the last extension left in the list.
            Association_Delete(strExtension, (lbExtensions.Items.Count > 0));
            Tokens_Delete(strExtension);
        }

        private void Associations_Sync(string strExtension)
        {
            if (rbAscFileYes.Checked)
            {
                // The cleaned name is used, so " .csv" in the box acts on "csv".
                Association_Create(CleanExtension(strExtension));
            }
            else
            {
                Association_Delete(CleanExtension(strExtension), true);
            }

            // Reads the registry again so the buttons show the real result: if Association_Create
            // only logged a failure, Detect returns false and No ends up checked.
            rbAscFileYes.Checked = Association_Detect(CleanExtension(strExtension));
            rbAscFileNo.Checked = !rbAscFileYes.Checked;
        }

        private void Associations_LoadList()
        {
            Setting stgAssociations = _ssTTEApp.AddPath("Associations");

            foreach (KeyValuePair<string, Setting> kvpExtension in stgAssociations.Children)
            {
                // Settings entries go in unchecked; the registry pass below skips names already
                // listed.
                lbExtensions.Items.Add(CleanExtension(kvpExtension.Key));
            }

            RegistryKey rkMain = Registry.ClassesRoot;

            // Scans every key under HKEY_CLASSES_ROOT and keeps those whose default value names
            // this editor, ignoring case.
            foreach (string sExtension in rkMain.GetSubKeyNames())
            {
                RegistryKey rkExtension = rkMain.OpenSubKey(sExtension);
                if (rkExtension != null)
                {
                    // A null name reads the key's default value; a key without one yields the
                    // empty string.
                    string sClassName = (string)rkExtension.GetValue(null, string.Empty);

                    if (string.Compare(sClassName, "GalroRo.TabularTextEditor", true) == 0)
                    {
                        // Mono needs the match to ignore case: it keeps registry key names in
                        // lower case, so ".CSV" comes back as ".csv".
                        string sExt = CleanExtension(sExtension);

                        // FindStringExact ignores case, so a registry "csv" is not added again
                        // beside a settings entry "CSV".
                        if (lbExtensions.FindStringExact(sExt) < 0)
                        {
                            lbExtensions.Items.Add(sExt);
                        }
                    }
                    
                    rkExtension.Close();
                }
            }

            rkMain.Close();
        }

        private void Association_Create(string strExtension)
        {
            try
            {
                if (strExtension.Length > 0)
                {
                    Association assoc = new Association();
                    // The association points at TabularTextEditor.exe in the running program's
                    // directory.
                    string sExe = ExecutionContext.Current.ExeDirectory + Path.DirectorySeparatorChar + "TabularTextEditor.exe";

                    assoc.Extension = strExtension;
                    assoc.ProperName = "GalroRo.TabularTextEditor";
                    assoc.ContentType = "text/csv";
                    assoc.Description = "Tabular Text Editor";
                    assoc.IconIndex = 0;
                    assoc.IconPath = sExe;
                    // The executable path and %1 are both quoted, so paths with spaces reach the
                    // editor as single arguments.
                    assoc.Commands.Add(new Command("Open", "\"" + sExe + "\" \"%1\""));
                    assoc.Create();
                }
            }
            catch (Exception err)
            {
                // Failures are only logged; Associations_Sync re-detects afterwards so the buttons
                // match the outcome.
                Logging.WriteError("Setting file association", err);
            }
        }

        private bool Association_Detect(string strExtension)
        {
            try
            {
                // An empty name returns false without reading any association.
                if (strExtension.Length > 0)
                {
                    Association assoc = new Association(strExtension);

                    // An association counts as present only when its Description is non-empty and
                    // it belongs to this editor. Any exception reads as not associated.
                    return assoc.Description.Length > 0 && string.Compare(assoc.ProperName, "GalroRo.TabularTextEditor", true) == 0;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        private void Association_Delete(string strExtension, bool bExtesionOnly)
        {
            try
            {
                Association assoc = new Association();

                assoc.Extension = strExtension;
                assoc.ProperName = "GalroRo.TabularTextEditor";
                assoc.Remove(bExtesionOnly);
            }
            catch (Exception err)
            {
                Logging.WriteError("Deleting file association", err);
            }
        }

        private void Tokens_Load(string strExtension)
        {
            // An empty name resets the controls to the defaults used for unset values: blank
            // tokens and HasHeader true.
            if (strExtension.Length > 0)
            {
                Setting stgExtension = _ssTTEApp.AddPath("Associations\\" + strExtension);

                tbExtension.Text = strExtension;
                textDelimeterControl.RecordOpen = stgExtension.GetValue<string>("RecordOpen", string.Empty);
                textDelimeterControl.RecordClose = stgExtension.GetValue<string>("RecordClose", string.Empty);
                textDelimeterControl.FieldOpen = stgExtension.GetValue<string>("FieldOpen", string.Empty);
                textDelimeterControl.FieldClose = stgExtension.GetValue<string>("FieldClose", string.Empty);
                textDelimeterControl.FieldSeparate = stgExtension.GetValue<string>("FieldSeparate", string.Empty);
                // HasHeader defaults to true, unlike the blank string tokens.
                textDelimeterControl.HasHeader = stgExtension.GetValue<bool>("HasHeader", true);
            }
            else
            {
                tbExtension.Text = string.Empty;
                textDelimeterControl.RecordOpen = string.Empty;
                textDelimeterControl.RecordClose = string.Empty;
                textDelimeterControl.FieldOpen = string.Empty;
                textDelimeterControl.FieldClose = string.Empty;
                textDelimeterControl.FieldSeparate = string.Empty;
                textDelimeterControl.HasHeader = true;
            }
        }

        private void Tokens_Save(string strExtension)
        {
            if (strExtension.Length > 0)
            {
                Setting stgExtension = _ssTTEApp.AddPath("Associations\\" + strExtension);
                // Clearing first leaves exactly these six values under the extension and drops any
                // other keys it held.
                stgExtension.Children.Clear();

                stgExtension["RecordOpen"] = textDelimeterControl.RecordOpen;
                stgExtension["RecordClose"] = textDelimeterControl.RecordClose;
                stgExtension["FieldOpen"] = textDelimeterControl.FieldOpen;
                stgExtension["FieldClose"] = textDelimeterControl.FieldClose; 
                stgExtension["FieldSeparate"] = textDelimeterControl.FieldSeparate;
                stgExtension["HasHeader"] = textDelimeterControl.HasHeader;
                
                ExecutionContext.Current.SaveSettings();
            }
        }

        private void Tokens_Delete(string strExtension)
        {
            Setting stgAssociations = _ssTTEApp.AddPath("Associations");

            // Removes the extension's node and its tokens from the store, which is written with
            // everything else when the form closes.
            stgAssociations.Children.Remove(strExtension);
        }

        private string CleanExtension(string strIn)
        {
            // Keeps only ASCII letters and digits and preserves case: ".CSV" becomes "CSV", "tab-2
            // " becomes "tab2".
            return Regex.Replace(strIn, "[^A-Z0-9]", string.Empty, RegexOptions.IgnoreCase);
        }

        #endregion
    }
}
