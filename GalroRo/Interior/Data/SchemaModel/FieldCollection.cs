/*
 * Keeps the ordered fields of a Table schema, with names unique regardless of case and each
 * field's Ordinal equal to its list position. Adds, inserts, removals and moves renumber fields
 * from the first changed position and report each change to the owning Table through
 * OnFieldChanged.
 */
namespace GalroRo.Interior.Data.SchemaModel {
	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	
	using GalroRo.Interior.Data.SchemaModel;
	
	/// <summary>
	/// FieldCollection
	/// 
	/// Manage a collection of Fields in the Table schema.
	/// 
	/// </summary>
	public class FieldCollection : IFieldCollection {

		//Members
		private Table _etOwner;
		private List<Field> _afldFields = new List<Field>();
	
		//Constructors
		internal FieldCollection(Table etOwner) {

			_etOwner = etOwner;
		}

		/// <summary>
		/// Ordinals follow the order of the records, starting at 0; names are not checked for
		/// duplicates here, and no change is reported.
		/// </summary>
		internal FieldCollection(Table etOwner, IEnumerable<FieldRecord> lstFields) {

			int intOrdinal = 0;
			_etOwner = etOwner;

			//Data model
			Field fldAdd;
			foreach(FieldRecord frdField in lstFields) {

				fldAdd = new Field(intOrdinal, frdField);
				fldAdd.SetParent(this);

				_afldFields.Add(fldAdd);
				intOrdinal++;
			}
		}

		//Properties
		public int Count {

			get { return _afldFields.Count; }
		}

		public Field this[int intIndex] {

			get { return _afldFields[intIndex]; }
		} 

		IField IFieldCollection.this[int intIndex] {

			get { 
				
				return _afldFields[intIndex]; 
			}

		} 

		/// <summary>
		/// A missing name gives an index of -1, which makes the list indexer throw
		/// ArgumentOutOfRangeException; Find returns null instead.
		/// </summary>
		public Field this[string strName] {

			get { 
				
				return _afldFields[IndexOf(strName)]; 
			}

		} 

		//Methods
		public Field Add(string strName) {

			_CheckName(strName);

			// New fields are VarChar and take the next ordinal, which matches their position at
			// the end.
			Field fldAdd = new Field(_afldFields.Count, new FieldRecord(strName, FieldType.VarChar));
			fldAdd.SetParent(this);

			_afldFields.Add(fldAdd);

			//Notify
			_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Added, fldAdd);

			return fldAdd;
		}

		public Field Insert(int intIndex, string strName) {

			_CheckName(strName);

			// The ordinal set here is corrected by the renumbering below: inserting X at 1 into A,
			// B, C gives A, X, B, C, with ordinals 1 to 3 reassigned.
			Field fldAdd = new Field(_afldFields.Count, new FieldRecord(strName, FieldType.VarChar));
			fldAdd.SetParent(this);

			_afldFields.Insert(intIndex, fldAdd);

			//Update indexes
			_SetOrdinals(intIndex);

			//Notify
			_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Added, fldAdd);

			return fldAdd;
		}

		public void Remove(Field fldRemove) {

			int intIndex = IndexOf(fldRemove);
			// The Removed notice is raised before renumbering, so at that point the later fields
			// still carry their old ordinals.
			if(intIndex != -1) {

				_afldFields.RemoveAt(intIndex);
				fldRemove.SetParent(null);

				//Notify
				_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Removed, fldRemove);

				//Update remaining indexes
				_SetOrdinals(intIndex);
			}
		}

		public void Remove(string strName) {

			int intIndex = IndexOf(strName);
			if(intIndex != -1) {

				Field fldRemove = _afldFields[intIndex];
				_afldFields.RemoveAt(intIndex);
				fldRemove.SetParent(null);

				//Notify
				_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Removed, fldRemove);

				//Update remaining indexes
				_SetOrdinals(intIndex);
			}
		}

		public Field Find(string strName) {

			int intIndex = IndexOf(strName);
			if(intIndex != -1) {

				return _afldFields[intIndex];
			}

			return null;
		}
	
		public bool Contains(string strName) {

			return (IndexOf(strName) != -1);
		}

		public int IndexOf(Field fdFind) {

			return _afldFields.IndexOf(fdFind);
		}

		public int IndexOf(string strName) {
		
			// Passing true as the ignoreCase argument of string.Compare makes lookups
			// case-insensitive, matching the duplicate check in _CheckName.
			return _afldFields.FindIndex(delegate (Field fld) { return (string.Compare(strName, fld.Name, true) == 0); });
		}

		public IEnumerator<Field> GetEnumerator() {

			return _afldFields.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {

			return _afldFields.GetEnumerator();
		}

		internal void _CheckName(string strName) {

			if(_afldFields.Find(delegate (Field fld) { return (string.Compare(strName, fld.Name, true) == 0); }) != null) {
				
				throw new DuplicateNameException("A field with the name '" + strName + "' already exists.");
			}
		}

		internal void _FieldChanged(Field fldChange) {

			//Notify
			_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Changed, fldChange);
		}

		/// <summary>
		/// Moves a field one place earlier, reported as a Removed notice and then an Added notice.
		/// Renumbering from the new index covers both swapped fields. Returns false when the field
		/// is absent or already first.
		/// </summary>
		internal bool _RowMoveUp(Field fldMove) {

			int intIndex = _afldFields.IndexOf(fldMove);
			if(intIndex != -1) {

				if(intIndex > 0) {

					_afldFields.RemoveAt(intIndex);

					//Notify
					_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Removed, fldMove);

					_afldFields.Insert(intIndex - 1, fldMove);

					//Update indexes
					_SetOrdinals(intIndex - 1);

					//Notify
					_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Added, fldMove);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Moving A down in A, B, C gives B, A, C, and renumbering starts at A's old index, which B
		/// now holds. Returns false when the field is absent or already last.
		/// </summary>
		internal bool _RowMoveDown(Field fldMove) {

			int intIndex = _afldFields.IndexOf(fldMove);
			if(intIndex != -1) {

				if(intIndex < _afldFields.Count - 1) {

					_afldFields.RemoveAt(intIndex);

					//Notify
					_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Removed, fldMove);

					_afldFields.Insert(intIndex + 1, fldMove);

					//Update indexes
					_SetOrdinals(intIndex);

					//Notify
					_etOwner.OnFieldChanged(Table.FieldChangeArgs.Action.Added, fldMove);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Fields before the start index are left unchanged, so callers pass the lowest position
		/// that changed.
		/// </summary>
		internal void _SetOrdinals(int intStartIndex) {

			for(int intIndex = intStartIndex; intIndex < _afldFields.Count; intIndex++) {

				_afldFields[intIndex].Ordinal = intIndex;
			}
		}
	}
}
