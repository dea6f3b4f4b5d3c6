using System;

namespace GalroRo.Windows.COMWrapper
{
    /// <summary>
    /// Marks a wrapper interface that stands for a parameterised property (C# has no named indexed
    /// properties): the property returning it yields a view whose indexer reads that property of the
    /// late-bound object with the index as argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    internal sealed class IndexedPropertyAttribute : Attribute
    {
    }
}
