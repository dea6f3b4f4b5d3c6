using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalroRo.Interior.Forms.Collections
{
    /// <summary>
    /// A list of <see cref="ListEntry"/> items, usable as a DataSource.
    /// </summary>
    public class ListEntryCollection : List<ListEntry>
    {
        #region Constructors

        public ListEntryCollection()
        {
        }

        /// <summary>
        /// One entry per item of <paramref name="ieSource"/>: the value is the item and the name is
        /// its property <paramref name="strNameMember"/>.
        /// </summary>
        public ListEntryCollection(IEnumerable ieSource, string strNameMember)
        {
            foreach (object objItem in ieSource)
            {
                PropertyDescriptor pdName = TypeDescriptor.GetProperties(objItem)[strNameMember];
                Add(new ListEntry(Convert.ToString(pdName.GetValue(objItem)), objItem));
            }
        }

        #endregion
    }
}
