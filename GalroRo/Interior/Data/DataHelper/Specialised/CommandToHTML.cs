/*
 * Renders the rows that a CommandExecutor's reader yields as an HTML table, with a header row of
 * column names ahead of the first data row. Column names and values are HTML-encoded, and database
 * nulls are written as NullText.
 */
namespace GalroRo.Interior.Data.DataHelper.Specialised { //Data helpers
	using System.Net;
	using System.Text;

	using GalroRo.Interior.Data.DataHelper;

	public class CommandToHTML {

		//Members
		private string _strNullText = "-";


		//Constructors
		public CommandToHTML() {

		}

		//Properties
		public string NullText {

			get { return _strNullText; }
			set { _strNullText = value; }
		}


		//Methods
		public string ToString(CommandExecutor ceSource) {
						
			StringBuilder sbBuilder = new StringBuilder();
			int intColumn;

			sbBuilder.AppendLine("<table>");

			// The header is written only when a row with index 0 arrives, so an empty result gives
			// just the opening and closing table tags.
			foreach(CommandReaderContext crcReader in ceSource.ExecuteReader()) {

				if(crcReader.RowIndex == 0) { //Put column names in first

					intColumn = 0;
					sbBuilder.Append("<tr>");
					for(; intColumn < crcReader.ColumnCount; intColumn++) {

						sbBuilder.Append("<th>"); 
						sbBuilder.Append(WebUtility.HtmlEncode(crcReader.GetName(intColumn)));
						sbBuilder.Append("</th>");
					}

					sbBuilder.AppendLine("</tr>");
				}

				intColumn = 0;
				sbBuilder.Append("<tr>");
				for(; intColumn < crcReader.ColumnCount; intColumn++) {

					sbBuilder.Append("<td>"); 
					// Passing null as the substitute tells a database null apart from a real
					// value; NullText is then inserted as given, without encoding.
					string strValue = crcReader.GetValueString(intColumn, null);
					sbBuilder.Append(strValue == null ? _strNullText : WebUtility.HtmlEncode(strValue));
					sbBuilder.Append("</td>");
				}

				sbBuilder.AppendLine("</tr>");
			}

			sbBuilder.AppendLine("</table>");

			return sbBuilder.ToString();
		}
	}
}
