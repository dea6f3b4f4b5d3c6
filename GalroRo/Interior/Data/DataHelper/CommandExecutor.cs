/*
 * Executes a stored procedure or text command against a data source and returns the results as a
 * row enumeration, a DataTable, a DataSet or a scalar, or returns nothing. Every Execute method
 * calls CommandBegin first and CommandEnd in a finally block. CommandBegin creates the connection
 * and command if they are missing, opens the connection, copies the command type and text,
 * rebuilds the command's parameters when their count does not match, and copies the values.
 * CommandEnd always closes the connection. In SingleCommand mode it also disposes the connection
 * and command. In KeepOpen mode both are kept until FinishExecution. A ParametersChanged event
 * from the bound collection clears the command's parameters, which forces a rebuild on the next
 * call.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Data.Common;
using GalroRo.Interior.Data.DataConnectionManager;

namespace GalroRo.Interior.Data.DataHelper
    {
    public class CommandExecutor
        {
        /// <summary>
        /// Created on the first read of Parameters. While it stays null, CommandParametersCheck and
        /// CommandParametersSet do nothing, so the command runs with no parameters.
        /// </summary>
        private ParameterCollection _pbParameters = null;
        private string _strCommandText = string.Empty;
        private CommandType _ctCommandType = CommandType.StoredProcedure;
        /// <summary>
        /// The default disposes the connection and command after every execution, so each call
        /// builds them again.
        /// </summary>
        private PersistanceMode _pmPersistance = PersistanceMode.SingleCommand;
        private readonly DataSource _dsData;

        /// <summary>
        /// Created by CommandEnsure on the first execution. After a call they survive only in
        /// KeepOpen mode.
        /// </summary>
        private DbConnection _connDB = null;
        private DbCommand _cmdExecute = null;

        //utility
        private int _intReturnValue = -1;

     
       
        //constructors
        public CommandExecutor(string strDataSourceName):this(DataManager.Current.Sources[strDataSourceName], string.Empty, CommandType.StoredProcedure)
            {}
        public CommandExecutor(DataSource dsData):this(dsData, string.Empty, CommandType.StoredProcedure )
            {}

        /// <summary>
        /// Overloads that take a name resolve it through DataManager.Current.Sources when the
        /// object is constructed. Overloads without a query type default to StoredProcedure.
        /// </summary>
        public CommandExecutor(string strDataSourceName, string strSourceQuery):this(DataManager.Current.Sources[strDataSourceName], strSourceQuery, CommandType.StoredProcedure)
            {}
        public CommandExecutor(DataSource dsData, string strSourceQuery ):this( dsData, strSourceQuery, CommandType.StoredProcedure )
            {}

        public CommandExecutor(string strDataSourceName, string strSourceQuery, CommandType ctQueryType ):this(DataManager.Current.Sources[strDataSourceName], strSourceQuery, ctQueryType)
            {}

        /// <summary>
        /// All other constructors end here. Nothing is connected or created until an Execute method
        /// runs.
        /// </summary>
        public CommandExecutor(DataSource dsData, string strSourceQuery, CommandType ctQueryType )
            {
            _dsData = dsData;
            _strCommandText = strSourceQuery;
            _ctCommandType = ctQueryType;
            }

        //properties
        public string SourceQuery
            {
            get{ return _strCommandText; }
            set{ if(!object.Equals(_strCommandText, value)){ _strCommandText = value; } }
            }

        public CommandType QueryType
            {
            get{ return _ctCommandType; }
            set{ if(!object.Equals(_ctCommandType, value )){ _ctCommandType = value; }}
            }

        /// <summary>
        /// Reading this property always leaves a subscribed collection in place, even an empty one.
        /// The setter moves the event subscription from the old collection to the new one, so only
        /// the bound collection can reset the command's parameters.
        /// </summary>
        public ParameterCollection Parameters
            {
            get
                {
                if( _pbParameters == null )
                    {
                    _pbParameters = new ParameterCollection();
                    _pbParameters.ParametersChanged += m_pbParameters_ParametersChanged;
                    }
                return _pbParameters;
                }
            set
                {
                if(!object.Equals(_pbParameters, value ))
                    {
                    //"unset" the parameters
                    if(_pbParameters != null ){ _pbParameters.ParametersChanged -= m_pbParameters_ParametersChanged; }
                    _pbParameters = value;
                    if(_pbParameters != null ){ _pbParameters.ParametersChanged += m_pbParameters_ParametersChanged; }
                    }
                }
            }
        public PersistanceMode Persistance
            {
            get{ return _pmPersistance; }
            set{ if(!object.Equals(_pmPersistance, value )){ _pmPersistance = value; } }
            }

        /// <summary>
        /// Starts at -1. Only ExecuteToTable, ExecuteToDataSet and ExecuteNonQuery update it. After
        /// ExecuteReader or ExecuteScalar it still holds the value from an earlier call.
        /// </summary>
        public int ReturnValue
            {
            get{ return _intReturnValue; }
            }

        //enumerators
        public IEnumerable<CommandReaderContext> ExecuteReader()
            {
            // Nothing runs until enumeration starts. The same context object is yielded for every
            // row and is advanced in place, so callers must read a row's values before moving to
            // the next one.
            CommandReaderContext crcContext;
            DbDataReader drReader = null;

            try
                {
                CommandBegin();
                drReader = _cmdExecute.ExecuteReader();
                crcContext = new CommandReaderContext(drReader);
                while( crcContext.NextRow() )
                    {
                    yield return crcContext;
                    }
                }
            finally
                {
                // The finally block runs when enumeration completes or when the enumerator is
                // disposed, for example by leaving a foreach early. An enumerator that is
                // abandoned without being disposed leaves the reader and connection open.
                if( drReader != null )
                    {
                    drReader.Dispose();
                    drReader = null;
                    }
                CommandEnd();
                }

            }

        //public methods
        public DataTable ExecuteToTable()
            {
            DataTable dtResult = null;
            DbDataAdapter dapSource = null;

            try
                {
                CommandBegin();
                dapSource = _dsData.CreateDataAdapter( _cmdExecute );
                dtResult = new DataTable();
                dapSource.Fill( dtResult );
                // Called after Fill has consumed the results, so the return parameter is read once
                // the procedure has finished.
                StoreReturnValue();
                }
            finally
                {
                if( dapSource != null )
                    {
                    dapSource.Dispose();
                    dapSource = null;
                    }
                CommandEnd();
                }

            return dtResult;
            }

        public DataSet ExecuteToDataSet()
            {
            DataSet dsResult = null;
            DbDataAdapter dapSource = null;

            try
                {
                CommandBegin();

                dapSource = _dsData.CreateDataAdapter( _cmdExecute );
                dsResult = new DataSet();
                // Each result set returned by the command becomes a separate table in the data
                // set.
                dapSource.Fill( dsResult );
                StoreReturnValue();
                }
            finally
                {
                if( dapSource != null )
                    {
                    dapSource.Dispose();
                    dapSource = null;
                    }
                CommandEnd();
                }

            return dsResult;
            }

        public object ExecuteScalar()
            {

            try
                {
                CommandBegin();

                // The finally block still runs after the value is returned, so the connection is
                // closed. No return value is stored for scalar calls.
                return _cmdExecute.ExecuteScalar();
                }
            finally
                {
                CommandEnd();
                }
            }
        public void ExecuteNonQuery()
            {

            try
                {
                CommandBegin();

                _cmdExecute.ExecuteNonQuery();
                StoreReturnValue();
                }
            finally
                {
                CommandEnd();
                }
            }

        /// <summary>
        /// Releases the command and connection that KeepOpen mode holds between calls. In
        /// SingleCommand mode CommandEnd has already released them, so this finds nothing to
        /// dispose.
        /// </summary>
        public void FinishExecution()
            {
            CommandDestroy();
            }

        //events
        private void m_pbParameters_ParametersChanged(object sender, EventArgs e)
            {
            // Clearing the command's parameters makes the count check in CommandParametersCheck
            // fail on the next execution, so the parameters are rebuilt from the collection.
            CommandParametersReset();
            }

        //management
        private void CommandBegin()
            {
            // Ensure must come before Open because the connection may not exist yet. The check
            // must come before the value copy because values are only copied when the counts
            // match.
            CommandEnsure();

            _connDB.Open();
            _cmdExecute.CommandType = _ctCommandType;
            _cmdExecute.CommandText = _strCommandText;

            //prepapare the parameters
            CommandParametersCheck();

            //set values
            CommandParametersSet();
            }
        private void CommandEnd()
            {
            if(_connDB != null )
                _connDB.Close();

            // In KeepOpen mode the connection is only closed. The connection object and the
            // command, with its parameter objects, are reused on the next call.
            if( _pmPersistance == PersistanceMode.SingleCommand )
                CommandDestroy();
            }
        private void CommandEnsure()
            {
            if( _connDB == null )
                _connDB = _dsData.CreateConnection();
            // The command is bound to whichever connection exists when it is first created.
            if( _cmdExecute == null )
                _cmdExecute = _dsData.CreateCommand( _connDB );
            }

        private void CommandDestroy()
            {
            if(_cmdExecute != null )
                {
                _cmdExecute.Parameters.Clear();
                _cmdExecute.Dispose();
                _cmdExecute = null;
                }
            if( _connDB != null )
                {
                _connDB.Dispose();
                _connDB = null;
                }
            }

        private void CommandParametersReset()
            {
            if( _cmdExecute != null )
                {
                _cmdExecute.Parameters.Clear();
                }

            }
        private void CommandParametersCheck()
            {
            if( _pbParameters != null)
                {
                // A stored procedure carries one extra command parameter for @ReturnValue. For
                // example, two collection entries give 3 expected command parameters for a stored
                // procedure and 2 for text.
                int intComparaeCount = _ctCommandType == CommandType.StoredProcedure ? _pbParameters.Count + 1 : _pbParameters.Count;
                // Only counts are compared, not names or types, so matching counts are treated as
                // already in sync.
                if( intComparaeCount != _cmdExecute.Parameters.Count )
                    {
                    // we dont have thhe same # of parameters, adjust
                    int i = 0;
                    string strName = null;
                    DbType dbtType;
                    DbParameter pbNewParameter;

                    _cmdExecute.Parameters.Clear();

                    for(; i < _pbParameters.Count; i++ )
                        {
                        // Parameters are added in the same order as the collection, so index i on
                        // the command matches index i in CommandParametersSet.
                        strName = "@" + _pbParameters[ i ].Name;
                        dbtType = _pbParameters[ i ].DBType;
                        pbNewParameter = _dsData.CreateParameter( strName, dbtType );

                        _cmdExecute.Parameters.Add( pbNewParameter );
                        }

                    if( _ctCommandType == CommandType.StoredProcedure )
                        {
                        //mirror the return artifact typically used in a stored procedure that assigns an error code to a variable
                        DbParameter pbReturnParameter;

                        // Added last, so positions 0 to Count-1 still line up with the collection.
                        pbReturnParameter = _dsData.CreateParameter( "@ReturnValue", DbType.Int32 );
                        pbReturnParameter.Direction = ParameterDirection.ReturnValue;
                        _cmdExecute.Parameters.Add( pbReturnParameter );
                        }

                    }
                }

            }
        private void CommandParametersSet()
            {
            if(_pbParameters != null )
                {
                int intComparaeCount = _ctCommandType == CommandType.StoredProcedure ? _pbParameters.Count + 1 : _pbParameters.Count;
                if( intComparaeCount == _cmdExecute.Parameters.Count )
                    {
                    //were all synched up
                    int i = 0;
                    for(; i < _pbParameters.Count; i++ )
                        {
                        // Values are copied by position. The trailing @ReturnValue parameter is
                        // left untouched.
                        _cmdExecute.Parameters[i].Value = _pbParameters[i].Value;
                        }
                    }
                }
            }

        private void StoreReturnValue()
            {
            // Reset first, so text commands, and procedures without a return parameter, report -1.
            _intReturnValue = -1;

            if( _ctCommandType == CommandType.StoredProcedure )
                {
                // The return parameter is looked up by name because it is identified by its
                // "@ReturnValue" name rather than by position.
                int intReturnIndex = _cmdExecute.Parameters.IndexOf("@ReturnValue");
                if( intReturnIndex != -1 )
                    _intReturnValue = (int)_cmdExecute.Parameters[ intReturnIndex ].Value;
                }
            }

        /// <summary>
        /// Both modes close the connection after each execution. Only SingleCommand also disposes
        /// the connection and command.
        /// </summary>
        public enum PersistanceMode
            {
            SingleCommand,
            KeepOpen
            }
        }
    }
