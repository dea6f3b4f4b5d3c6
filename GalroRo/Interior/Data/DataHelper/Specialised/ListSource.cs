using System.Collections;
using System.ComponentModel;
using System.Data;

namespace GalroRo.Interior.Data.DataHelper.Specialised
{
    /// <summary>
    /// A lookup list of codes and their names, in the order added, that binds to list controls:
    /// DataSource = the list, ValueMember "Code", DisplayMember "Name".
    /// </summary>
    public class ListSource : IListSource
    {
        #region Members

        private readonly DataTable _dtEntries = new DataTable("ListSource");

        #endregion

        #region Constructor(s)

        public ListSource()
        {
            _dtEntries.Columns.Add("Code", typeof(object));
            _dtEntries.Columns.Add("Name", typeof(string));
        }

        #endregion

        #region Methods

        public void Add(object objCode, string strName)
        {
            _dtEntries.Rows.Add(objCode, strName);
        }

        #endregion

        #region IListSource Members

        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }

        IList IListSource.GetList()
        {
            return ((IListSource)_dtEntries).GetList();
        }

        #endregion
    }
}
