/*
 * Runs one select command against a scoped connection and loads each result row into a typed
 * collection of data objects. The constructor builds the command once from the subclass's SQL text
 * and stored-procedure flag, through the overridable CreateCommands. Each Fill call borrows a
 * connection, binds any parameters through a fetch macro chosen by adaptor, object and parameter
 * types, and maps every row to a new object. Disposing releases the command, and later fills throw
 * ObjectDisposedException.
 */
namespace GalroRo.Interior.Data.DataModel.TypedAdaptor
{
	using System;
	using System.Data;
	
	using GalroRo.Interior.Data.DataConnection;
	using GalroRo.Interior.Data.DataModel.DataExchange;
	using GalroRo.Interior.Data.DataModel.Record;

	#region AdaptorFetch<T>

	#pragma warning disable 1591 // members don't require XML documentation

	/// <summary>Support class for the data access adaptors.</summary>
	public abstract class AdaptorFetch<TObject> : IDisposable where TObject : DataObject
	{
		#region Abstract Methods

		protected abstract   string             GetSelectSQL           ();
		protected abstract   bool               UsingStoredProceedures { get; }

		#endregion

		#region Protected Constructor

		protected AdaptorFetch (ScopeConnection scSource)
		{
			_scSource = scSource;

			// GetSelectSQL and UsingStoredProceedures are called here from the base constructor,
			// so they run before a derived constructor body does.
			CreateCommands(new CommandFactory(_scSource.Factory));
		}

		#endregion

		#region IDisposable Pattern

		public void	Dispose ()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose (bool bUserCalled)
		{
			if (!_bDisposed)
			{
				// Release any managed resources only if the caller called us

				if (bUserCalled)
				{
					if (_cmdSelect != null)
					{
						_cmdSelect.Dispose();
						_cmdSelect = null;
					}
				}

				// Release any unmanaged resources here, we assume we have none
			}

			_bDisposed = true;
		}
	  
		~AdaptorFetch()
		{
			Dispose(false);
		}

		protected bool Disposed
		{
			get {	return _bDisposed;	}
		}

		protected void _CheckDisposed()
		{
			if (_bDisposed)
				throw new ObjectDisposedException(GetType().FullName);
		}

		#endregion

		#region Protected Interface

		protected ScopeConnection Source
		{
			get {	return _scSource;	}
		}

		#endregion

		#region Public Interface

		protected DataObjectCollection<TObject> Fetch ()
		{
			DataObjectCollection<TObject> docTarget = new DataObjectCollection<TObject>();

			Fill(null, docTarget);

			return docTarget;
		}

		protected DataObjectCollection<TObject> Fetch (DatumContainer dcParams)
		{
			DataObjectCollection<TObject> docTarget = new DataObjectCollection<TObject>();

			Fill(dcParams, docTarget);

			return docTarget;
		}

		protected int Fill (DataObjectCollection<TObject> docTarget)
		{
			return Fill (null, docTarget);
		}

		/// <summary>
		/// Returns the number of rows added; for example, a select yielding three rows returns 3,
		/// and an empty result returns 0.
		/// </summary>
		protected int Fill (DatumContainer dcParams, DataObjectCollection<TObject> docTarget)
		{
			_CheckDisposed();

			int iCount = 0;
			
			using (ScopeInstance siProvider = _scSource.OpenConnection())
			{
				MacroFetch mcFetch;
				
				// With parameters, the macro is looked up by their type and copies their values
				// onto the command; without them, the macro is keyed by null and the command's
				// parameters are not touched.
				if (dcParams != null)
				{
					mcFetch = DataExchangeManager.Instance.GetFetchMacro (
							GetType(), typeof(TObject), dcParams.GetType());

					mcFetch.ObjectToParameters(dcParams, _cmdSelect);
				}
				else
				{
					mcFetch = DataExchangeManager.Instance.GetFetchMacro (
							GetType(), typeof(TObject), null);
				}                

				// The shared command takes the scope's connection and transaction so the read
				// joins any transaction already open in that scope.
				_cmdSelect.Connection  = siProvider.Connection;
				_cmdSelect.Transaction = siProvider.Transaction;

				ReaderContext rcReader = new ReaderContext (_cmdSelect);

				try
				{                    
					rcReader.ExecuteRead (false);

					while (rcReader.NextRow())
					{
						TObject doRead = (TObject) mcFetch.CreateDataObject();

						mcFetch.ReaderToObject (rcReader, doRead);
					
						docTarget.DbLoadObject (doRead);
						docTarget.DbObjectLoaded (doRead, true);

						++iCount;
					}
				}
				finally
				{
					rcReader.EndRead();

					// Detaching in finally keeps the reused command from holding a connection that
					// closes when the scope ends.
					_cmdSelect.Connection  = null;
					_cmdSelect.Transaction = null;
				}
			}

			return iCount;
		}

		#endregion

		#region Instantiation Methods

		internal virtual void CreateCommands (CommandFactory cfFactory)
		{
			_cmdSelect = cfFactory.CreateCommand (GetSelectSQL(), UsingStoredProceedures);
		}

		#endregion

		#region Variables

		private bool			_bDisposed  = false;
		private IDbCommand		_cmdSelect; 
		private ScopeConnection	_scSource;

		#endregion
	}

	#endregion

	#pragma warning restore 1591 // members don't require XML documentation
}
