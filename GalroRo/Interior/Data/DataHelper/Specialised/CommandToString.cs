/*
 * Flattens a command's result into one string: fields are joined by FieldSeperator, rows by
 * RowSeperator, database nulls are replaced by NullText, and empty fields can be dropped.
 */
namespace GalroRo.Interior.Data.DataHelper.Specialised { //Data helpers
	using System;
	using System.Text;

	public class CommandToString {

		//Members
		private string _strFieldSeperator = string.Empty,
			_strRowSeperator = string.Empty;
		private bool _bIncludeEmpty = true;
		private string _strNullText = "-";


		//Constructors
		public CommandToString() : this(",", "\r\r") {

		}

		public CommandToString(string strFieldSeperator, string strRowSeperator) {

			_strFieldSeperator = strFieldSeperator;
			_strRowSeperator = strRowSeperator;
		}

		//Properties
		public string FieldSeperator {

			get { return _strFieldSeperator; }
			set { _strFieldSeperator = value; }
		}

		public string RowSeperator {

			get { return _strRowSeperator; }
			set { _strRowSeperator = value; }
		}

		public bool IncludeEmpty {

			get { return _bIncludeEmpty; }
			set { _bIncludeEmpty = value; }
		}

		public string NullText {

			get { return _strNullText; }
			set { _strNullText = value; }
		}


		//Methods
		public string ToString(CommandExecutor ceSource) {
		
			StringBuilder sbBuilder = new StringBuilder();
			int intColumn = 0;
			string strAdd = null;
			bool bAdd = true;
			Int32 intFieldCount = 0;

			foreach(CommandReaderContext crcReader in ceSource.ExecuteReader()) {

				// The row separator goes before every row but the first, so none trails the text;
				// an empty result gives an empty string.
				if(crcReader.RowIndex > 0) {

					sbBuilder.Append(_strRowSeperator);
				}

				intColumn = 0;
				intFieldCount = 0;
				for(; intColumn < crcReader.ColumnCount; intColumn++) {

					strAdd = crcReader.GetValueString(intColumn, _strNullText);
					// A null replaced by an empty NullText also counts as empty here.
					bAdd = (strAdd.Length > 0 || _bIncludeEmpty); //Determine if empty first
					if(bAdd) {

						// intFieldCount counts only fields actually written, so skipped empties
						// add no separator: values "a", "", "b" give "a,b" with IncludeEmpty false
						// and "a,,b" with it true.
						if(intFieldCount > 0) {

							sbBuilder.Append(_strFieldSeperator);
						}

						sbBuilder.Append(strAdd);
						intFieldCount++;
					}
				}
			}

			return sbBuilder.ToString();
		}
	}
}
