using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection.Emit;
using System.Reflection;
using System.Text;
using System.Linq;
using GalroRo.Interior.Data.DataModel.Attributes;
using GalroRo.Interior.Data.DataModel.Field;
using GalroRo.Interior.Data.DataModel.Record;

namespace GalroRo.Interior.Data.DataModel.DataExchange
{
  /// <summary>
  /// This class that provides IL based dynamic mapping between a <see cref="DatumContainer"/> and its fields.
  /// </summary>
  /// <seealso cref="DataExchangeManager"/>
  internal class DatumContainerAccessor
  {
    /// <summary>
    /// The type of the mapped data container.
    /// </summary>
    private Type _typDatumContainer = null; // do not constrain to to dataobject class.
    /// <summary>
    /// The mapped object default constructor
    /// </summary>
    private ConstructorInfo _ciCtorEmpty = null;
    /// <summary>
    /// The delegate to access the data in the fields
    /// </summary>
    private FieldMap[] _afldDataFields = null;
    /// <summary>
    /// The info about the key property
    /// </summary>
    private PropertyInfo _piKey = null;
    /// <summary>
    /// The delegate to access the key object
    /// </summary>
    private GetKeyDelegate _gkdKeyDelegate = null;
    /// <summary>
    /// The constructor that takes the key as the sole parameter to create the mapped object with its key
    /// </summary>
    private ConstructorInfo _ciCtorWithKey = null;
    /// <summary>
    /// The accessor for the key map
    /// </summary>
    private DatumContainerAccessor _dcaKey = null;
    /// <summary>
    /// Determins if the mapped object is a key or not. Special constraints aplly to key objects.
    /// </summary>
    private bool _bIsKeyObject = false;
    /// <summary>
    /// Determins if the mapped have any automatic fields or not.
    /// </summary>
    private bool _bHaveAutoFields = false;

    /// <summary>
    /// A class that provides IL based dynamic mapping between a <see cref="DatumContainer"/> and its fields.
    /// </summary>
    /// <param name="typSource">The type of the mapped object.</param>
    public DatumContainerAccessor(Type typSource)
    {
      // Fields are collected into a list while the type hierarchy is walked, then frozen into an
      // array so each field's position matches the Index stored on its map.
      List<FieldMap> lstFieldMaps = new List<FieldMap>();

      _typDatumContainer = typSource;
      // Key objects are held to a stricter rule: every mapped field on them must be immutable,
      // which ProcessDatums enforces.
      _bIsKeyObject = typeof(KeyObject).IsAssignableFrom(_typDatumContainer);

      ObjectMapAttribute dtaObjectDefaults = GetObjectDefaults(_typDatumContainer);

      // Must run before the key accessor is built, because it sets _piKey; it throws if a needed
      // constructor is absent, so an accessor never exists without a usable constructor.
      GetConstructors(_typDatumContainer);
      if (_piKey != null)
      {
        // The key type gets its own accessor from the shared manager, which CreateInstance() later
        // uses to build an empty key before constructing this object.
        _dcaKey = DataExchangeManager.Instance.GetObjectAccessor(_piKey.PropertyType);
        _gkdKeyDelegate = CreateKeyAccessDelegate(_piKey);
      }
      // Fields are mapped after the constructor and key checks, so a type that fails those checks
      // is never scanned for fields.
      ProcessDatums(lstFieldMaps, _typDatumContainer, dtaObjectDefaults);
      _afldDataFields = lstFieldMaps.ToArray();
    }
    /// <summary>
    /// The type of the datacontainer described by this accessor instance.
    /// </summary>
    public Type ObjectType { get { return _typDatumContainer; } }
    /// <summary>
    /// The type of the data conainter's key.
    /// </summary>
    public Type KeyType
    {
      get
      {
        if (_piKey != null)
          return _piKey.PropertyType;
        return null;
      }
    }
    public bool HaveAutoFields { get { return _bHaveAutoFields; } }

