namespace GalroRo.Interior.Forms.CommandStructure.Extension
{
    /// <summary>
    /// Reads the loosely typed arguments that commands receive.
    /// </summary>
    public static class Parameters
    {
        /// <summary>
        /// The argument at <paramref name="iIndex"/> when it exists and is a <typeparamref name="T"/>;
        /// otherwise <paramref name="tDefault"/> (no array, too short, null or of another type).
        /// </summary>
        public static T GetParameterAt<T>(this object[] aobjParams, int iIndex, T tDefault)
        {
            if (aobjParams != null && iIndex >= 0 && iIndex < aobjParams.Length && aobjParams[iIndex] is T)
            {
                return (T)aobjParams[iIndex];
            }
            return tDefault;
        }
    }
}
