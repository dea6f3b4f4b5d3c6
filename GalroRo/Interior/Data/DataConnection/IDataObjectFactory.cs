using System.Data;
using GalroRo.Interior.Data.SchemaModel;

namespace GalroRo.Interior.Data.DataConnection
{
	/// <summary>
	/// Abstract factory for the data interface objects; provides access to ADO.NET objects.
	/// </summary>
	public interface IDataObjectFactory
	{
		IDbConnection CreateConnection(string strFileName);
		IDbCommand CreateCommand();
		string FormatParameterName(string strName, bool bOriginal);
		IDbDataParameter CreateParameter(string strName);
		IDbDataParameter CreateParameter(string strName, FieldType ftType);
		bool UseIdentityCommand { get; }
		IDbCommand CreateIdentityCommand();
		string CreateIdentityExpression(StaticField fldIdentity);
		string GetTypeName(FieldType ftType);
	}

}
