using GalroRo.Interior.Data.DataModel.DataExchange;

namespace GalroRo.Interior.Data.DataModel.Record
{
	/// <summary>
	/// Specialised keyed collection interface where the key is based on state information held within contained DataRecords.
	/// </summary>
	/// <remarks>
	///	Provides extra Data Record-specific functionality to the keyed collection interface, notably: an algorithm to efficiently re-index
	///	collection items within the collection when their keys are changed, and a property to expose the collection's common Key Accessor.
	///	</remarks>
	internal interface IDataObjectKeyedCollection : IDataObjectCollection
	{
		/// <summary>
		/// One accessor shared by every item, so all keys are built the same way.
		/// </summary>
		DatumContainerAccessor KeyAccessor { get; }
		/// <summary>
		/// Moves the object to the entry for its new key after a key value changes, rather than
		/// rebuilding the collection.
		/// </summary>
		bool ReindexDataObject(DataObject objDataObject, KeyObject objKeyObject);
	}

}
