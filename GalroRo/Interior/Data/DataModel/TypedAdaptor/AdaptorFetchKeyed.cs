namespace GalroRo.Interior.Data.DataModel.TypedAdaptor
{
	using System.Data;

	using GalroRo.Interior.Data.DataConnection;
	using GalroRo.Interior.Data.DataModel.DataExchange;
	using GalroRo.Interior.Data.DataModel.Record;

	#region AdaptorFetchKeyed<TKey, TObject>

	/// <summary>
	/// Fetches keyed records: each row gives a key and then the record made with that key, so the
	/// rows fill a keyed collection. Besides the select of <see cref="AdaptorFetch{TObject}"/> it has
	/// a select of one record, whose parameters are filled from the key's fields.
	/// </summary>
	public abstract class AdaptorFetchKeyed<TKey, TObject> : AdaptorFetch<TObject> where TKey : KeyObject where TObject : DataObjectKeyed<TKey>
	{
		#region Abstract Methods

		/// <summary>
		/// The select of the record with the key given by the parameters.
		/// </summary>
		protected abstract string GetSelectKeySQL();

		#endregion

		#region Protected Constructor

		protected AdaptorFetchKeyed(ScopeConnection scSource)
			: base(scSource)
		{
		}

		#endregion

		#region IDisposable Pattern

		protected override void Dispose(bool bUserCalled)
		{
			if (!Disposed && bUserCalled)
			{
				if (_cmdSelectAll != null)
				{
					_cmdSelectAll.Dispose();
					_cmdSelectAll = null;
				}
				if (_cmdSelectKey != null)
				{
					_cmdSelectKey.Dispose();
					_cmdSelectKey = null;
				}
			}
			base.Dispose(bUserCalled);
		}

		#endregion

		#region Public Interface

		protected new DataObjectKeyedCollection<TKey, TObject> Fetch()
		{
			DataObjectKeyedCollection<TKey, TObject> dokTarget = new DataObjectKeyedCollection<TKey, TObject>();

			Fill(dokTarget);

			return dokTarget;
		}

		/// <summary>
		/// Appends every row of the select; a key already in the collection throws.
		/// </summary>
		protected int Fill(DataObjectKeyedCollection<TKey, TObject> dokTarget)
		{
			return FillKeyed(_cmdSelectAll, null, dokTarget);
		}

		/// <summary>
		/// Appends the record with the key, so the collection's last record is the one read.
		/// </summary>
		internal int Fill(TKey tKey, DataObjectKeyedCollection<TKey, TObject> dokTarget)
		{
			return FillKeyed(_cmdSelectKey, tKey, dokTarget);
		}

		#endregion

		#region Instantiation Methods

		internal override void CreateCommands(CommandFactory cfFactory)
		{
			base.CreateCommands(cfFactory);

			_cmdSelectAll = cfFactory.CreateCommand(GetSelectSQL(), UsingStoredProceedures);
			_cmdSelectKey = cfFactory.CreateCommand(GetSelectKeySQL(), UsingStoredProceedures);
		}

		#endregion

		#region Private Methods

		private int FillKeyed(IDbCommand cmdSelect, TKey tKey, DataObjectKeyedCollection<TKey, TObject> dokTarget)
		{
			_CheckDisposed();

			int iCount = 0;

			using (ScopeInstance siProvider = Source.OpenConnection())
			{
				MacroFetch mcFetch = DataExchangeManager.Instance.GetFetchMacro(GetType(), typeof(TObject), tKey == null ? null : typeof(TKey));

				if (tKey != null)
				{
					mcFetch.ObjectToParameters(tKey, cmdSelect);
				}

				cmdSelect.Connection  = siProvider.Connection;
				cmdSelect.Transaction = siProvider.Transaction;

				ReaderContext rcReader = new ReaderContext(cmdSelect);

				try
				{
					rcReader.ExecuteRead(false);

					while (rcReader.NextRow())
					{
						KeyObject koRead = mcFetch.CreateKey();

						mcFetch.ReaderToKey(rcReader, koRead);

						TObject doRead = (TObject)mcFetch.CreateDataObject(koRead);

						mcFetch.ReaderToObject(rcReader, doRead);

						dokTarget.DbLoadObject(doRead);
						dokTarget.DbObjectLoaded(doRead, true);

						++iCount;
					}
				}
				finally
				{
					rcReader.EndRead();

					cmdSelect.Connection  = null;
					cmdSelect.Transaction = null;
				}
			}

			return iCount;
		}

		#endregion

		#region Variables

		private IDbCommand _cmdSelectAll;
		private IDbCommand _cmdSelectKey;

		#endregion
	}

	#endregion
}
