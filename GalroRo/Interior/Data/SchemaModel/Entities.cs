namespace GalroRo.Interior.Data.SchemaModel
{
    /// <summary>
    /// The schema of a database: its tables, with names unique without regard to case.
    /// </summary>
    public class Entities
    {
        #region Members

        private readonly TableCollection _tcTables = new TableCollection();

        #endregion

        #region Constructor(s)

        public Entities()
        {
        }

        #endregion

        #region Properties

        public TableCollection Tables
        {
            get { return _tcTables; }
        }

        #endregion
    }
}
