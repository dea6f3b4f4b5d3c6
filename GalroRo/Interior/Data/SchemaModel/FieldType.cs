/*
 * Column data types, which IDataObjectFactory uses to build typed parameters and type names.
 */
namespace GalroRo.Interior.Data.SchemaModel
{

	/// <summary>
	/// Enumerates the available field data types.
	/// </summary>
	public enum FieldType
	{
		/// <summary>
		/// An unset FieldType is Char, the zero value, not Unknown.
		/// </summary>
		Char,		
		NChar,		
		VarChar,		
		NVarChar,		
		Float,		
		Decimal,		
		Money,		
		SmallMoney,		
		Real,		
		BigInt,		
		Integer,		
		SmallInt,		
		TinyInt,		
		Text,		
		NText,		
		Binary,		
		VarBinary,		
		Image,		
		Bit,		
		DateTime,		
		SmallDateTime,		
		Timestamp,		
		UniqueIdentifier,		
		Unknown
	}

}
