using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.MainForm
{
    /// <summary>
    /// Drives the editor's windows as a user would: finds controls, clicks links and answers the
    /// modal dialogs that a command opens (a timer on the user-interface thread runs inside the
    /// dialog's message loop).
    /// </summary>
    internal static class WindowDriver
    {
        public static T Find<T>(Control cntRoot, Func<T, bool> fnMatch = null) where T : Control
        {
            foreach (Control cnt in cntRoot.Controls)
            {
                T tFound = cnt as T;
                if (tFound != null && (fnMatch == null || fnMatch(tFound)))
                {
                    return tFound;
                }
                tFound = Find(cnt, fnMatch);
                if (tFound != null)
                {
                    return tFound;
                }
            }
            return null;
        }

        /// <summary>
        /// A click on one link of a LinkLabel.
        /// </summary>
        public static void ClickLink(LinkLabel llSource, int iLink)
        {
            MethodInfo miClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
            miClicked.Invoke(llSource, new object[] { new LinkLabelLinkClickedEventArgs(llSource.Links[iLink]) });
        }

        /// <summary>
        /// Runs the answer once a visible form of this type (that matches) is open.
        /// </summary>
        public static void AnswerWhenShown<T>(Func<T, bool> fnMatch, Action<T> actAnswer) where T : Form
        {
            Timer tmrWait = new Timer();
            tmrWait.Interval = 50;
            tmrWait.Tick += delegate
            {
                T frmShown = Application.OpenForms.OfType<T>().FirstOrDefault(frm => frm.Visible && fnMatch(frm));
                if (frmShown != null)
                {
                    tmrWait.Dispose();
                    actAnswer(frmShown);
                }
            };
            tmrWait.Start();
        }
    }
}
