namespace GalroRo.Windows.Controls
{
    /// <summary>
    /// Keeps the namespace in being: it is imported (TargetViewQuickFind.cs) but none of its types is used.
    /// </summary>
    internal static class Placeholder
    {
    }
}
