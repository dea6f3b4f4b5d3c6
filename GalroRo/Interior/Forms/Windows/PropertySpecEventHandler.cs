namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// Handles a <see cref="PropertyBag"/> reading or writing one of its properties.
    /// </summary>
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
