/*
 * Turns the rows of a command's result into a ListSource of code and name pairs, read from two
 * configurable columns that default to "Code" and "Name".
 */
namespace GalroRo.Interior.Data.DataHelper.Specialised { //Data helpers
	using System;
	using System.Data;
	using GalroRo.Interior.Data.DataHelper;

	public class CommandToListSource {

		//Members
		private readonly string _strCodeColumn = string.Empty, 
			_strNameColumn = string.Empty;

		//Constructors
		public CommandToListSource() : this("Code", "Name") {

		}

		public CommandToListSource(string strCodeColumn, string strNameColumn) {

			_strCodeColumn = strCodeColumn;
			_strNameColumn = strNameColumn;
		}

		//Properties
		public string CodeColumn {

			get { return _strCodeColumn; }
		}

		public string NameColumn {

			get { return _strNameColumn; }
		}

		//Methods
		public ListSource ToListSource(CommandExecutor ceSource) {

			ListSource lsBuilder = new ListSource();
			Int32 nCodeOrdinal = -1,
				nNameOrdinal = -1;

			foreach(CommandReaderContext crcReader in ceSource.ExecuteReader()) {

				// Column positions are looked up once, on the first row, and reused for every
				// later row; with no rows nothing is looked up.
				if(crcReader.RowIndex == 0) {
					
					nCodeOrdinal = crcReader.GetOrdinal(_strCodeColumn);
					if(nCodeOrdinal == -1) throw new ArgumentOutOfRangeException("Column '" +  _strCodeColumn + "' not found in data.");
					
					nNameOrdinal = crcReader.GetOrdinal(_strNameColumn);
					if(nNameOrdinal == -1) throw new ArgumentOutOfRangeException("Column '" +  _strNameColumn + "' not found in data.");
				}

				// The code goes in as the raw reader value; a null name becomes an empty string,
				// and the name value is cast rather than converted, so it must already be a
				// string.
				lsBuilder.Add(crcReader.GetValue(nCodeOrdinal), crcReader.GetValue<string>(nNameOrdinal, string.Empty));
			}

			return lsBuilder;
		}
	}
}
