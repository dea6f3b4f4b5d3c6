/*
 * Supplies data sources from a settings tree. A name is looked up among the root setting's direct
 * children and read as DatabaseInfo. It is then turned into a DataSource carrying the type,
 * server, database, user name and password.
 */
using System;

using GalroRo.Interior.Settings;
using GalroRo.Interior.Data;
using GalroRo.Interior.Data.DataConnectionManager;
using GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier;
using GalroRo.Interior.Data.DataModel;
using GalroRo.Interior.Data.DataConnectionManager.SettingsSpecialised;


namespace GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier
{
    public class SettingsDataSourceSupplier : IDataSourceSupplier
    {
        private Setting _setRoot;

        public SettingsDataSourceSupplier(Setting setRoot)
        {
            _setRoot = setRoot;
        }

        public DataSource GetDataSource(string strName)
        {
            DataSource       dsData = null;

            // Returns null when the root has no child of that name or its DatabaseInfo reports no
            // data, which lets DataSourceSupplierCollection move on to its next supplier.
            if (_setRoot.Children.Contains(strName))
            {
                DatabaseInfo dbiSource = new DatabaseInfo(_setRoot.GotoPath(strName));

                if (dbiSource.HasData())
                {
                    dsData          = new DataSource(dbiSource.Type, dbiSource.Server, dbiSource.Database);
                    dsData.UserName = dbiSource.UserName;
                    dsData.Password = dbiSource.Password;
                }
            }

            return dsData;
        }
    }
}
