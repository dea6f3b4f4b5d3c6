namespace GalroRo.Interior.Data.SchemaModel
{
	/// <summary>
	/// Table interface; describes tables in the schema.
	/// </summary>
	public interface ITable
	{
		/// <summary>
		/// Name identifies the table in the schema.
		/// </summary>
		string Name { get; }
		IFieldCollection Fields { get; }
	}

}
