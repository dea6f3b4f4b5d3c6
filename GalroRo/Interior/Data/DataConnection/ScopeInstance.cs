/*
 * Wraps a ScopeConnection for one scope. Construction enters the owner's scope, and Close or
 * Dispose exits it once with a rollback flag. Connection and Transaction read the owner's current
 * connection and transaction.
 */
using System;
using System.Data;
using System.Data.Common;


namespace GalroRo.Interior.Data.DataConnection
{
    public class ScopeInstance : IDisposable
    {
        private ScopeConnection _scOwner;

        internal ScopeInstance(ScopeConnection scOwner)
        {
            _scOwner = scOwner;
            _scOwner._ScopeEnter();
        }

        public void Dispose()
        {
            Close(false);
        }

        public void Close(bool bRollback)
        {
            if (_scOwner != null)
            {
                _scOwner._ScopeExit(bRollback);
                // Clearing the owner makes later Close or Dispose calls do nothing. After that,
                // reading Connection or Transaction throws NullReferenceException.
                _scOwner = null;
            }
        }

        public IDbConnection Connection
        {
            get { return _scOwner._Connection; }
        }

        public IDbTransaction Transaction
        {
            get { return _scOwner._Transaction; }
        }
    }
}
