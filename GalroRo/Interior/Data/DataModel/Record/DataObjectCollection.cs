namespace GalroRo.Interior.Data.DataModel.Record {
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using GalroRo.Interior.Data.DataModel.TypedAdaptor;
	using GalroRo.Interior.Data.DataModel.DataExchange;

	/// <summary>
	/// Keeps live records and deleted ones apart; deleted records stay linked to this collection
	/// until DbProcessDeleteObjects hands them out for removal from the database.
	/// </summary>
	public class DataObjectCollection<TObject> : IDataObjectCollection where TObject : DataObject {

		//Members
		private List<TObject> _lstLiveObjects = new List<TObject>();
		private List<TObject> _lstDeletedObjects = new List<TObject>();

		private AutoValue _avAutos = null; 
		private DatumContainerAccessor _doaObjectAccessor = null;
		
		//Constructors
		public DataObjectCollection() {

			//Get Meta information
			_doaObjectAccessor = DataExchangeManager.Instance.GetObjectAccessor(typeof(TObject));
			// Generated values are only handed out when the record type declares auto fields; the
			// keyed subclass may also enable them for its key type.
			if(_doaObjectAccessor.HaveAutoFields) _AutosEnable();
		}

		//Properties
		public int Count {

			get { return _lstLiveObjects.Count; }
		}

		public TObject this[int intIndex] { //Index object

			get { return _lstLiveObjects[intIndex]; }
		}

		//Methods
		protected virtual void ObjectAdded(TObject tObject) {

		}

		protected virtual void ObjectRemoving(TObject tObject, bool bDeleting) {

		} 

		protected virtual void ObjectsCleared() {

		}

		protected internal virtual void DbObjectLoaded(TObject tObject, bool bNew) {

		}

		protected internal virtual void DbObjectSaved(TObject tObject, bool bNew) {

		}

		protected internal virtual void DbObjectDeleting(TObject tObject) {

		}


		/// <summary>
		/// Records are unlinked before the lists are cleared; with bIncludeDeleted false, pending
		/// deletions stay linked and queued.
		/// </summary>
		protected internal void ClearObjects(bool bIncludeDeleted) {

			TObject tObject;

			//Kill this collection
			for(Int32 i = 0; i < _lstLiveObjects.Count; i++) {
				
				tObject = _lstLiveObjects[i];
				tObject.SetCollection(null);
			}
			_lstLiveObjects.Clear();

			//Destroy deleted objects
			if(bIncludeDeleted) {

				//Delete all the objects
				for(Int32 i = 0; i < _lstDeletedObjects.Count; i++) {
				
					tObject = _lstDeletedObjects[i];
					tObject.SetCollection(null);
				}
				_lstDeletedObjects.Clear();
			}
			
			//Notify total clear
			_CollectionCleared();

			ObjectsCleared();
		}

		protected internal virtual void AddObject(TObject tObject) { //Add object to collection

			//Check / Create / Update Autos
			_AutosCheckObject(_doaObjectAccessor, tObject);
			
			//Link to collection
			tObject.SetCollection(this);

			//Add to collection
			_lstLiveObjects.Add(tObject);
			_CollectionAdded(tObject);

			ObjectAdded(tObject);
		}

		protected internal void RemoveObject(TObject tObject) { //Remove object from collection

			int intIndex = _lstLiveObjects.IndexOf(tObject);

			if(intIndex != -1) { //We have it

				//Notify event
				ObjectRemoving(tObject, false);

				//Remove from collection lists
				_lstLiveObjects.RemoveAt(intIndex);
				// A removed record is dropped outright and not queued for deletion, unlike
				// DeleteObject.
				tObject.SetCollection(null);
				_CollectionRemoved(tObject);
			}
		}

		protected internal void DeleteObject(TObject tObject) { //Delete object from collection

			int intIndex = _lstLiveObjects.IndexOf(tObject);

			if(intIndex != -1) { //We have it

				//Notify event
				ObjectRemoving(tObject, true);

				//Remove from collection lists
				_lstLiveObjects.RemoveAt(intIndex);
				// The deleted record keeps its collection link so it can still be written back as
				// a delete.
				_lstDeletedObjects.Add(tObject);
				_CollectionDeleted(tObject);
			}
		}

		protected internal void DeleteAllObjects() {

			TObject tObject;

			while((_lstLiveObjects.Count > 0)) { //We have it

				tObject = _lstLiveObjects[0];

				//Notify event
				ObjectRemoving(tObject, true);

				//Remove from collection lists
				_lstLiveObjects.RemoveAt(0);
				_lstDeletedObjects.Add(tObject);
				_CollectionDeleted(tObject);
			}
		}

		/// <summary>
		/// Loading from the database skips auto value generation and the ObjectAdded hook, because
		/// loaded records already carry stored values.
		/// </summary>
		internal void DbLoadObject(TObject tObject) {

			//Link to collection
			tObject.SetCollection(this);

			//Add to collection
			_lstLiveObjects.Add(tObject);
			_CollectionAdded(tObject);
		}

		internal IEnumerable<TObject> DbProcessObjects() {

			foreach(TObject doObject in _lstLiveObjects) {

				yield return doObject;
			}
		}

		internal IEnumerable<TObject> DbProcessDeleteObjects() {

			TObject doObject;

			// Each record is unlinked and dropped only after the caller resumes the iterator;
			// stopping the enumeration early leaves the current record and the rest queued.
			while(_lstDeletedObjects.Count > 0) {

				//Extract on the way out 
				doObject = _lstDeletedObjects[0];
				yield return doObject;
				
				//Unlink and remove
				doObject.SetCollection(null);
				_lstDeletedObjects.RemoveAt(0);
			}
		}

		internal virtual void _CollectionAdded(TObject tObject) {

		}

		internal virtual void _CollectionRemoved(TObject tObject) {
		}

		internal virtual void _CollectionDeleted(TObject tObject) {

		}

		internal virtual void _CollectionCleared() {

		}

		internal void _AutosEnable() {

			if(_avAutos == null) {

				_avAutos = new AutoValue();
			}
		}

		internal void _AutosCheckObject(DatumContainerAccessor doaUse, DatumContainer tObject) {

			//Init autos on object if autos are expected
			if(_avAutos != null) {

				// The shared counter only advances when at least one auto field took the current
				// value, so records without autos don't use up numbers.
				if(doaUse.AutoFieldsInitialise(tObject, _avAutos.Value) > 0) {

					//Auto was used, inc ready for next generation
					_avAutos.MoveNext();
				}
			}
		}
	}
}
