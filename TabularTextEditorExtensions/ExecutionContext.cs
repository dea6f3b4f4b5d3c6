using System;

using GalroRo.ApplicationCore.Common;
using GalroRo.ApplicationCore.Forms;

namespace GalroRo.Products.TabularTextEditorExtensions
{
    /// <summary>
    /// The extensions manager's context. Its AppDataPath is the product's folder, which the editor
    /// shares, so AppDataPath\TabularTextEditor.settings is the editor's AppSettings file; the
    /// manager's own settings sit beside it under its own assembly name.
    /// </summary>
    public class ExecutionContext : ExecutionContextForm
    {
        /// <summary>
        /// Provide access to details globals.
        /// </summary>
        public static new ExecutionContext Current
        {
            get { return (ExecutionContext)ExecutionContextCommon.Current; }
        }

        /// <summary>
        /// Opens the manager's one window, then runs the base start-up.
        /// </summary>
        protected override void ApplicationInitialise()
        {
            base.Forms.Add(new Form_Main());
            base.ApplicationInitialise();
        }

        [STAThread]
        static void Main(string[] args)
        {
            // A second launch brings the open manager forward instead of editing the same settings
            // file beside it.
            ExecutionContextForm.Embedded_Main(InstanceMode.UseActiveWindow, args);
        }
    }
}
