using System;
using System.ComponentModel;
using System.Windows.Forms;
using GalroRo.Interior.Forms.CommandStructure.Commands;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms.CommandStructure.Targeting;
using GalroRo.Interior.Forms.Extensions.CommandSystem;

namespace GalroRo.Interior.Forms.CommandStructure
{
    /// <summary>
    /// Runs commands for one main window. Sources (controls, menu items) start commands, targets
    /// say which command types may run on which control, and executed undoable commands are kept
    /// on the undo stack. While sources are registered, their Enabled state is refreshed when the
    /// application goes idle after a command ran or the user pressed a key, a mouse button or the
    /// wheel.
    /// </summary>
    public class CommandBroker : IMessageFilter
    {
        #region Fields

        private CommandSourceCollection _cscSources;
        private CommandTargetCollection _ctcTargets = new CommandTargetCollection();
        private CommandUndoStack _cusUndoStack = new CommandUndoStack();
        private bool _bIdleHooked;
        private bool _bStatesStale = true;

        #endregion

        #region Constructors

        public CommandBroker()
        {
            _cscSources = new CommandSourceCollection(this);
        }

        #endregion

        #region Properties

        public CommandSourceCollection Sources
        {
            get { return _cscSources; }
        }

        public CommandTargetCollection Targets
        {
            get { return _ctcTargets; }
        }

        public CommandUndoStack UndoStack
        {
            get { return _cusUndoStack; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs a command of this type on the active target that accepts it, as a click on a source
        /// would. False when no target accepts it, when its CanExecute refuses, or when the command
        /// reports that it did nothing.
        /// </summary>
        public bool Execute(Type tCommand, params object[] aobjParams)
        {
            return Run(tCommand, null, aobjParams, null);
        }

        /// <summary>
        /// Runs a command that was already made; it always runs (CanExecute is not asked), on the
        /// active target that accepts its type, or on none.
        /// </summary>
        public bool Execute(ICommand cmdRun, params object[] aobjParams)
        {
            return Run(cmdRun, _ctcTargets.Find(cmdRun.GetType(), null), aobjParams);
        }

        internal bool Run(Type tCommand, Component cmpSource, object[] aobjParams, CommandInitializer ciInit)
        {
            Target tgtActive = _ctcTargets.Find(tCommand, cmpSource as Control);
            if (tgtActive == null || !tgtActive.CanExecute(tCommand))
            {
                return false;
            }

            ICommand cmdRun = tCommand.CreateCommand();
            if (ciInit != null)
            {
                ciInit(cmdRun);
            }
            return Run(cmdRun, tgtActive, aobjParams);
        }

        /// <summary>
        /// Hooks Application.Idle and the input messages while any source is registered, and
        /// unhooks them when the last one is gone, so a closed window's broker is not kept alive.
        /// </summary>
        internal void SourcesChanged()
        {
            _bStatesStale = true;
            if (_cscSources.Count > 0 && !_bIdleHooked)
            {
                Application.Idle += Application_Idle;
                Application.AddMessageFilter(this);
                _bIdleHooked = true;
            }
            else if (_cscSources.Count == 0 && _bIdleHooked)
            {
                Application.Idle -= Application_Idle;
                Application.RemoveMessageFilter(this);
                _bIdleHooked = false;
            }
        }

        private bool Run(ICommand cmdRun, Target tgtActive, object[] aobjParams)
        {
            bool bDone = cmdRun.Execute(tgtActive, aobjParams ?? new object[0]);
            _bStatesStale = true;
            ICommandUndo cmdUndo = cmdRun as ICommandUndo;
            if (bDone && cmdUndo != null)
            {
                _cusUndoStack.Push(cmdUndo);
            }
            return bDone;
        }

        /// <summary>
        /// Refreshes the states only when something may have changed them. A refresh on every idle
        /// pass would loop: a CanExecute that reads the clipboard makes X events under Mono, which
        /// raise Idle again, and a window that nobody uses would keep asking the clipboard's owner.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            if (_bStatesStale)
            {
                _bStatesStale = false;
                _cscSources.UpdateStates();
            }
        }

        /// <summary>
        /// Keys, mouse buttons and the wheel (WM_KEYFIRST to WM_KEYLAST, WM_LBUTTONDOWN to
        /// WM_MOUSEHWHEEL) mark the states for the next idle refresh, so a menu or button is right
        /// when the user turns to it; a mouse move (WM_MOUSEMOVE) changes no state and marks none.
        /// The message goes on as usual.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if ((m.Msg >= 0x0100 && m.Msg <= 0x0109) || (m.Msg >= 0x0201 && m.Msg <= 0x020E))
            {
                _bStatesStale = true;
            }
            return false;
        }

        #endregion
    }
}
