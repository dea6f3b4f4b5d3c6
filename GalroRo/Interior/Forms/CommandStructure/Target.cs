using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.Extensions.CommandSystem;

namespace GalroRo.Interior.Forms.CommandStructure
{
    /// <summary>
    /// The control that commands act on, together with the command types that may run on it.
    /// Subclasses call <see cref="Add"/> in their constructors; a command type not added is
    /// refused while this target is the active one.
    /// </summary>
    public abstract class Target
    {
        #region Fields

        private Control _cntTarget;
        private List<Type> _ltCommands = new List<Type>();

        #endregion

        #region Constructors

        protected Target(Control cntTarget)
        {
            _cntTarget = cntTarget;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The control the commands act on.
        /// </summary>
        public Control Control
        {
            get { return _cntTarget; }
        }

        /// <summary>
        /// True while the control is alive and sits on a form; only then can the target be active.
        /// </summary>
        internal bool IsLive
        {
            get { return _cntTarget != null && !_cntTarget.IsDisposed && _cntTarget.FindForm() != null; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers a command type this target can run. The type must implement ICommand and have
        /// a parameterless constructor (it may be non-public).
        /// </summary>
        protected void Add(Type tCommand)
        {
            if (!tCommand.IsCommandType())
            {
                throw new ArgumentException("Not a command type with a parameterless constructor: " + tCommand, "tCommand");
            }
            if (!_ltCommands.Contains(tCommand))
            {
                _ltCommands.Add(tCommand);
            }
        }

        internal bool Accepts(Type tCommand)
        {
            return _ltCommands.Contains(tCommand);
        }

        /// <summary>
        /// The command's static CanExecute on this target; true when the command has none.
        /// </summary>
        internal bool CanExecute(Type tCommand)
        {
            Func<Target, bool> fnCanExecute = tCommand.GetCanExecute();
            return fnCanExecute == null || fnCanExecute(this);
        }

        #endregion
    }
}
