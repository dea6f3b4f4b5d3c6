using System.Drawing;

namespace GalroRo.Products.TabularTextEditor.Properties
{
    /// <summary>
    /// The toolbar and button pictures of the editor's dialogs. The pictures themselves are not
    /// part of the project, so each one is a blank (fully transparent) 16 by 16 placeholder; the
    /// buttons keep their text and tooltips.
    /// </summary>
    internal static class Resources
    {
        #region Placeholder

        /// <summary>
        /// A new transparent bitmap for each call, as a resource manager hands out a new image for
        /// each read.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        #endregion

        #region Images

        internal static Bitmap CheckBoxHS { get { return Blank(); } }
        internal static Bitmap CopyHS { get { return Blank(); } }
        internal static Bitmap DataContainer_MoveNextHS { get { return Blank(); } }
        internal static Bitmap DataContainer_MovePreviousHS { get { return Blank(); } }
        internal static Bitmap DeleteHS { get { return Blank(); } }
        internal static Bitmap GoToNextMessage { get { return Blank(); } }
        internal static Bitmap GoToPreviousMessage { get { return Blank(); } }
        internal static Bitmap LegendHS { get { return Blank(); } }
        internal static Bitmap MoveDownHS { get { return Blank(); } }
        internal static Bitmap MoveUpHS { get { return Blank(); } }
        internal static Bitmap NewDocumentHS { get { return Blank(); } }
        internal static Bitmap SortDownHS { get { return Blank(); } }
        internal static Bitmap SortUpHS { get { return Blank(); } }
        internal static Bitmap XSDSchema_RemoveAllButSelectionFromWorkspaceCmd { get { return Blank(); } }

        #endregion
    }
}
