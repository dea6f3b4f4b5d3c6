using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace GalroRo.Interior.FileAssociation
{
    /// <summary>
    /// A file association in HKEY_CLASSES_ROOT: the extension key ".ext" names the class
    /// (<see cref="ProperName"/>) and its content type; the class key holds the description, the
    /// default icon and the shell commands. An extension is given with or without its dot.
    /// </summary>
    public class Association
    {
        #region Fields

        private string _strExtension = string.Empty;
        private string _strProperName = string.Empty;
        private string _strContentType = string.Empty;
        private string _strDescription = string.Empty;
        private string _strIconPath = string.Empty;
        private int _iIconIndex = 0;
        private List<Command> _lstCommands = new List<Command>();

        #endregion

        #region Constructors

        public Association()
        {
        }

        /// <summary>
        /// Reads the association registered for the extension. When none is registered every text
        /// stays empty, so an empty <see cref="Description"/> means not associated.
        /// </summary>
        public Association(string strExtension)
        {
            Extension = strExtension;

            using (RegistryKey rkExtension = Registry.ClassesRoot.OpenSubKey(ExtensionKey))
            {
                if (rkExtension != null)
                {
                    _strProperName = Convert.ToString(rkExtension.GetValue(null, string.Empty));
                    _strContentType = Convert.ToString(rkExtension.GetValue("Content Type", string.Empty));
                }
            }

            if (_strProperName.Length > 0)
            {
                Class_Read();
            }
        }

        #endregion

        #region Properties

        public string Extension
        {
            get { return _strExtension; }
            set { _strExtension = value ?? string.Empty; }
        }

        /// <summary>
        /// The class (ProgID) the extension points at.
        /// </summary>
        public string ProperName
        {
            get { return _strProperName; }
            set { _strProperName = value ?? string.Empty; }
        }

        public string ContentType
        {
            get { return _strContentType; }
            set { _strContentType = value ?? string.Empty; }
        }

        /// <summary>
        /// The class's description, the default value of the class key.
        /// </summary>
        public string Description
        {
            get { return _strDescription; }
            set { _strDescription = value ?? string.Empty; }
        }

        public string IconPath
        {
            get { return _strIconPath; }
            set { _strIconPath = value ?? string.Empty; }
        }

        public int IconIndex
        {
            get { return _iIconIndex; }
            set { _iIconIndex = value; }
        }

        public List<Command> Commands
        {
            get { return _lstCommands; }
        }

        /// <summary>
        /// The extension's key name: the extension with one leading dot.
        /// </summary>
        private string ExtensionKey
        {
            get { return "." + _strExtension.Trim().TrimStart('.'); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the extension key and the class key with its icon and commands.
        /// </summary>
        public void Create()
        {
            Names_Check();

            using (RegistryKey rkExtension = Registry.ClassesRoot.CreateSubKey(ExtensionKey))
            {
                rkExtension.SetValue(string.Empty, _strProperName);
                if (_strContentType.Length > 0)
                {
                    rkExtension.SetValue("Content Type", _strContentType);
                }
            }

            using (RegistryKey rkClass = Registry.ClassesRoot.CreateSubKey(_strProperName))
            {
                rkClass.SetValue(string.Empty, _strDescription);
                if (_strIconPath.Length > 0)
                {
                    using (RegistryKey rkIcon = rkClass.CreateSubKey("DefaultIcon"))
                    {
                        rkIcon.SetValue(string.Empty, _strIconPath + "," + _iIconIndex);
                    }
                }
                foreach (Command cmd in _lstCommands)
                {
                    using (RegistryKey rkCommand = rkClass.CreateSubKey("shell\\" + cmd.Verb + "\\command"))
                    {
                        rkCommand.SetValue(string.Empty, cmd.CommandLine);
                    }
                }
            }

            Shell_Notify();
        }

        /// <summary>
        /// Removes the extension key when it points at this class (another program's is left
        /// alone), and unless <paramref name="bExtensionOnly"/> the class key too.
        /// </summary>
        public void Remove(bool bExtensionOnly)
        {
            Names_Check();

            string strClass = null;

            using (RegistryKey rkExtension = Registry.ClassesRoot.OpenSubKey(ExtensionKey))
            {
                if (rkExtension != null)
                {
                    strClass = Convert.ToString(rkExtension.GetValue(null, string.Empty));
                }
            }
            if (strClass != null && string.Compare(strClass, _strProperName, true) == 0)
            {
                Registry.ClassesRoot.DeleteSubKeyTree(ExtensionKey);
            }

            if (!bExtensionOnly)
            {
                Registry.ClassesRoot.DeleteSubKeyTree(_strProperName, false);
            }

            Shell_Notify();
        }

        /// <summary>
        /// Reads the description, icon and commands of the class key.
        /// </summary>
        private void Class_Read()
        {
            using (RegistryKey rkClass = Registry.ClassesRoot.OpenSubKey(_strProperName))
            {
                if (rkClass == null)
                {
                    return;
                }

                _strDescription = Convert.ToString(rkClass.GetValue(null, string.Empty));

                using (RegistryKey rkIcon = rkClass.OpenSubKey("DefaultIcon"))
                {
                    if (rkIcon != null)
                    {
                        // "path,index": the index follows the last comma.
                        string strIcon = Convert.ToString(rkIcon.GetValue(null, string.Empty));
                        int iComma = strIcon.LastIndexOf(',');

                        if (iComma < 0 || !int.TryParse(strIcon.Substring(iComma + 1), out _iIconIndex))
                        {
                            iComma = strIcon.Length;
                        }
                        _strIconPath = strIcon.Substring(0, iComma);
                    }
                }

                using (RegistryKey rkShell = rkClass.OpenSubKey("shell"))
                {
                    if (rkShell != null)
                    {
                        foreach (string strVerb in rkShell.GetSubKeyNames())
                        {
                            using (RegistryKey rkCommand = rkShell.OpenSubKey(strVerb + "\\command"))
                            {
                                if (rkCommand != null)
                                {
                                    _lstCommands.Add(new Command(strVerb, Convert.ToString(rkCommand.GetValue(null, string.Empty))));
                                }
                            }
                        }
                    }
                }
            }
        }

        private void Names_Check()
        {
            if (ExtensionKey.Length < 2)
            {
                throw new ArgumentException("An association needs an extension.", "Extension");
            }
            if (_strProperName.Length == 0)
            {
                throw new ArgumentException("An association needs a class name.", "ProperName");
            }
        }

        /// <summary>
        /// Tells the Windows shell that associations changed, so icons and verbs refresh; other
        /// systems have no shell to tell.
        /// </summary>
        private static void Shell_Notify()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SHChangeNotify(0x08000000, 0, IntPtr.Zero, IntPtr.Zero);
            }
        }

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int iEventId, uint uFlags, IntPtr pItem1, IntPtr pItem2);

        #endregion
    }
}
