/*
 * Writes TObject instances back to the database for an adaptor that also fetches them. Each public
 * Update opens a scope connection and binds the insert, update, delete and optional identity
 * commands to it with BeginUpdate. It then runs them per object according to the version the
 * update macro reports. It closes the scope with false on success or true on failure, and
 * EndUpdate always unbinds the commands afterwards. CreateCommands must have run before any
 * Update, because BeginUpdate sets properties on the commands it builds. After each save,
 * DbObjectSaved tells the owning collection whether the object was new.
 */
using System;
using System.Data;
using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataModel.DataExchange;
using GalroRo.Interior.Data.DataModel.Field;
using GalroRo.Interior.Data.DataModel.Record;
namespace GalroRo.Interior.Data.DataModel.TypedAdaptor
{
    /// <summary>
    /// Saves objects through three commands: insert, update and delete. The commands are
    /// bound to a connection and transaction only between BeginUpdate and EndUpdate.
    /// </summary>
    public abstract class AdaptorUpdate<TObject> : AdaptorFetch<TObject>
        where TObject : DataObject
    {
        /// <summary>
        /// The three statement commands are built once by CreateCommands from the derived class's
        /// SQL; only their connection and transaction change from one Update call to the next.
        /// </summary>
        private IDbCommand _cmdUpdate = null;
        private IDbCommand _cmdInsert = null;
        private IDbCommand _cmdDelete = null;
        /// <summary>
        /// Stays null unless the constructor decides identities are to be fetched, and every use of
        /// it checks for null first.
        /// </summary>
        private IDbCommand _cmdIdentity = null;
        /// <summary>
        /// Readers over the update and insert commands exist only between BeginUpdate and
        /// EndUpdate, so InsertObject and UpdateObject work only inside that window.
        /// </summary>
        private ReaderContext _rcUpdate = null;
        private ReaderContext _rcInsert = null;
        protected abstract string GetUpdateSQL();
        protected abstract string GetInsertSQL();
        protected abstract string GetDeleteSQL();
        protected AdaptorUpdate(ScopeConnection scSource)
            : base(scSource)
        {
            // FetchIdentityAfterInsert is virtual and is read here in the base constructor, so an
            // override runs before the derived constructor body and cannot rely on fields that
            // body sets. The identity command is created only when this flag, the factory setting
            // and the object type's auto fields all hold.
            if (this.FetchIdentityAfterInsert && this.Source.Factory.UseIdentityCommand)
            {
                DatumContainerAccessor acsObject = DataExchangeManager.Instance.GetObjectAccessor(typeof(TObject));
                if (acsObject.HaveAutoFields)
                {
                    _cmdIdentity = this.Source.Factory.CreateIdentityCommand();
                }
            }
        }
        protected override void Dispose(bool bUserCalled)
        {
            if (!this.Disposed)
            {
                // Commands are disposed only on an explicit dispose and are left alone on the
                // other path; the base class is told in both cases.
                if (bUserCalled)
                {
                    //  do managed cleanup
                    if (_cmdUpdate != null)
                    {
                        _cmdUpdate.Dispose();
                        _cmdUpdate = null;
                    }
                    if (_cmdInsert != null)
                    {
                        _cmdInsert.Dispose();
                        _cmdInsert = null;
                    }
                    if (_cmdDelete != null)
                    {
                        _cmdDelete.Dispose();
                        _cmdDelete = null;
                    }
                    if (_cmdIdentity != null)
                    {
                        _cmdIdentity.Dispose();
                        _cmdIdentity = null;
                    }
                }
            }
            base.Dispose(bUserCalled);
        }
        public void Update(TObject toUpdate)
        {
            //  ensure not disposed
            this._CheckDisposed();
            //  use a scope instance to open connection and call explicit update
            ScopeInstance siConn = null;
            try
            {
                siConn = this.Source.OpenConnection();
                // BeginUpdate comes after the connection opens so the commands get the scope's
                // live connection and transaction. If OpenConnection throws, the finally block
                // still calls EndUpdate, which only sets the bindings to null.
                this.BeginUpdate(siConn);
                MacroUpdate macUpdate;
                DataObjectCollection<TObject> docOwner = toUpdate.Collection as DataObjectCollection<TObject>;
                macUpdate = DataExchangeManager.Instance.GetUpdateMacro(this.GetType(), typeof(TObject));
                // Only New and Changed objects are written; any other version falls through, and
                // the object is neither saved nor reported.
                switch (macUpdate.GetObjectVersion(toUpdate))
                {
                    case DataVersion.New:
                        this.InsertObject(macUpdate, toUpdate);
                        docOwner.DbObjectSaved(toUpdate, true);
                        break;
                    case DataVersion.Changed:
                        this.UpdateObject(macUpdate, toUpdate);
                        docOwner.DbObjectSaved(toUpdate, false);
                        break;
                }
                // Closing with false happens only after every write succeeded; the catch closes
                // with true and rethrows the original exception.
                siConn.Close(false);
            }
            catch
            {
                if (siConn != null)
                {
                    siConn.Close(true);
                }
                throw;
            }
            finally
            {
                this.EndUpdate();
            }
        }
        public void Update(DataObjectCollection<TObject> docTarget)
        {
            //  ensure not disposed
            this._CheckDisposed();
            //  use a scope instance to open connection and call explicit update
            ScopeInstance siConn = null;
            try
            {
                siConn = this.Source.OpenConnection();
                this.BeginUpdate(siConn);
                MacroUpdate macUpdate = DataExchangeManager.Instance.GetUpdateMacro(this.GetType(), typeof(TObject));
                // Deletes run first over the objects the collection hands back for deletion, with
                // DbObjectDeleting called before each delete command executes. After that, the
                // remaining objects are inserted or updated.
                foreach (TObject objCurrent in docTarget.DbProcessDeleteObjects())
                {
                    //  use the current command
                    docTarget.DbObjectDeleting(objCurrent);
                    macUpdate.Delete.ObjectToParameters(objCurrent, _cmdDelete);
                    _cmdDelete.ExecuteNonQuery();
                }
                foreach (TObject objCurrent in docTarget.DbProcessObjects())
                {
                    switch (macUpdate.GetObjectVersion(objCurrent))
                    {
                        case DataVersion.New:
                            this.InsertObject(macUpdate, objCurrent);
                            docTarget.DbObjectSaved(objCurrent, true);
                            break;
                        case DataVersion.Changed:
                            this.UpdateObject(macUpdate, objCurrent);
                            docTarget.DbObjectSaved(objCurrent, false);
                            break;
                    }
                }
                siConn.Close(false);
            }
            catch
            {
                if (siConn != null)
                {
                    siConn.Close(true);
                }
                throw;
            }
            finally
            {
                this.EndUpdate();
            }
        }
        protected virtual bool FetchIdentityAfterInsert
        {
            get { return true; }
        }
        /// <summary>
        /// Adds the three save commands to whatever the fetch base creates; the identity command is
        /// built in the constructor, not here.
        /// </summary>
        internal override void CreateCommands(CommandFactory cfFactory)
        {
            base.CreateCommands(cfFactory);
            _cmdUpdate = cfFactory.CreateCommand(GetUpdateSQL(), this.UsingStoredProceedures);
            _cmdInsert = cfFactory.CreateCommand(GetInsertSQL(), this.UsingStoredProceedures);
            _cmdDelete = cfFactory.CreateCommand(GetDeleteSQL(), this.UsingStoredProceedures);
        }
        private void BeginUpdate(ScopeInstance siConn)
        {
            _cmdUpdate.Connection = siConn.Connection;
            _cmdUpdate.Transaction = siConn.Transaction;
            _cmdInsert.Connection = siConn.Connection;
            _cmdInsert.Transaction = siConn.Transaction;
            _cmdDelete.Connection = siConn.Connection;
            _cmdDelete.Transaction = siConn.Transaction;
            if (_cmdIdentity != null)
            {
                _cmdIdentity.Connection = siConn.Connection;
                _cmdIdentity.Transaction = siConn.Transaction;
            }
            // New reader contexts are made on every call so that they wrap the commands as they
            // are now bound.
            _rcUpdate = new ReaderContext(_cmdUpdate);
            _rcInsert = new ReaderContext(_cmdInsert);
        }
        private void EndUpdate()
        {
            _cmdUpdate.Connection = null;
            _cmdUpdate.Transaction = null;
            _cmdInsert.Connection = null;
            _cmdInsert.Transaction = null;
            _cmdDelete.Connection = null;
            _cmdDelete.Transaction = null;
            if (_cmdIdentity != null)
            {
                _cmdIdentity.Connection = null;
                _cmdIdentity.Transaction = null;
            }
            _rcUpdate = null;
            _rcInsert = null;
        }
        private void InsertObject(MacroUpdate macUpdate, TObject toUpdate)
        {
            macUpdate.Insert.ObjectToParameters(toUpdate, _cmdInsert);
            try
            {
                // The insert runs as a reader so that values the statement returns in a first row
                // are copied back into the object; later rows are not read.
                _rcInsert.ExecuteRead(true);
                if (_rcInsert.NextRow())
                {
                    macUpdate.Insert.ReaderToObject(_rcInsert, toUpdate);
                }
            }
            finally
            {
                // EndRead in finally closes the reader even when reading fails, and the identity
                // command runs only after this, once the reader is finished.
                _rcInsert.EndRead();
            }
            // Identity values are loaded before ObjectSaved, so the object is marked saved with
            // its auto fields already filled.
            this.IdentityProcess(macUpdate, toUpdate);
            macUpdate.Insert.ObjectSaved(toUpdate);
        }
        private void UpdateObject(MacroUpdate macUpdate, TObject toUpdate)
        {
            macUpdate.Update.ObjectToParameters(toUpdate, _cmdUpdate);
            try
            {
                _rcUpdate.ExecuteRead(true);
                if (_rcUpdate.NextRow())
                {
                    macUpdate.Update.ReaderToObject(_rcUpdate, toUpdate);
                }
            }
            finally
            {
                _rcUpdate.EndRead();
            }
            macUpdate.Update.ObjectSaved(toUpdate);
        }
        private void IdentityProcess(MacroUpdate macUpdate, TObject toUpdate)
        {
            if (_cmdIdentity != null)
            {
                // The scalar is unboxed straight to Decimal, so the identity command must return a
                // boxed Decimal; a result of any other type throws here.
                Decimal dcIdentity = (Decimal)_cmdIdentity.ExecuteScalar();
                macUpdate.AutoFieldsLoad(toUpdate, dcIdentity);
            }
        }
    }
}
