namespace GalroRo.Interior.Extensions
{
    /// <summary>
    /// Callers import this namespace but use no type from it; this keeps the namespace declared.
    /// </summary>
    internal static class NamespacePlaceholder
    {
    }
}
