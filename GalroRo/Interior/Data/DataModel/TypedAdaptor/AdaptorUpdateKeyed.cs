/*
 * Saves keyed data objects by running insert, update and delete statements supplied by a subclass,
 * on top of the keyed fetch adaptor. The commands are created once in CreateCommands. Each Update
 * call opens a connection scope, and BeginUpdate binds every command to that scope's connection
 * and transaction. On success the scope is closed with Close(false); if an exception escapes, it
 * is closed with Close(true) and the exception is rethrown. EndUpdate then always detaches the
 * commands. Inserts and updates may read back one result row that refreshes key and object fields,
 * and an insert can then fetch the database identity value to fill auto fields. The update macro's
 * DataVersion picks the statement, and objects in any other version are skipped.
 */
using System;
using System.Data;
using GalroRo.Interior.Data.DataConnection;
using GalroRo.Interior.Data.DataModel.Field;
using GalroRo.Interior.Data.DataModel.DataExchange;
using GalroRo.Interior.Data.DataModel.Record;

namespace GalroRo.Interior.Data.DataModel.TypedAdaptor
{
    public abstract class AdaptorUpdateKeyed<TKey,TObject> :AdaptorFetchKeyed<TKey,TObject> where TKey : KeyObject where TObject : DataObjectKeyed<TKey>
    {
        #region Sql statements
        #region Virtual Methods
        protected abstract string GetUpdateSQL();
        protected abstract string GetInsertSQL();
        protected abstract string GetDeleteSQL();
        #endregion
        #endregion
        #region Members
        private IDbCommand _cmdUpdate = null;
        private IDbCommand _cmdInsert = null;
        private IDbCommand _cmdDelete = null;
        /// <summary>
        /// Stays null unless the constructor decides identity values must be fetched; each later
        /// identity step checks for null first.
        /// </summary>
        private IDbCommand _cmdIdentity = null;
        /// <summary>
        /// The reader contexts exist only between BeginUpdate and EndUpdate.
        /// </summary>
        private ReaderContext _rcUpdate = null;
        private ReaderContext _rcInsert = null;
        #endregion

        protected AdaptorUpdateKeyed(ScopeConnection scSource)
            : base(scSource)
        {
            // The identity command is built only when three things hold: FetchIdentityAfterInsert
            // is true, the factory uses an identity command, and the key or object type has auto
            // fields. FetchIdentityAfterInsert is virtual and called from this base constructor,
            // so an override runs before the derived constructor body and cannot rely on state
            // that body sets.
            if (FetchIdentityAfterInsert && Source.Factory.UseIdentityCommand)
            {
                DatumContainerAccessor dcaKey = DataExchangeManager.Instance.GetObjectAccessor(typeof(TKey));
                DatumContainerAccessor dcaObject = DataExchangeManager.Instance.GetObjectAccessor(typeof(TObject));

                if (dcaKey.HaveAutoFields || dcaObject.HaveAutoFields)
                {
                    _cmdIdentity = Source.Factory.CreateIdentityCommand();
                }
            }
        }

        public void Update(TObject toUpdate)
        {
            ScopeInstance siConnection = null;

            try
            {
                siConnection = this.Source.OpenConnection();
                // Called inside the try block so the finally clause's EndUpdate detaches the
                // commands whatever happens.
                this.BeginUpdate(siConnection);
                MacroUpdate macUpdate;

                // The object must belong to a DataObjectKeyedCollection<TKey,TObject>, because
                // colOwner is used without a check once an insert or update runs.
                DataObjectKeyedCollection<TKey,TObject> colOwner = toUpdate.Collection as DataObjectKeyedCollection<TKey,TObject>;

                macUpdate = DataExchangeManager.Instance.GetUpdateMacro(this.GetType(), typeof(TObject));

                // This overload never deletes. An object in any other version only opens and
                // closes the scope.
                switch (macUpdate.GetObjectVersion(toUpdate))
                {
                    case DataVersion.New:
                        this.InsertObject(macUpdate,toUpdate);
                        // The flag tells the collection whether the save was an insert (true) or
                        // an update (false).
                        colOwner.DbObjectSaved(toUpdate,true);
                        break;

                    case DataVersion.Changed:
                        this.UpdateObject(macUpdate, toUpdate);
                        colOwner.DbObjectSaved(toUpdate,false);
                        break;
                }
                

                siConnection.Close(false);
            }
            catch
            {
                if(siConnection != null)
                {
                    siConnection.Close(true);
                }

                throw;
            }
            finally
            {
                this.EndUpdate();
            }

        }

