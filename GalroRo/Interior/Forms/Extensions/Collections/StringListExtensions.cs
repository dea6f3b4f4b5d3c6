using System;
using System.Collections.Generic;

namespace GalroRo.Interior.Forms.Extensions.Collections
{
    /// <summary>
    /// Lookups on lists of names such as file paths and extensions.
    /// </summary>
    public static class StringListExtensions
    {
        /// <summary>
        /// The index of the first entry equal to <paramref name="strFind"/> ignoring case, or -1.
        /// </summary>
        public static int IndexOfIgnoreCase(this IList<string> lstSource, string strFind)
        {
            for (int i = 0; i < lstSource.Count; i++)
            {
                if (string.Equals(lstSource[i], strFind, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
