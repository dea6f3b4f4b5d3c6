/*
 * Holds the accessors that a data object type needs for writeback, taken from DataExchangeManager,
 * plus a second accessor for its key type when the object has a key. Three MacroPair instances,
 * for update, insert and delete, reach those accessors through their parent. Each instance builds
 * its own command and reader mappers on first use. Every key step is skipped, or yields null or
 * false, when the type has no key.
 */
namespace GalroRo.Interior.Data.DataModel.DataExchange { //Macros for writeback of non-typical objects
	using System;
	using System.Data;

	using GalroRo.Interior.Data.DataModel.Record;
	using GalroRo.Interior.Data.DataModel.Field;

	internal class MacroUpdate {

		//Members
		private DatumContainerAccessor _doaKey = null;
		private DatumContainerAccessor _doaObject = null;

		private MacroPair _mpUpdate = null;
		private MacroPair _mpInsert = null;
		private MacroPair _mpDelete = null;

		//Constructors
		public MacroUpdate(Type typeDataObject) {

			_doaObject = DataExchangeManager.Instance.GetObjectAccessor(typeDataObject);
			
			// Without a key, _doaKey stays null, and that null is what each later method checks.
			if(_doaObject.HaveKey()) {

				_doaKey = DataExchangeManager.Instance.GetObjectAccessor(_doaObject.KeyType);
			}

			//create sub macros
			_mpUpdate = new MacroPair(this);
			_mpInsert = new MacroPair(this);
			_mpDelete = new MacroPair(this);
		}

		//Methods
		public MacroPair Update {

			get { return _mpUpdate; }
		}

		public MacroPair Insert {

			get { return _mpInsert; }
		}

		public MacroPair Delete {

			get { return _mpDelete; }
		}

		public KeyObject CreateKey() {

			if(_doaKey != null) {

				return (KeyObject)_doaKey.CreateInstance();
			} else {

				return null;
			}
		}

		/// <summary>
		/// Creates a fresh key instance and copies the source key's values into it, so the result
		/// is a separate object.
		/// </summary>
		public KeyObject CopyKey(KeyObject koSource) {

			if(_doaKey != null) {

				KeyObject koCreate = (KeyObject)_doaKey.CreateInstance();

				_doaKey.ObjectSetFrom(koCreate, koSource);

				return koCreate;
			} else {

				return null;
			}		
		}

		public DatumContainer CreateDataObject() {

			return _doaObject.CreateInstance();
		}

		public DatumContainer CreateDataObject(KeyObject objKey) {

			return _doaObject.CreateInstance(objKey);
		}

		/// <summary>
		/// Reports the higher of the object's and its key's versions by comparing their integer
		/// values.
		/// </summary>
		public DataVersion GetObjectVersion(DataObject doObject) {

			DataVersion dvMax = _doaObject.GetVersion(doObject);

			if(_doaKey != null) {

				dvMax = (DataVersion)Math.Max((int)dvMax, (int)_doaKey.GetVersion(_doaObject.GetKey(doObject)));
			}

			return dvMax;
		}

		/// <summary>
		/// Key auto fields load first, and the result is true only when the key accessor reports
		/// loading at least one of them. The object's own auto fields load regardless.
		/// </summary>
		public bool AutoFieldsLoad(DataObject doObject, Decimal decID) {

			bool bKeyUsed = false;

			if(_doaKey != null) {

				bKeyUsed = (_doaKey.AutoFieldsLoad(_doaObject.GetKey(doObject), decID) > 0);
			}
			_doaObject.AutoFieldsLoad(doObject, decID);

			return bKeyUsed;
		}

		public bool AutoFieldsLoad(DataObject doObject, KeyObject doKey, Decimal decID) {
			
			bool bKeyUsed = false;

			if(_doaKey != null) {

				bKeyUsed = (_doaKey.AutoFieldsLoad(doKey, decID) > 0);
			}
			_doaObject.AutoFieldsLoad(doObject, decID);

			return bKeyUsed;
		}

		internal DatumContainerAccessor DOAKey {

			get { return _doaKey; }
		}

		internal DatumContainerAccessor DOAObject {

			get { return _doaObject; }
		}
	}

	/// <summary>
	/// Maps one kind of operation between a data object and a command or reader; mappers are
	/// created on first use and reused afterwards.
	/// </summary>
	internal class MacroPair {

		//Members
		private ObjectMapCommand _omcCommandKey = null,
			_omcCommandObject = null;

		private ObjectMapReader _omrReaderKey = null,
			_omrReaderObject = null;
		
		//Member
		private MacroUpdate _muParent = null;

		public MacroPair(MacroUpdate muParent) {

			_muParent = muParent;
		}

		/// <summary>
		/// Key parameters are written before object parameters into the same command, and the
		/// return value reflects only what the key mapping reported.
		/// </summary>
		public bool ObjectToParameters(DataObject doObject, IDbCommand cmdDest) {

			bool bKeyUsed = false;

			if(_muParent.DOAKey != null) {

				if(_omcCommandKey == null) _omcCommandKey = new ObjectMapCommand(_muParent.DOAKey);
				bKeyUsed = _omcCommandKey.DataObjectToParameters(cmdDest, _muParent.DOAObject.GetKey(doObject));
			}

			if(_omcCommandObject == null) _omcCommandObject = new ObjectMapCommand(_muParent.DOAObject);
			_omcCommandObject.DataObjectToParameters(cmdDest, doObject);

			return bKeyUsed;
		}


		public bool ReaderToKey(ReaderContext rdrSource, KeyObject koKey) {

			if(_muParent.DOAKey != null) {
				
				if(_omrReaderKey == null) _omrReaderKey = new ObjectMapReader(_muParent.DOAKey);
				return _omrReaderKey.ReaderToDataObject(rdrSource, koKey);
			} else {

				return false;
			}
		}

		public void ReaderToObject(ReaderContext rdrSource, DataObject doObject) {

			if(_omrReaderObject == null) _omrReaderObject = new ObjectMapReader(_muParent.DOAObject);
			_omrReaderObject.ReaderToDataObject(rdrSource, doObject);
		}

		/// <summary>
		/// Marks the key as saved, when there is one, and then the object.
		/// </summary>
		public void ObjectSaved(DataObject doObject) {

			if(_muParent.DOAKey != null) {

				_muParent.DOAKey.SetDataSaved(_muParent.DOAObject.GetKey(doObject));
			}
			_muParent.DOAObject.SetDataSaved(doObject);
		}
	}
}
