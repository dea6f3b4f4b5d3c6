using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

using GalroRo.ApplicationCore.Common.ErrorHandling;
using GalroRo.Interior.Logging;
using GalroRo.Interior.Settings;

[assembly: InternalsVisibleTo("Tests")]

namespace GalroRo.ApplicationCore.Common
{
    /// <summary>
    /// The running program: its folders, settings, command line and error handlers, and the hooks
    /// a program overrides to start, receive later launches and close.
    /// </summary>
    /// <remarks>
    /// Folders: <see cref="AppDataPath"/> is the roaming application-data folder plus
    /// "&lt;Company&gt;\&lt;Product&gt;" and <see cref="UserDataPath"/> the local one, both taken from
    /// the program assembly's company and product attributes (not from the exe name), so programs
    /// of one product share them. <see cref="AppSettings"/> is
    /// AppDataPath\&lt;assembly name&gt;.settings, <see cref="UserSettings"/>
    /// UserDataPath\&lt;assembly name&gt;.user.settings and the log UserDataPath\&lt;assembly name&gt;.log.
    /// Online addresses are the values CompanyURL, ProductURL, ContributeURL and VersionURL under
    /// AppSettings\Online; the next update check date is UserSettings\VersionCheck\NextCheck
    /// (yyyy-MM-dd).
    /// </remarks>
    public abstract class ExecutionContextCommon
    {
        #region Fields

        private static ExecutionContextCommon _eccCurrent;

        [ThreadStatic]
        private static bool _bHandlingError;

        private string _strProductName;
        private string _strExeDirectory;
        private string _strAppDataPath;
        private string _strUserDataPath;
        private SettingStore _ssApp;
        private SettingStore _ssUser;
        private CommandLine _clArgs = new CommandLine(null);
        private ErrorHandlerCollection _ehcHandlers = new ErrorHandlerCollection();

        /// <summary>
        /// The background update check, while one runs.
        /// </summary>
        internal Thread _thVersionCheck;

        #endregion

        #region Constructors

        /// <summary>
        /// Becomes the current context, works out the folders (creating them), points the log at
        /// the user data folder and loads both setting stores.
        /// </summary>
        protected ExecutionContextCommon()
        {
            Assembly asmProgram = GetType().Assembly;
            AssemblyProductAttribute apaProduct = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asmProgram, typeof(AssemblyProductAttribute));
            string strName = asmProgram.GetName().Name;
            Assembly asmEntry = Assembly.GetEntryAssembly();

