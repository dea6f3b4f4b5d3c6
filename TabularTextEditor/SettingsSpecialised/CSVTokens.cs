using System;
using System.IO;
using System.Text.RegularExpressions;

using GalroRo.Interior.Forms.Collections;
using GalroRo.Interior.Settings;
using GalroRo.Interior.Text.Parser;

namespace GalroRo.Products.TabularTextEditor.SettingsSpecialised
{
	/// <summary>
	/// Used to store delimiter tokens by file extension.
	/// </summary>
	public class CSVTokens
	{

		/// <summary>
		/// Root under which one child setting per extension holds the tokens; replaced by SaveTo.
		/// </summary>
		private Setting _setTokenRoot;

		/// <summary>
		/// Null when no setting exists for the extension; HasData reports this.
		/// </summary>
		private Setting _setExt;

		/// <summary>
		/// Extension without its dot, e.g. "tsv" for "data.tsv", used as both the settings path and
		/// the default switch key.
		/// </summary>
		private String _strExtension = String.Empty;

		/// <summary>
		/// Stays null when no root or extension setting exists, which IsMinimum then rejects and
		/// the defaults replace.
		/// </summary>
		private TokenArray _taTokens;

		/// <summary>
		/// Files are assumed to have a header row unless the saved setting says otherwise.
		/// </summary>
		private Boolean _bHasHeader = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="CSVTokens"/> class.
		/// </summary>
		/// <param name="setRoot">root setting containing child setting for custom token arrays</param>
		/// <param name="strFileName">a file name or fully qualifed path of a file to chart the extension of that file and use that extension as a key to look for the token array</param>
		public
			CSVTokens(Setting setRoot, String strFileName)
		{
			// get the extension core, which also picks the defaults when there is no root
			_strExtension = FileListCompiler.CleanExtension(Path.GetExtension(strFileName));

			// assign root
			if (setRoot != null)
			{
				// keep a refrence
				_setTokenRoot = setRoot;

				// get extension setting
				_setExt = _setTokenRoot.GotoPath(_strExtension);

				// confirm
				if (_setExt != null)
				{
					// instantiate token array
					_taTokens = new TokenArray();

					// assign properties
					_taTokens[TokenArray.TokenID.RecordOpen] = Regex.Unescape(
						_setExt.GetValue<String>("RecordOpen", String.Empty));
					// Values are stored regex-escaped so control characters like tab survive as
					// text; Unescape reverses SaveTo's Escape.
					_taTokens[TokenArray.TokenID.RecordClose] = Regex.Unescape(
						_setExt.GetValue<String>("RecordClose", String.Empty));
					_taTokens[TokenArray.TokenID.FieldOpen] = Regex.Unescape(
						_setExt.GetValue<String>("FieldOpen", String.Empty));
					_taTokens[TokenArray.TokenID.FieldClose] = Regex.Unescape(
						_setExt.GetValue<String>("FieldClose", String.Empty));
					// The setting key is "FieldSeparate", not the token name; SaveTo must write
					// the same key.
					_taTokens[TokenArray.TokenID.FieldSeparator] = Regex.Unescape(
						_setExt.GetValue<String>("FieldSeparate", String.Empty));
					_bHasHeader = _setExt.GetValue<Boolean>("HasHeader", true);
				}
			}

			// check if the token array is is a valid a CSV file
			if (!TokenArray.IsMinimum(_taTokens))
			{
				// match the extension to a default extension
				switch (_strExtension)
				{
					// Any unknown extension, including an empty one, falls back to comma-separated
					// tokens.
					default:
						// defaults to CSV
						_taTokens = TokenArray.CreateCSVArray();
						break;
					case "psv":
						_taTokens = TokenArray.CreatePSVArray();
						break;
					case "tsv":
						_taTokens = TokenArray.CreateTSVArray();
						break;
					case "txt":
					// "txt" and "tab" both map to tab-delimited tokens.
					case "tab":
						_taTokens = TokenArray.CreateTABArray();
						break;
				}
			}
		}

		/// <summary>
		/// Gets the file extension this token array is 
		/// identified with.
		/// </summary>
		public String Extension
		{
			get { return _strExtension; }
		}

		/// <summary>
		/// Gets the actual token array.
		/// </summary>
		public TokenArray Tokens
		{
			get { return _taTokens; }
		}

		/// <summary>
		/// Gets and sets whether the file a report is constructed 
		/// from is expected to contain a header row.
		/// </summary>
		public Boolean HasHeader
		{
			get { return _bHasHeader; }
			set { _bHasHeader = value; }
		}

		/// <summary>
		/// Gets if the object has data associated with a file extension.
		/// </summary>
		public Boolean HasData()
		{
			// True only if the extension had a setting when loaded, or after SaveTo created one.
			return (_setExt != null);
		}

		/// <summary>
		/// Saves the token array under the file extension for which it is 
		/// associated.
		/// </summary>
		public void Save()
		{
			// redirect
			SaveTo(_setTokenRoot);
		}

		/// <summary>
		/// Saves the token array under the file extension for which it is 
		/// associated.
		/// </summary>
		public void SaveTo(Setting setRoot)
		{
			// set root
			_setTokenRoot = setRoot;

			// set extension
			_setExt = _setTokenRoot.AddPath(_strExtension);

			// confirm
			if (_setExt != null)
			{
				// assign properties to setting
				_setExt["RecordOpen"] = Regex.Escape(_taTokens[TokenArray.TokenID.RecordOpen]);
				// Escape here pairs with Unescape in the constructor; changing one without the
				// other corrupts stored delimiters.
				_setExt["RecordClose"] = Regex.Escape(_taTokens[TokenArray.TokenID.RecordClose]);
				_setExt["FieldOpen"] = Regex.Escape(_taTokens[TokenArray.TokenID.FieldOpen]);
				_setExt["FieldClose"] = Regex.Escape(_taTokens[TokenArray.TokenID.FieldClose]);
				_setExt["FieldSeparate"] = Regex.Escape(_taTokens[TokenArray.TokenID.FieldSeparator]);
				// The header flag is stored unescaped as a Boolean.
				_setExt["HasHeader"] = _bHasHeader;
			}
		}

		/// <summary>
		/// Gets a token array from a file name.
		/// </summary>
		/// <param name="setRoot">the root setting</param>
		/// <param name="strFileName">the file name or fully qualified path</param>
		/// <returns>a new token array built around the extension in the file</returns>
		public static TokenArray GetTokensFromFileName(
			Setting setRoot,
			String strFileName)
		{
			// build into object
			CSVTokens toks = new CSVTokens(setRoot, strFileName);

			// return result
			return toks.Tokens;
		}

	}
}
