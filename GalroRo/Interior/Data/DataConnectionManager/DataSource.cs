using System;
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace GalroRo.Interior.Data.DataConnectionManager
{
    /// <summary>
    /// A database on a server, reached through an ADO.NET provider factory. The provider is named
    /// by the invariant name it is registered under (see DataManager.GetProviderFactoryClasses), or
    /// by the assembly-qualified name of its DbProviderFactory class, e.g.
    /// "Npgsql.NpgsqlFactory, Npgsql". Connections are made closed; callers open them.
    /// </summary>
    public class DataSource
    {
        #region Members

        private readonly DbProviderFactory _dpfFactory;
        private readonly string _strServer;
        private readonly string _strDatabase;
        private string _strUserName = string.Empty;
        private string _strPassword = string.Empty;

        #endregion

        #region Constructor(s)

        /// <param name="strType">The provider: its invariant name or factory type name.</param>
        /// <param name="strServer">The server, e.g. "localhost" or "127.0.0.1:5432".</param>
        /// <param name="strDatabase">The database on the server.</param>
        public DataSource(string strType, string strServer, string strDatabase)
        {
            _dpfFactory = GetFactory(strType);
            _strServer = strServer;
            _strDatabase = strDatabase;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The login; when empty none is put in the connection string.
        /// </summary>
        public string UserName
        {
            set { _strUserName = value ?? string.Empty; }
        }

        public string Password
        {
            set { _strPassword = value ?? string.Empty; }
        }

        public DbProviderFactory Factory
        {
            get { return _dpfFactory; }
        }

        #endregion

        #region Methods

        public DbConnection CreateConnection()
        {
            DbConnection conCreate = _dpfFactory.CreateConnection();
            DbConnectionStringBuilder csbConnect = _dpfFactory.CreateConnectionStringBuilder() ?? new DbConnectionStringBuilder();

            csbConnect["Server"] = _strServer;
            csbConnect["Database"] = _strDatabase;
            if (_strUserName.Length > 0)
            {
                csbConnect["User ID"] = _strUserName;
                csbConnect["Password"] = _strPassword;
            }
            conCreate.ConnectionString = csbConnect.ConnectionString;

            return conCreate;
        }

        public DbCommand CreateCommand(DbConnection conSource)
        {
            return conSource.CreateCommand();
        }

        /// <summary>
        /// An adapter that selects through the given command, as it is (open connection included).
        /// </summary>
        public DbDataAdapter CreateDataAdapter(DbCommand cmdSelect)
        {
            DbDataAdapter dapCreate = _dpfFactory.CreateDataAdapter();

            dapCreate.SelectCommand = cmdSelect;
            return dapCreate;
        }

        /// <param name="strName">The name as the provider takes it, e.g. "@Id".</param>
        public DbParameter CreateParameter(string strName, DbType dbtType)
        {
            DbParameter dpCreate = _dpfFactory.CreateParameter();

            dpCreate.ParameterName = strName;
            dpCreate.DbType = dbtType;
            return dpCreate;
        }

        public DbParameter CreateParameter(string strName, object objValue)
        {
            DbParameter dpCreate = _dpfFactory.CreateParameter();

            dpCreate.ParameterName = strName;
            dpCreate.Value = objValue;
            return dpCreate;
        }

        #endregion

        #region Private methods

        private static DbProviderFactory GetFactory(string strType)
        {
            foreach (DataRow drProvider in DbProviderFactories.GetFactoryClasses().Rows)
            {
                if (string.Equals(drProvider["InvariantName"] as string, strType, StringComparison.OrdinalIgnoreCase))
                {
                    return DbProviderFactories.GetFactory(drProvider);
                }
            }

            // As the framework does for a registered provider: the factory is the type's static
            // Instance field.
            Type typFactory = Type.GetType(strType, true);
            FieldInfo fiInstance = typFactory.GetField("Instance", BindingFlags.Public | BindingFlags.Static);

            if (fiInstance == null || !typeof(DbProviderFactory).IsAssignableFrom(fiInstance.FieldType))
            {
                throw new ArgumentException("'" + strType + "' is neither a registered data provider nor a DbProviderFactory type.");
            }
            return (DbProviderFactory)fiInstance.GetValue(null);
        }

        #endregion
    }
}
