namespace GalroRo.Interior.Data.DataModel.Field
{

	/// <summary>
	/// Enumerates version types available to printing objects.
	/// </summary>
	/// <remarks>
	/// Based on DataRowVersion enumeration.
	/// </remarks>
	public enum DataVersion
	{
		/// <summary>
		/// The spelling Origional is part of the public contract, so renaming it breaks callers.
		/// </summary>
		Origional,
		Changed,
		New
	}

}
