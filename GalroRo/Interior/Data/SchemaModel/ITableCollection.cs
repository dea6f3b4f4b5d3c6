using System.Collections;
using System.Collections.Generic;

namespace GalroRo.Interior.Data.SchemaModel
{
	/// <summary>
	/// Keyed collection of tables, forming part of the schema.
	/// </summary>
	/// <remarks>
	/// Implemented to provide safe access to tables via the table's name.
	/// </remarks>
	public interface ITableCollection : IEnumerable
	{
		int Count { get; }
		/// <summary>
		/// The indexer takes a position, not a table name.
		/// </summary>
		ITable this[int intIndex] { get; }
	}

}
