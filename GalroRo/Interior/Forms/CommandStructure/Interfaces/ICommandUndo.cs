namespace GalroRo.Interior.Forms.CommandStructure.Interfaces
{
    /// <summary>
    /// A command whose effect can be taken back and applied again. The instance itself holds the
    /// state needed for that, so the undo stack keeps the executed instance.
    /// </summary>
    public interface ICommandUndo : ICommand
    {
        void Undo();

        void Redo();
    }
}
