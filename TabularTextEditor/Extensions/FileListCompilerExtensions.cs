/*
 * Adds file extensions to a FileListCompiler from three sources: a fixed list, the child keys of a
 * setting, or registry classes whose default value matches a fixed type name. Each extension is
 * added under the current product name, except txt, which goes under Text Files.
 */
using GalroRo.ApplicationCore.Common;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Settings;
using Microsoft.Win32;

namespace GalroRo.Products.TabularTextEditor.Extensions
{
    public static class FileListCompilerExtensions
    {
        public static void AddStandardExtensions(this FileListCompiler flcTarget)
        {
            flcTarget.Add(ExecutionContext.Current.ProductName).Add("csv");
            flcTarget.Add(ExecutionContext.Current.ProductName).Add("tsv");
            flcTarget.Add(ExecutionContext.Current.ProductName).Add("psv");
            flcTarget.Add(ExecutionContext.Current.ProductName).Add("tab");
            flcTarget.Add("Text Files").Add("txt");
        }

        public static void AddSettingExtensions(this FileListCompiler flcTarget, Setting setRoot)
        {
            foreach (var kvpSetting in setRoot.Children)
            {
                // Only each child's key is used, taken as an extension; its value is ignored.
                flcTarget.Add(ExecutionContext.Current.ProductName).Add(kvpSetting.Key);
            }
        }

        public static void AddRegisteredExtensions(this FileListCompiler flcTarget)
        {
            var rk = Registry.ClassesRoot;
            RegistryKey regkey;
            string[] asExtensionKeys = rk.GetSubKeyNames();
            string sDescription, sExtension;
            foreach (string sSubKeyName in asExtensionKeys)
            {
                regkey = rk.OpenSubKey(sSubKeyName);
                if (regkey != null)
                {
                    // Passing null reads the key's default value; a key without one gives an empty
                    // string, which never matches.
                    sDescription = (string)regkey.GetValue(null, string.Empty);
                    if (string.Compare(sDescription, "GalroRo.TabularTextEditor", true) == 0)
                    {
                        // The subkey name is the extension and goes through CleanExtension before
                        // being added.
                        sExtension = FileListCompiler.CleanExtension(sSubKeyName);
                        flcTarget.Add(ExecutionContext.Current.ProductName).Add(sExtension);
                    }
                    regkey.Close();
                }
            }
            rk.Close();
        }
    }
}
