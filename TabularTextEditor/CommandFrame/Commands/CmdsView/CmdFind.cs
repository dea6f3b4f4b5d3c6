using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    /// <summary>
    /// Provides a command implementation which implement the find and find/replace dialog.
    /// </summary>
    public class CmdFind : ICommand
    {
        /// <summary>
        /// Defaults to false, so a new instance shows plain find until Replace is set.
        /// </summary>
        bool _bReplace;
        /// <summary>
        /// Can only be created internally by the command inventory.
        /// </summary>
        protected CmdFind()
        {
        }
        /// <summary>
        /// Gets or sets if the find replace dialog should be shown.
        /// </summary>
        public bool Replace
        {
            get { return _bReplace; }
            set { _bReplace = value; }
        }
        #region "ICommand Implemntation"
        /// <summary>
        /// Starts this command; providing behaviour.
        /// </summary>
        /// <param name="target">The command target, typically the origin of the command.</param>
        /// <param name="aobjParams">Sub command specific parameters.</param>
        /// <returns>true on success; otherwise false.</returns>
        public bool Execute(Target target, params object[] aobjParams)
        {
            // FindForm lets the command be raised from any child control of the main window, not
            // only the form itself.
            Form_Main frmCaller = (Form_Main)target.Control.FindForm();

            // The same form method serves both dialogs; the flag picks between find and
            // find/replace.
            frmCaller.FindReplace_Show(_bReplace);
            return true;
        }
        #endregion
    }
}
