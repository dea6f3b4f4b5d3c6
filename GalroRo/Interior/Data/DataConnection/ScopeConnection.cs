using System.Data;

namespace GalroRo.Interior.Data.DataConnection
{
    /// <summary>
    /// A connection shared by nested scopes. The first scope entered opens a connection from the
    /// factory and begins a transaction; the last one left commits it, or rolls it back when any
    /// scope left with rollback, and closes the connection. Scopes are entered through
    /// <see cref="OpenConnection"/>.
    /// </summary>
    public class ScopeConnection
    {
        #region Members

        private readonly IDataObjectFactory _dofFactory;
        private readonly string _strFileName;

        private IDbConnection _conScope = null;
        private IDbTransaction _trnScope = null;
        private int _intDepth = 0;
        private bool _bRollback = false;

        #endregion

        #region Constructor(s)

        /// <param name="dofFactory">Makes the connection and the commands.</param>
        /// <param name="strFileName">The database file passed to the factory; null for a server source.</param>
        public ScopeConnection(IDataObjectFactory dofFactory, string strFileName)
        {
            _dofFactory = dofFactory;
            _strFileName = strFileName;
        }

        #endregion

        #region Properties

        public IDataObjectFactory Factory
        {
            get { return _dofFactory; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enters a scope; close it once, with or without rollback (Dispose closes without).
        /// </summary>
        public ScopeInstance OpenConnection()
        {
            return new ScopeInstance(this);
        }

        #endregion

        #region Internal members

        internal IDbConnection _Connection
        {
            get { return _conScope; }
        }

        internal IDbTransaction _Transaction
        {
            get { return _trnScope; }
        }

        internal void _ScopeEnter()
        {
            if (_intDepth == 0)
            {
                _conScope = _dofFactory.CreateConnection(_strFileName);
                try
                {
                    if (_conScope.State != ConnectionState.Open)
                    {
                        _conScope.Open();
                    }
                    _trnScope = _conScope.BeginTransaction();
                }
                catch
                {
                    _conScope.Dispose();
                    _conScope = null;
                    throw;
                }
                _bRollback = false;
            }
            _intDepth++;
        }

        /// <summary>
        /// The last exit ends the transaction and always releases the connection, so a commit that
        /// throws leaves no scope open, and the rollback close that follows it does nothing.
        /// </summary>
        internal void _ScopeExit(bool bRollback)
        {
            if (_intDepth == 0)
            {
                return;
            }

            _bRollback = _bRollback || bRollback;
            if (--_intDepth > 0)
            {
                return;
            }

            try
            {
                if (_bRollback)
                {
                    _trnScope.Rollback();
                }
                else
                {
                    _trnScope.Commit();
                }
            }
            finally
            {
                _trnScope.Dispose();
                _trnScope = null;
                _conScope.Dispose();
                _conScope = null;
            }
        }

        #endregion
    }
}
