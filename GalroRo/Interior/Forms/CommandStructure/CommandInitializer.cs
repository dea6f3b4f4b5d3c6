using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Interior.Forms.CommandStructure
{
    /// <summary>
    /// Called by the broker with a newly created command, before it runs, so that the owner of a
    /// source can set the command's properties (for example the size of a new report).
    /// </summary>
    public delegate void CommandInitializer(ICommand cmdInit);
}
