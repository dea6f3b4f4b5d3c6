using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GalroRo.Interior.Text.Parser
{
    /// <summary>
    /// Reads delimited text one record at a time, splitting it with the tokens of a
    /// <see cref="TokenArray"/>. A record is [RecordOpen] field (FieldSeparator field)* ending at
    /// RecordClose or the end of the input; RecordOpen is skipped when present. A field that starts
    /// with FieldOpen is quoted: separators and line breaks inside it are text, a doubled FieldClose
    /// (when open and close are the same) is one FieldClose, and a FieldClose ends the field only
    /// before a separator, a record close or the end. When RecordClose is empty or made of line-break
    /// characters, CR LF, LF and CR each close a record outside quotes. Input is read lazily.
    /// </summary>
    public class TabularFileParser : IDisposable
    {
        #region Fields

        private const int BUFFER_SIZE = 4096;

        private TextReader _trSource;
        private string _strFileName = null;
        private string[] _astrValues = null;

        private string _strRecordOpen;
        private string _strRecordClose;
        private string _strFieldOpen;
        private string _strFieldClose;
        private string _strSeparator;
        private bool _bLineBreakClose;
        private bool _bDoubledClose;

        private char[] _achBuffer = new char[BUFFER_SIZE];
        private int _intPos = 0;
        private int _intLength = 0;
        private bool _bEndOfSource = false;
        private StringBuilder _sbField = new StringBuilder();

        #endregion

        #region Constructors

        /// <summary>
        /// Reads a file with the CSV tokens.
        /// </summary>
        public TabularFileParser(string strFileName)
            : this(strFileName, TokenArray.CreateCSVArray())
        {
        }

        /// <summary>
        /// Reads a file as UTF-8 (or the encoding its byte order mark names); the file may still be
        /// open for writing elsewhere. Throws FileNotFoundException for a missing file.
        /// </summary>
        public TabularFileParser(string strFileName, TokenArray taTokens)
            : this(new StreamReader(new FileStream(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8, true), taTokens)
        {
            _strFileName = strFileName;
        }

        /// <summary>
        /// Reads from a reader, which the parser closes with itself.
        /// </summary>
        public TabularFileParser(TextReader trSource, TokenArray taTokens)
        {
            _trSource = trSource;
            _strRecordOpen = taTokens[TokenArray.TokenID.RecordOpen];
            _strRecordClose = taTokens[TokenArray.TokenID.RecordClose];
            _strSeparator = taTokens[TokenArray.TokenID.FieldSeparator];
            _strFieldOpen = taTokens[TokenArray.TokenID.FieldOpen];
            _strFieldClose = taTokens[TokenArray.TokenID.FieldClose];

            // A single quote token is used for both ends, as the writers do.
            if (_strFieldOpen.Length == 0) { _strFieldOpen = _strFieldClose; }
            if (_strFieldClose.Length == 0) { _strFieldClose = _strFieldOpen; }
            _bDoubledClose = (_strFieldOpen.Length > 0) && (_strFieldOpen == _strFieldClose);
            _bLineBreakClose = (_strRecordClose.Trim('\r', '\n').Length == 0);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The path as given; null when reading from a reader.
        /// </summary>
        public string FileName
        {
            get { return _strFileName; }
        }

        /// <summary>
        /// The fields of the record last read, a new array each time; empty fields are "". Null
        /// before the first record and after the end.
        /// </summary>
        public string[] Values
        {
            get { return _astrValues; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the next record, which may span several lines; false at the end of the input. A
        /// record close at the very end gives no further record; an empty line gives { "" }.
        /// </summary>
        public bool ReadLine()
        {
            if (!Fill(1))
            {
                _astrValues = null;
                return (false);
            }

            if (IsAt(_strRecordOpen)) { _intPos += _strRecordOpen.Length; }

            List<string> lstValues = new List<string>();

            while (true)
            {
                lstValues.Add(ReadField());
                if (!IsAt(_strSeparator)) { break; }
                _intPos += _strSeparator.Length;
            }
            // The field ended at a record close or at the end of the input.
            _intPos += RecordCloseLength();

            _astrValues = lstValues.ToArray();
            return (true);
        }

        public void Close()
        {
            if (_trSource != null)
            {
                _trSource.Dispose();
                _trSource = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        #endregion

        #region Private

        /// <summary>
        /// Reads one field and stops at the separator, record close or end that follows it.
        /// </summary>
        private string ReadField()
        {
            _sbField.Length = 0;

            if (IsAt(_strFieldOpen))
            {
                _intPos += _strFieldOpen.Length;

                // An unterminated quoted field ends at the end of the input.
                while (Fill(1))
                {
                    if (IsAt(_strFieldClose))
                    {
                        _intPos += _strFieldClose.Length;
                        if (_bDoubledClose && IsAt(_strFieldClose))
                        {
                            _intPos += _strFieldClose.Length;
                        }
                        else if (IsFieldEnd())
                        {
                            break;
                        }
                        _sbField.Append(_strFieldClose);
                    }
                    else
                    {
                        _sbField.Append(_achBuffer[_intPos++]);
                    }
                }
            }
            else
            {
                while (!IsFieldEnd()) { _sbField.Append(_achBuffer[_intPos++]); }
            }
            return (_sbField.ToString());
        }

        private bool IsFieldEnd()
        {
            return (!Fill(1)) || IsAt(_strSeparator) || (RecordCloseLength() > 0);
        }

        /// <summary>
        /// The length of the record close at the current position, 0 when there is none.
        /// </summary>
        private int RecordCloseLength()
        {
            if (!Fill(1)) { return (0); }
            if (_bLineBreakClose)
            {
                char chCurrent = _achBuffer[_intPos];

                if (chCurrent == '\r') { return ((Fill(2) && _achBuffer[_intPos + 1] == '\n') ? 2 : 1); }
                return (chCurrent == '\n' ? 1 : 0);
            }
            return (IsAt(_strRecordClose) ? _strRecordClose.Length : 0);
        }

        /// <summary>
        /// True when a non-empty token starts at the current position.
        /// </summary>
        private bool IsAt(string strToken)
        {
            if ((strToken.Length == 0) || !Fill(strToken.Length)) { return (false); }
            for (int intLoop = 0; intLoop < strToken.Length; intLoop++)
            {
                if (_achBuffer[_intPos + intLoop] != strToken[intLoop]) { return (false); }
            }
            return (true);
        }

        /// <summary>
        /// Makes at least intNeed characters available from the current position, moving the rest
        /// of the buffer to its start before reading more; false when the input ends first.
        /// </summary>
        private bool Fill(int intNeed)
        {
            if (_intLength - _intPos >= intNeed) { return (true); }
            if (_bEndOfSource) { return (false); }

            _intLength -= _intPos;
            Array.Copy(_achBuffer, _intPos, _achBuffer, 0, _intLength);
            _intPos = 0;
            if (intNeed > _achBuffer.Length) { Array.Resize(ref _achBuffer, intNeed); }

            while (_intLength < intNeed)
            {
                int intRead = _trSource.Read(_achBuffer, _intLength, _achBuffer.Length - _intLength);

                if (intRead <= 0)
                {
                    _bEndOfSource = true;
                    break;
                }
                _intLength += intRead;
            }
            return (_intLength >= intNeed);
        }

        #endregion
    }
}
