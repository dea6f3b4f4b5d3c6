using System.Collections.Generic;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Interior.Forms.CommandStructure.Commands
{
    /// <summary>
    /// The executed undoable commands of a <see cref="CommandBroker"/>: Undo takes back the latest
    /// and moves it to the redo side, Redo applies it again and moves it back. A newly executed
    /// command clears the redo side.
    /// </summary>
    public class CommandUndoStack
    {
        #region Fields

        private Stack<ICommandUndo> _stkUndo = new Stack<ICommandUndo>();
        private Stack<ICommandUndo> _stkRedo = new Stack<ICommandUndo>();

        #endregion

        #region Methods

        public bool CanUndo()
        {
            return _stkUndo.Count > 0;
        }

        public bool CanRedo()
        {
            return _stkRedo.Count > 0;
        }

        /// <summary>
        /// Undoes the latest command; nothing happens when there is none.
        /// </summary>
        public void Undo()
        {
            if (_stkUndo.Count > 0)
            {
                // The command leaves the undo side only once its Undo has run.
                _stkUndo.Peek().Undo();
                _stkRedo.Push(_stkUndo.Pop());
            }
        }

        /// <summary>
        /// Redoes the latest undone command; nothing happens when there is none.
        /// </summary>
        public void Redo()
        {
            if (_stkRedo.Count > 0)
            {
                _stkRedo.Peek().Redo();
                _stkUndo.Push(_stkRedo.Pop());
            }
        }

        /// <summary>
        /// Forgets every command, for example when the document they worked on is closed.
        /// </summary>
        public void Clear()
        {
            _stkUndo.Clear();
            _stkRedo.Clear();
        }

        internal void Push(ICommandUndo cmdDone)
        {
            _stkUndo.Push(cmdDone);
            _stkRedo.Clear();
        }

        #endregion
    }
}
