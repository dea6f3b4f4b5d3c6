using System.Data;
using System.Text.RegularExpressions;

namespace GalroRo.Interior.Data.DataConnection
{
    /// <summary>
    /// Makes the commands of the typed adaptors with their parameters in place. Each parameter
    /// named in the SQL in the factory's form (e.g. "@Name", or "@Original_Name" for the value
    /// loaded from data) gets SourceColumn "Name", which maps it to the datum field of that name.
    /// For a stored procedure the text is its name, followed by its parameters: "Item_Update @Id, @Name".
    /// </summary>
    internal class CommandFactory
    {
        #region Members

        /// <summary>
        /// Quoted text and identifiers are matched whole so that nothing in them is taken for a
        /// parameter.
        /// </summary>
        private static readonly Regex s_rgxParameters = new Regex(@"'(?:[^']|'')*'|""(?:[^""]|"""")*""|(?<![@\w])@\w+", RegexOptions.Compiled);

        private readonly IDataObjectFactory _dofFactory;

        #endregion

        #region Constructor(s)

        public CommandFactory(IDataObjectFactory dofFactory)
        {
            _dofFactory = dofFactory;
        }

        #endregion

        #region Methods

        public IDbCommand CreateCommand(string strSQL, bool bStoredProc)
        {
            IDbCommand cmdCreate = _dofFactory.CreateCommand();
            string strPrefix = _dofFactory.FormatParameterName(string.Empty, false);
            string strOrigionalPrefix = _dofFactory.FormatParameterName(string.Empty, true);

            strSQL = strSQL.Trim();
            if (bStoredProc)
            {
                int intNameEnd = strSQL.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });

                cmdCreate.CommandType = CommandType.StoredProcedure;
                cmdCreate.CommandText = intNameEnd == -1 ? strSQL : strSQL.Substring(0, intNameEnd);
            }
            else
            {
                cmdCreate.CommandType = CommandType.Text;
                cmdCreate.CommandText = strSQL;
            }

            foreach (Match mtParameter in s_rgxParameters.Matches(strSQL))
            {
                string strName = mtParameter.Value;

                if (strName[0] != '@' || cmdCreate.Parameters.Contains(strName))
                {
                    continue;
                }

                IDbDataParameter dpAdd = _dofFactory.CreateParameter(strName);

                // The original-value form is tested first, as it is the longer of the two prefixes.
                if (strOrigionalPrefix.Length > strPrefix.Length && strName.StartsWith(strOrigionalPrefix))
                {
                    dpAdd.SourceColumn = strName.Substring(strOrigionalPrefix.Length);
                    dpAdd.SourceVersion = DataRowVersion.Original;
                }
                else
                {
                    dpAdd.SourceColumn = strName.Substring(strPrefix.Length);
                    dpAdd.SourceVersion = DataRowVersion.Current;
                }
                cmdCreate.Parameters.Add(dpAdd);
            }

            return cmdCreate;
        }

        #endregion
    }
}
