using System;

namespace GalroRo.Interior.Text.Parser
{
    /// <summary>
    /// The delimiter tokens of a tabular text file: what opens and closes a record, what opens and
    /// closes a quoted field and what separates fields. Each token is a string of any length; an
    /// empty string means the token is not used. Instances are shared and changed in place.
    /// </summary>
    public class TokenArray
    {
        #region TokenID

        /// <summary>
        /// The role of a token; the values index the token store.
        /// </summary>
        public enum TokenID
        {
            RecordOpen = 0,
            RecordClose = 1,
            FieldOpen = 2,
            FieldClose = 3,
            FieldSeparator = 4
        }

        #endregion

        #region Fields

        private string[] _astrTokens = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

        #endregion

        #region Properties

        /// <summary>
        /// The token for a role; never null, an unset token is empty. Null is stored as empty.
        /// </summary>
        public string this[TokenID tidToken]
        {
            get { return _astrTokens[(int)tidToken]; }
            set { _astrTokens[(int)tidToken] = value ?? string.Empty; }
        }

        #endregion

        #region Factories

        /// <summary>
        /// Comma separated, fields quoted with '"', records closed by CR LF.
        /// </summary>
        public static TokenArray CreateCSVArray()
        {
            return Create(",", "\"");
        }

        /// <summary>
        /// Pipe separated, fields quoted with '"', records closed by CR LF.
        /// </summary>
        public static TokenArray CreatePSVArray()
        {
            return Create("|", "\"");
        }

        /// <summary>
        /// Tab separated values, fields quoted with '"' like CSV, records closed by CR LF.
        /// </summary>
        public static TokenArray CreateTSVArray()
        {
            return Create("\t", "\"");
        }

        /// <summary>
        /// Plain tabbed text as other programs put it on the clipboard: tab separated, no quoting,
        /// records closed by CR LF.
        /// </summary>
        public static TokenArray CreateTABArray()
        {
            return Create("\t", string.Empty);
        }

        #endregion

        #region Checks

        /// <summary>
        /// True when the array can split a file at all: it has a field separator and a record
        /// close. False for null.
        /// </summary>
        public static bool IsMinimum(TokenArray taCheck)
        {
            return (taCheck != null)
                && (taCheck[TokenID.FieldSeparator].Length > 0)
                && (taCheck[TokenID.RecordClose].Length > 0);
        }

        /// <summary>
        /// True when a file written with the array reads back: the minimum tokens are present, the
        /// separator differs from the record close and neither is used as a quote. False for null.
        /// </summary>
        public static bool Check(TokenArray taCheck)
        {
            if (!IsMinimum(taCheck)) { return (false); }

            string strSeparator = taCheck[TokenID.FieldSeparator];
            string strRecordClose = taCheck[TokenID.RecordClose];

            if (strSeparator == strRecordClose) { return (false); }
            foreach (TokenID tidQuote in new TokenID[] { TokenID.FieldOpen, TokenID.FieldClose })
            {
                if ((taCheck[tidQuote] == strSeparator) || (taCheck[tidQuote] == strRecordClose)) { return (false); }
            }
            return (true);
        }

        #endregion

        #region Private

        private static TokenArray Create(string strSeparator, string strQuote)
        {
            TokenArray taResult = new TokenArray();

            taResult[TokenID.RecordClose] = "\r\n";
            taResult[TokenID.FieldOpen] = strQuote;
            taResult[TokenID.FieldClose] = strQuote;
            taResult[TokenID.FieldSeparator] = strSeparator;
            return (taResult);
        }

        #endregion
    }
}
