/*
 * Describes one field mapping: a source field given by name and ordinal, a destination field
 * assigned later, whether the mapping is required, and a default integer.
 */
namespace GalroRo.Interior.Data.Schema {
	/// <summary>
	/// Mapping
	/// 
	/// </summary>
	public class Mapping {

		//Member
		private Field m_fldSource;
		private Field m_fldDest;

		private bool m_bRequired;
		private int m_nDefault;

		//Constructors
		public Mapping(string strName, int nOrdinal) {

			m_fldSource = new Field(strName, nOrdinal);
			m_bRequired = false;
			m_nDefault = -1;
		}

		public Mapping(string strName, int nOrdinal, bool bRequired) {

			m_fldSource = new Field(strName, nOrdinal);
			m_bRequired = bRequired;
			m_nDefault = -1;
		}

		public Mapping(string strName, int nOrdinal, bool bRequired, int nDefault) {

			m_fldSource = new Field(strName, nOrdinal);
			m_bRequired = bRequired;
			m_nDefault = nDefault;
		}

		//Properties
		public Field Source {

			get { return m_fldSource; }
		}

		/// <summary>
		/// Stays null until assigned, since no constructor sets it.
		/// </summary>
		public Field Destination {

			get { return m_fldDest; }
			set { m_fldDest = value; }
		}

		public bool Required {

			get { return m_bRequired; }
		}

		public int Default {

			get { return m_nDefault; }
		}

		/// <summary>
		/// Pairs a field name with its ordinal; both are fixed once constructed.
		/// </summary>
		public class Field {

			//Member
			private string m_strName;
			private int m_nOrdinal;

			public Field(string strName, int nOrdinal) {

				m_strName = strName;
				m_nOrdinal = nOrdinal;
			}

			//Properties
			public string Name {

				get { return m_strName; }
			}

			public int Ordinal {

				get { return m_nOrdinal; }
			}
		}
	}
}