    /// <summary>
    /// Extracts the key from a <see cref="DataObject"/> instance.
    /// </summary>
    /// <remarks><para>This is used when query results set out when the uniqie key is needed to complete the data. By invoking this method, the queries can collect keys as results are retrieved for post processing.</para>
    /// <para>The object may not have a key, check <see cref="HaveKey()">HaveKey()</see> to confirm.</para></remarks>
    /// <param name="objSource">The object the key is required from.</param>
    /// <returns>The <see cref="KeyObject"/> that has specified key property (if any) of the supplied object.</returns>
    /// <seealso cref="HaveKey()"/>
    public KeyObject GetKey(DataObject objSource)
    {
      // The delegate is built only when a Key property exists, so this check keeps it from being
      // called while null.
      if (_piKey != null)
        return _gkdKeyDelegate(objSource);
      else
        return null;
    }
    /// <summary>
    /// The index is the position in mapping order, with base class fields first, then those
    /// declared on the leaf type.
    /// </summary>
    internal IDatum this[DatumContainer objSource, int intIndex] { get { return _afldDataFields[intIndex].Datum(objSource); } }
    public FieldMap this[string strName] { get { return GetField(strName); } }
    /// <summary>
    /// Returns an enumerator for the mapped fields.
    /// </summary>
    public IEnumerable<FieldMap> Fields()
    {
      for(int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        yield return _afldDataFields[intField];
      }      
    }
    public IEnumerable<IDatum> Datums(DatumContainer objSource)
    {
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        yield return _afldDataFields[intField].Datum(objSource);
      }
    }
    public IEnumerable<IDatumAuto> AutoDatums(DatumContainer objSource)
    {
      IDatumAuto idaDatum;
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        idaDatum = _afldDataFields[intField].Datum(objSource) as IDatumAuto;
        if (idaDatum != null)
          yield return idaDatum;
      }
    }
    /// <summary>
    /// Returns a <see cref="FieldMap"/> instance from a property name
    /// </summary>
    /// <param name="strName">The name of the property being mapped.
    /// Note that this is the property name including any prefixes and spaceChars define in the mapped class' attribute.</param>
    /// <returns>A <see cref="FieldMap"/> mapping the specified property.</returns>
    public FieldMap GetField(string strName)
    {
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        FieldMap fmCurrent = _afldDataFields[intField];
        // Name matching is ordinal and case-sensitive here, while AddMapping rejects names that
        // differ only in case, so a lookup cased differently from the mapping returns null.
        if (string.Compare(fmCurrent.Name, strName) == 0)
        {
          return fmCurrent;
        }
      }
      return null;
    }
    /// <summary>
    /// Returns the index of a particular named property being mapped.
    /// </summary>
    /// <param name="strName">The name of the property being mapped.</param>
    /// <returns>The zero based index of the mapped property.</returns>
    public int GetFieldIndex(string strName)
    {
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        FieldMap fmCurrent = _afldDataFields[intField];
        if (string.Compare(fmCurrent.Name, strName) == 0)
        {
          return intField;
        }
      }
      // Returns -1 when no field matches the name.
      return -1;
    }
    /// <summary>
    /// Set the values of a target object based on the values of a source object.
    /// </summary>
    /// <param name="objDest">The destintion object, the objec to be updated.</param>
    /// <param name="objSource">The source object, the object to copy data from.</param>
    /// <remarks>This method is used during updates and inserts to copy data from a data containter that is
    /// not part of a synchroniser into a version of data container that is part of the sync.</remarks>
    public void ObjectSetFrom(DatumContainer objDest, DatumContainer objSource)
    {
      // Copies only the current value of each field; versions and saved state on the destination
      // are left as the datum sets them.
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        FieldMap fmCurrent = _afldDataFields[intField];
        fmCurrent.Datum(objDest).CurrentValue = fmCurrent.Datum(objSource).CurrentValue;
      }
    }
    /// <summary>
    /// Compares the current values of two containers.
    /// </summary>
    /// <param name="objLeft">The first object to compare</param>
    /// <param name="objRight">The second object to compare</param>
    /// <returns>A zero if the objects are equal or a positive or negative number if the objects are not equal.</returns>
    public int ObjectCompare(DatumContainer objLeft, DatumContainer objRight)
    {
      // Fields are compared in mapping order, so base class fields decide the order before the
      // leaf's own fields; with no fields the result is 0.
      int intResult = 0;
      // compate intil untill all fields are compared or a non-zero result is found
      for (int intField = 0; intResult == 0 && intField < _afldDataFields.Length; intField++)
      {
        FieldMap fmCurrent = _afldDataFields[intField];
        intResult = fmCurrent.Datum(objLeft).CompareTo(fmCurrent.Datum(objRight));
      }
      return intResult;
    }
    /// <summary>
    /// Return a hash code based on the current values of the data fields.
    /// </summary>
    /// <param name="objSource">The container object to use in generating the hashcode.</param>
    /// <returns>A 32 bit integer</returns>
    public int ObjectHashCode(DatumContainer objSource)
    {
      // XOR does not depend on field order, and two fields whose hashes are equal cancel out, e.g.
      // 5 ^ 5 gives 0; with no fields the hash is 0.
      int intHashCode = 0;
      for (int intFields = 0; intFields < _afldDataFields.Length; intFields++)
      {
        // XOR the hash code untill all fields are processed
        intHashCode ^= _afldDataFields[intFields].Datum(objSource).GetHashCode();
      }
      return intHashCode;
    }
    public void SetDataSaved(DatumContainer objSource)
    {
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        _afldDataFields[intField].Datum(objSource).DataSaved();
      }
    }
    /// <summary>
    /// Returns the count of mapped fields that are used for automatic increment fields.
    /// </summary>
    /// <seealso cref="GalroRo.Interior.Data.DataModel.Field.IDatumAuto"/>
    public int AutoFieldCount()
    {
      int intCount = 0;
      for (int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        if (_afldDataFields[intField].Auto)
          intCount++;
      }
      return intCount;
    }
    /// <summary>
    /// Loads the same value into every auto field and returns how many there were.
    /// </summary>
    public int AutoFieldsLoad(DatumContainer objSource, Decimal decValue)
    {
      int intCount = 0;
      foreach(IDatumAuto idaDatum in AutoDatums(objSource))
      {
        idaDatum.DataLoad(decValue);
        intCount++;
      }
      return intCount;
    }
    /// <summary>
    /// Only fields not yet initialised receive the value, so calling this again leaves earlier
    /// values alone; the count covers only the fields changed by this call.
    /// </summary>
    public int AutoFieldsInitialise(DatumContainer objSource, Decimal decValue)
    {
      int intCount = 0;
      foreach (IDatumAuto idaDatum in AutoDatums(objSource))
      {
        if (!idaDatum.IsInitialised())
        {
          idaDatum.Initialise(decValue);
          intCount++;
        }
      }
      return intCount;
    }
    /// <summary>
    /// Returns a new insance of the mapped object.
    /// </summary>
    /// <remarks>If the type has a key, a new key instance is created and passed to the key constructor; otherwise the default
    /// constructor of the type being mapped is invoked, so the type must have a default constructor.
    /// Usually, this will be an internal constructor hidden from end users.</remarks>
    public DatumContainer CreateInstance()
    {
      if (_ciCtorWithKey != null)
      {
        // The key is created through its own accessor, so it comes out empty, in the same way as
        // this object.
        DatumContainer dcKey = _dcaKey.CreateInstance();
        return (DatumContainer)_ciCtorWithKey.Invoke(new Object[] { dcKey });
      }
      else
      {
        return (DatumContainer)_ciCtorEmpty.Invoke(null);
      }
    }
    /// <summary>
    /// Returns a new insance of the mapped object, with the supplied key for a constructor parameter.
    /// </summary>
    public DatumContainer CreateInstance(KeyObject objKey)
    {
      if (_ciCtorWithKey != null)
      {
        return (DatumContainer)_ciCtorWithKey.Invoke(new Object[] { objKey });
      }
      else
        throw new ArgumentException("This data object does not have a constructor taking a key parameter");
    }
    /// <summary>
    /// Provides an overall description of the data version for the whole object. Each mapped field has its own version, so they may not all be the same. 
    /// </summary>
    /// <returns>A <see cref="DataVersion"/></returns>
    public DataVersion GetVersion(DatumContainer objSource)
    {
      // The overall version is the highest enum value across all fields, e.g. if one field is at
      // Origional and another is higher, the higher one wins; with no fields the result is
      // Origional.
      DataVersion dvVersion = DataVersion.Origional;
      for(int intField = 0; intField < _afldDataFields.Length; intField++)
      {
        dvVersion = (DataVersion)Math.Max((int)dvVersion, (int)_afldDataFields[intField].Datum(objSource).Version);
      }
      return dvVersion;
    }
    /// <summary>
    /// A predictate that determins if the object described by this accessor has a key or not.
    /// </summary>
    /// <returns>True if the object has a seperate key object, false otherwise.</returns>  
    public bool HaveKey()
    {
      return _piKey != null;
    }
    public override string ToString()
    {
      StringBuilder sbdString = new StringBuilder();
      sbdString.Append("Object:\t");
      // Uses the parameterless constructor's declaring type, which GetConstructors guarantees is
      // set.
      sbdString.AppendLine(_ciCtorEmpty.DeclaringType.Name);
      foreach (FieldMap fld in _afldDataFields)
      {
        sbdString.Append("\t");
        sbdString.Append(fld.Index);
        sbdString.Append("\t");
        sbdString.Append(fld.Field.Name);
        sbdString.Append("\t");
        sbdString.Append(fld.Name);
        sbdString.Append("\t");
      }
      return sbdString.ToString();
    }
    /// <summary>
    /// Test a type for the <see cref="ObjectMapAttribute"/> and return it.
    /// </summary>
    /// <param name="typSource">The type to test</param>
    /// <returns>The <see cref="ObjectMapAttribute"/> if there is one or null</returns>
    private ObjectMapAttribute GetObjectDefaults(Type typSource)
    {
      ObjectMapAttribute[] adtObjectDefaults = (ObjectMapAttribute[])typSource.GetCustomAttributes(typeof(ObjectMapAttribute), false);
      if (adtObjectDefaults.Length > 0)
      {
        return adtObjectDefaults[0];
      }
      return null;
    }
    private void GetConstructors(Type typSource)
    {
      BindingFlags bfAny = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
      // The Key property may be public or non-public; if it exists, a constructor taking its exact
      // type is required.
      _piKey = typSource.GetProperty("Key", bfAny);
      if (_piKey != null)
      {
        // set up a key constructor info. Some data types don not have key objects, so this is not mandatory.
        _ciCtorWithKey = typSource.GetConstructor(bfAny, null, new Type[] { _piKey.PropertyType }, null);
        if (_ciCtorWithKey == null)
        {
          throw new ApplicationException("The data object '" + typSource.Name + "' requires a constructor that takes a parameter of type '" + _piKey.PropertyType.Name + "'.");
        }
      }
      // yes, we need an empty constructor.
      _ciCtorEmpty = typSource.GetConstructor(bfAny, null, Type.EmptyTypes, null);
      if (_ciCtorEmpty == null)
      {
        throw new ApplicationException("The data object '" + typSource.Name + "' requires a parameterless constructor.");
      }
    }
    /// <summary>
    /// Process all the data fields in a type into a list of <see cref="FieldMap"/> entries, including the fields on any base classes.
    /// </summary>
    /// <param name="lstDataFields">The List of field maps to be populated.</param>
    /// <param name="typSource">The type to test.</param>
    /// <param name="dtaObjectDefaults">The type's <see cref="ObjectMapAttribute"/>.</param>
    /// <remarks>This method is recursive. The list of maps gets passed down the ancestor chain so that the final list is ordered as Base1, Base2, ... BaseN, Leaf</remarks>
    private void ProcessDatums(List<FieldMap> lstDataFields, Type typSource, ObjectMapAttribute  dtaObjectDefaults)
    {
      // first do the ancestors.
      Type typBase = typSource.BaseType;
      if(typBase != null)
      {
        // Recursing before handling this type's own fields puts base class fields first, which in
        // turn fixes the indexes, the compare order and the duplicate checks.
        ProcessDatums(lstDataFields, typBase, dtaObjectDefaults);
      }

      // now, in this declaring type.
      BindingFlags bfAny = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
      FieldInfo[] afiFields = typSource.GetFields(bfAny);
      foreach (FieldInfo fldCurrent in afiFields)
      {
        // only deal with variables declared in this class, not those on the ancestors, we've done them already.
        if (fldCurrent.DeclaringType == typSource)
        {
          // doesn't have to be data, but if it's a data object, it has to implement the IDatum interface
          if (fldCurrent.FieldType.GetInterfaces().Contains(typeof(IDatum)))
          {
            if (_bIsKeyObject)
            {
              if (!fldCurrent.FieldType.GetInterfaces().Contains(typeof(IDatumImutable)))
              {
                throw new ApplicationException("The key object '" + typSource.Name + "' can only containt imutable fields.");
              }
            }
            ProcessFieldAttributes(lstDataFields, fldCurrent, dtaObjectDefaults);
          }
        }
      }
    }
    /// <summary>
    /// Processes the attributes of a field in a <see cref="DataObject"/> class instance and creates the mapping.
    /// </summary>
    /// <param name="lstDataFields">The list in progress holding all the <see cref="FieldMap"/> mappings for the class instance.
    /// The new <see cref="FieldMap"/> entry is passed in and added to this list if the field is part of the object's data.</param>
    /// <param name="fiCurrent">The data field being checked for attributes.</param>
    /// <param name="dtaObjectDefaults">The class level <see cref="ObjectMapAttribute"/> instance that defines
    /// the defaults set for the object as a whole.</param>
    private void ProcessFieldAttributes(List<FieldMap> lstDataFields, FieldInfo fiCurrent, ObjectMapAttribute dtaObjectDefaults)
    {
      FieldMap fldMap = null;
      // got any special attributes on the field?
      FieldMapAttribute[] adtFieldAttributes = (FieldMapAttribute[])fiCurrent.GetCustomAttributes(typeof(FieldMapAttribute), false);
      if (adtFieldAttributes.Length > 0)
      {
        // An explicit FieldMapAttribute name takes precedence over the prefix and space rules of
        // the class attribute.
        fldMap = new FieldMap(fiCurrent, adtFieldAttributes[0].FieldName);
      }
      else
      {
        // we don't have special attributes, but we may have default mapping implied from the class attribute.
        if (dtaObjectDefaults != null)
        {
          fldMap = new FieldMap(fiCurrent, GetImpliedFieldName(fiCurrent.Name, dtaObjectDefaults));
        }
        else
        {
          fldMap = new FieldMap(fiCurrent, fiCurrent.Name);
        }
      }
      // fldMap is always assigned by one of the branches above, so this throw is never reached.
      if (fldMap != null)
      {
        fldMap.Auto = fiCurrent.FieldType.GetInterfaces().Contains(typeof(IDatumAuto));
        if(fldMap.Auto)
        {
          _bHaveAutoFields = true;
        }
        AddMapping(lstDataFields, fldMap);
      }
      else
      {
        throw new ApplicationException("The field '" + fiCurrent.Name + "' has no data mapping");
      }
    }
    /// <summary>
    /// Returns the likely dabase column name based on class attributed defaults, if any.
    /// </summary>
    /// <param name="strFieldName">The name of the source class member variable.</param>
    /// <param name="dtaObjectDefaults">The <see cref="ObjectMapAttribute"/> attribute if supplied as an argumant</param>
    /// <returns>The field name (with prefix removed and spaceChar replaced) if and attribute is supplied, else the plain fieldname.</returns>
    private string GetImpliedFieldName(string strFieldName, ObjectMapAttribute dtaObjectDefaults)
    {
      string strFieldDefined = strFieldName;
      if (dtaObjectDefaults != null)
      {
        // If FieldPrefix is null, StartsWith throws, so the class attribute has to supply a
        // prefix. Example: prefix "_" and SpaceChar "__" turn "_First__Name" into "First Name".
        if (strFieldDefined.StartsWith(dtaObjectDefaults.FieldPrefix))
        {
          strFieldDefined = strFieldDefined.Remove(0, dtaObjectDefaults.FieldPrefix.Length);
        }
        if (!string.IsNullOrEmpty(dtaObjectDefaults.SpaceChar))
        {
          strFieldDefined = strFieldDefined.Replace(dtaObjectDefaults.SpaceChar, " ");
        }
      }
      return strFieldDefined;
    }
    /// <summary>
    /// Adds a new <see cref="FieldMap"/> to the list being created.
    /// </summary>
    /// <param name="lstDataFields">The list of field maps being built</param>
    /// <param name="fmAdd">The new field map to add.</param>
    private void AddMapping(List<FieldMap> lstDataFields, FieldMap fmAdd)
    {
      // Duplicate names are detected without regard to case, across base and leaf fields alike, so
      // a leaf field can't reuse a base class column name.
      FieldMap fldTest = lstDataFields.Find(fm => string.Compare(fm.Name, fmAdd.Name, true) == 0);
      if (fldTest != null)
      {
        throw new DuplicateNameException("A field with name '" + fldTest.Name + "' already exists in the mapping");
      }
      // The index is assigned before the map is added, so it always equals the map's position in
      // the final array.
      fmAdd.Index = lstDataFields.Count;
      lstDataFields.Add(fmAdd);
    }

    /// <summary>
    /// Creates an IL implementation to provide the means to get a datum from the data container.
    /// </summary>
    /// <param name="field">THe field to access</param>
    /// <returns>A <see cref="GetDatumDelegate"/> delegate</returns>
    private static GetDatumDelegate CreateDatumAccessDelegate(FieldInfo field)
    {
      // Attaching the method to the field's declaring type allows the emitted ldfld to read
      // private fields. The return is typed IDatum, so the field's type must be a reference type.
      DynamicMethod method = new DynamicMethod(string.Empty, typeof(IDatum), new Type[] { typeof(DatumContainer) }, field.ReflectedType);
      ILGenerator generator = method.GetILGenerator(256);
      generator.Emit(OpCodes.Ldarg_0);
      // load the element on the top of the evaluation stack. 
      generator.Emit(OpCodes.Ldfld, field);  // field is specific for the target object.
      generator.Emit(OpCodes.Ret); // stop and return the value from the evaluation stack.
      return (GetDatumDelegate)method.CreateDelegate(typeof(GetDatumDelegate));
    }
    /// <summary>
    /// Creates an IL implementation to provide the means to get a <see cref="KeyObject"/> from the data object.
    /// </summary>
    /// <param name="field">THe field to access</param>
    /// <returns>A <see cref="GetKeyDelegate"/> delegate</returns>
    private static GetKeyDelegate CreateKeyAccessDelegate(PropertyInfo field)
    {
      // The getter is invoked with call, not callvirt, so an override of Key on a derived type is
      // bypassed.
      DynamicMethod method = new DynamicMethod(string.Empty, typeof(KeyObject), new Type[] { typeof(DataObject) }, field.ReflectedType);
      ILGenerator generator = method.GetILGenerator(256);
      generator.Emit(OpCodes.Ldarg_0);
      // load the element on the top of the evaluation stack. 
      generator.Emit(OpCodes.Call, field.GetGetMethod(true));// field is specific for the target object.
      generator.Emit(OpCodes.Ret); // stop and return the value from the evaluation stack.
      return (GetKeyDelegate)method.CreateDelegate(typeof(GetKeyDelegate));
    }
    /// <summary>
    /// delegate the returns an IDatum instance from a given target instance
    /// </summary>
    /// <param name="target">The object containing the IDatum instance to return</param>
    private delegate IDatum GetDatumDelegate(DatumContainer target);
    /// <summary>
    /// Delegate implementation the returns a KeyObject instance from a given target instance
    /// </summary>
    /// <param name="target">The object containing the KeyObject instance to return</param>
    private delegate KeyObject GetKeyDelegate(DataObject target);

    /// <summary>
    /// A class containing data to map a field within a data class to a data source field.
    /// </summary>
    internal class FieldMap
    {
      /// <summary>
      /// The index of the field being mapped.
      /// </summary>
      private Int32 _intIndex = -1;
      /// <summary>
      /// The <see cref="FieldInfo"/> of the mapped field.
      /// </summary>
      private FieldInfo _fiField;
      /// <summary>
      /// The cached, defined <see cref="GetDatumDelegate"/> required to create the IL to access the underlying data from the <see cref="DatumContainer"/> instance.
      /// </summary>
      private GetDatumDelegate _gddDatumAccessor;
      /// <summary>
      /// The name of the underlying data field mapped to the member.
      /// </summary>
      private string _strFieldName;
      /// <summary>
      /// Determins if a field is an automatice increment field.
      /// </summary>
      private bool _bAuto = false;

      /// <summary>
      /// Creates a new instance that maps the varibale to the database field.
      /// </summary>
      /// <param name="fiField">The <see cref="FieldInfo"/> of the data bound member.</param>
      /// <param name="strFieldName">The name of the underlying data to be mapped to the member.</param>
      public FieldMap(FieldInfo fiField, string strFieldName)
      {
        _fiField = fiField;
        _strFieldName = strFieldName;
        // The accessor is compiled once per field when mapping is built and reused on every Datum
        // call.
        _gddDatumAccessor = DatumContainerAccessor.CreateDatumAccessDelegate(_fiField);
      }
      /// <summary>
      /// Gets or sets the index of the mapped field
      /// </summary>
      public int Index { get { return _intIndex;} internal set { _intIndex = value; } }
      /// <summary>
      /// Gets the <see cref="FieldInfo"/> information of the variable on the mapped <see cref="DatumContainer"/> instance.
      /// </summary>
      public FieldInfo Field { get { return _fiField; } }
      /// <summary>
      /// Gets the name of the underlying field to be mapped
      /// </summary>
      public String Name { get { return _strFieldName; } }
      /// <summary>
      /// Determine if this field is an automatic field or not
      /// </summary>
      public bool Auto { get { return _bAuto; } internal set { _bAuto = value ; } }
      /// <summary>
      /// Return the <see cref="IDatum"/> from the target instance
      /// </summary>
      /// <param name="objDatumContainer">The target instance</param>
      /// <returns>The <see cref="IDatum"/> instance</returns>
      internal IDatum Datum(DatumContainer objDatumContainer)
      {
        return _gddDatumAccessor(objDatumContainer);
      }
    }
  }
}
