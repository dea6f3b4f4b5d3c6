/*
 * Describes one schema column for read-only use, reached through ITable.Fields and comparable via
 * IComparable, covering type, size, identity and constraint settings.
 */
using System;

namespace GalroRo.Interior.Data.SchemaModel
{

	/// <summary>
	/// Field interface; describes fields in the schema.
	/// </summary>
	public interface IField : IComparable
	{
		int Ordinal { get; }
		string Name { get; }
		FieldType FieldType { get; }
		/// <summary>
		/// A System.Type, separate from the FieldType enumeration value above.
		/// </summary>
		Type DataType { get; }
		int Size { get; }
		int NumericPrecision { get; }
		int NumericScale { get; }
		bool Identity { get; }
		int IdentitySeed { get; }
		int IdentityStep { get; }
		bool AllowNull { get; }
		bool ReadOnly { get; }
		bool Unique { get; }
		bool Key { get; }
		bool Auto { get; }
		string DefaultValue { get; }
		bool IsAuto { get; }
		bool IsIdentifier { get; }
	}

}
