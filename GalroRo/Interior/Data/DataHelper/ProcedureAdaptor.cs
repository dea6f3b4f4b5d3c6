/*
 * Runs fetch, update and delete stored procedures for one named record against a DataSource. Each
 * call opens its own connection and binds the DataIDs parameters, plus DataValues for update. It
 * then runs the procedure and reads any returned rows back into the two parameter collections. A
 * returned column whose name matches an ID overwrites that ID's value; every other column is added
 * to DataValues. The result is true only when at least one row came back.
 */
using System;
using System.Data;
using System.Data.Common;

using GalroRo.Interior.Data.DataConnectionManager;


namespace GalroRo.Interior.Data.DataHelper
{
    public class ProcedureAdaptor
    {
        #region Inner Machines

        /// <summary>
        /// The member names are used verbatim as procedure-name suffixes, so renaming a member
        /// changes which procedure is called.
        /// </summary>
        private enum Operation
        {
            Fetch  = 0,
            Update = 1,
            Delete = 2,
        }

        #endregion Inner Machines

        #region Members

        private DataSource _dsData;
        private string     _strFetchName;
        private string     _strUpdateName;
        private string     _strDeleteName;

        private ParameterCollection _pcDataIDs    = new ParameterCollection();
        private ParameterCollection _pcDataValues = new ParameterCollection();

        #endregion Members

        public ProcedureAdaptor(string strName, DataSource dsData)
        {
            _dsData         = dsData;
            // For a base name "Customer" this gives "Customer_Fetch", "Customer_Update" and
            // "Customer_Delete". The three names can be replaced afterwards through the
            // properties.
            _strFetchName   = (strName + "_" + Operation.Fetch.ToString());
            _strUpdateName  = (strName + "_" + Operation.Update.ToString());
            _strDeleteName  = (strName + "_" + Operation.Delete.ToString());
        }

        public string FetchName
        {
            get { return _strFetchName; }
            set
            {
                if (!object.Equals(_strFetchName, value))
                {
                    _strFetchName = value;
                }
            }
        }

        public string UpdateName
        {
            get { return _strUpdateName; }
            set
            {
                if (!object.Equals(_strUpdateName, value))
                {
                    _strUpdateName = value;
                }
            }
        }

        public string DeleteName
        {
            get { return _strDeleteName; }
            set
            {
                if (!object.Equals(_strDeleteName, value))
                {
                    _strDeleteName = value;
                }
            }
        }

        public ParameterCollection DataIDs
        {
            get { return _pcDataIDs; }
        }

        public ParameterCollection DataValues
        {
            get { return _pcDataValues; }
        }

        #region Execution Methods

        public bool Fetch()
        {
            return Execute(Operation.Fetch);
        }

        public bool Update()
        {
            return Execute(Operation.Update);
        }

        public bool Delete()
        {
            return Execute(Operation.Delete);
        }

        /// <summary>
        /// The connection, command and reader are created in that order and disposed in reverse in
        /// the finally block, so an exception while opening or executing still releases whatever
        /// was already created.
        /// </summary>
        private bool Execute(Operation opAction)
        {
            int        intRowCount  = 0;

            DbConnection conDatabase = null;
            DbCommand     cmdSource   = null;
            DbDataReader  rdrOutput   = null;

            try
            {
                conDatabase = _dsData.CreateConnection();
                conDatabase.Open();

                cmdSource            = _dsData.Factory.CreateCommand();
                cmdSource.CommandType = CommandType.StoredProcedure;
                cmdSource.Connection  = conDatabase;

                // ID parameters are bound for every operation. Value parameters are bound only for
                // Update, so Fetch and Delete send only the keys.
                AddCommandParameters(_pcDataIDs, cmdSource);

                switch (opAction)
                {
                    case Operation.Fetch:
                            cmdSource.CommandText = _strFetchName;
                            rdrOutput             = cmdSource.ExecuteReader();
                        break;
                    case Operation.Update:
                            cmdSource.CommandText = _strUpdateName;
                            // Fetch adds returned non-ID columns to DataValues, so an Update run
                            // after a Fetch also sends those columns.
                            AddCommandParameters(_pcDataValues, cmdSource);
                            rdrOutput             = cmdSource.ExecuteReader();
                        break;
                    case Operation.Delete:
                            cmdSource.CommandText = _strDeleteName;
                            // Delete reads no rows, so rdrOutput stays null, intRowCount stays
                            // zero and the method returns false for Delete.
                            cmdSource.ExecuteScalar();
                        break;
                }

                if (rdrOutput != null)
                {
                    // Every returned row is read in turn, so with several rows the ID parameters
                    // end up holding the last row's values.
                    while (rdrOutput.Read())
                    {
                        int intRetrunField = 0;
                        string strName = null;
                        while (intRetrunField < rdrOutput.FieldCount)
                        {
                            strName = rdrOutput.GetName(intRetrunField);
                            if (_pcDataIDs.Contains(strName))
                            {
                                _pcDataIDs[strName].Value = rdrOutput.GetValue(intRetrunField);
                            }
                            else
                            {
                                // The DbType is named after the column's .NET type code (Int32,
                                // String, Decimal ...); the database's own type names are not DbType
                                // names.
                                _pcDataValues.Add(strName, (DbType)Enum.Parse(typeof(DbType), Type.GetTypeCode(rdrOutput.GetFieldType(intRetrunField)).ToString(), true)).Value = rdrOutput.GetValue(intRetrunField);
                            }
                            intRetrunField++;
                        }
                        intRowCount++;
                    }
                }
            }
            finally
            {
                if (rdrOutput != null)
                {
                    rdrOutput.Dispose();
                    rdrOutput = null;
                }

                if (cmdSource != null)
                {
                    cmdSource.Dispose();
                    cmdSource = null;
                }

                if (conDatabase != null)
                {
                    conDatabase.Dispose();
                    conDatabase = null;
                }
            }

            // True when at least one row was read. A fetch that finds nothing returns false and
            // leaves both collections as they were.
            return (intRowCount > 0);
        }

        private void AddCommandParameters(ParameterCollection pcSource, DbCommand cmdTarget)
        {
            int    intIndex = 0;
            string strName  = null;
            object objValue = null;

            while (intIndex < pcSource.Count)
            {
                strName  = "@" + pcSource[intIndex].Name;
                objValue = pcSource[intIndex].Value;

                cmdTarget.Parameters.Add(_dsData.CreateParameter(strName, objValue));

                intIndex++;
            }
        }

        #endregion Execution Methods
    }
}
