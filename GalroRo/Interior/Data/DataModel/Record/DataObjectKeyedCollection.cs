namespace GalroRo.Interior.Data.DataModel.Record {
	using System.Data;
	using System.Collections.Generic;

	using GalroRo.Interior.Data.DataModel.TypedAdaptor;
	using GalroRo.Interior.Data.DataModel.DataExchange;

	/// <summary>
	/// Adds a key-to-record dictionary kept in step with the live list through the _Collection
	/// hooks; deleted records are not in it.
	/// </summary>
	public class DataObjectKeyedCollection<TKey, TObject> : DataObjectCollection<TObject>, IDataObjectKeyedCollection where TKey : KeyObject where TObject : DataObjectKeyed<TKey> {

		//Members
		private readonly Dictionary<TKey, TObject> _dictKey = new Dictionary<TKey, TObject>(new DataObjectEqualityComparer<TKey>());
		private readonly DatumContainerAccessor _doaKeyAccessor = null;
		
		//Constructors
		public DataObjectKeyedCollection() {

			//Get Meta information
			_doaKeyAccessor = DataExchangeManager.Instance.GetObjectAccessor(typeof(TKey));
			if(_doaKeyAccessor.HaveAutoFields) _AutosEnable();
		}

		//Properties
		public TObject this[TKey tKey] { //Find object from key

			get { return this.FindObject(tKey); }
		}

		//Methods
		protected internal TObject FindFetch(TKey tKey, AdaptorFetchKeyed<TKey, TObject> afkAdaptor) {
		
			TObject doObject = FindObject(tKey);

			// A fetched record is taken as the last one in the list, so Fill must append through
			// this collection.
			if(doObject == null) { //Try to find it using key

				if(afkAdaptor.Fill(tKey, this) > 0) {

					doObject = this[this.Count - 1];
				}
			}

			return doObject;
		}

		protected internal override void AddObject(TObject tObject) {

			//Check / Create / Update Autos
			_AutosCheckObject(_doaKeyAccessor, tObject.Key);

			//Verify key doesn't already exist before attempting to add
			if(_dictKey.ContainsKey(tObject.Key)) {
				throw new DataException("Key already exists");
			}

			//Actually add the object
			base.AddObject(tObject);
		}

		protected internal bool ContainsObject(TKey tKey) { //Does collection contain object for key?

			return _dictKey.ContainsKey(tKey);
		}

		protected internal TObject FindObject(TKey tKey) { //Find object from key

			TObject doObject;

			_dictKey.TryGetValue(tKey, out doObject);

			return doObject;
		}

		internal bool _ReindexDataObject(TObject tObject, TKey tNewKey) {

			// Equal keys need no change and return false; a new key already in use throws before
			// the old entry is removed, so the dictionary is left untouched.
			if(_doaKeyAccessor.ObjectCompare(tObject.Key, tNewKey) != 0) {
				
				//Before removing the current key check new key is unique
				if(_dictKey.ContainsKey(tNewKey)) {

					throw new DataException("Key already exists");
				}

				_dictKey.Remove(tObject.Key);
				_dictKey.Add(tNewKey, tObject);

				return true;
			} else {

				return false;
			}
		}

		#region IDataObjectKeyedCollection Members

		DatumContainerAccessor IDataObjectKeyedCollection.KeyAccessor { //Key IDatum Container meta info accessor

			get { return _doaKeyAccessor; }
		}

		bool IDataObjectKeyedCollection.ReindexDataObject(DataObject objDataObject, KeyObject objKeyObject) { //Update dictionary for key change

			return _ReindexDataObject((TObject)objDataObject, (TKey)objKeyObject);
		}

		#endregion

		internal override void _CollectionAdded(TObject tObject) {

			// Dictionary.Add throws on a duplicate key; DbLoadObject has no check of its own, so
			// loading two records with one key fails here.
			_dictKey.Add(tObject.Key, tObject);
		}

		internal override void _CollectionRemoved(TObject tObject) {
	
			//Remove from Keyed access dictionary
			_dictKey.Remove(tObject.Key);
		}

		internal override void _CollectionDeleted(TObject tObject) {

			//Remove from Keyed access dictionary
			_dictKey.Remove(tObject.Key);
		}

		internal override void _CollectionCleared() {
		
			//Remove from Keyed access dictionary
			_dictKey.Clear();
		}
	}
}
