/*
 * Copies field values from a DatumContainer into a command's parameters. The first call maps each
 * parameter position, through its SourceColumn, to a field index in the accessor. Later calls
 * reuse that map and take the matching field's saved value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using GalroRo.Interior.Data.SchemaModel;
using GalroRo.Interior.Data.DataModel.Record;


namespace GalroRo.Interior.Data.DataModel.DataExchange
{
    internal class ObjectMapCommand
    {
        private DatumContainerAccessor _dofmObjAccess;

        /// <summary>
        /// Null until the first DataObjectToParameters call. Entry i holds the field index for
        /// parameter i, or -1 when no field matches its SourceColumn.
        /// </summary>
        private int[] _aintObjectToParameter  = null;

        public ObjectMapCommand(DatumContainerAccessor dofmObjAccess)
        {
            _dofmObjAccess = dofmObjAccess;
        }

        #region Object To Parameter Mappings

        /// <summary>
        /// Copy all mapped fields to the parameters of the specified command.
        /// </summary>
        /// <param name="cmdMapped">The ADO.NET Command to copy to.</param>
        /// <param name="doSource">The source DataObject.</param>
        /// <returns>True if any fields are copied.</returns>
        public bool DataObjectToParameters(IDbCommand cmdMapped, DatumContainer doSource)
        {
            bool bChanges = false;
            int i         = 0;
            int intObjFld = 0;

            EnsureParamterMappings(cmdMapped);

            // The loop walks the cached array, not the command's parameters. A later command with
            // extra parameters leaves the extras untouched, and one with fewer parameters throws
            // when indexed.
            while (i < _aintObjectToParameter.Length)
            {
                intObjFld = _aintObjectToParameter[i];
                if (intObjFld != -1)
                {
                    IDataParameter dpParameter = (IDataParameter)cmdMapped.Parameters[i];
                    // DataSave receives true for a parameter whose SourceVersion is Original, and
                    // false otherwise.
                    object objSave             = _dofmObjAccess[doSource,intObjFld].DataSave(dpParameter.SourceVersion == DataRowVersion.Original);

                    // A null result is stored as DBNull.Value, the value ADO.NET uses for a
                    // database NULL.
                    dpParameter.Value = (objSave != null) ? objSave : DBNull.Value;

                    // The result is true once any parameter has matched a field, whatever value
                    // was written.
                    bChanges = true;
                }
                i++;
            }

            return bChanges;
        }

        private void EnsureParamterMappings(IDbCommand cmdMapped)
        {
            if (_aintObjectToParameter == null)
            {
                List<int> lstMapped = new List<int>();
                int       intIndex  = 0;

                foreach (System.Data.Common.DbParameter dpSource in cmdMapped.Parameters)
                {
                    intIndex = _dofmObjAccess.GetFieldIndex(dpSource.SourceColumn);
                    lstMapped.Add(intIndex);
                }
                _aintObjectToParameter = lstMapped.ToArray();
            }
        }

        #endregion Object To Parameter Mappings
    }
}
