namespace GalroRo.Interior.Data.DataModel.Attributes
{
  using System;
  using System.Linq;

  /// <summary>
  /// An attribute that maps fields in a class to a data sent column
  /// </summary>
  /// <remarks>This is used to bind object members to underlying column names if there is no convention in use.
  /// It is used when using non-standard names, where the member variables varies from their underlying definitions.</remarks>
  [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
  public class FieldMapAttribute : Attribute
  {
    /// <summary>
    /// The field name in the data source
    /// </summary>
    private string _strFieldName;

    /// <summary>
    /// Initialises an instance of the <see cref="FieldMapAttribute"/> class
    /// </summary>
    /// <param name="strFieldName">The name of the column in the database.</param>
    public FieldMapAttribute(string strFieldName)
    {
      // Stored exactly as supplied; the accessor uses it as the column name in place of any
      // class-level prefix or space rules.
      _strFieldName = strFieldName;
    }
    /// <summary>
    /// Gets the name fo the database column name, underlying the member a variable.
    /// </summary>
    /// <value>The name.</value>
    public string FieldName { get { return _strFieldName; } }
  }
}
