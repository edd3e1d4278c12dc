using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.Xfm;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Library;
using Syrofen.Support.Mixed;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ModelBuilder {
  /// <summary>
  /// HmECExternalDatabaseType is a subclass of HmSpatialExternalDatabaseType that acts as a common parent for other classes like
  /// HmOracleSpatialExternalDatabaseType, HmOraclePlsqlExternalDatabaseType and HmEcExternalBridgeType. It handles behaviors that are
  /// common amongst all ECSchema-using classes that HWM/HMI will use for data exchange.
  /// </summary>
  public abstract class HmECExternalDatabaseType : HmSpatialExternalDatabaseType {
    private CachedGeometryDictionary m_cachedGeometry;

    #region Constructors

    /// <summary>
    /// HmEcExternalDatabaseType constructor 
    /// </summary>
    protected HmECExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString) 
      : base(aenumid, alabel, aextension, aconnectionString) {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// True if the database class supports progress reporting during SyncOut.
    /// </summary>
    public override bool SupportsProgressDuringSyncOutCommit {
      get { return true; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Reads a table (all records and fields) from the table connected to a HmExternalTableLink. A copy of the data is made to assure
    /// that nothing is written to the database accidentally.
    /// </summary>
    public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns) {
      // A cached table is returned as is, without clearing or rebuilding the geometry cache.
      if (IsTableCached(atablelink)) {
        return m_CachedTable;
      }

      // The geometry cache is emptied before reading, so it only holds geometry for the records
      // read by this call.
      ClearGeometryMap();

      DataTable table = Syrofen.ModelBuilder.Support.SupportLibrary.NewDataTable(atablelink.Label);
      bool trimmed = false;
      // Geometry is cached only when the link has a real key field, because geometry is stored by
      // key value.
      bool getGeometry = !String.IsNullOrEmpty(atablelink.KeyField) && !HmExternalDatabaseLibrary.IsNoneField(atablelink.KeyField);

      try {
        IECClass tableClass = GetEcClassForTable(aexdblink, atablelink.Label);
        // Fields that cannot map to a column are removed from the schema class before the query.
        // Any removal is undone in the finally block.
        trimmed = TrimNonSyncedFields(atablelink, tableClass, null);
        if (tableClass != null) {
          CreateMatchingSchemaDataTable(tableClass, ref table);
          // An extra column for the generated label is added. It is filled for every row, whatever
          // the key field is.
          table.Columns.Add(new DataColumn(HmExternalDatabaseLibrary.LabelField, typeof(string)));

          ECClassCriteria allCriteria = new ECClassCriteria(tableClass);
          IECInstanceCursor instances = CurrentEcConnectionAdapter.ECStorage.ExecuteQuery(allCriteria);
          if (instances != null) {
            try {
              int featureID = 0;
              string tableLabel = atablelink.Label;
              IECInstance instance = instances.Read();
              bool keyIsLabel = HmExternalDatabaseLibrary.IsLabelField(atablelink.KeyField);
              while (instance != null) {
                //Skip this feature if the spatial geometry of the feature is null.
                if (hasNullSpatialGeometryProperty(atablelink, instance))  {
                  instance = instances.Read();
                  continue;
                }   

                object keyValue = null;
                DataRow newRow = table.NewRow();
                for (int columnCounter = 0; columnCounter < table.Columns.Count; columnCounter++) {
                  string fieldName = table.Columns[columnCounter].ColumnName;
                  IECPropertyValue propVal = instance.GetPropertyValue(fieldName);
                  if (propVal != null && !propVal.IsNull) {
                    object nativeValue = propVal.NativeValue;
                    newRow[fieldName] = nativeValue;

                    if (!keyIsLabel && fieldName == atablelink.KeyField) {
                      keyValue = nativeValue;
                    }
                  }
                }
                // The feature id is incremented before use, so labels start at 1. For example, the
                // third kept record of table "Pipes" gets id 3.
                newRow[HmExternalDatabaseLibrary.LabelField] = GetLabelForFeature(tableLabel, (++featureID).ToString(CultureInfo.CurrentCulture));
                if (keyIsLabel) {
                  // When the key is the label field, the key is the same generated label, built
                  // from the same id as the row label.
                  keyValue = GetLabelForFeature(atablelink.Label, featureID.ToString(CultureInfo.CurrentCulture));
                }
                table.Rows.Add(newRow);

                // A null key means the key field had no value. StoreGeometryForRecord then stores
                // nothing for that row.
                if (getGeometry) {
                  StoreGeometryForRecord(atablelink, instance, keyValue, CachedGeometryDictionary);
                }

                instance = instances.Read();
              }
            }
            finally {
              instances.Close();
            }
          }
        }
      } catch (Exception ex) {
        TraceLibrary.WriteLine(HmTraceLevel.Error, this, "GetDataTable", ex);
        // The exception is logged and rethrown. The finally block still restores a trimmed schema.
        throw (ex);
      } finally {
        if (trimmed) {
          CurrentEcConnectionAdapter.RestoreSchemaToOriginalState();
        }
      }

      return table;
    }

    /// <summary>
    /// Writes a DataTable to the table connected to a HmExternalTableLink. The mapped fields are written; if none are mapped,
    /// the fields of the table link that are present in the DataTable are written.
    /// </summary>
    public override void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress) {
      IECClass tableClass = GetEcClassForTable(aexdblink, tableLink.Label);
      if (tableClass == null) {
        return;
      }

      IECProperty keyProp = GetEcPropForField(tableClass, tableLink.KeyField);
      if (keyProp == null) {
        return;
      }

      string[] fieldNames = tableLink.FieldNames;
      string[] fieldsToWrite = tableLink.GetMappedFields(fieldNames);
      // When no fields are mapped, the fallback writes every link field whose column exists in the
      // DataTable. It may produce an empty list, and then only the key and geometry are written.
      if (fieldsToWrite == null || fieldsToWrite.Length == 0) {
        ArrayList presentFields = new ArrayList();
        for (int fieldCounter = 0; fieldCounter < fieldNames.Length; fieldCounter++) {
          if (newTable.Columns.Contains(fieldNames[fieldCounter])) {
            presentFields.Add(fieldNames[fieldCounter]);
          }
        }
        fieldsToWrite = (string[])presentFields.ToArray(typeof(string));
      }

      // The cast assumes every link passed here is an HmECExternalTableLink. Any other link type
      // throws InvalidCastException.
      WriteDataTableInternal((HmECExternalTableLink)tableLink, tableClass, fieldsToWrite, newTable, statusManager, progress);
    }

    /// <summary>
    /// Returns read-only information about a field name in the ECSchema, intended to ensure that accidental writes
    /// are not done-back into the database.
    /// </summary>
    public override bool IsFieldReadOnly(string fieldname, IExternalTableLink atablelink, IExternalDatabaseLink aexdblink) {
      IECClass tableClass = GetEcClassForTable(aexdblink, atablelink.Label);
      if (tableClass != null) {
        IECProperty ecProp = GetEcPropForField(tableClass, fieldname);
        if (ecProp != null) {
          return ecProp.IsReadOnly;
        }
      }
      // Unknown tables or fields are reported as writable.
      return false;
    }

    /// <summary>
    /// Overrides the point geometry map behavior to use the geometry cached-dictionary strategy. If the cached map is null and the table
    /// link uses a point geometry type for its label geometry, then the cache will be re-populated.
    /// </summary>
    public override GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink) {
      GeometryPointDictionary nodeGeometry = new GeometryPointDictionary();

      // Only EC table links can carry geometry. Other links get an empty map.
      if (!(atablelink is HmECExternalTableLink)) {
        return nodeGeometry;
      }

      if (atablelink.TableLinkType == HmEnumExternalTableLinkTypes.Table) {
        return base.GetNodeGeometryMap(atablelink, databaseAccessor, aexdblink);
      }

      HmECExternalTableLink tableLink = (HmECExternalTableLink)atablelink;
      if (StringLibrary.IsBlank(tableLink.SpatialGeometryFieldName)) {
        return nodeGeometry;
      }

      // Once geometry is cached, the cached point map is returned and the query below does not
      // run.
      if (m_cachedGeometry != null) {
        return CachedGeometryDictionary.PointDictionary;
      }

      IECClass tableClass = GetEcClassForTable(aexdblink, atablelink.Label);
      if (tableClass != null) {
        IECCriteria allCriteria = new ECClassCriteria(tableClass);
        IECInstanceCursor instances = CurrentEcConnectionAdapter.ECStorage.ExecuteQuery(allCriteria);
        if (instances != null) {
          // Generated labels here start at 1 and count every record, including ones with null
          // geometry. That is unlike GetDataTable, which skips null-geometry records when
          // numbering.
          int featureID = 1;
          try {
            IECInstance instance = instances.Read();
            while (instance != null) {
              object keyValue = string.Empty;
              if (HmExternalDatabaseLibrary.IsLabelField(atablelink.KeyField)) {
                keyValue = GetLabelForFeature(atablelink.Label, featureID++.ToString(CultureInfo.CurrentCulture));
              } else {
                IECPropertyValue propVal = instance.GetPropertyValue(atablelink.KeyField);
                // This assumes the key property exists on every instance. A missing property would
                // throw here.
                keyValue = propVal.NativeValue;
              }

              StoreNodeGeometryForRecord(tableLink, instance, keyValue, nodeGeometry);
              instance = instances.Read();
            }
          } finally {
            instances.Close();
          }
        }
      }

      return nodeGeometry;
    }

    /// <summary>
    /// Overrides the polyline geometry map behavior to use the geometry cached-dictionary strategy. If the cached map is null and the table
    /// link uses a polyline geometry type for its label geometry, then the cache will be re-populated.
    /// </summary>
    public override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink) {
      // The adapter wraps a chunked dictionary that holds the polyline map when it is rebuilt from
      // the database.
      ChunkyDictionary<object, ArrayList> chunkyDictionary = NewPolylineDictionary();
      GeometryPolylineDictionaryAdapter pipeGeometry = new GeometryPolylineDictionaryAdapter(chunkyDictionary);

      // Unlike the point map, this cast is not guarded, so a non-EC link throws
      // InvalidCastException.
      HmECExternalTableLink tableLink = (HmECExternalTableLink)atablelink;
      if (StringLibrary.IsBlank(tableLink.SpatialGeometryFieldName)) {
        return new GeometryPolylineDictionary();
      }

      // As with points, a present cache short-circuits the database query.
      if (m_cachedGeometry != null) {
        return CachedGeometryDictionary.PolylineDictionary;
      }

      IECClass tableClass = GetEcClassForTable(aexdblink, atablelink.Label);
      if (tableClass != null) {
        IECCriteria allCriteria = new ECClassCriteria(tableClass);
        IECInstanceCursor instances = CurrentEcConnectionAdapter.ECStorage.ExecuteQuery(allCriteria);
        if (instances != null) {
          int featureID = 1;
          try {
            IECInstance instance = instances.Read();
            while (instance != null) {
              object keyValue = string.Empty;
              if (HmExternalDatabaseLibrary.IsLabelField(atablelink.KeyField)) {
                keyValue = GetLabelForFeature(atablelink.Label, featureID++.ToString(CultureInfo.CurrentCulture));
              } else {
                IECPropertyValue propVal = instance.GetPropertyValue(atablelink.KeyField);
                keyValue = propVal.NativeValue;
              }

              StorePolylineGeometryForRecord(tableLink, instance, keyValue, pipeGeometry);
              instance = instances.Read();
            }
          } finally {
            instances.Close();
          }
        }
      }

      return pipeGeometry;
    }

    /// <summary>
    /// Overrides the polygon geometry map behavior to use the geometry cached-dictionary strategy. If the cached map is null and the table
    /// link uses a polygon geometry type for its label geometry, then the cache will be re-populated.
    /// </summary>
    public override IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IExternalDatabaseLink aexdblink) {
      IDictionary polygonGeometry = new Hashtable();
      HmECExternalTableLink tableLink = (HmECExternalTableLink)atablelink;
      if (StringLibrary.IsBlank(tableLink.SpatialGeometryFieldName)) {
        return polygonGeometry;
      }

      // As with points, a present cache short-circuits the database query.
      if (m_cachedGeometry != null) {
        return CachedGeometryDictionary.PolygonDictionary;
      }

      IECClass tableClass = GetEcClassForTable(aexdblink, atablelink.Label);
      if (tableClass != null) {
        IECCriteria allCriteria = new ECClassCriteria(tableClass);
        IECInstanceCursor instances = CurrentEcConnectionAdapter.ECStorage.ExecuteQuery(allCriteria);
        if (instances != null) {
          int featureID = 1;
          try {
            IECInstance instance = instances.Read();
            while (instance != null) {
              object keyValue = string.Empty;
              if (HmExternalDatabaseLibrary.IsLabelField(atablelink.KeyField)) {
                keyValue = GetLabelForFeature(atablelink.Label, featureID++.ToString(CultureInfo.CurrentCulture));
              } else {
                IECPropertyValue propVal = instance.GetPropertyValue(atablelink.KeyField);
                keyValue = propVal.NativeValue;
              }

              StorePolygonGeometryForRecord(tableLink, instance, keyValue, polygonGeometry);
              instance = instances.Read();
            }
          } finally {
            instances.Close();
          }
        }
      }

      return polygonGeometry;
    }

    #endregion Methods

    #region Overrides

    /// <summary>
    /// Subclasses must provide the class from the SchemaOperatorFwk API that provides information about the current
    /// database connection.
    /// </summary>
    public abstract IHmECConnectionAdapter CurrentEcConnectionAdapter {
      get;
    }

    /// <summary>
    /// Subclasses must provide an implementation that takes an IECInstance and inserts it as a row into the database
    /// </summary>
    protected abstract bool InsertEcInstanceAsRow(IECInstance rowToInsert);

    /// <summary>
    /// Subclasses must provide an implementaion that takes an IECInstance and update one particular database row
    /// </summary>
    protected abstract bool UpdateEcInstanceAsRow(IECInstance rowToUpdate);

    /// <summary>
    /// Subclasses must provide an implementaion that takes an IECInstance and the associated IECClass, then deletes that
    /// row from the database
    /// </summary>
    protected abstract bool DeleteEcInstanceAsRow(IECInstance rowToDelete, IECClass tableClass);

    /// <summary>
    /// Subclasses must implement this behavior, which will read a record from the database (via the ECSchema), get its
    /// spatial representation, and store it in the appropriate map by its key value.
    /// </summary>
    protected abstract void StoreNodeGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPointDictionary map);

    /// <summary>
    /// Subclasses must implement this behavior, which will read a record from the database (via the ECSchema), get its
    /// spatial representation, and store it in the appropriate map by its key value.
    /// </summary>
    protected abstract void StorePolylineGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPolylineDictionary map);

    /// <summary>
    /// Subclasses must implement this behavior, which will read a record from the database (via the ECSchema), get its
    /// spatial representation, and store it in the appropriate map by its key value.
    /// </summary>
    protected abstract void StorePolygonGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, IDictionary map);

    /// <summary>
    /// A strategy class used to store a coarse grained collection of geometry, which may be needed at some point.
    /// </summary>
    protected virtual CachedGeometryDictionary CachedGeometryDictionary {
      // The cache is created lazily, so callers never see null. Setting it to null only forces a
      // fresh, empty cache on the next read.
      get {
        if (m_cachedGeometry == null) {
          m_cachedGeometry = new CachedGeometryDictionary();
        }
        return m_cachedGeometry;
      }
      private set {
        m_cachedGeometry = value;
      }
    }

    /// <summary>
    /// Flag determines if table links need seq generators during sync out. Oracle + Plsql are currently the
    /// only two ODBC implementations of the external database interface that do this.
    /// </summary>
    protected virtual bool TableLinksRequireSequenceGenerator {
      get {
        return false;
      }
    }

    #region Static Methods

    /// <summary>
    /// Exceptions can come in an onion layer, so get the inner-most message to display.
    /// </summary>
    protected static string ExtractInnerMostException(Exception ex) {
      Exception inner = ex;
      // The loop walks InnerException to the deepest cause, whose message is reported to the user.
      while (inner.InnerException != null) {
        inner = inner.InnerException;
      }
      return inner.Message;
    }

    #endregion Static Methods

    /// <summary>
    /// Gets an IECClass for a table name as part of the HmSpatialExternalDatabaseType knowledgebase.
    /// </summary>
    protected virtual IECClass GetEcClassForTable(IExternalDatabaseLink exdblink, string className) {
      // Properties of types this class cannot handle are removed from the schema class itself, so
      // every later lookup on that class sees the reduced property set.
      IECClass tableClass = CurrentEcConnectionAdapter.ECSchema.GetClass(className);
      if (tableClass != null) {
        // Remove all properties that are unsupported by model builder
        var invalidProperties = 
          from IECProperty prop in tableClass 
          where !CanHandleType(prop) 
          select prop;

        // The class cannot be modified while it is being enumerated, so take a copy of the list first.
        foreach (IECProperty prop in invalidProperties.ToList()) {
          tableClass.Remove(prop.Name);
        }
      }
      return tableClass;
    }

    /// <summary>
    /// Gets an IECProperty off a class by name
    /// </summary>
    protected virtual IECProperty GetEcPropForField(IECClass tableClass, string fieldName) {
      // The comparison is an exact, case-sensitive name match. The first match wins, and an
      // unknown name returns null.
      IEnumerator fields = tableClass.GetEnumerator(true);
      while (fields.MoveNext()) {
        IECProperty prop = (IECProperty)(fields.Current);
        if (prop.Name == fieldName) {
          return prop;
        }
      }

      return null;
    }

    /// <summary>
    /// Generates a list of field links with the fieldnames pulled from the IECClass matching the provided table name. 
    /// </summary>
    protected override ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename) {
      ArrayList fieldLinks = new ArrayList();

      IECClass tableClass = this.GetEcClassForTable(aexdblink, atablename);
      if (tableClass == null) {
        return fieldLinks;
      }

      IEnumerator tableECProperties = tableClass.GetEnumerator(true);

      while (tableECProperties.MoveNext()) {
        IECProperty ecProp = (IECProperty)(tableECProperties.Current);
        // Geometry properties are left out of the field links. The label field is always added
        // last.
        if (this.IsGeometryField(ecProp)) {
          continue;
        }

        HmExternalFieldLink fieldLink = new HmExternalFieldLink();
        fieldLink.Field = ecProp.Name;
        fieldLinks.Add(fieldLink);
      }

       //Add the label field
      HmExternalFieldLink labelFieldLink = new HmExternalFieldLink();
      labelFieldLink.Field = HmExternalDatabaseLibrary.LabelField;
      fieldLinks.Add(labelFieldLink);

      return fieldLinks;
    }

    /// <summary>
    /// Create a table link of the correct label geometry type and with the proper fields.
    /// </summary>
    protected virtual IExternalTableLink CreateTableLink(IExternalDatabaseLink dbLink,
      IECClass tableClass, string geometryField, bool useGeomFieldInDesc) {
      HmEnumExternalTableLinkTypes tableLinkType = DetermineTableType(tableClass, geometryField);
      bool isPolygonType = tableLinkType == HmEnumExternalTableLinkTypes.Polygon;
      // When the application does not support polygon elements, no link is created for polygon
      // tables at all.
      if (isPolygonType && !HmExternalDatabaseType.ApplicationSupportsPolygonElementTypes) {
        return null;
      }

      string tableName = tableClass.Name;
      //Since table isn't index-able, don't give a hint that it had a geometry field when the geometry field does not exist.
      string tableDescription =
          this.GenerateTableDescription(tableName, tableLinkType, useGeomFieldInDesc ? geometryField : null);
      HmECExternalTableLink tableLink = new HmECExternalTableLink(tableName, tableDescription) {
          TableLinkType = tableLinkType,
          RequiresSequenceGenerator = this.TableLinksRequireSequenceGenerator
      };

      if (geometryField != null) {
        tableLink.SpatialGeometryFieldName = geometryField;
      }

      ArrayList fieldLinks = this.GetFieldLinks(dbLink, tableName);
      //Insert a position-fieldlink for point table data
      if (tableLinkType == HmEnumExternalTableLinkTypes.Point || tableLinkType == HmEnumExternalTableLinkTypes.SimpleJunction) {
        // Point and simple-junction tables get a position field link at index 0, ahead of the
        // schema fields.
        fieldLinks.Insert(0, new HmExternalFieldLinkZ());
      }
      
      if (fieldLinks != null) {
        tableLink.ExternalFieldLinks = fieldLinks;
        return tableLink;
      }
      return null;
    }

    /// <summary>
    /// Removes all ECProperties from a class that aren't going to be synced into model builder. The key field, the spatial
    /// geometry field and the fields that must be kept are never removed.
    /// </summary>
    protected virtual bool TrimNonSyncedFields(IExternalTableLink tableLink, IECClass tableClass, string[] fieldsThatMustBeKept) {
      HmECExternalTableLink odbcTableLink = tableLink as HmECExternalTableLink;
      if (odbcTableLink == null) {
        return false;
      }

      // Kept field names are stored upper-cased, so comparisons are case-insensitive. A duplicate
      // name in fieldsThatMustBeKept would throw on Add.
      Dictionary<string, object> keptFields = new Dictionary<string, object>(fieldsThatMustBeKept == null ? 0 : fieldsThatMustBeKept.Length);
      if (fieldsThatMustBeKept != null) {
        foreach (string keptField in fieldsThatMustBeKept) {
          keptFields.Add(keptField.ToUpper(), null);
        }
      }

      // A property is removed only if it maps to no DataColumn type, such as geometry or arrays.
      // The key field name is compared upper-cased against the link value as stored; the
      // geometry field name is compared ignoring case.
      List<string> fieldsToRemove = 
        (from IECProperty prop in tableClass
          let upperCaseName = prop.Name.ToUpper()
          where upperCaseName != odbcTableLink.KeyField
            && !string.Equals(prop.Name, odbcTableLink.SpatialGeometryFieldName, StringComparison.OrdinalIgnoreCase)
            && !keptFields.ContainsKey(upperCaseName)
            && this.TypeOfField(prop.Type) == null
          select prop.Name).ToList();

      // Remove the unsupported fields. Note that we cannot use "Where" since we are modifying 
      // the collection.
      foreach (string fieldName in fieldsToRemove) {
        tableClass.Remove(fieldName);
      }

      // True means the schema was changed, and the caller must restore it.
      return fieldsToRemove.Count > 0;
    }

    /// <summary>
    /// Get all the relevant classes in the schema
    /// </summary>
    protected virtual IEnumerable<IECClass> GetDomainClassesForTables() {
      return CurrentEcConnectionAdapter.ECSchema.GetDomainClasses();
    }

    /// <summary>
    /// Create a datatable that matches a IECClass's fields (creating a new strongly-typed DataColumn for each IECProperty).
    /// </summary>
    protected virtual void CreateMatchingSchemaDataTable(IECClass tableClass, ref DataTable table) {
      IEnumerator fields = tableClass.GetEnumerator(true);
      while (fields.MoveNext()) {
        IECProperty prop = (IECProperty)(fields.Current);
        Type typeOfCol = this.TypeOfField(prop.Type);
        if (typeOfCol != null) {
          DataColumn col = new DataColumn(prop.Name, typeOfCol);
          table.Columns.Add(col);
        }
      }
    }

    /// <summary>
    /// Determines if the given executor can do anything with the input DataProperty
    /// </summary>
    protected virtual bool CanHandleType(IECProperty property) {

      // Plain types are checked by name. ECChangeableGeometry is accepted only if its extended
      // data names a supported type.
      if (property.Type.Name != "ECChangeableGeometry") {
        return this.CanHandleTypeBasic(property.Type.Name);
      }
      // Handle columns with ESRI geometry types
      string hmGeometryType;
      if (property.ExtendedData.TryGetValueAs<string>("HMIModelBuilderGeometryType", out hmGeometryType)
        && !string.IsNullOrEmpty(hmGeometryType)) {
        return this.CanHandleTypeBasic(hmGeometryType);
      }

      return false;
    }
    
    /// <summary>
    /// Determines if a property type is handled by executor.
    /// </summary>
    protected bool CanHandleTypeBasic(string typeName) {
      switch (typeName) {
        case "int":
        case "long":
        case "double":
        case "string":
        case "dateTime":
        case "boolean":
        case "binary":
        case "ECPoint":
        case "ECRotatedPoint":
        case "ECCurve":
        case "ECMultiPolygon":
        case "ECArray":
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Builds the auto-generated label of a feature from a prefix and its feature id.
    /// </summary>
    protected string GetLabelForFeature(string prefix, string FID) {
      return Syrofen.Support.Support.TextManager.Current["MBAutoGeneratedLabelField", new string[] { prefix, FID }];
    }

    /// <summary>
    /// Builds the description of a table link from the table name, its geometry type and, if given, its geometry field.
    /// </summary>
    protected string GenerateTableDescription(string tablename, HmEnumExternalTableLinkTypes tableLinkType, string geometryFieldName) {
      if (StringLibrary.IsBlank(geometryFieldName)) {
        if (tableLinkType == HmEnumExternalTableLinkTypes.Point) {
          return Syrofen.Support.Support.TextManager.Current["MBPointTableDescription", new string[] { tablename }];
        }
        if (tableLinkType == HmEnumExternalTableLinkTypes.Polyline) {
          return Syrofen.Support.Support.TextManager.Current["MBPolylineTableDescription", new string[] { tablename }];
        }
        if (tableLinkType == HmEnumExternalTableLinkTypes.Polygon) {
          return Syrofen.Support.Support.TextManager.Current["MBPolygonTableDescription", new string[] { tablename }];
        }
      } else {
        if (tableLinkType == HmEnumExternalTableLinkTypes.Point) {
          return Syrofen.Support.Support.TextManager.Current["MBPointTableMultiGeometryDescription", new string[] { tablename, geometryFieldName }];
        }
        if (tableLinkType == HmEnumExternalTableLinkTypes.Polyline) {
          return Syrofen.Support.Support.TextManager.Current["MBPolylineTableMultiGeometryDescription", new string[] { tablename, geometryFieldName }];
        }
        if (tableLinkType == HmEnumExternalTableLinkTypes.Polygon) {
          return Syrofen.Support.Support.TextManager.Current["MBPolygonTableMultiGeometryDescription", new string[] { tablename, geometryFieldName }];
        }
      }
      return tablename;
    }

    /// <summary>
    /// Maps an ECType to the .NET type used for its DataColumn, or null if the type is not a plain data type.
    /// </summary>
    protected Type TypeOfField(IECType ecType) {
      // Only these seven types become DataColumns. Geometry and array types return null, which
      // both the column builder and the trimming step rely on.
      switch (ecType.Name) {
        case "double":
          return typeof(double);
        case "string":
          return typeof(string);
        case "dateTime":
          return typeof(DateTime);
        case "int":
          return typeof(int);
        case "boolean":
          return typeof(bool);
        case "long":
          return typeof(long);
        case "binary":
          return typeof(byte[]);
        default:
          return null;
      }
    }

    /// <summary>
    /// False-negatives (fields that are not geometry fields, but get flagged as such) are highly unlikely.
    /// However, fields that are type geometry will not flag this as a geometry field. To resolve this, the 
    /// current code analyzes the data for array types and ESRI geometry types.
    /// </summary>
    protected virtual bool IsGeometryField(IECProperty prop) {
      return DetermineGeometryType(prop) != HmEnumExternalTableLinkTypes.Table;
    }

    /// <summary>
    /// Geometry field names are returned from this method. For performance reasons, the cached-geometry strategy is not checked first.
    /// Subclasses should override this implementation if there is a need for a list of all geometry fields alongside performance concerns.
    /// </summary>
    protected virtual string[] GetGeometryFieldNames(IECClass tableClass) {
      List<string> geometryFieldNames = new List<string>();
      IEnumerator fields = tableClass.GetEnumerator(true);
      while (fields.MoveNext()) {
        IECProperty ecProp = (IECProperty)(fields.Current);
        string ecPropTypeName = ecProp.Type.Name;
        // ECChangeableGeometry with the HMI type hint is added directly. Without the hint, the
        // switch breaks out and the subclass hook below decides.
        switch (ecPropTypeName) {
          case "ECPoint":
          case "ECMultiPolygon":
          case "ECCurve":
          case "ECRotatedPoint":
            geometryFieldNames.Add(ecProp.Name);
            continue;
          case "ECChangeableGeometry": {
              string hmGeometryType;
              if (ecProp.ExtendedData.TryGetValueAs("HMIModelBuilderGeometryType", out hmGeometryType)) {
                geometryFieldNames.Add(ecProp.Name);
                continue;
              }
              break;
            }
          case "ECArray":
            //Arrays are not in the spec-defined list, but they are used for polygon tables within Syrofen. In ECSchemas, if the
            //array's ECType is ECPolygon, then it is a valid polygon-type array.
            if (this.isArrayPropertyPolygonType(ecProp)) {
              geometryFieldNames.Add(ecProp.Name);
            }
            // A non-polygon array is skipped, and so is any other type, through continue.
            continue;
          default:
            continue;
        }

        //If this code is reached, then the property has a type-name of "ECChangeableGeometry", but the extended data
        //that HMI does not recognize.
        try {
          string geometryType;
          bool wasFoundInEsriSchema = this.TryGetActualGeometryFromECChangeable(tableClass, ecProp, out geometryType);
          if (wasFoundInEsriSchema) {
            geometryFieldNames.Add(ecProp.Name);
          }
        } catch (Exception ex) {
          TraceLibrary.WriteLine(HmTraceLevel.Error, this, "GetGeometryFieldNames", ex);
        }
      }
      return geometryFieldNames.ToArray();
    }

    /// <summary>
    /// Given a table class and geometry field name, creates a representative table link (point, polyline, polygon or raw table)
    /// </summary>
    protected virtual HmEnumExternalTableLinkTypes DetermineTableType(IECClass tableClass, string geometryField) {
      // A blank field name, or a name not in the class, gives a Table link.
      if (!StringLibrary.IsBlank(geometryField)) {
        IECProperty geomProp = this.GetEcPropForField(tableClass, geometryField);
        return this.DetermineGeometryType(geomProp);
      }
      return HmEnumExternalTableLinkTypes.Table;
    }

    /// <summary>
    /// Determines the geometry type for an IECProperty based on its type-name. If the type-name is "ECChangeableGeometry"
    /// extended data will be checked to determine which type of geometry the underlying geometry is.
    /// </summary>
    protected virtual HmEnumExternalTableLinkTypes DetermineGeometryType(IECProperty prop) {
      if(prop != null) {
        // ECChangeableGeometry without usable extended data falls through and is treated as a
        // plain table field.
        if(prop.Type.Name == "ECChangeableGeometry") {
          string hmGeometryType;
          if(prop.ExtendedData.TryGetValueAs<string>("HMIModelBuilderGeometryType", out hmGeometryType) && !string.IsNullOrEmpty(hmGeometryType)) {
            return this.DetermineGeometryTypeBasic(hmGeometryType);
          }
        } else if(prop.Type.Name == "ECArray") {
          if(!this.isArrayPropertyPolygonType(prop)) {
            return HmEnumExternalTableLinkTypes.Table;
          }
          return HmEnumExternalTableLinkTypes.Polygon;
        } else {
          return this.DetermineGeometryTypeBasic(prop.Type.Name);
        }
      }
      return HmEnumExternalTableLinkTypes.Table;
    }

    /// <summary>
    /// Determines the geometry type based an ECSchema type passed in as string
    /// </summary>
    protected virtual HmEnumExternalTableLinkTypes DetermineGeometryTypeBasic(string propTypeName) {
      switch(propTypeName) {
        case "ECRotatedPoint":
        case "ECPoint":
          return HmEnumExternalTableLinkTypes.Point;
        case "ECMultiPolygon":
          return HmEnumExternalTableLinkTypes.Polygon;
        case "ECCurve":
          return HmEnumExternalTableLinkTypes.Polyline;
        default:
          return HmEnumExternalTableLinkTypes.Table;
      }
    }

    /// <summary>
    /// Given an IECInstance, extracts key and geometry information and places it into a GeometryDictionary.
    /// </summary>
    protected virtual void StoreGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, CachedGeometryDictionary cachedGeometryDictionary) {
      // Geometry is keyed by record key, so a record without a key cannot be stored and is
      // skipped.
      if (key == null) {
        return;
      }

      // Table and junction link types fall through without storing anything.
      if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Point) {
        StoreNodeGeometryForRecord(tableLink, currInstance, key, cachedGeometryDictionary.PointDictionary);
      } else if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polyline) {
        StorePolylineGeometryForRecord(tableLink, currInstance, key, cachedGeometryDictionary.PolylineDictionary);
      } else if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polygon) {
        StorePolygonGeometryForRecord(tableLink, currInstance, key, cachedGeometryDictionary.PolygonDictionary);
      } 
    }

    /// <summary>
    /// Resets the internal geometry dictionaries to a clean state.
    /// </summary>
    protected virtual void ClearGeometryMap() {
      // This goes through the private setter. The next read of the property creates a new, empty
      // cache.
      this.CachedGeometryDictionary = null;
    }

    /// <summary>
    /// For derived instances, any dataset or schema specific queries should go here to retrieve actual ECGeometry information present 
    /// in the dataset via a IECProperty of type "ECChangeableGeometry." This call will be made only if no MI-specific extended data on
    /// the property was found.
    /// 
    /// As an example, ESRI geometry is stored-by-reference with a separate schema that references geometry ids. During
    /// the query to populate graphics for query tables, GetGeometryFieldNames will request any such reference 
    /// properties from this method (no validation of the schema is performed for its knowledge of the data types). 
    /// If there is an ECSchema-computable way to determine that, say, the reference ids are pointers to 
    /// polygon-data, then on return you would set the ecGeometryType to "ECMultiPolygon" and return value of "true",
    /// which would ensure the correct geometry type is determined and rendered in MI.
    ///
    /// Performance notes: this function is only checked during class descriptor querying - such as when rendering
    /// in the active view. It does not get called for queries that actually pull table results (i.e. populating tables).
    /// Keep performance in mind if you decide to do anything in this method - you may want to cache results if the
    /// dataset and schema are small and the data is unlikely to change significantly.
    /// </summary>
    /// <param name="ecGeometryType">The type of geometry you desire to return, assuming the underlying ECProperty could
    /// be a particular geometry type: one of "ECRotatedPoint", "ECPoint", "ECMultiPolygon", or "ECCurve")</param>
    /// <returns>True if the underlying geometry type can be determined and/or the function should claim geometry on a column (of "ECChangeableGeometry" type) as one it can handle</returns>
    protected virtual bool TryGetActualGeometryFromECChangeable(IECClass tableClass, IECProperty ecChangeableGeometry, out string ecGeometryType) {
      // The base class recognizes no extra geometry, so an ECChangeableGeometry without the HMI
      // hint is not treated as geometry unless a subclass overrides this.
      ecGeometryType = string.Empty;
      return false;
    }
     
    #endregion

    #region Methods

    /// <summary>
    /// Writes a DataTable to the table connected to a HmExternalTableLink.
    /// </summary>
    private bool WriteDataTableInternal(HmECExternalTableLink tableLink, IECClass tableClass, string[] fieldsToWrite, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress) {
      // There is one flag per DataTable row, indexed the same way as newTable.Rows. The update
      // pass sets a flag, and the add pass reads it to skip rows that already exist in the
      // database.
      bool[] handledRecords = new bool[newTable.Rows.Count];
      string keyFieldName = tableLink.KeyField;

      if (tableLink.RequiresSequenceGenerator) {
        this.SetSequenceGenerator(tableClass, tableLink.SequenceGeneratorName);
      }

      IECProperty keyProp = this.GetEcPropForField(tableClass, keyFieldName);
      if (keyProp == null) {
        return false;
      }

      //set up progress info string
      if (progress.Tasks.Count <= 0) {
        progress.AddTask(Syrofen.Support.Support.TextManager.Current["mb.CommitProgressTask"]);
      }

      progress.IncrementTask();
      // The step total is the row count. Update steps and add steps each count one per row, so
      // together they add up to it.
      progress.BeginTask(newTable.Rows.Count);

      //Trim off any irrelevant fields in the schema and capture only the fields that
      //need to be synced.
      bool trimmed = false;

      try {
        // The key lookup is built before any schema trimming, from the DataTable alone.
        IDictionary recordLookup = Syrofen.Shapefile.SupportLibrary.CreateKeyLookup(newTable, keyFieldName);

        //Trim out any fields that aren't required needed
        trimmed = TrimNonSyncedFields(tableLink, tableClass, fieldsToWrite);

        // Updates and deletes must run before adds, because adds rely on recordHandled to tell new
        // rows from rows already matched.
        UpdateAndDeleteExistingRecords(tableLink, tableClass, keyFieldName, recordLookup, handledRecords, fieldsToWrite, newTable, statusManager, progress);
        AddNewRecords(tableLink, tableClass, keyFieldName, recordLookup, handledRecords, fieldsToWrite, newTable, statusManager, progress);
      } finally {
        if (trimmed) {
          this.CurrentEcConnectionAdapter.RestoreSchemaToOriginalState();
        }
        progress.EndTask();
      }

      return true;
    }

    /// <summary>
    /// Will take records from the DataTable whose key field are not core-matched to any existing IECInstance in
    /// the database, create new instances for these, and write them to the database.
    /// </summary>
    private void AddNewRecords(HmECExternalTableLink tableLink, IECClass tableClass, string keyFieldName, IDictionary recordLookup, bool[] recordHandled, string[] fieldsToWrite, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress) {
      // A new record is skipped if an update already matched its row or the row is marked deleted;
      // every remaining row takes one progress step, and any row that fails to sync is reported as
      // a create error instead of stopping the loop.
      string resCreateUnableToRecord = Syrofen.Support.Support.TextManager.Current["mb.UnableToCreateNewRecord"];
      
      for (int i = 0; i < newTable.Rows.Count; i++) {
        if (recordHandled[i] || newTable.Rows[i].RowState == DataRowState.Deleted) {
          continue;
        }

        progress.IncrementStep();

        bool rowSyncedOut = false;
        object keyValue = null;
        string strError = null;

        //read the row from the table
        DataRow rowToAdd = newTable.Rows[i];

        //build the new row from the DataRow into anything that will fit.
        IECInstance newInstance = tableClass.CreateInstance();
        if (newInstance != null) {
          try {
            // The key is written first, then the other fields. If the key is also in
            // fieldsToWrite, it is simply written again with the same value.
            IECPropertyValue keyFieldValue = newInstance[keyFieldName];
            keyValue = rowToAdd[keyFieldName];

            WriteOutField(keyValue, keyFieldValue);
            WriteOutFields(tableClass, newInstance, rowToAdd, fieldsToWrite);
            // Geometry comes from UpdatedGeometry by key. When there is no edited geometry for
            // this key, the new instance keeps whatever geometry it was created with.
            WriteOutGeometryData(tableLink, tableClass, newInstance, keyValue, statusManager);

            InsertEcInstanceAsRow(newInstance);

            rowSyncedOut = true;
          } catch (Exception ex) {
            TraceLibrary.WriteLine(HmTraceLevel.Error, this, "AddNewRecords", ex);
            strError = ExtractInnerMostException(ex);
          }
        } else {
          TraceLibrary.WriteLine(HmTraceLevel.Error, this, "AddNewRecords", "Couldn't create new Oracle row");
          strError = resCreateUnableToRecord;
        }

        // A failure before the key is read leaves keyValue null, so the record is reported with an
        // empty key string.
        if (!rowSyncedOut && statusManager != null) {
          //add status result that we attempted to sync out a new record, but failed to sync it out
          string sRecordString = keyValue != null ? keyValue.ToString() : string.Empty;
          statusManager.AddStatusResult(SyncResult.SyncOutRecordCreateError, tableLink, -1, SyncElementOperation.SyncOperationNone, sRecordString, strError);
        }
      }
    }

    /// <summary>
    /// Traverses the existing IECInstances in the database, using a ECQuery. For each IECInstance, if that record is
    /// key/core-matched to a record in newTable, then update the database. If the IECInstance isn't matched, then
    /// it is deleted.
    /// </summary>
    private void UpdateAndDeleteExistingRecords(HmECExternalTableLink tableLink, IECClass tableClass, string keyFieldName, IDictionary recordLookup, bool[] recordHandled, string[] fieldsToWrite, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress) {
      // Every stored instance is visited once. One whose key is missing from recordLookup is
      // deleted, and one whose key matches has its fields and geometry rewritten. Matched rows are
      // flagged in recordHandled so AddNewRecords skips them.
      IECCriteria allCriteria = new ECClassCriteria(tableClass);

      IECInstanceCursor instances = CurrentEcConnectionAdapter.ECStorage.ExecuteQuery(allCriteria);

      if (instances != null) {
        IECInstance instance = instances.Read();
        try {
          while (instance != null) {
            //Skip this feature if the spatial geometry of the feature is null.
            if (hasNullSpatialGeometryProperty(tableLink, instance)) {
              instance = instances.Read();
              continue;
            }

            object keyValue = null;
            try {
              // Pumps the Windows Forms message queue between records so the UI stays responsive
              // during a long commit.
              Application.DoEvents();

              IECPropertyValue keyPropVal = instance.GetPropertyValue(keyFieldName);
              keyValue = keyPropVal.NativeValue;
              // recordLookup maps a key value to a row index in newTable. A missing key gives
              // null, which means the stored record has no counterpart in the table and is
              // deleted.
              object rowFromTableValue = recordLookup[keyValue];
              //no match means the record from the table needs to be deleted.
              if (rowFromTableValue == null) {
                DeleteEcInstanceAsRow(instance, tableClass);
              } else {
                progress.IncrementStep();

                //mark the matched table row as handled so it is not added again as a new record
                int row = (int)rowFromTableValue;
                recordHandled[row] = true;

                WriteOutFields(tableClass, instance, newTable.Rows[row], fieldsToWrite);

                //write out existing geometry record.
                WriteOutGeometryData(tableLink, tableClass, instance, keyValue, statusManager);

                UpdateEcInstanceAsRow(instance);
              }
            } catch (Exception ex) {
              TraceLibrary.WriteLine(HmTraceLevel.Error, this, "UpdateAndDeleteExistingRecords", ex);
              if (statusManager != null) {
                //add status result that this record wasn't written-out                
                string sRecordString = keyValue != null ? keyValue.ToString() : string.Empty;
                statusManager.AddStatusResult(SyncResult.SyncOutRecordWriteError, tableLink, -1, SyncElementOperation.SyncOperationNone, sRecordString, ExtractInnerMostException(ex));
              }
            }

            instance = instances.Read();
          }
        } finally {
          instances.Close();
        }
      }
    }

    /// <summary>
    /// Sets the sequence generator for all instances of that particular IECClass that get created, reading from the database, or otherwise.
    /// The sequence generator must have been previously created, or no extra info is set.
    /// </summary>
    protected virtual void SetSequenceGenerator(IECClass tableClass, string sequenceGeneratorName) {
      //override if the ECSchema needs the sequence generator
    }

    /// <summary>
    /// Atomic, generic method for writing out a complete DomainRow (DataRow) to a row (IECInstance/IECPropertyValue list) in a database.
    /// A new instance is created from a match-IECClass before calling this method.
    /// </summary>
    protected bool WriteOutFields(IECClass tableClass, IECInstance targetRow, DataRow domainRow, IEnumerable<string> fieldsToWrite) {
      bool didWriteFields = true;
      foreach (string fieldName in fieldsToWrite) {
        IECProperty ecProp = this.GetEcPropForField(tableClass, fieldName);
        if (ecProp != null) {
          // A field that is not written makes the result false, but later fields are still
          // written.
          didWriteFields = WriteOutField(domainRow[fieldName], targetRow[fieldName]) && didWriteFields;
        }
      }
      return didWriteFields;
    }

    /// <summary>
    /// Updates a field in the database with the new value from the DataRow. This method switches on the type of the IECProperty passed plus the DataType
    /// from the DataRow to determine the right "cast" for the new value.
    /// </summary>
    protected bool WriteOutField(object newValue, IECPropertyValue targetValue) {
      bool sentOut = false;
      Type propType = this.TypeOfField(targetValue.Type);

      // Null and DBNull are never written, so an emptied cell leaves the stored value unchanged.
      if (newValue != null && (newValue is DBNull) == false) {
        // Only double, string, int and DateTime are written. Long, bool and byte[] return false
        // and leave the stored value unchanged. The casts need the boxed value to be exactly that
        // type, or they throw InvalidCastException.
        if (propType == typeof(double)) {
          targetValue.DoubleValue = (double)newValue;
          sentOut = true;
        } else if (propType == typeof(string)) {
          targetValue.StringValue = (string)newValue;
          sentOut = true;
        } else if (propType == typeof(int)) {
          targetValue.IntValue = (int)newValue;
          sentOut = true;
        } else if (propType == typeof(DateTime)) {
          targetValue.NativeValue = (DateTime)newValue;
          sentOut = true;
        }
      }
      return sentOut;
    }

    /// <summary>
    /// Based on the table link write-geometry type, updates the targetRow with geometry data.
    /// </summary>
    protected bool WriteOutGeometryData(HmECExternalTableLink tableLink, IECClass tableClass, IECInstance targetRow, object keyValue, IStatusResultTracker statusManager) {
      bool sentOut = false;

      if (!StringLibrary.IsBlank(tableLink.SpatialGeometryFieldName)) {
        IECProperty spatialFieldProp = this.GetEcPropForField(tableClass, tableLink.SpatialGeometryFieldName);
        if (spatialFieldProp != null) {
          if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Point) {
            this.UpdatePointGeometry(tableLink, targetRow, keyValue);
            sentOut = true;
          } else if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polyline) {
            this.UpdatePolylineGeometry(tableLink, targetRow, keyValue, statusManager);
            sentOut = true;
          } else if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Polygon) {
            this.UpdatePolygonGeometry(tableLink, targetRow, keyValue);
            sentOut = true;
          } 
        }
      }

      return sentOut;
    }

    /// <summary>
    /// Sets the actual XYZ coordinates for a Point Geometry (i.e. ECPoint) IECProperty value on a row, specified
    /// by the key value. New coordinates taken from the UpdatedGeometry CachedGeometryDictionary strategy object.
    /// </summary>
    protected void UpdatePointGeometry(HmECExternalTableLink tableLink, IECInstance targetRow, object keyValue) {
      // The lookup key is the key value's string form, so 42 and "42" find the same entry.
      object geomValue = this.UpdatedGeometry[keyValue.ToString()];
      if (geomValue == null) {
        return;
      }

      IECPropertyValue geomPropVal = targetRow[tableLink.SpatialGeometryFieldName];
      // If either side has an unexpected shape, the stored geometry is left as it is, with no
      // error.
      if (!(geomPropVal is ECPointValue) ||
        !(geomValue is IModelBuilderCoordinates)) {
          return;
      }

      //finally, set geometry, as xyza coordinates on the table
      ECPointValue ecPointVal = (ECPointValue)geomPropVal;
      IModelBuilderCoordinates modelBuilderCoords = (IModelBuilderCoordinates)geomValue;

      ecPointVal.SetX(modelBuilderCoords.X);
      ecPointVal.SetY(modelBuilderCoords.Y);
      ecPointVal.SetZ(modelBuilderCoords.Z);
    }

    /// <summary>
    /// Sets the actual coordinates for a Polyline Geometry (i.e. ECCurveValue) IECProperty value on a row, specified
    /// by the key value. New coordinates taken from the UpdatedGeometry CachedGeometryDictionary strategy object.
    /// </summary>
    protected void UpdatePolylineGeometry(HmECExternalTableLink tableLink, IECInstance targetRow, object keyValue, IStatusResultTracker statusManager) {
      object geomValue = this.UpdatedGeometry[keyValue.ToString()];
      if (geomValue == null) {
        return;
      }

      IECPropertyValue geomPropVal = targetRow[tableLink.SpatialGeometryFieldName];
      if (!(geomPropVal is ECCurveValue) ||
        !(geomValue is ModelBuilderCoordinatesList)) {
          return;
      }

      //finally, set geometry, as xyza coordinates on the table
      ECCurveValue ecCurveVal = (ECCurveValue)geomPropVal;
      ModelBuilderCoordinatesList mbCoordsList = (ModelBuilderCoordinatesList)geomValue;

      //ESRI/Oracle schemas won't accept a Zero point length linestring when circular reference exists - so attempt to prevent this with a warning
      if ((mbCoordsList.Count == 2) && (mbCoordsList[0] == mbCoordsList[1])) {
        string sKeyString = keyValue != null ? keyValue.ToString() : string.Empty;
        statusManager.AddStatusResult(SyncResult.SyncOutOracleZeroPointLineGeometry, tableLink, -1, SyncElementOperation.SyncOperationNone, sKeyString);
        return;
      }

      // The existing segments are replaced, not appended to, so the curve holds exactly one line
      // string built from the edited coordinates.
      ecCurveVal.Segments.Clear();
      this.UpdateLineSegmentData(ecCurveVal.Segments, mbCoordsList);
    }

    /// <summary>
    /// Sets the actual coordinates for a Polygon Geometry (i.e. ECMultiPolygonValue) IECProperty value on a row, specified
    /// by the key value. New coordinates taken from the UpdatedGeometry CachedGeometryDictionary strategy object.
    /// </summary>
    protected void UpdatePolygonGeometry(HmECExternalTableLink tableLink, IECInstance targetRow, object keyValue) {
      object geomValue = this.UpdatedGeometry[keyValue.ToString()];
      if (geomValue == null) {
        return;
      }
      IECPropertyValue geomPropVal = targetRow[tableLink.SpatialGeometryFieldName];
      if (!(geomPropVal is ECMultiPolygonValue) ||
        !(geomValue is GeometryPoint[][])) {
        return;
      }

      ECMultiPolygonValue ecPolygonVal = (ECMultiPolygonValue)geomPropVal;
      GeometryPoint[][] geoPoints = (GeometryPoint[][])geomValue;

      //Clear out old value and create a new polygon value
      ecPolygonVal.Polygons.Clear();
      ECPolygonValue newPolygonVal = new ECPolygonValue();
      IOgcCurveRing polyRing = newPolygonVal.Exterior;
      
      polyRing.BaseCurve.Segments.Clear();
      for (int iCounter = 0; iCounter < geoPoints.Length; iCounter++) {
        GeometryPoint[] polyLayerSegment = geoPoints[iCounter];
        UpdateLineSegmentData(polyRing.BaseCurve.Segments, new GeometryPointArrayModelBuilderCoordinateListAdapter(polyLayerSegment));
      }
      
      ecPolygonVal.Polygons.Add(newPolygonVal);
    }

    /// <summary>
    /// Modifies the IECLineStringValue collection, <code>segments</code>, by adding a new line string to the collection. The
    /// line string added will contain points from newSegmentPoints.
    /// </summary>
    protected void UpdateLineSegmentData(IList segments, ModelBuilderCoordinatesList newSegmentPoints) {
      ECLineStringValue newStringValue = new ECLineStringValue();
      IList pointList = newStringValue.Points;
      
      pointList.Clear();
      for (int iCounter = 0; iCounter < newSegmentPoints.Count; iCounter++) {
        IOgcPoint ecPoint = newSegmentPoints[iCounter].ToECPoint();
        pointList.Add(ecPoint);
      }

      segments.Add(newStringValue);
    }

    /// <summary>
    /// Uses the tableLink information and ecInstance to determine if the spatial geometry property of the ecInstance is null.
    /// If the spatial geometry property is null, then the method will return true. Otherwise, the method will return false.
    /// Non-null should be implied with a non-empty string field name.
    /// </summary>
    private bool hasNullSpatialGeometryProperty(IExternalTableLink tableLink, IECInstance ecInstance) {
      bool hasNullSpatialGeometryProperty = false;
      HmECExternalTableLink tableLinkImplementation = tableLink as HmECExternalTableLink;

      // A link with no geometry field never counts as having null geometry, so every record is
      // kept.
      if (tableLinkImplementation != null && !string.IsNullOrEmpty(tableLinkImplementation.SpatialGeometryFieldName)) {
        // A property that cannot be found counts the same as a null value.
        IECPropertyValue propVal = ecInstance.FindPropertyValue(tableLinkImplementation.SpatialGeometryFieldName, false, false, false);
        hasNullSpatialGeometryProperty = (propVal == null || propVal.IsNull);
      }

      return hasNullSpatialGeometryProperty;
    }

    /// <summary>
    /// Determines if an IECProperty is of the type array and that the array's type is an ECPolygon.
    /// </summary>
    private bool isArrayPropertyPolygonType(IECProperty ecProp) {
      IECArrayType ecArrayType = ecProp.Type as IECArrayType;
      // The element type name is compared exactly and case-sensitively with "ECPolygon".
      return (ecArrayType != null) && ecArrayType.ElementType.Name.Equals("ECPolygon");
    }


    #endregion

  }
}
