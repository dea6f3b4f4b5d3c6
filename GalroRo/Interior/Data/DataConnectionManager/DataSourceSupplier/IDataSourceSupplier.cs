namespace GalroRo.Interior.Data.DataConnectionManager.DataSourceSupplier
{
	// This Interface is to the Data Access services engine.
	public interface IDataSourceSupplier
	{
		/// <summary>
		/// Looks up a data source by its name.
		/// </summary>
		DataSource GetDataSource(string strName);
	}

}
