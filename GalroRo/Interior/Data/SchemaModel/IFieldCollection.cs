using System.Collections;
using System.Collections.Generic;

namespace GalroRo.Interior.Data.SchemaModel
{
	/// <summary>
	/// Keyed collection of fields, forming part of the schema.
	/// </summary>
	/// <remarks>
	/// Implemented to provide safe access to fields via the field's name.
	/// </remarks>
	public interface IFieldCollection : IEnumerable
	{
		int Count { get; }
		/// <summary>
		/// The indexer takes a position, not a field name.
		/// </summary>
		IField this[int intIndex] { get; }
	}

}
