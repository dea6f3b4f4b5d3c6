using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Tests.Shared
{
    /// <summary>
    /// Answers a modal window that the code under test opens: a timer of the user-interface thread
    /// (which keeps ticking inside the window's own message loop) waits for the last visible form that
    /// matches and runs the answer on it once. A fault in the answer is kept and the window closed, so
    /// the command still returns; <see cref="Done"/> throws it, or fails when the window never came.
    /// The answers of a test that are not done yet are checked by <see cref="TestSession"/> at its end.
    /// </summary>
    internal sealed class DialogAnswer
    {
        #region Fields

        private static readonly List<DialogAnswer> _lstWaiting = new List<DialogAnswer>();
        private readonly Timer _tmrWait = new Timer { Interval = 50 };
        private readonly string _strWhat;
        private Exception _exFault;
        private bool _bAnswered;

        #endregion

        public DialogAnswer(string strWhat, Func<Form, bool> fnMatch, Action<Form> actAnswer)
        {
            _strWhat = strWhat;
            _tmrWait.Tick += delegate
            {
                Form frmFound = Application.OpenForms.Cast<Form>().LastOrDefault(frm => frm.Visible && fnMatch(frm));
                if (frmFound == null)
                {
                    return;
                }
                _tmrWait.Stop();
                _bAnswered = true;
                try
                {
                    actAnswer(frmFound);
                }
                catch (Exception exAnswer)
                {
                    _exFault = exAnswer;
                    if (!frmFound.IsDisposed && frmFound.Visible)
                    {
                        frmFound.Close();
                    }
                }
            };
            _lstWaiting.Add(this);
            _tmrWait.Start();
        }

        #region Methods

        /// <summary>
        /// Answers the next window of this type.
        /// </summary>
        public static DialogAnswer For<T>(Action<T> actAnswer) where T : Form
        {
            return new DialogAnswer(typeof(T).Name, frm => frm is T, frm => actAnswer((T)frm));
        }

        /// <summary>
        /// Answers the next window with this title.
        /// </summary>
        public static DialogAnswer Titled(string strTitle, Action<Form> actAnswer)
        {
            return new DialogAnswer(strTitle, frm => frm.Text == strTitle, actAnswer);
        }

        /// <summary>
        /// Presses a button of the next message box.
        /// </summary>
        public static DialogAnswer Message(string strButton)
        {
            return new DialogAnswer("A message box", frm => frm.GetType().Name == "MessageBoxForm", frm => Ui.Click(frm, strButton));
        }

        /// <summary>
        /// Types the path into the name box of the next file dialog with this title and accepts it,
        /// or cancels it when the path is null.
        /// </summary>
        public static DialogAnswer File(string strTitle, string strPath)
        {
            return Titled(strTitle, frm =>
            {
                if (strPath == null)
                {
                    ((Button)frm.CancelButton).PerformClick();
                    return;
                }
                Ui.All(frm).OfType<ComboBox>().First(cb => cb.DropDownStyle == ComboBoxStyle.DropDown && cb.GetType() == typeof(ComboBox)).Text = strPath;
                ((Button)frm.AcceptButton).PerformClick();
            });
        }

        /// <summary>
        /// Throws what the answer threw, or fails when the window never came.
        /// </summary>
        public void Done()
        {
            _tmrWait.Dispose();
            _lstWaiting.Remove(this);
            if (_exFault != null)
            {
                throw new Exception("Answering " + _strWhat + " failed", _exFault);
            }
            if (!_bAnswered)
            {
                throw new Exception(_strWhat + " was not shown");
            }
        }

        /// <summary>
        /// Stops every answer still waiting; gives the first fault among them.
        /// </summary>
        internal static Exception EndAll()
        {
            Exception exFirst = null;
            foreach (DialogAnswer daWaiting in _lstWaiting.ToArray())
            {
                try
                {
                    daWaiting.Done();
                }
                catch (Exception exDone)
                {
                    exFirst = exFirst ?? exDone;
                }
            }
            return exFirst;
        }

        #endregion
    }
}
