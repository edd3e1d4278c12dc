/*
 * Stores selection sets and profiles in the HMISelectionSet table, one row per element whose
 * SelectionSetID equals the ID from the base modeling-element manager. Each write path runs the
 * base operation first and then mirrors it on HMISelectionSet, so the base must succeed before the
 * set row is touched. Field reads and writes are routed three ways: the packed element-ID field
 * goes through serialization helpers, columns owned by this element type are read or written
 * directly in HMISelectionSet, and anything else goes to the base class. The set type passed to
 * the constructor fixes which modeling element type the broker serves and the type stamped on new
 * rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Collections;
using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using System.Collections.Generic;
namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteSelectionSetManagerDataBroker : SqliteModelingElementManagerDataBrokerBase, ISelectionSetManagerDataBroker
  {
    #region ISelectionSetManagerDataBroker Members

    /// <summary>
    /// Fixed at construction; it drives ModelingElementTypeImpl, the type written by Add and the
    /// filter SQL generator.
    /// </summary>
    private SelectionSetType selectionSetType;
    public SelectionSetType SelectionSetType
    {
      get { return selectionSetType; }
    }

    public SelectionSetType GetSelectionSetType(int selectionSetID)
    {
      SQLiteCommand cmd;
      // The parameter is declared only when CachedCommand returns false. The value below is set on
      // every call, so a reused command always carries the current ID.
      if (!CachedCommand("SqliteSelectionSetManagerDataBroker.GetSelectionSetType", "SELECT SelectionSetType FROM HMISelectionSet WHERE SelectionSetID = @SelectionSetID;", out cmd))
      {
        AddParameter(cmd, "@SelectionSetID", DbType.Int32);
      }

      cmd.Parameters["@SelectionSetID"].Value = selectionSetID;

      int? integerResult = new int?();
      // An ID whose type cannot be read makes ExecuteInt32 return false, and the method then
      // throws ArgumentException instead of returning a default type.
      if (cmd.ExecuteInt32(ref integerResult))
        return (SelectionSetType)integerResult.Value;
      else
        throw new ArgumentException();
    }

    #endregion


    #region ModelingElementManagerDataBrokerBase Members

    public override int Add(string label, int domainDataSetID, int classID)
    {
      // The base row must exist first because its new ID becomes the SelectionSetID here.
      int id = base.Add(label, domainDataSetID, classID);
      // New sets start with a count of 0 and no element-ID blob. The set type comes from the
      // constructor, not from the caller.
      using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO HMISelectionSet (SelectionSetID, SelectionSetType, SelectionSetCount, DomainDataSetID) VALUES ({0}, {1}, {2}, {3});", id, (int)SelectionSetType, 0, domainDataSetID)))
      {
        if (cmd.ExecuteNonQuery() != 1)
          throw new ArgumentException();
      }
      return id;
    }

    public override int Copy(int id, int elementTypeID)
    {
      int newID = base.Copy(id, elementTypeID);
      // INSERT ... SELECT copies type, count, ID blob and data set from the source row under the
      // new ID. If the source row is missing, no row is inserted and the check below throws.
      using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO HMISelectionSet (SelectionSetID, SelectionSetType, SelectionSetCount, SelectionSetElementIDs, DomainDataSetID) SELECT {0}, SelectionSetType, SelectionSetCount, SelectionSetElementIDs, DomainDataSetID FROM HMISelectionSet WHERE SelectionSetID = {1};", newID, id)))
      {
        if (cmd.ExecuteNonQuery() != 1)
          throw new ArgumentException();
      }
      return newID;
    }

    public override object GetValue(int elementID, int fieldTypeID)
    {
      IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
      string columnName = fieldTypeDataBroker.GetName(fieldTypeID);
      if (columnName == "SelectionSetElementIDs")
      {
        // The base returns the raw stored value. The cast needs it to be a byte array or null.
        object dbVal = base.GetValue(elementID, fieldTypeID);
        HmIDCollection fixedSelectedIDs = GetElementIDs(elementID, (byte[])dbVal);
        HmIDCollection validSelectedIDs = fixedSelectedIDs;
        if (fixedSelectedIDs.Count > validSelectedIDs.Count)
        {
          SetElementIDs(elementID, fieldTypeID, validSelectedIDs);// old version project need save
        }
        return validSelectedIDs; 
      }

      object selectionSetChildValue;
      // Only columns that belong to this element type are read straight from HMISelectionSet, with
      // the column name taken from the field-type metadata. Any other field is resolved by the
      // base class.
      if (fieldTypeDataBroker.ModelingElementType(fieldTypeID) == ModelingElementTypeImpl)
      {
        using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM HMISelectionSet WHERE SelectionSetID = {1};", columnName, elementID)))
        {
          // ExecuteNullableScalar is used so that a NULL column comes back as a value rather than
          // failing the read.
          selectionSetChildValue = SqliteLibrary.ExecuteNullableScalar(cmd);
        }
      }
      else
        return base.GetValue(elementID, fieldTypeID);

      return selectionSetChildValue;
    }

    public override void SetValue(int elementID, int fieldTypeID, object newVal)
    {
      IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
      string columnName = fieldTypeDataBroker.GetName(fieldTypeID);
      // The ID list is not written as a plain column because SetElementIDs must also keep
      // SelectionSetCount in step with it.
      if (columnName == "SelectionSetElementIDs")
      {
        SetElementIDs(elementID, fieldTypeID, (HmIDCollection)newVal);
        return;
      }
      if (fieldTypeDataBroker.ModelingElementType(fieldTypeID) == ModelingElementTypeImpl)
      {
        using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE HMISelectionSet SET {0} = @FieldValue WHERE SelectionSetID = {1};", columnName, elementID)))
        {
          // The parameter's DbType comes from the field's declared data type, so newVal is bound
          // with that column type.
          AddParameter(cmd, "@FieldValue", SqliteLibrary.GetDbType(fieldTypeDataBroker.GetFieldDataType(fieldTypeID)), newVal);
          // Exactly one row must change. A missing SelectionSetID throws ArgumentException.
          if (cmd.ExecuteNonQuery() != 1)
            throw new ArgumentException();
          return;
        }
      }
      else
         base.SetValue(elementID, fieldTypeID, newVal);
    }

    public override bool Delete(int id, int typeID)
    {
      // The soft-delete flag on HMISelectionSet is set only after the base delete reports success.
      // If the base fails, the method returns false and leaves the set row unchanged.
      if (base.Delete(id, typeID))
      {
        using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE HMISelectionSet SET IsDeleted = {0} WHERE SelectionSetID = {1};", SqliteLibrary.TrueKeyword, id)))
        {
          // The result is true only if exactly one HMISelectionSet row was flagged.
          return cmd.ExecuteNonQuery() == 1;
        }
      }
      else
        return false;
    }

    public override bool Restore(int id, int typeID)
    {
      if (base.Restore(id, typeID))
      {
        // This mirrors Delete: the flag is cleared only after the base restore succeeds.
        using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE HMISelectionSet SET IsDeleted = {0} WHERE SelectionSetID = {1};", SqliteLibrary.FalseKeyword, id)))
        {
          return cmd.ExecuteNonQuery() == 1;
        }
      }
      else
        return false;
    }

    public SqliteSelectionSetManagerDataBroker(ISqliteDataConnection dataConnection, SelectionSetType selectionSetType)
      : base(dataConnection)
    {
      this.selectionSetType = selectionSetType;
    }

    #endregion


    #region SqliteDataBrokerBase Members
    public override IDictionary GetValues(int domainDataSetID, int attributeTypeID)
    {
      // For the element-ID field, the base dictionary holds raw blobs keyed by element ID. It is
      // rebuilt as a new Hashtable of deserialized collections, with the same keys.
      IDictionary returnDictionary = base.GetValues(domainDataSetID, attributeTypeID);
      if (FieldTypeName(attributeTypeID) == "SelectionSetElementIDs")
      {
        // The enumerator is taken from the base dictionary before the variable is pointed at the
        // new Hashtable, so the loop reads the old entries while it fills the new ones.
        IDictionaryEnumerator colIdDbValuesEnumerator = returnDictionary.GetEnumerator();
        returnDictionary = new Hashtable(returnDictionary.Count);
        while (colIdDbValuesEnumerator.MoveNext())
        {
          int id = (int)colIdDbValuesEnumerator.Key;
          returnDictionary[id] = GetElementIDs(id, (byte[])colIdDbValuesEnumerator.Value);
        }
      }
      return returnDictionary;
    }

    public void CheckAndFixElementIDs(int elementID, int fieldTypeId, HmIDCollection deletedDomainElementIDs)
    {
      // The element's modeling type is first brought in line with its stored set type: Standard
      // maps to SelectionSet and Profile maps to Profile. Other combinations are left as they are.
      SelectionSetType selectionSetType = GetSelectionSetType(elementID);
      ModelingElementType modelingElementType = DataConnection.DomainDataSetDataBroker.GetModelingElementType(elementID);
      if (selectionSetType == SelectionSetType.Standard && modelingElementType == Syrofen.Domain.ModelingElementType.Profile)
      {
        DataConnection.DomainDataSetDataBroker.SetModelingElementType(elementID, Syrofen.Domain.ModelingElementType.SelectionSet);
      }
      else if (selectionSetType == SelectionSetType.Profile && modelingElementType == Syrofen.Domain.ModelingElementType.SelectionSet)
      {
        DataConnection.DomainDataSetDataBroker.SetModelingElementType(elementID, Syrofen.Domain.ModelingElementType.Profile);
      }

      HmIDCollection selectedIDs = (HmIDCollection)GetValue(elementID, fieldTypeId);
    
      // Maps each selected ID to the index of its first occurrence, so that a deleted ID can be
      // found without scanning the list.
      Dictionary<int, int> domainElementId = new Dictionary<int, int>(selectedIDs.Count);

      for (int i = 0; i < selectedIDs.Count; i++)
      {
        if (!domainElementId.ContainsKey(selectedIDs[i]))
        {
          domainElementId.Add(selectedIDs[i], i);
        }
      }
      bool _containsDeletedDomainElementIDs = false;
      for (int i = 0; i < deletedDomainElementIDs.Count; i++)
      {
        int index; 
        if (domainElementId.TryGetValue(deletedDomainElementIDs[i], out index))
        {
          _containsDeletedDomainElementIDs = true;
          // Zero marks a removed slot. Example: selected [5,7,9] with deleted [7] gives [5,0,9],
          // and the compaction below writes [5,9].
          selectedIDs[index] = 0;
          domainElementId.Remove(deletedDomainElementIDs[i]);
        }
      }

      // The blob and count are written back only if at least one deleted ID was in the set.
      // Otherwise nothing is written.
      if (_containsDeletedDomainElementIDs)
      {
        HmIDCollection validSelectedIDs = new HmIDCollection(domainElementId.Count);
        for (int i = 0; i < selectedIDs.Count; i++)
        {
          // Every zero entry is dropped here, including any ID of 0 that was already stored.
          if (selectedIDs[i] != 0)
          {
            validSelectedIDs.Add(selectedIDs[i]);

          }
        }
        SetElementIDs(elementID, fieldTypeId, validSelectedIDs);
      }
    }

    #endregion


    #region SqliteMetaDataBrokerBase Members

    protected override string FieldTypeName(int attributeTypeID)
    {
      IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
      // Field types registered for this element type are named from its own field-type broker. Any
      // other ID falls back to the base lookup.
      if (fieldTypeDataBroker.Exists(attributeTypeID, ModelingElementTypeImpl, 0))
        return fieldTypeDataBroker.GetName(attributeTypeID);
      else
        return base.FieldTypeName(attributeTypeID);
    }

    #endregion


    #region SqliteModelingElementDataBrokerBase Members

    protected override string GetValueCommandTextDelegate(CommandTextContext context, out DbParameter[] parameters)
    {
      FieldIDCommandTextContext fieldIDContext = (FieldIDCommandTextContext)context;
      IModelingElementFieldTypeDataBroker fieldTypeDataBroker = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementTypeImpl);
      // The element-ID field also gets a direct HMISelectionSet query, even when the Exists check
      // fails for it.
      if (fieldTypeDataBroker.Exists(fieldIDContext.FieldID, ModelingElementTypeImpl, 0) ||
          fieldTypeDataBroker.GetName(fieldIDContext.FieldID) == "SelectionSetElementIDs")
      {
        // The @ElementID parameter returned here matches the placeholder in the SQL text below;
        // the caller binds the element ID to it.
        parameters = new DbParameter[] { NewParameter("@ElementID", DbType.Int32) };
        return String.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM HMISelectionSet WHERE SelectionSetID = @ElementID;", FieldTypeName(fieldIDContext.FieldID));
      }
      return base.GetValueCommandTextDelegate(context, out parameters);
    }

    
    protected override SqliteFilterContextSQLGenerator NewFilterContextSQLGenerator()
    {
      // The set type is passed along, together with the table and naming values the generator
      // needs for filtering.
      return new SqliteFilterContextSelectionSetSQLGenerator(MainModelingElementTypeTableName, ElementTypeName, CollectionAttributeForeignKeyFieldName, SelectionSetType);
    }

    #endregion

    protected override ModelingElementType ModelingElementTypeImpl
    {
      get
      {
        // Standard maps to SelectionSet. Every other SelectionSetType value maps to Profile.
        return SelectionSetType == SelectionSetType.Standard ? Syrofen.Domain.ModelingElementType.SelectionSet : Syrofen.Domain.ModelingElementType.Profile;
      }
    }

    protected override string MainModelingElementTypeTableName
    {
      get { return "HMISelectionSet"; }
    }


    #region Private Methods

    private HmIDCollection GetElementIDs(int elementID, byte[] dbValues)
    {
      return FieldLibrary.DeserializeSelectionSetIDsBuffer(dbValues);
    }

    private void SetElementIDs(int elementID, int fieldTypeID, HmIDCollection ids)
    {
      byte[] idBuffer = FieldLibrary.SerializeSelectionSetIDs(ids);
      // The count and the blob are updated in one statement, so SelectionSetCount always equals
      // the number of IDs written. For example, three IDs store a count of 3.
      using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE HMISelectionSet SET SelectionSetCount = {0}, SelectionSetElementIDs = @SelectionSetElementIDs WHERE SelectionSetID = {1}", ids.Count, elementID)))
      {
        AddParameter(cmd, "@SelectionSetElementIDs", DbType.Binary, idBuffer);
        if (cmd.ExecuteNonQuery() != 1)
          throw new ArgumentException();
      }
    }

    #endregion
  }
}
