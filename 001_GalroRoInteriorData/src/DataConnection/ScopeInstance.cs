using System;
using System.Data;
using System.Data.Common;


namespace GalroRo.Interior.Data.DataConnection
{
    /// <summary>
    /// Enters the owning scope when created and leaves it once; a using block therefore exits
    /// without rollback.
    /// </summary>
    public class ScopeInstance : IDisposable
    {
        private ScopeConnection _dsOwner;

        internal ScopeInstance(ScopeConnection dofDataObjects)
        {
            _dsOwner = dofDataObjects;
            _dsOwner._ScopeEnter();
        }

        public void Dispose()
        {
            Close(false);
        }

        public void Close(bool bRollback)
        {
            // Clearing the owner makes a second Close or Dispose do nothing, but Connection and
            // Transaction then throw a NullReferenceException.
            if (_dsOwner != null)
            {
                _dsOwner._ScopeExit(bRollback);
                _dsOwner = null;
            }
        }

        public IDbConnection Connection
        {
            get { return _dsOwner._Connection; }
        }

        public IDbTransaction Transaction
        {
            get { return _dsOwner._Transaction; }
        }
    }
}