        public void Update(DataObjectKeyedCollection<TKey, TObject> docTarget)
        {
            ScopeInstance siConnection = null;

            try
            {
                siConnection = this.Source.OpenConnection();
                this.BeginUpdate(siConnection);
                
                MacroUpdate macUpdate;

                macUpdate = DataExchangeManager.Instance.GetUpdateMacro(this.GetType(), typeof(TObject));

                // All deletions run before any insert or update, on the same connection scope. A
                // failure in either loop stops the remaining work and leads to Close(true).
                foreach (TObject toDeleteLoop in docTarget.DbProcessDeleteObjects())
                {
                    // The collection is told about each deletion before the delete command is
                    // bound and executed.
                    docTarget.DbObjectDeleting(toDeleteLoop);
                    macUpdate.Delete.ObjectToParameters(toDeleteLoop, _cmdDelete);

                    // Deletes read nothing back.
                    _cmdDelete.ExecuteNonQuery();                
                }

                foreach (TObject toUpdate in docTarget.DbProcessObjects())
                {
                    switch (macUpdate.GetObjectVersion(toUpdate))
                    {
                        case DataVersion.New:
                            this.InsertObject(macUpdate,toUpdate);
                            docTarget.DbObjectSaved(toUpdate,true);
                            break;

                        case DataVersion.Changed:
                            this.UpdateObject(macUpdate,toUpdate);
                            docTarget.DbObjectSaved(toUpdate,false);
                            break;
                    }
                }

                siConnection.Close(false);
            }
            catch
            {
                if (siConnection != null)
                {
                    siConnection.Close(true);
                }

                throw;
            }
            finally
            {
                this.EndUpdate();
            }
            
        }

        /// <summary>
        /// Subclasses return false to skip building the identity command.
        /// </summary>
        protected virtual Boolean FetchIdentityAfterInsert { get { return true; } }

        /// <summary>
        /// The commands are built once; they are bound to a connection only between BeginUpdate and
        /// EndUpdate.
        /// </summary>
        internal override void CreateCommands(CommandFactory cfFactory)
        {
            // Base commands are built first, then the three save commands. UsingStoredProceedures
            // decides how all three statements are run.
            base.CreateCommands(cfFactory);

            _cmdUpdate = cfFactory.CreateCommand(this.GetUpdateSQL(), this.UsingStoredProceedures);
            _cmdInsert = cfFactory.CreateCommand(this.GetInsertSQL(), this.UsingStoredProceedures);
            _cmdDelete = cfFactory.CreateCommand(this.GetDeleteSQL(), this.UsingStoredProceedures);
        }
        /// <summary>
        /// CreateCommands must have run first, because every command is used here without a null
        /// check. Fresh reader contexts wrap the insert and update commands for this one save.
        /// </summary>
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
            
            _rcUpdate = new ReaderContext(_cmdUpdate);
            _rcInsert = new ReaderContext(_cmdInsert);
        }

        /// <summary>
        /// Detaches the commands so the command objects hold no connection between saves.
        /// </summary>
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

            // The contexts are dropped so none survives into the next save.
            _rcUpdate = null;
            _rcInsert = null;
        }

        private void InsertObject(MacroUpdate macUpdate,TObject toUpdate)
        {
            // Works on a copy of the key, so toUpdate.Key changes only after the insert, the
            // read-back and the identity fetch all succeed.
            TKey tkTarget = (TKey)macUpdate.CopyKey(toUpdate.Key);

            macUpdate.Insert.ObjectToParameters(toUpdate, _cmdInsert);
            try
            {
                _rcInsert.ExecuteRead(true);

                // At most one returned row is used, and it fills both the key copy and the object.
                // With no row, both keep their current values.
                if (_rcInsert.NextRow())
                {
                    macUpdate.Insert.ReaderToKey(_rcInsert, tkTarget);
                    macUpdate.Insert.ReaderToObject(_rcInsert, toUpdate);
                }
            }
            finally
            {
                // Runs even if mapping throws, so the reader is closed before any other command
                // uses the connection.
                _rcInsert.EndRead();
            }

            // Runs after EndRead, since the connection may not allow a second command while a
            // reader is open.
            this.IdentityProcess(macUpdate,toUpdate,tkTarget);
            
            toUpdate.Key = tkTarget;
            macUpdate.Insert.ObjectSaved(toUpdate);
        }
        private void UpdateObject(MacroUpdate macUpdate,TObject toUpdate)
        {
            TKey tkTarget = (TKey)macUpdate.CopyKey(toUpdate.Key);
            macUpdate.Update.ObjectToParameters(toUpdate, _cmdUpdate);
            try
            {
                _rcUpdate.ExecuteRead(true);
                if (_rcUpdate.NextRow())
                {
                    macUpdate.Update.ReaderToKey(_rcUpdate, tkTarget);
                    macUpdate.Update.ReaderToObject(_rcUpdate, toUpdate);

                    // Unlike an insert, the key is replaced only when the update returns a row.
                    toUpdate.Key = tkTarget;
                }
            }
            finally
            {
                _rcUpdate.EndRead();
            }

            macUpdate.Update.ObjectSaved(toUpdate);
        }
        private void IdentityProcess(MacroUpdate macUpdate,TObject toUpdate,TKey tkTarget)
        {
            if (_cmdIdentity != null)
            {
                Decimal decValue;

                // The provider's identity command must return a boxed Decimal: unboxing any other
                // type, or DBNull, throws InvalidCastException.
                decValue = (Decimal)_cmdIdentity.ExecuteScalar();

                macUpdate.AutoFieldsLoad(toUpdate, tkTarget, decValue);
            }
        }

    }
}
