using GalroRo.Interior.Settings;

namespace GalroRo.Interior.Data.DataConnectionManager.SettingsSpecialised
{
    /// <summary>
    /// The connection details of one data source, kept as the values of its setting: Type (the
    /// provider, see <see cref="DataSource"/>), Server, Database, UserName and Password.
    /// </summary>
    internal class DatabaseInfo
    {
        #region Members

        private readonly Setting _setSource;

        #endregion

        #region Constructor(s)

        /// <param name="setSource">The setting named after the source; may be null.</param>
        public DatabaseInfo(Setting setSource)
        {
            _setSource = setSource;
        }

        #endregion

        #region Properties

        public string Type
        {
            get { return Read("Type"); }
        }

        public string Server
        {
            get { return Read("Server"); }
        }

        public string Database
        {
            get { return Read("Database"); }
        }

        public string UserName
        {
            get { return Read("UserName"); }
        }

        public string Password
        {
            get { return Read("Password"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A source can be made: the setting exists and names a provider, a server and a database.
        /// </summary>
        public bool HasData()
        {
            return Type.Length > 0 && Server.Length > 0 && Database.Length > 0;
        }

        private string Read(string strName)
        {
            return _setSource == null ? string.Empty : _setSource.GetValue<string>(strName, string.Empty);
        }

        #endregion
    }
}
