namespace GalroRo.Interior.Forms.CommandStructure.Interfaces
{
    /// <summary>
    /// A job that a <see cref="CommandBroker"/> runs on a <see cref="Target"/>. Implementations keep
    /// their constructors non-public; the broker creates a fresh instance for every run. A class may
    /// add <c>public static bool CanExecute(Target target)</c>, which the broker looks up to enable
    /// its sources and to guard a run; without one the command is always enabled.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Runs the command on the target. True means something was done; for an
        /// <see cref="ICommandUndo"/> only then is the instance put on the undo stack.
        /// </summary>
        bool Execute(Target target, params object[] aobjParams);
    }
}
