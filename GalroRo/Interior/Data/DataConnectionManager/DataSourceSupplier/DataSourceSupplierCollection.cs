/*
 * Keeps an ordered list of data source suppliers and resolves a name by asking each supplier in
 * the order it was added.
 */
using System.Collections.Generic;

using GalroRo.Interior.Data.DataConnectionManager;


namespace GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier
{
    public class DataSourceSupplierCollection
    {
        private List<IDataSourceSupplier> _lstSuppliers = new List<IDataSourceSupplier>();

        internal DataSourceSupplierCollection()
        {
        }

        public void Add(IDataSourceSupplier dssNew)
        {
            _lstSuppliers.Add(dssNew);
        }

        public void Remove(IDataSourceSupplier dssRemove)
        {
            _lstSuppliers.Remove(dssRemove);
        }

        /// <summary>
        /// The first non-null answer wins, so if suppliers A and B both know a name, A's result is
        /// returned. Returns null when the list is empty or no supplier knows the name.
        /// </summary>
        internal DataSource ResolveName(string strDataSourceName)
        {
            DataSource dsSource;

            for (int i = 0;  i < _lstSuppliers.Count;  i++)
            {
                dsSource = _lstSuppliers[i].GetDataSource(strDataSourceName);
                if (dsSource != null)
                {
                    return dsSource;
                }
            }
            return null;
        }
    }
}
