/*
 * Moves the fonts and colours of a Control_View between a Setting tree and the control, with one
 * child node per named view style beneath a base path. Style_LoadSettings reads the seven values
 * into the view, falling back to per-style colours chosen by name. Style_SaveSettings writes the
 * same seven keys back, and Style_ResetSettings overwrites all four style nodes with fixed values.
 * Load and save must agree on the key names, and reset must use the same node names the load
 * switch recognises.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GalroRo.Interior.Forms.SettingsSpecialised;
using GalroRo.Interior.Settings;

namespace GalroRo.Products.TabularTextEditor.SettingsSpecialised
{
	/// <summary>
	/// Static defines controls for style setting serialisation/deserialisation
	/// </summary>
	public static class ViewStyle
	{
		#region Public Static Methods
		/// <summary>
		/// Loads settings from path
		/// </summary>
		/// <param name="ssSettings">
		/// Settings load from
		/// </param>
		/// <param name="strPath">
		/// Path to settings
		/// </param>
		/// <param name="strName">
		/// Either MainReport, FilteredReport, QuickFind or Summary
		/// </param>
		/// <param name="cvTarget">
		/// View to copy to
		/// </param>
		public static void Style_LoadSettings(Setting ssSettings, string strPath, string strName, Control_View cvTarget)
		{
			// The style node is strPath joined to strName by a backslash, so a base path of
			// "Styles" with "QuickFind" gives "Styles\QuickFind"; save and reset build the same
			// form.
			Setting SettingStyle = ssSettings.AddPath(strPath + "\\" + strName);

			// These are the colour defaults handed to ColorRead below. The header colour and
			// window background start as the main-report values, and only the header and alternate
			// colours change per style.
			Color DefaultHeaderBackColor = Color.PaleGoldenrod;
			Color DefaultReportAltBackColor;
			Color DefaultReportBackColor = SystemColors.Window;

			// Matching is case-insensitive. Any name not listed, including MainReport or a
			// misspelt name, takes the default branch, and every branch assigns the alternate
			// colour so it is always set before use.
			switch (strName.ToLower())
			{
				case "filteredreport": // Filtered
					DefaultHeaderBackColor = Color.LightGreen;
					DefaultReportAltBackColor = Color.Honeydew;
					break;

				case "quickfind": // Quickfind
					DefaultHeaderBackColor = Color.LightBlue;
					DefaultReportAltBackColor = Color.Lavender;
					break;

				case "summary":
					DefaultHeaderBackColor = Color.Gainsboro;
					DefaultReportAltBackColor = Color.Gainsboro;
					break;

				default: //MainReport
					DefaultReportAltBackColor = Color.Cornsilk;
					break;
			}

			// Fonts are read without a caller-supplied default, unlike the colours, and the header
			// colour keys reuse the defaults chosen above.
			cvTarget.HeaderFont = General.FontRead(SettingStyle, "HeaderFont");
			cvTarget.HeaderFontColor = General.ColorRead(SettingStyle, "HeaderFontColor", Color.Black);
			cvTarget.HeaderBackColor = General.ColorRead(SettingStyle, "HeaderBackColor", DefaultHeaderBackColor);

			cvTarget.ReportFont = General.FontRead(SettingStyle, "ReportFont");
			cvTarget.ReportFontColor = General.ColorRead(SettingStyle, "ReportFontColor", Color.Black);
			cvTarget.ReportBackColor = General.ColorRead(SettingStyle, "ReportBackColor", DefaultReportBackColor);
			cvTarget.ReportAlternatingBackColor = General.ColorRead(SettingStyle, "ReportAlternatingBackColor", DefaultReportAltBackColor);
		}

		/// <summary>
		/// Serialises control settings to Settings file
		/// </summary>
		/// <param name="ssSettings">
		/// Settings to serialise to
		/// </param>
		/// <param name="strPath">
		/// Base path within settings
		/// </param>
		/// <param name="strName">
		/// Either MainReport, FilteredReport, QuickFind or Summary
		/// </param>
		/// <param name="cvSource">
		/// View to serialise
		/// </param>
		public static void Style_SaveSettings(Setting ssSettings, string strPath, string strName, Control_View cvSource)
		{
			Setting SettingStyle = ssSettings.AddPath(strPath + "\\" + strName);
			// Clearing the node first means entries from an earlier save that are no longer
			// written do not remain beside the seven keys below.
			SettingStyle.Children.Clear();

			General.FontWrite(SettingStyle, "HeaderFont", cvSource.HeaderFont);
			General.ColorWrite(SettingStyle, "HeaderFontColor", cvSource.HeaderFontColor);
			General.ColorWrite(SettingStyle, "HeaderBackColor", cvSource.HeaderBackColor);
			General.FontWrite(SettingStyle, "ReportFont", cvSource.ReportFont);
			General.ColorWrite(SettingStyle, "ReportFontColor", cvSource.ReportFontColor);
			General.ColorWrite(SettingStyle, "ReportBackColor", cvSource.ReportBackColor);
			General.ColorWrite(SettingStyle, "ReportAlternatingBackColor", cvSource.ReportAlternatingBackColor);
		}
		
		/// <summary>
		/// Resets settings for ViewStyle styles.
		/// </summary>
		/// <param name="ssSettings">
		/// A <see cref="Setting"/>
		/// </param>
		/// <param name="strPath">
		/// A <see cref="System.String"/>
		/// </param>
		public static void Style_ResetSettings(Setting ssSettings, string strPath)
		{
			// Each of the four style nodes is cleared and rewritten with fixed values; fonts are
			// Arial at 12 points for headers and 9 for report rows.
			Setting SettingStyle = ssSettings.AddPath(strPath + "\\MainReport");
			SettingStyle.Children.Clear();

			// Only the main report header is bold; the other three styles use a regular header
			// font.
			General.FontWrite(SettingStyle, "HeaderFont", "Arial", 12.0f, FontStyle.Bold);
			General.ColorWrite(SettingStyle, "HeaderFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "HeaderBackColor", Color.PaleGoldenrod);

			General.FontWrite(SettingStyle, "ReportFont", "Arial", 9.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "ReportFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "ReportBackColor", SystemColors.Window);
			General.ColorWrite(SettingStyle, "ReportAlternatingBackColor", Color.Cornsilk);

			SettingStyle = ssSettings.AddPath(strPath + "\\FilteredReport");
			SettingStyle.Children.Clear();

			General.FontWrite(SettingStyle, "HeaderFont", "Arial", 12.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "HeaderFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "HeaderBackColor", Color.LightGreen);

			General.FontWrite(SettingStyle, "ReportFont", "Arial", 9.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "ReportFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "ReportBackColor", SystemColors.Window);
			General.ColorWrite(SettingStyle, "ReportAlternatingBackColor", Color.Honeydew);

			SettingStyle = ssSettings.AddPath(strPath + "\\QuickFind");
			SettingStyle.Children.Clear();

			General.FontWrite(SettingStyle, "HeaderFont", "Arial", 12.0f, FontStyle.Regular);
			// QuickFind takes its header text colour from the system control-text colour, where
			// Style_LoadSettings falls back to black.
			General.ColorWrite(SettingStyle, "HeaderFontColor", SystemColors.ControlText);
			General.ColorWrite(SettingStyle, "HeaderBackColor", Color.LightBlue);

			General.FontWrite(SettingStyle, "ReportFont", "Arial", 9.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "ReportFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "ReportBackColor", SystemColors.Window);
			General.ColorWrite(SettingStyle, "ReportAlternatingBackColor", Color.Lavender);

			
			SettingStyle = ssSettings.AddPath(strPath + "\\Summary");
			SettingStyle.Children.Clear();

			General.FontWrite(SettingStyle, "HeaderFont", "Arial", 12.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "HeaderFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "HeaderBackColor", Color.Gainsboro);

			General.FontWrite(SettingStyle, "ReportFont", "Arial", 9.0f, FontStyle.Regular);
			General.ColorWrite(SettingStyle, "ReportFontColor", Color.Black);
			General.ColorWrite(SettingStyle, "ReportBackColor", SystemColors.Window);
			// The reset summary alternate colour is the system ControlLight, while
			// Style_LoadSettings falls back to Gainsboro for this key.
			General.ColorWrite(SettingStyle, "ReportAlternatingBackColor", SystemColors.ControlLight);

			
		}
		#endregion Public Static Methods
	}
}
