using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace GalroRo.ApplicationCore.Forms
{
    /// <summary>
    /// The open main windows of a program. Adding a window shows it; a window leaves the list when
    /// it closes, and the program ends when the list is empty.
    /// </summary>
    public class FormList : Collection<Form>
    {
        #region Fields

        private Form _frmActive;

        /// <summary>
        /// Raised when the last window has left the list.
        /// </summary>
        internal event EventHandler Emptied;

        #endregion

        #region Properties

        /// <summary>
        /// The window that was active last (the one added last while none has been activated).
        /// </summary>
        internal Form LastActive
        {
            get { return _frmActive ?? (Count > 0 ? this[Count - 1] : null); }
        }

        #endregion

        #region Methods

        protected override void InsertItem(int iIndex, Form frmItem)
        {
            base.InsertItem(iIndex, frmItem);
            frmItem.FormClosed += Form_Closed;
            frmItem.Activated += Form_Activated;
            frmItem.Show();
        }

        protected override void RemoveItem(int iIndex)
        {
            Form frmItem = this[iIndex];

            frmItem.FormClosed -= Form_Closed;
            frmItem.Activated -= Form_Activated;
            if (_frmActive == frmItem)
            {
                _frmActive = null;
            }
            base.RemoveItem(iIndex);
            if (Count == 0 && Emptied != null)
            {
                Emptied(this, EventArgs.Empty);
            }
        }

        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            Remove((Form)sender);
        }

        private void Form_Activated(object sender, EventArgs e)
        {
            _frmActive = (Form)sender;
        }

        #endregion
    }
}
