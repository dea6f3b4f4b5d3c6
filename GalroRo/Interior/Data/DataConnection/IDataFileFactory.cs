/*
 * Declares a data object factory contract that can also create or repair a database file by name.
 */
namespace GalroRo.Interior.Data.DataConnection {
	using System;
	
	/// <summary>
	/// IDataFileFactory
	/// 
	/// </summary>
	public interface IDataFileFactory : IDataObjectFactory {

		//Methods
		bool CreateDatabaseFile(string strFileName, Boolean bOverwrite);
		void RepairDatabaseFile(string strFileName);
	}
}
