using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
  #region DaoDomainDataSetTypeDataBroker
  internal class DaoDomainDataSetTypeDataBroker
    : DaoMetaDataBrokerBase,
      IDomainDataSetTypeDataBroker
  {
    #region Constants
    private const string SelectDomainDataSetTypeIDsQueryText = "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType;";

    private const string SelectIdQueryText = "PARAMETERS [@Name] Text; SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE Name=[@Name]";
    #endregion

    #region Class Variables
    /// <summary>
    /// Opened on first use by the matching property and closed and cleared in Dispose, so after
    /// disposal the property would open it again.
    /// </summary>
    private DaoRecordset domainDataSetTypeTable;
    private DaoRecordset domainDataSetTypeSchema;

    /// <summary>
    /// Query definitions built once and reused; SelectIdQuery gets a fresh parameter value on each
    /// GetId call.
    /// </summary>
    private DaoQueryDef selectDomainDataSetTypeIDsQuery;
    private DaoQueryDef selectIdQuery;
    #endregion

    #region Class Properties
    private DaoRecordset DomainDataSetTypeTable
    {
      get
      {
        if (domainDataSetTypeTable == null)
        {
          domainDataSetTypeTable = OpenTable("HMIDomainDataSetType");
        }

        return domainDataSetTypeTable;
      }
    }

    private DaoRecordset DomainDataSetTypeSchema
    {
      get
      {
        if (domainDataSetTypeSchema == null)
        {
          domainDataSetTypeSchema = OpenTable("HMIDomainDataSetTypeSchema");
        }

        return domainDataSetTypeSchema;
      }
    }

    protected DaoQueryDef SelectDomainDataSetTypeIDsQuery
    {
      get
      {
        if (selectDomainDataSetTypeIDsQuery == null)
        {
          selectDomainDataSetTypeIDsQuery = NewQuery(SelectDomainDataSetTypeIDsQueryText);
        }

        return selectDomainDataSetTypeIDsQuery;
      }
    }

    protected DaoQueryDef SelectIdQuery
    {
      get
      {
        if (selectIdQuery == null)
        {
          selectIdQuery = NewQuery(SelectIdQueryText);
        }

        return selectIdQuery;
      }
    }
    #endregion

    #region IDomainDataSetTypeDataBroker Members
    public string GetName(int id)
    {
      DomainDataSetTypeTable.Seek(id);
      
      return (string)DomainDataSetTypeTable.GetFieldValue("Name");
    }

    public void SetName(int id, string name)
    {
      // The old name is read before the update because the type's data table carries that name and
      // must be renamed to follow it.
      string oldName = GetName(id);

      DomainDataSetTypeTable.Seek(id);

      DomainDataSetTypeTable.Edit();
      DomainDataSetTypeTable.SetFieldValue("Name", name);
      DomainDataSetTypeTable.Update();

      // Renaming happens only when there was an old name and a table by that name exists; a type
      // whose table has not been created yet needs no rename.
      if (!string.IsNullOrEmpty(oldName) && TableExists(Database, oldName))
      {
        // Need to disconnect brokers to release any locks on the tables during rename
        DataConnection.DisconnectBrokers();
        
        RenameTable(Database, oldName, name);
      }
    }

    public string GetLabel(int id)
    {
      DomainDataSetTypeTable.Seek(id);
      object label = DomainDataSetTypeTable.GetFieldValue("Label");
      // A DBNull label comes back as null; GetNotes maps notes the same way.
      if (label == DBNull.Value)
      {
        return null;
      }

      return (string)label;
    }

    public void SetLabel(int id, string name)
    {
      DomainDataSetTypeTable.Seek(id);

      DomainDataSetTypeTable.Edit();
      DomainDataSetTypeTable.SetFieldValue("Label", name);
      DomainDataSetTypeTable.Update();
    }

    public string GetNotes(int id)
    {
      DomainDataSetTypeTable.Seek(id);

      object notes = DomainDataSetTypeTable.GetFieldValue("Notes");
      return notes == DBNull.Value ? null : (string)notes;
    }

    public void SetNotes(int id, string notes)
    {
      DomainDataSetTypeTable.Seek(id);

      DomainDataSetTypeTable.Edit();
      DomainDataSetTypeTable.SetFieldValue("Notes", notes);
      DomainDataSetTypeTable.Update();
    }

    public void Delete(int id)
    {
      DomainDataSetTypeTable.Seek(id);

      DomainDataSetTypeTable.Delete();

      // Whichever type was deleted, the active type is reset to the first remaining row's first
      // field, or to 0 when the table is now empty.
      DomainDataSetTypeTable.MoveFirst();
      if (!DomainDataSetTypeTable.EOF)
      {
        // Make sure ActiveDataSetTypeID hasn't been deleted
        DataConnection.ActiveDataSetTypeID = (int)DomainDataSetTypeTable.GetFieldValue(0);
      }
      else
      {
        DataConnection.ActiveDataSetTypeID = 0;
      }
    }

    public int GetId(string name)
    {
      // The name goes in as a query parameter, so quotes in it need no escaping.
      SelectIdQuery.SetParameterValue("[@Name]", name);

      using (DaoRecordset rv = SelectIdQuery.OpenRecordset(RecordsetType.OpenSnapshot))
      {
        object value = rv.GetFieldValue("DomainDataSetTypeID");
        // Any value that is not an int ends in InvalidOperationException rather than a default id.
        if (value is int)
        {
          return (int)value;
        }

        throw new InvalidOperationException();
      }
    }

    public bool IsValidName(string name)
    {
      return true; 
    }

    public bool IsStandardType(int id)
    {
      return true;
    }

    #region Product Methods

    public void AddProduct(int domainDataSetTypeID, string name)
    {
      DomainDataSetTypeDataBrokerPriv.AddProduct(this, domainDataSetTypeID, name);
    }

    public bool ProductExists(int domainDataSetTypeID, string productName)
    {
      return DomainDataSetTypeDataBrokerPriv.ProductExists(this, domainDataSetTypeID, productName);
    }

    public IList<string> Products(int domainDataSetTypeID)
    {
      return DomainDataSetTypeDataBrokerPriv.Products(this, domainDataSetTypeID);
    }

    public void DeleteProduct(int domainDataSetTypeID, string productName)
    {
      DomainDataSetTypeDataBrokerPriv.DeleteProduct(this, domainDataSetTypeID, productName);
    }

    /// <summary>
    /// The product filter is held only in this broker instance and only for the active type; asking
    /// about any other type throws ArgumentException.
    /// </summary>
    public string GetActiveProductFilter(int domainDataSetTypeID)
    {
      if (domainDataSetTypeID != DataConnection.ActiveDataSetTypeID)
      {
        throw new ArgumentException();
      }

      return activeProductFilter;
    }


    private string activeProductFilter;
    public void SetActiveProductFilter(int domainDataSetTypeID, string productName)
    {
      if (domainDataSetTypeID != DataConnection.ActiveDataSetTypeID)
      {
        throw new ArgumentException();
      }

      // A product filter cannot be set while the connection is in schema-edit mode.
      if (DataConnection.ConnectionMode == ConnectionMode.SchemaEdit)
      {
        throw new ApplicationException(TextManager.Current["ex_InvalidModeForOperation"]);
      }

      activeProductFilter = productName;
    }

    #endregion


    public bool Exists(int domainDataSetTypeID)
    {
      DomainDataSetTypeTable.Seek(domainDataSetTypeID);

      return !DomainDataSetTypeTable.NoMatch;
    }

    /// <summary>
    /// Builds and disposes a new query per call; any matching row means a child with that name
    /// exists under the parent.
    /// </summary>
    public bool Exists(int parentDomainDataSetTypeID, string childDomainDataSetTypeName)
    {
      const string queryText =
        "PARAMETERS [@ParentID] Long, [@Name] Text;" +
          " SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE ParentID = [@ParentID] AND Name = [@Name];";

      using (DaoQueryDef q = NewQuery(queryText))
      {
        q.SetParameterValue("[@ParentID]", parentDomainDataSetTypeID);
        q.SetParameterValue("[@Name]", childDomainDataSetTypeName);

        using (DaoRecordset rv = q.OpenRecordset(RecordsetType.OpenSnapshot))
        {
          return !rv.EOF;
        }
      }
    }

    /// <summary>
    /// Parent id 0 means a top-level type with no parent.
    /// </summary>
    public int Add(string name)
    { return Add(name, 0); }

    public int Add(string name, int parentDataSetTypeID)
    {
      if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
      {
        throw new ApplicationException(TextManager.Current["ex_SchemaEditModeRequired"]);
      }

      // Child names only need to be unique within their parent, and that is checked by query.
      if (parentDataSetTypeID != 0 && Exists(parentDataSetTypeID, name))
      {
        throw new ApplicationException(TextManager.Current["ex_SubschemaAlreadyExists", name]);
      }

      // A top-level name is compared against every type, children included, because
      // DomainDataSetTypeIDs() has no filter. Adding top-level "A" fails if any child is named
      // "A".
      if (parentDataSetTypeID == 0)
      {
        foreach (int id in DomainDataSetTypeIDs())
        {
          if (GetName(id) == name)
          {
            throw new ApplicationException(TextManager.Current["ex_schemaAlreadyExists", name]);
          }
        }
      }

      // The active type's current schema is saved before the active id is switched to the new type
      // further down.
      UpdateDataSetTypeSchema(DataConnection.ActiveDataSetTypeID, DataConnection.CurrentSchemaVersion);

      DomainDataSetTypeTable.AddNew();

      DomainDataSetTypeTable.SetFieldValue("Name", name);
      // A parent of 0 is stored as DBNull; GetParentID turns DBNull back into 0.
      DomainDataSetTypeTable.SetFieldValue("ParentID", parentDataSetTypeID == 0 ? DBNull.Value : parentDataSetTypeID);
      DomainDataSetTypeTable.SetFieldValue("CanBeHidden", false);
      
      // The new id is read from the pending row before Update, so it can key the schema row and
      // become the active id.
      int newID = (int)DomainDataSetTypeTable.GetFieldValue("DomainDataSetTypeID");

			DomainDataSetTypeTable.Update();

      SchemaVersion schemaVersion = new SchemaVersion(1, 0, 0, 0);
      using (MemoryStream memoryStream = new MemoryStream())
      {
        using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
        {
          schemaVersion.Write(binaryWriter);
        }
        DomainDataSetTypeSchema.AddNew();
        DomainDataSetTypeSchema.SetFieldValue("DomainDataSetTypeID", newID);
        DomainDataSetTypeSchema.SetFieldValue("MajorVersion", schemaVersion.Major);
        DomainDataSetTypeSchema.SetFieldValue("MinorVersion", schemaVersion.Minor);
        DomainDataSetTypeSchema.SetFieldValue("BuildVersion", schemaVersion.Build);
        DomainDataSetTypeSchema.SetFieldValue("RevisionVersion", schemaVersion.Revision);
        DomainDataSetTypeSchema.SetFieldValue("Born", System.DateTime.Now);
        DomainDataSetTypeSchema.SetFieldValue("SchemaInfo", memoryStream.GetBuffer());
        DomainDataSetTypeSchema.Update();
      }
      // The new type becomes active before the global field types are added, so those rows are
      // created for it.
      DataConnection.ActiveDataSetTypeID = newID;
      
      // Add a row for each global fieldType for the new dataset type
      DomainDataSetTypeDataBrokerPriv.AddGlobalFieldTypes(DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.All));

      return newID;
    }

    public HmIDCollection DomainDataSetTypeIDs()
    {
      HmIDCollection rv = new HmIDCollection();

      using (DaoRecordset daoRecordset = SelectDomainDataSetTypeIDsQuery.OpenRecordset(RecordsetType.OpenSnapshot))
      {
        daoRecordset.BulkLoadData(rv);
      }

      return rv;
    }

    /// <summary>
    /// The parent id is formatted into the SQL text, so each call builds and disposes its own
    /// query.
    /// </summary>
    public HmIDCollection DomainDataSetTypeIDs(int parentDomainDataSetTypeID)
    {
      HmIDCollection rv = new HmIDCollection();

      using (DaoQueryDef query = NewQuery(
        String.Format(CultureInfo.InvariantCulture, "SELECT DomainDataSetTypeID FROM HMIDomainDataSetType WHERE ParentID = {0}", parentDomainDataSetTypeID)))
      {
        using (DaoRecordset daoRecordset = query.OpenRecordset(RecordsetType.OpenSnapshot))
        {
          daoRecordset.BulkLoadData(rv);
        }      
      }

      return rv;
    }

    /// <summary>
    /// Id 0 gives null; a SchemaInfo that is not a byte array gives a default SchemaVersion instead
    /// of failing.
    /// </summary>
    public SchemaVersion GetDataSetTypeSchema(int id)
    {
      if (id == 0)
      { return null; }

      DomainDataSetTypeSchema.Seek(id);
      object schemaVersionBytes = DomainDataSetTypeSchema.GetFieldValue("SchemaInfo");

      SchemaVersion result = new SchemaVersion();
      if (schemaVersionBytes is byte[])
      {
        byte[] bytes = (byte[])schemaVersionBytes;
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
          BinaryReader binaryReader = new BinaryReader(memoryStream);
          result.Read(binaryReader);
        }
      }
      return result;
    }

    /// <summary>
    /// Reads only the version part of the stored schema; id 0 gives null and a missing byte array
    /// gives new Version(), i.e. 0.0.
    /// </summary>
    public Version GetDataSetTypeVersion(int id)
    {
      if (id == 0)
      { return null; }

      DomainDataSetTypeSchema.Seek(id);
      object schemaVersionBytes = DomainDataSetTypeSchema.GetFieldValue("SchemaInfo");
      if (schemaVersionBytes is byte[])
      {
        byte[] bytes = (byte[])schemaVersionBytes;
        using (MemoryStream memoryStream = new MemoryStream(bytes))
        {
          using (BinaryReader binaryReader = new BinaryReader(memoryStream))
          {
            SchemaVersion result = new SchemaVersion();
            return result.ReadVersion(binaryReader);
          }
        }
      }

      return new Version();
    }

    public int GetParentID(int domainDataSetTypeID)
    {
      DomainDataSetTypeTable.Seek(domainDataSetTypeID);
      object parentID = DomainDataSetTypeTable.GetFieldValue("ParentID");

      if (parentID != System.DBNull.Value)
      { return (int) parentID; }

      return 0;
    }

    /// <summary>
    /// Id 0 is ignored. Changes in the cache are accepted before it is serialized, and if the id is
    /// the active type, the connection's current schema version is replaced too.
    /// </summary>
    public void UpdateDataSetTypeSchema(int id, SchemaVersion schemaVersion)
    {
      if (id == 0)
      { return; }

      DomainDataSetTypeSchema.Seek(id);
      DomainDataSetTypeSchema.Edit();

      using (MemoryStream memoryStream = new MemoryStream())
      {
        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
        schemaVersion.MetaDataCache.AcceptChanges();

        // MetaDataCache version that is most up-to-date
        schemaVersion.Write(binaryWriter);
        DomainDataSetTypeSchema.SetFieldValue("SchemaInfo", memoryStream.GetBuffer());
        DomainDataSetTypeSchema.Update();
      }

      if (DataConnection.ActiveDataSetTypeID == id)
      {
        ((DaoDataConnectionBase) DataConnection).SetCurrentSchemaVersion(schemaVersion);
      }
    }

    /// <summary>
    /// Any stored value that is not a bool, such as DBNull, counts as false.
    /// </summary>
    public bool GetCanBeHidden(int domainDataSetTypeID)
    {
      DomainDataSetTypeTable.Seek(domainDataSetTypeID);

      object canBeHidden = DomainDataSetTypeTable.GetFieldValue("CanBeHidden");

      if (!(canBeHidden is bool))
      { return false; }

      return (bool) canBeHidden;
    }

    public void SetCanBeHidden(int domainDataSetTypeID, bool canBeHidden)
    {
      DomainDataSetTypeTable.Seek(domainDataSetTypeID);

      DomainDataSetTypeTable.Edit();
      DomainDataSetTypeTable.SetFieldValue("CanBeHidden", canBeHidden);
      DomainDataSetTypeTable.Update();
    }


    /// <summary>
    /// The active type is read from the in-memory schema so unsaved changes are seen; any other
    /// type is read from its stored, deserialized schema.
    /// </summary>
    public string GetMainNumericalEngineTypeName(int domainDataSetTypeID)
    {
      MetaDataCache metaDataCache = (domainDataSetTypeID == DataConnection.ActiveDataSetTypeID)
        ? DataConnection.CurrentSchemaVersion.MetaDataCache
        : GetDataSetTypeSchema(domainDataSetTypeID).MetaDataCache;

      return DomainDataSetTypeDataBrokerPriv.GetMainNumericalEngineTypeName(metaDataCache);
    }

    /// <summary>
    /// Requires schema-edit mode. For the active type only the in-memory schema changes, while for
    /// any other type the loaded schema is written straight back.
    /// </summary>
    public void SetMainNumericalEngineTypeName(int domainDataSetTypeID, string name)
    {
      if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
      {
        throw new InvalidOperationException();
      }

      bool isActive = (domainDataSetTypeID == DataConnection.ActiveDataSetTypeID);

      SchemaVersion schemaVersion = isActive
        ? DataConnection.CurrentSchemaVersion
        : GetDataSetTypeSchema(domainDataSetTypeID);

      DomainDataSetTypeDataBrokerPriv.SetMainNumericalEngineTypeName(schemaVersion.MetaDataCache, name);

      if (!isActive)
      {
        UpdateDataSetTypeSchema(domainDataSetTypeID, schemaVersion);
      }
    }


    public string GetMainTextResourceAssemblyName(int domainDataSetTypeID)
    {
      MetaDataCache metaDataCache = (domainDataSetTypeID == DataConnection.ActiveDataSetTypeID)
        ? DataConnection.CurrentSchemaVersion.MetaDataCache
        : GetDataSetTypeSchema(domainDataSetTypeID).MetaDataCache;

      return DomainDataSetTypeDataBrokerPriv.GetMainTextResourceAssemblyName(metaDataCache);
    }

    /// <summary>
    /// Follows the same pattern as SetMainNumericalEngineTypeName, for the text resource assembly
    /// name.
    /// </summary>
    public void SetMainTextResourceAssemblyName(int domainDataSetTypeID, string assemblyName)
    {
      if (DataConnection.ConnectionMode != ConnectionMode.SchemaEdit)
      {
        throw new InvalidOperationException();
      }

      bool isActive = (domainDataSetTypeID == DataConnection.ActiveDataSetTypeID);

      SchemaVersion schemaVersion = isActive
        ? DataConnection.CurrentSchemaVersion
        : GetDataSetTypeSchema(domainDataSetTypeID);

      DomainDataSetTypeDataBrokerPriv.SetMainTextResourceAssemblyName(schemaVersion.MetaDataCache, assemblyName);

      if (!isActive)
      {
        UpdateDataSetTypeSchema(domainDataSetTypeID, schemaVersion);
      }
    }
    #endregion
    
    #region Constructors
    public DaoDomainDataSetTypeDataBroker(IDaoDataConnection dataConnection)
      : base(dataConnection)
    {}
    #endregion

    #region Dispose

    /// <summary>
    /// Releases the recordsets and queries held by this broker.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // After the base class is disposed, each of the two recordsets and two queries is closed and
      // its field cleared, so a second Dispose finds nothing left to close.
      base.Dispose(disposing);

      if (domainDataSetTypeTable != null)
      {
        domainDataSetTypeTable.Close();
        domainDataSetTypeTable = null;
      }

      if (selectDomainDataSetTypeIDsQuery != null)
      {
        selectDomainDataSetTypeIDsQuery.Close();
        selectDomainDataSetTypeIDsQuery = null;
      }

      if (selectIdQuery != null)
      {
        selectIdQuery.Close();
        selectIdQuery = null;
      }

      if (domainDataSetTypeSchema != null)
      {
        domainDataSetTypeSchema.Close();
        domainDataSetTypeSchema = null;
      }
    }
    #endregion
  }
  #endregion
}
