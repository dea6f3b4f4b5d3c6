using System;
using System.Linq;
using System.Windows.Forms;

namespace Tests.OptionsJobs
{
    /// <summary>
    /// Answers a modal window that a command opens: a timer of the user-interface thread (which
    /// keeps ticking inside the window's own message loop) waits for the first visible form that
    /// matches, runs the answer on it and closes it when the answer leaves it open. A fault in the
    /// answer is kept for <see cref="Done"/>, so the command still returns.
    /// </summary>
    internal sealed class DialogAnswer : IDisposable
    {
        private readonly Timer _timWait = new Timer();
        private Exception _exFault;

        public bool Answered { get; private set; }

        public DialogAnswer(Func<Form, bool> fnMatch, Action<Form> actAnswer)
        {
            _timWait.Interval = 50;
            _timWait.Tick += delegate
            {
                Form frmFound = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && fnMatch(f));
                if (frmFound == null)
                {
                    return;
                }
                _timWait.Stop();
                Answered = true;
                try
                {
                    actAnswer(frmFound);
                }
                catch (Exception exAnswer)
                {
                    _exFault = exAnswer;
                }
                if (!frmFound.IsDisposed && frmFound.Visible)
                {
                    frmFound.Close();
                }
            };
            _timWait.Start();
        }

        public static DialogAnswer For<T>(Action<T> actAnswer) where T : Form
        {
            return new DialogAnswer(f => f is T, f => actAnswer((T)f));
        }

        /// <summary>
        /// Throws what the answer threw, or fails when the window never came.
        /// </summary>
        public void Done()
        {
            if (_exFault != null)
            {
                throw new Exception("Answering the dialog failed", _exFault);
            }
            if (!Answered)
            {
                throw new Exception("The dialog did not appear");
            }
        }

        public static Control Find(Control ctlParent, string strName)
        {
            return ctlParent.Controls.Find(strName, true).FirstOrDefault();
        }

        public static void Click(Form frmDialog, string strText)
        {
            Button btnFound = All(frmDialog).OfType<Button>().First(b => b.Text.Replace("&", string.Empty) == strText);
            btnFound.PerformClick();
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control ctlParent)
        {
            foreach (Control ctlChild in ctlParent.Controls)
            {
                yield return ctlChild;
                foreach (Control ctlInner in All(ctlChild))
                {
                    yield return ctlInner;
                }
            }
        }

        public void Dispose()
        {
            _timWait.Dispose();
        }
    }
}
