using System;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;
using System.Windows.Forms;
using View = GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views.View;

namespace GalroRo.Products.TabularTextEditor
{
	public partial class  Form_GotoRow : System.Windows.Forms.Form
	{
		#region Private Fields
		private int m_nPosition;										// the position inside of the source collection
		private View m_rsCurrent;										// the current source
		private bool m_bUpdating;										// indicates we are updating the position
		#endregion


		#region Constructors
		public Form_GotoRow()	{ InitializeComponent(); }
		#endregion


		#region Public Properties
		/// <summary>
		/// Gets or sets the current source that we are ranging over
		/// </summary>
		public View CurrentSource
		{
			get { return m_rsCurrent; }
			set {
				if (m_rsCurrent != value) {
					m_rsCurrent = value;
					// update the range of the scrollbar
					Update_Range();
				}
				// Forced because Update_Range resets the position to 0, and the controls must
				// still be written even when the index is unchanged.
				if (m_rsCurrent != null) {
					// keep the current position within the rows of the source
					Update_Position(m_nPosition, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the position that we are on
		/// </summary>
		public int CurrentRow
		{
			get { return m_nPosition; }
			set { Update_Position(value, false); }
		}
		#endregion

		#region Control Methods
		private void tbLine_Scroll(object sender, EventArgs e)
		{
			if (!m_bUpdating) Update_Position(tbLine.Value - 1, false);
		}
		private void nudLine_Enter(object sender, EventArgs e) { nudLine.Select(0, nudLine.Text.Length); }
		/// <summary>
		/// Blocks typing a decimal point, so only whole row numbers can be entered.
		/// </summary>
		private void nudLine_KeyPress(object sender, KeyPressEventArgs e) { if (e.KeyChar == '.') { e.Handled = true; } }
		private void nudLine_KeyUp(object sender, KeyEventArgs e) { Update_Position((int)nudLine.Value - 1, false); }
		private void nudLine_ValueChanged(object sender, EventArgs e) { if (!m_bUpdating) Update_Position((int)nudLine.Value - 1, false); }
		private void btnCancel_Click(object sender, EventArgs e) {}
		private void btnGoto_Click(object sender, EventArgs e) {}
		#endregion


		#region Private Methods
		/// <summary>
		/// Allows us to update to the range
		/// </summary>
		private void Update_Range()
		{
			// Changing Minimum or Maximum can clamp a control's value and raise its change event,
			// so handlers are muted while the range is rebuilt.
			m_bUpdating = true;
			if (m_rsCurrent != null) {
				// set the scroll bar
				tbLine.Minimum = 1;
				tbLine.Maximum = m_rsCurrent.Rows.Count;
				// With 1000 rows, a tick is drawn every 20 rows.
				tbLine.TickFrequency = m_rsCurrent.Rows.Count / 50;
				// set the up down
				nudLine.Minimum = 1;
				nudLine.Maximum = m_rsCurrent.Rows.Count;
			} else {
				tbLine.Minimum = 0;
				tbLine.Maximum = 0;
				tbLine.TickFrequency = 1;
				
				nudLine.Minimum = 0;
				nudLine.Maximum = 0;
			}
			m_nPosition = 0;
			m_bUpdating = false;
		}

		/// <summary>
		/// Update the position to the new values
		/// </summary>
		private bool Update_Position(int nNewPosition, bool bForce)
		{
			bool bChanged = false;
			if (m_rsCurrent != null) {
				// verify the position is valid
				nNewPosition = Math.Max(nNewPosition, 0);
				nNewPosition = Math.Min(nNewPosition, m_rsCurrent.Rows.Count - 1);
			} else {
				nNewPosition = 0;
			}
			if (bForce || m_nPosition != nNewPosition) {
				// Setting the slider and up-down values raises their change events, which would
				// call back into this method; the flag makes those handlers ignore the echo.
				m_bUpdating = true;
				// The position is zero-based, while both controls show it one-based: index 0 is
				// row 1.
				m_nPosition = nNewPosition;
				// update the slider
				tbLine.Value = m_nPosition + 1;
				// update the text box
				nudLine.Value = m_nPosition + 1;
				m_bUpdating = false;
				bChanged = true;
			}
			return bChanged;
		}
		#endregion
	}
}
