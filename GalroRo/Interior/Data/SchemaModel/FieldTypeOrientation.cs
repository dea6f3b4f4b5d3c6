namespace GalroRo.Interior.Data.SchemaModel
{

	/// <summary>
	/// Classifies data types to a broad orientation type.
	/// </summary>
	public enum FieldTypeOrientation
	{
		/// <summary>
		/// Several field types collapse onto each broad orientation.
		/// </summary>
		Text,
		Numeric,
		DateTime,
		Boolean,
		UniqueIdentifier,
		Binary,
		Unknown
	}

}
