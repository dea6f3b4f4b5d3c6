using System;
using System.Collections.Generic;
using System.Linq;

namespace GalroRo.Interior.Data.DataConnectionManager
{
  /// <summary>
  /// A dictionary of <see cref="DataSource"/> instances.
  /// </summary>
  /// <remarks>
  /// <para>This class is used primarilly to allow named access to the <see cref="DataSource"/> instances
  /// managed by the parent data manager instance.</para>
  /// <para>Existing <see cref="DataSource"/> instances are stored in the collection, indexed by their name. This collection class
  /// populates itself by querying the parent <see cref="DataManager"/>.</para>
  /// </remarks>
  public class DataSourceCollection
  {
    /// <summary>
    /// The data manager that owns the collection.
    /// </summary>
    private DataManager _dmOwner;
    /// <summary>
    /// The dictionary behind the order of collection
    /// </summary>
    private Dictionary<string, DataSource> _dictSources = new Dictionary<string, DataSource>();

    /// <summary>
    /// internal constructor, created and owned by the associated <see cref="DataManager"/>
    /// </summary>
    /// <param name="dmOwner">The data manager creating the instance.</param>
    internal DataSourceCollection(DataManager dmOwner)
    {
      _dmOwner = dmOwner;
    }

    /// <summary>
    /// Gets the count of data sources mapped within the collection.
    /// </summary>
    public int Count { get { return _dictSources.Count; } }
    /// <summary>
    /// Gets the <see cref="DataSource"/> instance at the specified string index.
    /// </summary>
    /// <param name="strName">The name of the data source to get.</param>
    /// <returns>The data sourse instance with the supplied name.</returns>
    public DataSource this[string strName]
    {
      get
      {
        DataSource dsTarget = null;
        // A name not seen yet is resolved through the owner and cached, and the result is cached
        // even when resolution gives null.
        if(!_dictSources.TryGetValue(strName, out dsTarget))
        {
          dsTarget = _dmOwner.SupplierSources.ResolveName(strName);
          // Since null results are cached, later lookups of the same name throw without resolving
          // again, and Add rejects that name until Remove is called.
          _dictSources.Add(strName, dsTarget);
        }
        if (dsTarget == null)
        {
          // Raised whenever the stored entry is null, which also covers a null added directly
          // through Add.
          throw new ArgumentException("Data Source does not contain an entry named '" + strName + "'.");
        }
        return dsTarget; 
      }
    }
    /// <summary>
    /// Adds a new data source to the collection under the name that can be used to get the <see cref="DataSource"/> from the collection.
    /// </summary>
    /// <param name="strName">The name string to use to get the new data source once it is in the collection</param>
    /// <param name="dsAdd">The <see cref="DataSource"/> to add to the collection.</param>
    public void Add(string strName, DataSource dsAdd)
    {
      // Names that resolved to nothing are cached as null and still count as present here.
      if (_dictSources.ContainsKey(strName))
      {
        throw new ArgumentException("Data Source already contains and entry named '" + strName + "'.");
      }
      _dictSources.Add(strName, dsAdd);
    }
    /// <summary>
    /// Removes a data source from the collection
    /// </summary>
    /// <param name="strName">The key of the data source to remove.</param>
    public void Remove(string strName)
    {
      // Removing a name that is absent does nothing, and a later lookup resolves it again through
      // the owner.
      _dictSources.Remove(strName);
    }
  }
}