            _eccCurrent = this;
            _strProductName = apaProduct != null && apaProduct.Product.Length > 0 ? apaProduct.Product : strName;
            _strExeDirectory = Path.GetDirectoryName(asmEntry != null ? asmEntry.Location : asmProgram.Location);
            _strAppDataPath = DataFolder(asmProgram, Environment.SpecialFolder.ApplicationData);
            _strUserDataPath = DataFolder(asmProgram, Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(_strAppDataPath);
            Directory.CreateDirectory(_strUserDataPath);

            Logging.Initialise(Path.Combine(_strUserDataPath, strName + ".log"));
            _ssApp = new SettingStore(Path.Combine(_strAppDataPath, strName + ".settings"));
            _ssUser = new SettingStore(Path.Combine(_strUserDataPath, strName + ".user.settings"));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context of the running program.
        /// </summary>
        public static ExecutionContextCommon Current
        {
            get { return _eccCurrent; }
        }

        /// <summary>
        /// The product's display name (the program assembly's product attribute).
        /// </summary>
        public string ProductName
        {
            get { return _strProductName; }
        }

        /// <summary>
        /// The folder of the running exe, without a trailing separator.
        /// </summary>
        public string ExeDirectory
        {
            get { return _strExeDirectory; }
        }

        /// <summary>
        /// The product's application-data folder, shared by the programs of the product.
        /// </summary>
        public string AppDataPath
        {
            get { return _strAppDataPath; }
        }

        /// <summary>
        /// The per-user data folder: user settings, the log and screen captures.
        /// </summary>
        public string UserDataPath
        {
            get { return _strUserDataPath; }
        }

        /// <summary>
        /// Application-wide settings.
        /// </summary>
        public SettingStore AppSettings
        {
            get { return _ssApp; }
        }

        /// <summary>
        /// Per-user settings.
        /// </summary>
        public SettingStore UserSettings
        {
            get { return _ssUser; }
        }

        /// <summary>
        /// The arguments the program was started with.
        /// </summary>
        public CommandLine CommandLine
        {
            get { return _clArgs; }
            internal set { _clArgs = value; }
        }

        /// <summary>
        /// The handlers an unhandled error passes through; the last added runs first.
        /// </summary>
        public ErrorHandlerCollection ErrorHandlers
        {
            get { return _ehcHandlers; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the setting stores that changed since they were loaded or last saved (another
        /// program may edit the shared application settings meanwhile).
        /// </summary>
        public void SaveSettings()
        {
            if (_ssApp.IsModified())
            {
                _ssApp.Save();
            }
            if (_ssUser.IsModified())
            {
                _ssUser.Save();
            }
        }

        /// <summary>
        /// The product's web addresses, from AppSettings\Online.
        /// </summary>
        public Product.OnlineLocation GetOnlineLocation()
        {
            return new Product.OnlineLocation(Online_Address("CompanyURL"), Online_Address("ProductURL"), Online_Address("ContributeURL"));
        }

        /// <summary>
        /// Puts the next update check off until <paramref name="iDays"/> days from today.
        /// </summary>
        public void NewVersionScheduleCheck(int iDays)
        {
            _ssUser.AddPath("VersionCheck")["NextCheck"] = DateTime.Today.AddDays(iDays).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Called on the user-interface thread when the update check finds a newer version.
        /// </summary>
        public virtual void NewVersionAvailable(string strVersion)
        {
        }

        /// <summary>
        /// Called on the user-interface thread with the arguments of a later launch of the program.
        /// </summary>
        public virtual void ApplicationStartInstance(string[] astrArgs)
        {
        }

        /// <summary>
        /// Start-up work; a program calls this last, after registering its windows. Starts the
        /// update check when one is due.
        /// </summary>
        protected virtual void ApplicationInitialise()
        {
            NewVersion_CheckStart();
        }

        /// <summary>
        /// Closing work; a program calls this last, after writing its settings. Saves the settings.
        /// </summary>
        protected virtual void ApplicationClosing()
        {
            SaveSettings();
        }

        /// <summary>
        /// Passes an unhandled error through the error handlers, or, with none registered, through
        /// <see cref="Error_Default"/>. An error raised while one is handled on the same thread is
        /// only logged.
        /// </summary>
        internal void Error_Handle(string strContext, Exception exError, bool bTerminating)
        {
            if (_bHandlingError)
            {
                Logging.WriteError(strContext, exError);
                return;
            }

            _bHandlingError = true;
            try
            {
                ErrorReport erReport = new ErrorReport(strContext, exError, bTerminating);

                if (_ehcHandlers.Count > 0)
                {
                    _ehcHandlers.Dispatch(erReport);
                }
                else
                {
                    Error_Default(erReport);
                }
            }
            finally
            {
                _bHandlingError = false;
            }
        }

        /// <summary>
        /// What happens to an error before the program has registered handlers: it is logged.
        /// </summary>
        internal virtual void Error_Default(ErrorReport erReport)
        {
            Logging.WriteError(erReport.Context, erReport.Error);
        }

        /// <summary>
        /// The program's folder under <paramref name="sfRoot"/>: "&lt;Company&gt;\&lt;Product&gt;" from
        /// the assembly's attributes (the assembly name stands in for a missing one).
        /// </summary>
        internal static string DataFolder(Assembly asmProgram, Environment.SpecialFolder sfRoot)
        {
            AssemblyCompanyAttribute acaCompany = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(asmProgram, typeof(AssemblyCompanyAttribute));
            AssemblyProductAttribute apaProduct = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asmProgram, typeof(AssemblyProductAttribute));
            string strName = asmProgram.GetName().Name;
            string strCompany = acaCompany != null && acaCompany.Company.Length > 0 ? acaCompany.Company : strName;
            string strProduct = apaProduct != null && apaProduct.Product.Length > 0 ? apaProduct.Product : strName;

            return Path.Combine(Path.Combine(Environment.GetFolderPath(sfRoot, Environment.SpecialFolderOption.Create), strCompany), strProduct);
        }

        /// <summary>
        /// The newer version named by a version document, or null when it names this version or
        /// an older one. The document's first line that is neither empty nor a "#" comment is the
        /// version ("1", "1.2" or "1.2.3.4").
        /// </summary>
        internal static string NewVersion_Newer(string strDocument, Version vCurrent)
        {
            string strLatest = null;

            foreach (string strLine in strDocument.Split('\n'))
            {
                if (strLine.Trim().Length > 0 && !strLine.TrimStart().StartsWith("#", StringComparison.Ordinal))
                {
                    strLatest = strLine.Trim();
                    break;
                }
            }

            Version vLatest = new Version(strLatest != null && strLatest.IndexOf('.') < 0 ? strLatest + ".0" : strLatest);

            // Missing parts compare as lower, so "1.0" is not newer than 1.0.0.0.
            return vLatest > vCurrent ? strLatest : null;
        }

        private string Online_Address(string strKey)
        {
            Setting setOnline = _ssApp.GotoPath("Online");

            return setOnline != null ? setOnline.GetValue<string>(strKey, null) : null;
        }

        /// <summary>
        /// Starts the update check in the background when a version address is set and the check
        /// is not put off. A newer version is reported through <see cref="NewVersionAvailable"/>
        /// on the calling (user-interface) thread; a document that cannot be read is only logged.
        /// </summary>
        private void NewVersion_CheckStart()
        {
            string strAddress = Online_Address("VersionURL");
            DateTime dtNext;

            if (string.IsNullOrEmpty(strAddress))
            {
                return;
            }
            Setting setCheck = _ssUser.GotoPath("VersionCheck");

            if (setCheck != null
                && DateTime.TryParseExact(setCheck.GetValue<string>("NextCheck", string.Empty), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNext)
                && dtNext > DateTime.Today)
            {
                return;
            }

            SynchronizationContext scUI = SynchronizationContext.Current;
            Version vCurrent = GetType().Assembly.GetName().Version;
            string strFolder = _strExeDirectory;

            _thVersionCheck = new Thread(delegate ()
            {
                try
                {
                    string strNewer = NewVersion_Newer(Document_Read(strFolder, strAddress), vCurrent);

                    if (strNewer != null)
                    {
                        if (scUI != null)
                        {
                            scUI.Post(delegate { NewVersionAvailable(strNewer); }, null);
                        }
                        else
                        {
                            NewVersionAvailable(strNewer);
                        }
                    }
                }
                catch (Exception exCheck)
                {
                    Logging.WriteError("Checking for a new version", strAddress, exCheck);
                }
            });
            _thVersionCheck.IsBackground = true;
            _thVersionCheck.Name = "Version check";
            _thVersionCheck.Start();
        }

        /// <summary>
        /// Reads a document from a web address or a file (a relative path is taken from the exe
        /// folder).
        /// </summary>
        private static string Document_Read(string strFolder, string strAddress)
        {
            Uri uriAddress;

            if (Uri.TryCreate(strAddress, UriKind.Absolute, out uriAddress) && !uriAddress.IsFile)
            {
                using (WebClient wcRead = new WebClient())
                {
                    return wcRead.DownloadString(uriAddress);
                }
            }
            return File.ReadAllText(uriAddress != null ? uriAddress.LocalPath : Path.Combine(strFolder, strAddress));
        }

        #endregion
    }
}
