using System;
using System.Drawing;
using System.Globalization;
using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Settings;

namespace GalroRo.Interior.Forms.SettingsSpecialised
{
    /// <summary>
    /// Reads and writes fonts, colours and recent-file lists as text values of a
    /// <see cref="Setting"/>. A font is stored as "Family;Size;Style" ("Arial;12;Bold"), a colour
    /// by its name ("PaleGoldenrod", "Window") or, when it has none, as ARGB hex ("FF80C0E0"), and
    /// a file list as the children File0, File1 ... (newest first) of the node named by the key.
    /// </summary>
    public static class General
    {
        #region Font

        /// <summary>
        /// The font stored under the key; null when it is missing or unreadable.
        /// </summary>
        public static Font FontRead(Setting setSource, string strKey)
        {
            string strFont = setSource.GetValue<string>(strKey, null);
            string[] astrParts = strFont == null ? new string[0] : strFont.Split(';');
            float fSize;

            if (astrParts.Length != 3 || astrParts[0].Length == 0
                || !float.TryParse(astrParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fSize) || fSize <= 0)
            {
                return null;
            }
            try
            {
                return new Font(astrParts[0], fSize, (FontStyle)Enum.Parse(typeof(FontStyle), astrParts[2]));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Stores the font under the key; a null font removes the key.
        /// </summary>
        public static void FontWrite(Setting setTarget, string strKey, Font fntValue)
        {
            if (fntValue == null)
            {
                setTarget.Children.Remove(strKey);
            }
            else
            {
                FontWrite(setTarget, strKey, fntValue.FontFamily.Name, fntValue.Size, fntValue.Style);
            }
        }

        public static void FontWrite(Setting setTarget, string strKey, string strFamily, float fSize, FontStyle fsStyle)
        {
            setTarget[strKey] = strFamily + ";" + fSize.ToString("R", CultureInfo.InvariantCulture) + ";" + fsStyle.ToString();
        }

        #endregion

        #region Color

        /// <summary>
        /// The colour stored under the key, or <paramref name="clrDefault"/> when it is missing or
        /// unreadable.
        /// </summary>
        public static Color ColorRead(Setting setSource, string strKey, Color clrDefault)
        {
            string strColor = setSource.GetValue<string>(strKey, null);
            int iArgb;

            if (string.IsNullOrEmpty(strColor))
            {
                return clrDefault;
            }
            if (strColor.Length == 8 && int.TryParse(strColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out iArgb))
            {
                return Color.FromArgb(iArgb);
            }

            Color clrNamed = Color.FromName(strColor);
            return clrNamed.IsKnownColor ? clrNamed : clrDefault;
        }

        public static void ColorWrite(Setting setTarget, string strKey, Color clrValue)
        {
            setTarget[strKey] = clrValue.IsKnownColor ? clrValue.Name : clrValue.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
        }

        #endregion

        #region MRUFileList

        /// <summary>
        /// Replaces the list's files with those stored under the key, keeping their order; the list
        /// is left as it is when nothing is stored.
        /// </summary>
        public static void MRUFileListRead(Setting setSource, string strKey, MRUFileList mflTarget)
        {
            Setting setList = setSource.GotoPath(strKey);
            if (setList == null)
            {
                return;
            }

            int iCount = 0;
            while (setList.GetValue<string>("File" + iCount, null) != null)
            {
                iCount++;
            }

            // Each Add puts its file in front, so the oldest is added first.
            mflTarget.Clear();
            for (int i = iCount - 1; i >= 0; i--)
            {
                mflTarget.Add(setList.GetValue<string>("File" + i, null));
            }
        }

        public static void MRUFileListWrite(Setting setTarget, string strKey, MRUFileList mflSource)
        {
            Setting setList = setTarget.AddPath(strKey);
            setList.Children.Clear();
            for (int i = 0; i < mflSource.Count; i++)
            {
                setList["File" + i] = mflSource[i];
            }
        }

        #endregion
    }
}
