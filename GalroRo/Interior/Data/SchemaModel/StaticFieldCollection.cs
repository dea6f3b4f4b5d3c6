using System;
using System.Collections.Generic;
using System.Collections;

using GalroRo.Interior.Data.SchemaModel;


namespace GalroRo.Interior.Data.SchemaModel
{
    /// <summary>
    /// A read-only, ordered set of fields. Each field is given its position when the collection is
    /// built from records.
    /// </summary>
    public class StaticFieldCollection : IFieldCollection, IEnumerable<StaticField>
    {
        #region Members

        List<StaticField> _afldFields = new List<StaticField>();

        #endregion Members

        #region Constructors

        public StaticFieldCollection(FieldRecord[] afrFields)
        {
            for (int i = 0;  i < afrFields.Length;  i++)
            {
                // The index passed to each StaticField is its position in this array.
                _afldFields.Add(new StaticField(i, afrFields[i]));
            }
        }

        public StaticFieldCollection(FieldRecord frField)
        {
            _afldFields.Add(new StaticField(0, frField));
        }

        internal StaticFieldCollection(IEnumerable<FieldRecord> lstFields)
        {
            int i = 0;
            foreach (FieldRecord frField in lstFields)
            {
                _afldFields.Add(new StaticField(i, frField));
                i++;
            }
        }

        /// <summary>
        /// Internal supplimentry constructor which allows other parts of the framework
        /// to create StaticField collections.
        /// </summary>
        /// <param name="afldFields">List of elements to create a collection from.</param>
        internal StaticFieldCollection(IEnumerable<StaticField> afldFields)
        {
            // Existing fields keep their original index, which may not match their position in
            // this subset.
            _afldFields.AddRange(afldFields);
        }

        #endregion Constructors

        #region Properties

        public int Count
        {
            get { return _afldFields.Count; }
        }

        /// <summary>
        /// The Field directly refetenced by the index.
        /// </summary>
        /// <param name="intIndex">Zero-based index of the field in the collection.</param>
        /// <returns>The field at the specified index.</returns>
        public StaticField this[int intIndex]
        {
            get { return _afldFields[intIndex]; }
        }

        IField IFieldCollection.this[int intIndex]
        {
            get { return _afldFields[intIndex]; }
        }

        /// <summary>
        /// The reference field directly by the unique Field name.
        /// </summary>
        public StaticField this[string strName]
        {
            // Throws for an unknown name because IndexOf returns -1; use Find to get null instead.
            get { return _afldFields[IndexOf(strName)]; }
        }

        /// <summary>
        /// Returns the Field with the specified name, or null if it doesn't exist.
        /// </summary>
        /// <param name="strName">The name to find.</param>
        /// <returns>The found Field, or null.</returns>
        public StaticField Find(string strName)
        {
            int intIndex = IndexOf(strName);

            if (intIndex != -1)
            {
                return _afldFields[intIndex];
            }
            return null;
        }

        /// <summary>
        /// Returns a value indicating whether there [Field] in the cillection matching
        /// the specified name.
        /// </summary>
        /// <param name="strName">The name to match, case-insensitive.</param>
        /// <returns>True if matched, or false.</returns>
        public bool Contains(string strName)
        {
            return (IndexOf(strName) != -1);
        }

        /// <summary>
        /// Returns the index of the first occurance of the specified Field.
        /// </summary>
        /// <param name="fdFind">The Field to find.</param>
        /// <returns>The zero-based index or -1 if it can't be found.</returns>
        public int IndexOf(StaticField fdFind)
        {
            return _afldFields.IndexOf(fdFind);
        }

        /// <summary>
        /// Returns the index of the field which has the specified name. Case-Insensitive.
        /// </summary>
        /// <param name="strName">The name of the Field to find.</param>
        /// <returns>The zero-based index or -1 if it can't be found.</returns>
        public int IndexOf(string strName)
        {
            // A linear scan that returns the first name match, ignoring case.
            for (int i = 0; i < _afldFields.Count; i++)
            {
                if (string.Compare(strName, _afldFields[i].Name, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion Methods

        #region Statics

        /// <summary>
        /// A null collection and an empty one are both treated as empty.
        /// </summary>
        public static bool IsNullOrEmpty(StaticFieldCollection fcCheck)
        {
            if (fcCheck == null)
            {
                return true;
            }
            else if (fcCheck.Count == 0)
            {
                return true;
            }
            return false;
        }

        #endregion Statics

        #region Implement : IEnumerable

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _afldFields.GetEnumerator();
        }

        IEnumerator<StaticField> IEnumerable<StaticField>.GetEnumerator()
        {
            return _afldFields.GetEnumerator();
        }

        #endregion Implement : IEnumerable
    }
}
