using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalroRo.Products.TabularTextEditor;
using GalroRo.Products.TabularTextEditor.GUI.DataGrid;

namespace Tests.Shared
{
    /// <summary>
    /// Drives the windows as a user does: finds their controls, clicks buttons, links and menus, sends
    /// keys and mouse presses as the window system delivers them.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags INSTANCE = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;

        #region Finding

        /// <summary>
        /// Every control below the root, each before its own children.
        /// </summary>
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

        /// <summary>
        /// The first control of this type below the root that matches; null when there is none.
        /// </summary>
        public static T Find<T>(Control cntRoot, Func<T, bool> fnMatch = null) where T : Control
        {
            return All(cntRoot).OfType<T>().FirstOrDefault(cnt => fnMatch == null || fnMatch(cnt));
        }

        /// <summary>
        /// The control of this name below the root.
        /// </summary>
        public static T Find<T>(Control cntRoot, string strName) where T : Control
        {
            return (T)cntRoot.Controls.Find(strName, true).First();
        }

        /// <summary>
        /// A private field (a dialog's tool button, a control it makes itself).
        /// </summary>
        public static T Field<T>(object objOwner, string strName)
        {
            for (Type tOwner = objOwner.GetType(); tOwner != null; tOwner = tOwner.BaseType)
            {
                FieldInfo fiField = tOwner.GetField(strName, INSTANCE);
                if (fiField != null)
                {
                    return (T)fiField.GetValue(objOwner);
                }
            }
            throw new MissingFieldException(strName);
        }

        /// <summary>
        /// The grid of a report view.
        /// </summary>
        public static CustomDataGridView Grid(Control_View cvView)
        {
            return Find<CustomDataGridView>(cvView, "dgReport");
        }

        /// <summary>
        /// An item of the window's main menu, by the texts on the way to it.
        /// </summary>
        public static ToolStripMenuItem MenuItem(Form frmMain, params string[] astrPath)
        {
            ToolStripItemCollection tsicItems = frmMain.MainMenuStrip.Items;
            ToolStripMenuItem tsmiItem = null;
            foreach (string strText in astrPath)
            {
                tsmiItem = tsicItems.OfType<ToolStripMenuItem>().Single(tsmi => tsmi.Text == strText);
                tsicItems = tsmiItem.DropDownItems;
            }
            return tsmiItem;
        }

        #endregion

        #region Acting

        /// <summary>
        /// Runs a protected or private method, as the window system or the control itself does.
        /// </summary>
        public static object Call(object objOn, string strMethod, params object[] aobjArgs)
        {
            for (Type tOwner = objOn.GetType(); tOwner != null; tOwner = tOwner.BaseType)
            {
                MethodInfo miCall = tOwner.GetMethod(strMethod, INSTANCE);
                if (miCall != null)
                {
                    return miCall.Invoke(objOn, aobjArgs);
                }
            }
            throw new MissingMethodException(strMethod);
        }

        /// <summary>
        /// Presses the button with this text (without its mnemonic).
        /// </summary>
        public static void Click(Control cntRoot, string strText)
        {
            Find<Button>(cntRoot, btn => btn.Text.Replace("&", string.Empty) == strText).PerformClick();
        }

        /// <summary>
        /// A click on one link of a LinkLabel: the left button pressed and let go over its first
        /// point, as the window system delivers them.
        /// </summary>
        public static void ClickLink(LinkLabel llSource, int iLink = 0)
        {
            int iPoint = Enumerable.Range(0, llSource.Width * llSource.Height)
                .First(i => Call(llSource, "PointInLink", i % llSource.Width, i / llSource.Width) == llSource.Links[iLink]);
            IntPtr ipPoint = (IntPtr)((iPoint / llSource.Width << 16) | iPoint % llSource.Width);
            Call(llSource, "WndProc", Message.Create(llSource.Handle, 0x0201, (IntPtr)1, ipPoint));
            Call(llSource, "WndProc", Message.Create(llSource.Handle, 0x0202, IntPtr.Zero, ipPoint));
        }

        /// <summary>
        /// A key as the window system delivers it to the control.
        /// </summary>
        public static void Key(Control cntTarget, Keys kKey)
        {
            Message msgKey = Message.Create(cntTarget.Handle, 0x0100, (IntPtr)kKey, IntPtr.Zero);
            Call(cntTarget, "WndProc", msgKey);
        }

        /// <summary>
        /// A mouse press in the middle of a cell of the view's grid (column -1: its row header), or a
        /// double click.
        /// </summary>
        public static void Mouse(Control_View cvView, int iRow, int iColumn, MouseButtons mbButton, bool bDouble = false)
        {
            DataGridView dgvGrid = Grid(cvView);
            Rectangle rctCell = iColumn < 0
                ? new Rectangle(0, dgvGrid.GetRowDisplayRectangle(iRow, false).Top, dgvGrid.RowHeadersWidth, dgvGrid.Rows[iRow].Height)
                : dgvGrid.GetCellDisplayRectangle(iColumn, iRow, false);
            MouseEventArgs meaPress = new MouseEventArgs(mbButton, bDouble ? 2 : 1, rctCell.Left + rctCell.Width / 2, rctCell.Top + rctCell.Height / 2, 0);
            if (bDouble)
            {
                Call(dgvGrid, "OnMouseDoubleClick", meaPress);
                return;
            }
            Call(dgvGrid, "OnMouseDown", meaPress);
            Call(dgvGrid, "OnMouseUp", meaPress);
        }

        #endregion

        #region Another program

        /// <summary>
        /// Another program (xclip) that owns the clipboard with this text from now until it is
        /// killed; like xclip itself, it answers every format asked of it with the text.
        /// </summary>
        public static Process ClipboardOwner(string strText)
        {
            Process prcOwner = new Process { StartInfo = new ProcessStartInfo("xclip", "-selection clipboard -verbose") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true } };
            ManualResetEvent mreOwns = new ManualResetEvent(false);
            prcOwner.ErrorDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("request number")) mreOwns.Set(); };
            prcOwner.Start();
            prcOwner.BeginErrorReadLine();
            prcOwner.StandardInput.Write(strText);
            prcOwner.StandardInput.Close();
            mreOwns.WaitOne(5000);
            return prcOwner;
        }

        #endregion
    }
}
