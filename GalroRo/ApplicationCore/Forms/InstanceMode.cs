namespace GalroRo.ApplicationCore.Forms
{
    /// <summary>
    /// How a program treats a second launch while it is running.
    /// </summary>
    public enum InstanceMode
    {
        /// <summary>
        /// Every launch runs as its own process.
        /// </summary>
        MultipleInstances,

        /// <summary>
        /// A later launch hands its arguments to the running instance (which brings its active
        /// window forward) and exits.
        /// </summary>
        UseActiveWindow
    }
}
