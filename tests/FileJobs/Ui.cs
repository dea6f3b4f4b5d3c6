using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.FileJobs
{
    /// <summary>
    /// Drives the windows as a user does: answers the modal dialog that a command opens (from a
    /// timer, which ticks inside the dialog's message loop), clicks links and sends keys.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Runs the answer on the first shown window that matches, once.
        /// </summary>
        public static void Answer(Func<Form, bool> fnMatch, Action<Form> actAnswer)
        {
            Timer tmrWait = new Timer { Interval = 50 };
            tmrWait.Tick += delegate
            {
                Form frmFound = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fnMatch(f));
                if (frmFound != null)
                {
                    tmrWait.Dispose();
                    actAnswer(frmFound);
                }
            };
            tmrWait.Start();
        }

        /// <summary>
        /// Presses the button of a message box.
        /// </summary>
        public static void AnswerMessage(string strButton)
        {
            Answer(f => f.GetType().Name == "MessageBoxForm", f => All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == strButton).PerformClick());
        }

        /// <summary>
        /// Types the name into a file dialog and accepts it.
        /// </summary>
        public static void AnswerFile(string strTitle, string strPath)
        {
            Answer(f => f.Text == strTitle, f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = strPath;
                ((Button)f.AcceptButton).PerformClick();
            });
        }

        public static IEnumerable<Control> All(Control cntRoot)
        {
            foreach (Control cntChild in cntRoot.Controls)
            {
                yield return cntChild;
                foreach (Control cntInner in All(cntChild))
                {
                    yield return cntInner;
                }
            }
        }

        public static T Find<T>(Control cntRoot, string strName) where T : Control
        {
            return (T)cntRoot.Controls.Find(strName, true).Single();
        }

        public static void Click(LinkLabel llLink)
        {
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(llLink, new object[] { new LinkLabelLinkClickedEventArgs(llLink.Links[0]) });
        }

        /// <summary>
        /// A key as the window system delivers it to the control.
        /// </summary>
        public static void Key(Control cntTarget, Keys kKey)
        {
            Message msgKey = Message.Create(cntTarget.Handle, 0x0100, (IntPtr)(int)kKey, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cntTarget, new object[] { msgKey });
        }
    }
}
