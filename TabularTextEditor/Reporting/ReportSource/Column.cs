/*
 * Defines one column of a tabular report: its data name, optional display title, output type, the
 * matching .NET type, and display settings such as format, null text, width, wrap, alignment and
 * text-editor use. Columns are built from a type or a .NET type, copied from another column, or
 * read from XML attributes, and then filled with per-type defaults. Public setters ask the owning
 * ColumnCollection for permission first, then bump a change counter and report the column's
 * ordinal back to the collection. Columns without an owner (templates) skip both collection calls.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Globalization;

namespace GalroRo.Products.TabularTextEditor.Reporting.ReportSource
{
  /// <summary>
  /// The owning collection and the change count are not serialized, so a deserialized column has no
  /// parent and a count of zero until something sets them.
  /// </summary>
  [Serializable()]
  public class Column : Interfaces.IIdenifiable, IComparable
  {

    public enum ColumnType { Text, Date, Time, DateTime, Currency, Percent, Number, Decimal, Boolean };
    public enum HAlignment { Center, Left, Right };
    internal enum Difference { None, Visual, Structure };


    /// <summary>
    /// Shared counter that hands out IDs. Every construction path takes the next value, including
    /// the private constructor used for XML reads and for the temporary defaults column in
    /// _AutoConfigure.
    /// </summary>
    private static uint s_lngColumnID = default(uint);
    private readonly uint _lngID;

    /// <summary>
    /// Null for templates; every call into the collection is guarded by a null check.
    /// </summary>
    [NonSerialized()]
    private ColumnCollection _ccParent = null;

    private string _strDataName = string.Empty;
    private string _strName = string.Empty;
    private ColumnType _ctType = ColumnType.Text;
    private Type _typeSystem = null;
    private string _strFormat = string.Empty;
    private string _strNullText = string.Empty;
    /// <summary>
    /// A null width means automatic width (see AutoWidth).
    /// </summary>
    private Nullable<int> _nWidth = default(Nullable<int>);
    /// <summary>
    /// Tri-state flag: -1 means not set, 0 means false, 1 means true. The getter treats -1 as true,
    /// and UpdateFromCopy and ToXML treat -1 as "leave to defaults".
    /// </summary>
    private short _nAllowWrap = -1;
    private Nullable<HAlignment> _alAlignment = default(Nullable<HAlignment>);
    private short _nUseTextEditor = -1;

    private int _nOrdinal = -1;

    /// <summary>
    /// Raised by _FireChanged on every accepted setter change.
    /// </summary>
    [NonSerialized()]
    private int _intChangeCount = 0;


    /// <summary>
    /// Leaves every setting at its unset value, so FromXML and _AutoConfigure can fill fields
    /// directly without change notifications.
    /// </summary>
    private Column()
    {
      _lngID = s_lngColumnID++;
    }

    internal Column(ColumnCollection ccParent, string strName, ColumnType ctType)
    {

      _ccParent = ccParent;
      _lngID = s_lngColumnID++;
      _strDataName = strName;
      // The type is set before defaults are applied, because _AutoConfigure chooses its template
      // by _ctType. Passing true lets the defaults replace any setting the template provides.
      _SetType(ctType);
      _AutoConfigure(true);

    }


    internal Column(ColumnCollection ccParent, string strName, Type typeSystem)
    {

      _ccParent = ccParent;
      _lngID = s_lngColumnID++;
      _strDataName = strName;
      _SetType(typeSystem);
      _AutoConfigure(true);

    }


    /// <summary>
    /// The chained constructor first copies colCopy's ID. The fresh ID assigned below replaces it,
    /// and the title is cleared so the new data name is also the visible name.
    /// </summary>
    internal Column(ColumnCollection ccParent, string strName, Column colCopy) : this(ccParent, colCopy)
    {

      _strDataName = strName;
      _strName = string.Empty;
      _lngID = s_lngColumnID++;

    }

    /// <summary>
    /// A plain copy keeps the source's ID and change count, so the copy and its source report the
    /// same ID.
    /// </summary>
    internal Column(ColumnCollection ccParent, Column colCopy)
    {

      _ccParent = ccParent;
      _lngID = colCopy._lngID;
      _strDataName = colCopy._strDataName;
      _strName = colCopy._strName;
      _ctType = colCopy._ctType;
      _typeSystem = colCopy._typeSystem;
      _strFormat = colCopy._strFormat;
      _strNullText = colCopy._strNullText;
      _nOrdinal = colCopy._nOrdinal;

      _nWidth = colCopy._nWidth;
      _nAllowWrap = colCopy._nAllowWrap;
      _alAlignment = colCopy._alAlignment;
      _nUseTextEditor = colCopy._nUseTextEditor;

      _intChangeCount = colCopy._intChangeCount;

    }


    public uint ID {
      get {
        return _lngID;
      }
    }

    public string DataName {
      get {
        return _strDataName;
      }
    }

    /// <summary>
    /// The getter falls back to the data name when no title is set.
    /// </summary>
    public string Name {

      get {
        if (string.IsNullOrEmpty(_strName))
          return _strDataName;
        else
          return _strName;
      }

      set {

        _CheckEdit();
        if (string.IsNullOrEmpty(value))
          throw new ArgumentNullException("The column name cannot be empty.");

        // The indexer looks the name up in the owning collection. Finding this same column is
        // allowed, so the column can keep its own name.
        if (_ccParent != null) {
          Column colTest = _ccParent[value];
          if (colTest != null && !ReferenceEquals(colTest, this)) {
            throw new ArgumentException("The column name already exists in the collection.");
          }
        }

        // The comparison ignores case, so a value that differs from the stored title only in case
        // is not stored and fires no change.
        if (string.Compare(value, _strName, true) != 0) {
          _strName = value;
          _FireChanged();
        }

      }

    }


    public ColumnType OutputType {

      get {
        return _ctType;
      }

      set {

        _CheckEdit();
        // Changing the type also resets the .NET type through _SetType, but existing format and
        // alignment stay as they are. UpdateType can apply the type defaults as well.
        if (!object.Equals(value, _ctType)) {
          _SetType(value);
          _FireChanged();
        }

      }

    }


    /// <summary>
    /// With bConfigure true, the new type's defaults overwrite format, null text, wrap, alignment
    /// and text-editor settings. An unchanged type does nothing, not even the edit check's side
    /// effects beyond _CheckEdit.
    /// </summary>
    public void UpdateType(ColumnType ctNew, bool bConfigure)
    {
      
      _CheckEdit();
      if (!object.Equals(ctNew, _ctType)) {
        _SetType(ctNew);
        if (bConfigure) { _AutoConfigure(true); }
        _FireChanged();
      }
      
    }


    public Type SystemType {
      get {
        return _typeSystem;
      }
    }


    public string Format {

      get {
        return _strFormat;
      }

      set {

        _CheckEdit();
        if (!object.Equals(value, _strFormat)) {
          _strFormat = value;
          _FireChanged();
        }

      }

    }

    public string NullText {

      get {
        return _strNullText;
      }

      set {

        _CheckEdit();
        if (!object.Equals(value, _strNullText)) {
          _strNullText = value;
          _FireChanged();
        }

      }

    }
    

    public int Ordinal {

      get {
        return _nOrdinal;
      }

      internal set {
        _nOrdinal = value;
      }

    }


    public Nullable<int> Width {

      get {
        return _nWidth;
      }

      set {

        _CheckEdit();
        // Zero and negative widths become null, meaning automatic width. For example, a width of
        // -5 is stored as null and AutoWidth becomes true.
        if (value.HasValue) {
          value = value > 0 ? value : default(Nullable<int>);
        }
        if (!object.Equals(value, _nWidth)) {
          _nWidth = value;
          _FireChanged();
        }

      }

    }

    public bool AutoWidth {
      get {
        return !_nWidth.HasValue;
      }
    }


    /// <summary>
    /// Stored as a short so that "unset" (-1) can be told apart from an explicit false.
    /// </summary>
    public bool AllowWrap {

      get {
        return _nAllowWrap != 0;
      }

      set {

        _CheckEdit();
        short nValue = value ? (short)1 : (short)0;
        if (!object.Equals(nValue, _nAllowWrap)) {
          _nAllowWrap = nValue;
          _FireChanged();
        }

      }

    }


    /// <summary>
    /// An unset alignment reads as Left, but ToXML and UpdateFromCopy still see it as unset.
    /// </summary>
    public HAlignment Alignment {

      get {
        if (!_alAlignment.HasValue) {
          return HAlignment.Left;
        } else {
          return _alAlignment.Value;
        }
      }

      set {

        _CheckEdit();
        if (!object.Equals(value, _alAlignment)) {
          _alAlignment = value;
          _FireChanged();
        }

      }

    }


    public bool UseTextEditor {

      get {
        return _nUseTextEditor != 0;
      }

      set {

        _CheckEdit();
        short nValue = 0;
        nValue = value ? (short)1 : (short)0;
        if (!object.Equals(nValue, _nUseTextEditor)) {
          _nUseTextEditor = nValue;
          _FireChanged();
        }

      }

    }


    public int ChangeCount {

      get {
        return _intChangeCount;
      }

      internal set {
        _intChangeCount = value;
      }

    }


    /// <summary>
    /// Moving is delegated to the owning collection. A column with no owner cannot move and returns
    /// false.
    /// </summary>
    public bool MoveItem(int nAmount)
    {
      if (_ccParent != null) {
        return _ccParent.MoveItem(this, nAmount);
      } else {
        return false;
      }
    }

    public void Delete()
    {
      if (_ccParent != null) {
        _ccParent.Remove(this);
      }
    }


    /// <summary>
    /// Makes the display title the data name. With no title set, the data name stays unchanged.
    /// </summary>
    internal void AlignDataName()
    {

      if (!string.IsNullOrEmpty(_strName)) {
        _strDataName = _strName;
      }

    }


    /// <summary>
    /// Checks fields in a fixed order and returns on the first difference. Data name (ignoring
    /// case) or type counts as Structure; title, format, null text, width, wrap, alignment or
    /// text-editor flag counts as Visual.
    /// </summary>
    internal Difference GetDifference(Column colComp)
    {

      if (string.Compare(_strDataName, colComp._strDataName, true) != 0) return Difference.Structure;
      if (_ctType != colComp._ctType) return Difference.Structure;
      if (string.Compare(_strName, colComp._strName, true) != 0) return Difference.Visual;
      if (string.Compare(_strFormat, colComp._strFormat, false) != 0) return Difference.Visual;
      if (string.Compare(_strNullText, colComp._strNullText, false) != 0) return Difference.Visual;
      if (_nWidth != colComp._nWidth) return Difference.Visual;
      if (_nAllowWrap != colComp._nAllowWrap) return Difference.Visual;
      if (_alAlignment != colComp._alAlignment) return Difference.Visual;
      if (_nUseTextEditor != colComp._nUseTextEditor) return Difference.Visual;

      return Difference.None;

    }

    /// <summary>
    /// Like GetDifference, but ignores data name and title, so two columns under different names
    /// can still compare as None.
    /// </summary>
    internal Difference GetStructureDifference(Column colComp)
    {

      if (_ctType != colComp._ctType) {
        return Difference.Structure;
      }

      if (string.Compare(_strFormat, colComp._strFormat, false) != 0) return Difference.Visual;
      if (string.Compare(_strNullText, colComp._strNullText, false) != 0) return Difference.Visual;
      if (_nWidth != colComp._nWidth) return Difference.Visual;
      if (_nAllowWrap != colComp._nAllowWrap) return Difference.Visual;
      if (_alAlignment != colComp._alAlignment) return Difference.Visual;
      if (_nUseTextEditor != colComp._nUseTextEditor) return Difference.Visual;

      return Difference.None;

    }


    /// <summary>
    /// Merges settings from rcSource. Without bOverwrite, only fields that are unset here (Text
    /// type, null .NET type, empty strings, null width or alignment, -1 flags) are filled. In both
    /// cases a source field is taken only when the source itself has it set, so an empty or unset
    /// source value never clears anything.
    /// </summary>
    internal void UpdateFromCopy(Column rcSource, bool bOverwrite)
    {

      // Text counts as "unset" for the type, so a Text source never changes the type.
      if ((_ctType == ColumnType.Text || bOverwrite) && rcSource._ctType != ColumnType.Text) {
        _ctType = rcSource._ctType;
      }
      
      if ((_typeSystem == null || bOverwrite) && rcSource._typeSystem != null) {
        _typeSystem = rcSource._typeSystem;
      }

      if ((_strName.Length == 0 || bOverwrite) && rcSource._strName.Length > 0) {
        _strName = rcSource._strName;
      }

      if ((_strFormat.Length == 0 || bOverwrite) && rcSource._strFormat.Length > 0) {
        _strFormat = rcSource._strFormat;
      }

      if ((_strNullText.Length == 0 || bOverwrite) && rcSource._strNullText.Length > 0) {
        _strNullText = rcSource._strNullText;
      }

      if ((!_nWidth.HasValue || bOverwrite) && rcSource._nWidth.HasValue) {
        _nWidth = rcSource._nWidth;
      }
      
      if ((_nAllowWrap == -1 || bOverwrite) && rcSource._nAllowWrap != -1) {
        _nAllowWrap = rcSource._nAllowWrap;
      }

      if ((!_alAlignment.HasValue || bOverwrite) && rcSource._alAlignment.HasValue) {
        _alAlignment = rcSource._alAlignment;
      }

      if ((_nUseTextEditor == -1 || bOverwrite) && rcSource._nUseTextEditor != -1) {
        _nUseTextEditor = rcSource._nUseTextEditor;
      }

    }


    /// <summary>
    /// Builds an unowned column with the type's defaults already applied.
    /// </summary>
    public static Column CreateTemplate(string strName, ColumnType ctType)
    {
      return new Column(null, strName, ctType);
    }


    /// <summary>
    /// Date, Time and DateTime share System.DateTime, and Currency, Percent and Decimal share
    /// decimal. Any value not listed keeps the initial string type.
    /// </summary>
    public static Type ColumnTypeToSystemType(ColumnType ctType)
    {

      Type typeSystem = typeof(string);

      switch (ctType) {
        case ColumnType.Text:
          typeSystem = typeof(string);
          break;
        case ColumnType.Date:
        case ColumnType.Time:
        case ColumnType.DateTime:
          typeSystem = typeof(System.DateTime);
          break;
        case ColumnType.Number:
          typeSystem = typeof(long);
          break;
        case ColumnType.Currency:
        case ColumnType.Percent:
        case ColumnType.Decimal:
          typeSystem = typeof(decimal);
          break;
        case ColumnType.Boolean:
          typeSystem = typeof(bool);
          break;
      }

      return typeSystem;

    }


    /// <summary>
    /// Reads each attribute of the current element in order, without throwing on bad values (bThrow
    /// is false). It then fills any settings that are still unset with the type defaults, keeping
    /// the values read from the attributes.
    /// </summary>
    internal static Column FromXML(ColumnCollection ccParent, XmlTextReader xmlRead)
    {

      Column colResult = new Column();
      colResult._ccParent = ccParent;

      for (bool bMore = xmlRead.MoveToFirstAttribute(); bMore; bMore = xmlRead.MoveToNextAttribute()) {
        colResult._SetNamedValue(xmlRead.Name, xmlRead.Value, false);
      }

      colResult._AutoConfigure(false);
      return colResult;

    }


    /// <summary>
    /// Writes the visible Name into the "name" attribute, which FromXML reads back as the data
    /// name. Optional settings are written only when they are explicitly set.
    /// </summary>
    internal static void ToXML(Column colSource, XmlTextWriter twOut)
    {

      twOut.WriteStartElement("column");
      twOut.WriteAttributeString("name", colSource.Name);
      twOut.WriteAttributeString("type", colSource.OutputType.ToString());

      if (colSource.Format.Length > 0) {
        twOut.WriteAttributeString("format", colSource.Format);
      }
      if (colSource.NullText.Length > 0) {
        twOut.WriteAttributeString("nulltext", colSource.NullText);
      }
      if (colSource.Width.HasValue) {
        twOut.WriteAttributeString("width", colSource.Width.ToString());
      }
      if (colSource._nAllowWrap != -1) {
        twOut.WriteAttributeString("allowwrap", colSource.AllowWrap ? "true" : "false");
      }
      if (colSource._alAlignment.HasValue) {
        twOut.WriteAttributeString("alignment", colSource.Alignment.ToString());
      }
      // Written whenever UseTextEditor reports true, which includes the unset value -1.
      if (colSource.UseTextEditor) {
        twOut.WriteAttributeString("usetexteditor", "true");
      }

      twOut.WriteEndElement();

    }


    /// <summary>
    /// The check belongs to the collection. An unowned column can always be edited.
    /// </summary>
    private void _CheckEdit()
    {
      if (_ccParent == null) return;
      _ccParent.CheckEdit();
    }

    /// <summary>
    /// The counter rises even for unowned columns, and the collection is told the ordinal (-1 until
    /// assigned) rather than the column itself.
    /// </summary>
    private void _FireChanged()
    {
      _intChangeCount++;
      if (_ccParent == null) return;
      _ccParent.FireChanged(_nOrdinal);
    }

    private void _SetNamedValue(string strName, string strValue, bool bThrow)
    {

      // Only ArgumentException, which Enum.Parse raises for a name it does not recognize, is
      // swallowed when bThrow is false. FormatException from an unknown key or from int.Parse or
      // bool.Parse still reaches the caller.
      try {

        switch (strName.ToLower()) {
          case "name":
            _strDataName = strValue;
            break;
          case "type":
            // "string" in any letter case is read as Text. For example, type="String" gives
            // ColumnType.Text and the string .NET type.
            _SetType((ColumnType)Enum.Parse(typeof(ColumnType), (string.Compare("string", strValue, true) != 0 ? strValue : "text"), true));
            break;
          case "title":
            _strName = strValue;
            break;
          case "format":
            _strFormat = strValue;
            break;
          case "nulltext":
            _strNullText = strValue;
            break;
          case "width":
            _nWidth = int.Parse(strValue);
            break;
          case "allowwrap":
            _nAllowWrap = bool.Parse(strValue) ? (short)1 : (short)0;
            break;
          case "alignment":
            _alAlignment = (HAlignment)Enum.Parse(typeof(HAlignment), strValue, true);
            break;
          case "usetexteditor":
            _nUseTextEditor = bool.Parse(strValue) ? (short)1 : (short)0;
            break;
          default:
            throw new FormatException("The parameter '" + strName + "' is unknown.");
        }

      } catch (ArgumentException) {
        if (bThrow) throw;
      }

    }


    private void _SetType(ColumnType ctType)
    {

      _ctType = ctType;
      _typeSystem = ColumnTypeToSystemType(_ctType);

    }

    /// <summary>
    /// Maps a .NET type to the nearest column type but keeps the given type. A double column
    /// therefore reports Decimal while SystemType stays double.
    /// </summary>
    private void _SetType(System.Type typeSystem)
    {

      _typeSystem = typeSystem;

      switch (Type.GetTypeCode(typeSystem)) {

        case TypeCode.Boolean:
          _ctType = ColumnType.Boolean;
          break;

        case TypeCode.DateTime:
          _ctType = ColumnType.DateTime;
          break;

        case TypeCode.Single:
        case TypeCode.Double:
        case TypeCode.Decimal:
          _ctType = ColumnType.Decimal;
          break;

        case TypeCode.Char:
        case TypeCode.String:
          _ctType = ColumnType.Text;
          break;

        case TypeCode.SByte:
        case TypeCode.Byte:
        case TypeCode.Int16:
        case TypeCode.UInt16:
        case TypeCode.Int32:
        case TypeCode.UInt32:
        case TypeCode.Int64:
        case TypeCode.UInt64:
          _ctType = ColumnType.Number;
          break;

        // A null type gives TypeCode.Empty. Any other unlisted code, such as Object, also ends as
        // Text with no .NET type.
        case TypeCode.Empty:
        default:
          _ctType = ColumnType.Text;
          _typeSystem = null;
          break;
      }

    }


    /// <summary>
    /// Builds a temporary column holding the defaults for the current type and merges it through
    /// UpdateFromCopy. Its type, .NET type, title and any empty template fields are never copied,
    /// because the template leaves them unset.
    /// </summary>
    private void _AutoConfigure(bool bOverwrite)
    {

      Column colTemp = new Column();

      colTemp._strNullText = string.Empty;
      colTemp._nAllowWrap = (short)0; // false;
      colTemp._alAlignment = HAlignment.Left;
      colTemp._nUseTextEditor = (short)0; // false;

      switch (_ctType) {

        case ColumnType.Text:
          colTemp._nWidth = default(Nullable<int>); // null
          colTemp._nAllowWrap = (short)1; // true;
          break;

        case ColumnType.Date:
          colTemp._strFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
          // Each letter or digit becomes a dash, so the null text has the same shape as the
          // pattern. For example, "M/d/yyyy" becomes "-/-/----".
          colTemp._strNullText = Regex.Replace(colTemp._strFormat, @"\w", "-");
          colTemp._alAlignment = HAlignment.Right;
          break;

        case ColumnType.Time:
          colTemp._strFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
          colTemp._strNullText = Regex.Replace(colTemp._strFormat, @"\w", "-");
          colTemp._alAlignment = HAlignment.Right;
          break;

        case ColumnType.DateTime:
          colTemp._strFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
          colTemp._strNullText = Regex.Replace(colTemp._strFormat, @"\w", "-");
          colTemp._alAlignment = HAlignment.Right;
          break;

        case ColumnType.Number:
        case ColumnType.Decimal:
          colTemp._strFormat = "G";
          colTemp._strNullText = "-";
          colTemp._alAlignment = HAlignment.Right;
          break;

        case ColumnType.Currency:
          colTemp._strFormat = "C";
          colTemp._strNullText = "-.--";
          colTemp._alAlignment = HAlignment.Right;
          break;

        case ColumnType.Boolean:
          colTemp._strFormat = "Yes;No";
          colTemp._strNullText = "-";
          colTemp._alAlignment = HAlignment.Center;
          break;

        case ColumnType.Percent:
          colTemp._strFormat = "P";
          colTemp._strNullText = "-";
          colTemp._alAlignment = HAlignment.Right;
          break;
      }

      // Constructors pass true, so template values replace what is there. FromXML passes false, so
      // only attributes that were missing get defaults.
      UpdateFromCopy(colTemp, bOverwrite);

    }

    public override string ToString()
    {
      return this.Name;
    }

    /// <summary>
    /// Equality uses CompareTo, so a column equals another column or a string with the same data
    /// name. The hash uses the data name too.
    /// </summary>
    public override bool Equals(object obj)
    {
      return this.CompareTo(obj) == 0;
    }

    public override int GetHashCode()
    {
      return _strDataName.GetHashCode();
    }

    /// <summary>
    /// A culture-aware, case-sensitive comparison of data names. Any object that is neither a
    /// Column nor a string, including null, sorts before this column.
    /// </summary>
    public int CompareTo(object obj)
    {

      Column colComp = obj as Column;
      if (colComp != null) {
        return string.Compare(_strDataName, colComp._strDataName);
      }

      string strOtherName = obj as string;
      if (strOtherName != null) {
        return string.Compare(_strDataName, strOtherName);
      }

      return -1;

    }

  }

}
