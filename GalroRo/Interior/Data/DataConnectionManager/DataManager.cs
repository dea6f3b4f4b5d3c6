using System.Data.Common;

using GalroRo.Interior.Data.DataHelper;

namespace GalroRo.Interior.Data.DataConnectionManager
{
    // Singleton class which maintains a collection of all sources
    public class DataManager
    {
        #region Singleton definition

        /// <summary>
        /// Creation is lazy and has no locking, so two threads touching Current at the same time
        /// could each build an instance.
        /// </summary>
        private static DataManager s_dmSingleton = null;
        #endregion

        #region Constructor(s)
        // Have this private to maintain singleton status
        private DataManager()
        {
            _dscSources = new DataSourceCollection(this);
            _dlLists = new DataListCollection(this);

        }

        #endregion

        #region Members
        
        private DataSourceCollection _dscSources;
        private DataListCollection _dlLists;
        #endregion

        #region Suppliers

        /// <summary>
        /// The supplier collection is created with the instance, and is separate from Sources.
        /// </summary>
        private DataSourceSupplier.DataSourceSupplierCollection _dssSourceSupplier = new DataSourceSupplier.DataSourceSupplierCollection();
        #endregion

        #region Properties
        public DataSourceCollection Sources
        {
            get { return _dscSources; }
        }

        public DataSourceSupplier.DataSourceSupplierCollection SupplierSources
        {
            get { return _dssSourceSupplier; }
        }

        public DataListCollection Lists
        {
            get { return _dlLists; }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Singleton wait until a instance is required 
        /// </summary>
        public static DataManager Current
        {
            get
            {
                if (s_dmSingleton == null)
                {
                    s_dmSingleton = new DataManager();
                }
                
                return s_dmSingleton;
            }
        }

        #endregion

        #region Static utilities
        /// <summary>
        /// Returns a list of the installed ado.net data providers on the system
        /// </summary>
        /// <returns></returns>
        public static string GetProviderFactoryClasses()
        {
            // Lists the ADO.NET providers registered for this process as tab-separated text.
            return DbProviderFactories.GetFactoryClasses().ToStringTabbed();
        }
        #endregion
    }
}
