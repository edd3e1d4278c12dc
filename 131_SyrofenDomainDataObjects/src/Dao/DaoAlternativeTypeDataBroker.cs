/*
 * Keeps alternative types in the cached AlternativeType table and keeps database tables and
 * alternative rows in step with them. Add creates the row, a table named after the type and an
 * alternative entry in every scenario of the matching domain data sets. SetName renames the type's
 * tables along with the row, and SetID and Delete rewrite or flag rows for each domain data set of
 * the active data set type. DropObsoleteObjects walks the element type hierarchy to drop per-type
 * record tables. Lookups by ID use the typed table's key finder, and lookups by name use a view
 * sorted on Name.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;
using static Syrofen.Domain.DataObjects.MetaDataCache;
using System.Collections.Generic;
using System.Globalization;

namespace Syrofen.Domain.DataObjects.Dao
{
  internal class DaoAlternativeTypeDataBroker : DaoTypeDataBrokerUpdatableBase, IAlternativeTypeDataBroker
  {
    /// <summary>
    /// View over the cached AlternativeType table sorted by Name, built on first use and read by
    /// Exists(string) and GetId.
    /// </summary>
    private DataView alternativeTypeDataView;

    public string GetLabel(int id)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      return row.Label;
    }

    public void SetLabel(int id, string label)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      row.Label = label;
    }

    public string GetName(int id)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      return row.Name;
    }

    /// <summary>
    /// The row is renamed first and the tables after; RenameAlternativeTables needs the old name to
    /// build the current table names.
    /// </summary>
    public void SetName(int id, string name)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      string oldName = row.Name;
      row.Name = name;

      RenameAlternativeTables(id, oldName, name);
    }

    public string GetNotes(int id)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      return row.Notes;
    }

    public void SetNotes(int id, string notes)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      row.Notes = notes;
    }

    /// <summary>
    /// Every name is accepted; no comparison with existing names is made here.
    /// </summary>
    public bool IsValidName(string name)
    {
      return true;
    }

    /// <summary>
    /// Alternatives in the database are only flagged deleted through DeleteElementIDs, while the
    /// type's row is removed from the cache.
    /// </summary>
    public void Delete(int id)
    {
      DeleteElementIDs(id);
      MetaDataCache.AlternativeType.Rows.Remove(AlternativeTypeRowFor(id));
    }

    public bool IsStandardType(int id)
    {
      AlternativeTypeRow row = AlternativeTypeRowFor(id);
      return row.IsStandardType;
    }

    /// <summary>
    /// AcceptChanges commits every pending change in the whole metadata cache, not only this row.
    /// It runs before the database rows still carrying oldId are rewritten to newId.
    /// </summary>
    public override void SetID(int oldId, int newId)
    {
      AlternativeTypeRowFor(oldId).AlternativeTypeID = newId;
      MetaDataCache.AcceptChanges();
      UpdateDataElementTypeID(oldId, newId);
    }

    /// <summary>
    /// Determines whether a specified alternative type exists
    /// </summary>
    /// <param name="alternativeTypeName">The name of the alternative type.</param>
    /// <returns><c>true</c> if the alternative type exists, <c>false</c> if the specified alternative type does not exist.
    /// </returns>
    public bool Exists(string alternativeTypeName)
    {
      return (AlternativeTypeDataView.Find(alternativeTypeName) > -1);
    }

    /// <summary>
    /// Determines whether a specified alternative type exists
    /// </summary>
    /// <param name="alternativeTypeID">The ID of the alternative type.</param>
    /// <returns><c>true</c> if the alternative type exists, <c>false</c> if the specified alternative type does not exist.
    /// </returns>
    public bool Exists(int alternativeTypeID)
    {
      // Relies on the key lookup returning null for an unknown ID. The getters and setters above
      // dereference that result directly, so they fail for an unknown ID.
      return AlternativeTypeRowFor(alternativeTypeID) != null;
    }

    /// <summary>
    /// Adds a new alternative type.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Add alternative type id</returns>
    public int Add
      (string name, int domainDataSetTypeID)
    {
      // IsStandardType comes from DataLibrary.IsStandardElementType() rather than from a
      // parameter. The new ID is read only after the row has been added to the table.
      AlternativeTypeRow newAlternativeTypeRow = MetaDataCache.AlternativeType.NewAlternativeTypeRow();
      newAlternativeTypeRow.Name = name;
      newAlternativeTypeRow.IsStandardType = DataLibrary.IsStandardElementType();
      MetaDataCache.AlternativeType.AddAlternativeTypeRow(newAlternativeTypeRow);
      int altTypeId = newAlternativeTypeRow.AlternativeTypeID;

      // The type's own table, named exactly as the type, is created only when no table of that
      // name exists yet.
      if (!AlternativeTableExist(Database, name))
      {
        CreateAlternativeTable(Database, name);
      }


      // Each scenario in each domain data set of the given type gets an entry for the new type
      // with alternative ID 0. A scenario whose parent ID is 0 gets it as its base alternative,
      // and every other scenario gets it as a non-base entry.
      HmIDCollection supportedDomainDataSetTypeIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeID);
      for (int i = 0; i < supportedDomainDataSetTypeIDs.Count; i++)
      {
        int domainDataSetID = supportedDomainDataSetTypeIDs[i];

        HmIDCollection scenarioIDs = DataConnection.ScenarioManagerDataBroker.ElementIDs(domainDataSetID);
        for (int j = 0; j < scenarioIDs.Count; j++)
        {
          int scenarioID = scenarioIDs[j];
          bool isBaseAlternative;

          if (DataConnection.ScenarioManagerDataBroker.GetParentID(scenarioID) == 0)
          {
            isBaseAlternative = true;
          }
          else
          {
            isBaseAlternative = false;
          }
            
          DataConnection.ScenarioManagerDataBroker.InsertAlternativeID(scenarioID, altTypeId, 0, isBaseAlternative);
        }
      }
      
      return altTypeId;
    }

    /// <summary>
    /// Returns the ID of every row in the cached AlternativeType table, in table order.
    /// </summary>
    public HmIDCollection AlternativeTypeIDs(int domainDataSetTypeID)
    {
      HmIDCollection ids = new HmIDCollection();
      for (int i = 0; i < MetaDataCache.AlternativeType.Count; i++)
      {
        ids.Add(MetaDataCache.AlternativeType[i].AlternativeTypeID);
      }

      return ids;
    }

    /// <summary>
    /// Returns a list of Supported Domain Element Type IDs for the specified alternative 
    /// type.
    /// </summary>
    /// <param name="alternativeTypeID">Alternative Type ID.</param>
    public HmIDCollection SupportedDomainElementTypeIDs(int alternativeTypeID)
    {
      return AlternativeTypeDataBrokerPriv.SupportedDomainElementTypeIDs(MetaDataCache, 
        DataConnection.DomainElementTypeDataBroker, alternativeTypeID);
    }



    /// <summary>
    /// Searches the Name-sorted view; an unknown name throws InvalidOperationException with the
    /// localized ex_NameNotFound message.
    /// </summary>
    public int GetId(string name)
    {
      int alternativeIndex = AlternativeTypeDataView.Find(name);

      if (alternativeIndex > -1)
      {
        return (int)AlternativeTypeDataView[alternativeIndex]["AlternativeTypeID"];
      }
      else
      {
        throw new InvalidOperationException(TextManager.Current["ex_NameNotFound", name]);
      }
    }    

    public void DropObsoleteObjects(int alternativeTypeID)
    {
      string alternativeTypeName = GetName(alternativeTypeID);

      /////////////////////////////////////////////////////////////////////////////////////////////
      // Note: The following could easily lead to increased execution time when alternative types are dropped -
      //  Something that should only occur once.
      Dictionary<int, bool> finishedWithHmiDomainElementTypeIDs = new Dictionary<int, bool>();

      // Several supported element types can share a top parent. The dictionary records each
      // element type already handled, so its record table is checked and dropped once.
      HmIDCollection alternativeTypeDomainElementIDs = SupportedDomainElementTypeIDs(alternativeTypeID);

      foreach(int domainElementTypeID in alternativeTypeDomainElementIDs)
      {
        //////////////////////////////////////
        //The top parent of the overriding hierarchy supports the alternative type.
        //A projection field type will override this top parent type.
        //The cache must hold the prototype records and must be indexed by the projection's top parent element type.
        int topParentWithAlternativeTypeSupport = 
          DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);

        // Walks depth-first below the top parent without recursion; the top parent itself is not
        // visited. Each step takes the last ID of the topmost child list, handles it, pushes its
        // children and removes it from its list, and empty lists are popped. For children [A, B]
        // where B has child C, the order is B, C, A.
        Stack<HmIDCollection> childIDsStack = new Stack<HmIDCollection>();
        HmIDCollection childIDs; 

        childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(topParentWithAlternativeTypeSupport, false);

        if (childIDs.Count == 0)
        {
          continue;
        }

        childIDsStack.Push(childIDs);

        do
        {
          HmIDCollection currentElementIDs = childIDsStack.Peek();

          if (currentElementIDs.Count == 0)
          {
            childIDsStack.Pop();
            continue;
          }

          int currentElementID = currentElementIDs[currentElementIDs.Count - 1];

          if (!finishedWithHmiDomainElementTypeIDs.ContainsKey(currentElementID))
          {
            string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(currentElementID);
            string recordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeName, alternativeTypeName);

            if (TableExists(Database, recordTableName))
            {
              // Relations that touch the table on either side are collected first and dropped
              // afterwards, so Database.Relations is not changed while it is being indexed. Only
              // then is the table dropped by name.
              List<string> foreignKeyNames = new List<string>();

              for (int i = 0; i < Database.Relations.Length; i++)
              {
                DaoRelation currentRelation = Database.Relations[i];
                if (currentRelation.ForeignTableName == recordTableName || currentRelation.PrimaryTableName == recordTableName)
                {
                  foreignKeyNames.Add(currentRelation.Name);
                }
              }

              foreach (string foreignKeyName in foreignKeyNames)
              {
                Database.DropForeignKey(foreignKeyName);
              }

              Database.Execute(string.Format(CultureInfo.InvariantCulture,
                "DROP TABLE `{0}`", recordTableName));
            }

            finishedWithHmiDomainElementTypeIDs.Add(currentElementID, true);
          }

          childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(currentElementID, false);

          if (childIDs.Count > 0)
          {
            childIDsStack.Push(childIDs);
          }

          // The removal happens after the push but still reaches the list lower in the stack,
          // because the stack holds that same collection object.
          currentElementIDs.RemoveAt(currentElementIDs.Count - 1);
        } while (childIDsStack.Count > 0);
      }
    }

    /// <summary>
    /// Get the order index.
    /// </summary>
    /// <param name="alternativeTypeID">Alternative type id.</param>
    /// <returns>Order index</returns>
    public int GetOrderIndex(int alternativeTypeID)
    {
      // A null order index reads as 0.
      AlternativeTypeRow dataRow = AlternativeTypeRowFor(alternativeTypeID);
      if(dataRow.IsOrderIndexNull())
      {
        return 0;
      }
      
      return dataRow.OrderIndex;
    }

    /// <summary>
    /// Set the order index.
    /// </summary>
    /// <param name="alternativeTypeID">Alternative type id.</param>
    /// <param name="orderIndex">Orderindex.</param>
    public void SetOrderIndex(int alternativeTypeID, int orderIndex)
    {
      AlternativeTypeRowFor(alternativeTypeID).OrderIndex = orderIndex;
    }

    /// <summary>
    /// Get the alternative type's hide in user interface flag
    /// </summary>
    /// <param name="alternativeTypeID"></param>
    /// <returns></returns>
    public bool GetHideInUI(int alternativeTypeID)
    {
      AlternativeTypeRow dataRow = AlternativeTypeRowFor(alternativeTypeID);
      return dataRow.HideInUserInterface;
    }

    /// <summary>
    /// Set the alternative type's hide in user interface flag
    /// </summary>
    /// <param name="alternativeTypeID"></param>
    /// <param name="value"></param>
    public void SetHideInUI(int alternativeTypeID, bool value)
    {
      AlternativeTypeRowFor(alternativeTypeID).HideInUserInterface = value;
    }


    public DaoAlternativeTypeDataBroker(IDaoDataConnection dataConnection)
      : base(dataConnection)
    {
    }

    /// <summary>
    /// Soft delete: for each domain data set of the active data set type, matching alternatives and
    /// their modeling elements get IsDeleted = True. No rows are removed, and the type ID is
    /// formatted straight into the SQL text.
    /// </summary>
    private void DeleteElementIDs(int typeId)
    {
      HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
      for (int i = 0; i < domainDataSetIDs.Count; i++)
      {
        Database.Execute(string.Format(CultureInfo.InvariantCulture,
                                       "UPDATE HMIModelingElement INNER JOIN HMIAlternative ON " +
                                       "HMIModelingElement.ElementID = HMIAlternative.AlternativeID " +
                                       "SET HMIModelingElement.IsDeleted = True, HMIAlternative.IsDeleted = True " +
                                       "WHERE HMIModelingElement.DomainDataSetID = {0} AND AlternativeTypeID = {1}",
                                       domainDataSetIDs[i], typeId));
      }
    }

    private AlternativeTypeRow AlternativeTypeRowFor(int id)
    {
      return MetaDataCache.AlternativeType.FindByAlternativeTypeID(id);
    }

    /// <summary>
    /// Built once, so it keeps reading the AlternativeType table instance present when it was first
    /// used.
    /// </summary>
    private DataView AlternativeTypeDataView
    {
      get
      {
        if (alternativeTypeDataView == null)
        {
          alternativeTypeDataView = new DataView(MetaDataCache.AlternativeType);
          alternativeTypeDataView.Sort = "Name";
        }


        return alternativeTypeDataView;
      }
    }

    /// <summary>
    /// Renames, in this order, the type's own table and each supported element type's record table
    /// when it exists. Each element type's data table is then renamed without an existence check.
    /// Last come the collection-attribute tables of Collection field types, for every element type
    /// those fields support. All these names are built from the type name, so lookups under the new
    /// name find them only after the rename.
    /// </summary>
    private void RenameAlternativeTables(int id, string oldName, string newName)
    {
      RenameTable(Database, oldName, newName);

      HmIDCollection domainElementTypeIDs = SupportedDomainElementTypeIDs(id);
      for (int i = 0; i < domainElementTypeIDs.Count; i++)
      {
        string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeIDs[i]);
        string currentAlternativeRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeName, oldName);
        string futureAlternativeRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(domainElementTypeName, newName);
        if (TableExists(Database, currentAlternativeRecordTableName))
        {
          RenameTable(Database, currentAlternativeRecordTableName, futureAlternativeRecordTableName);
        }

        currentAlternativeRecordTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, oldName);
        futureAlternativeRecordTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, newName);
        RenameTable(Database, currentAlternativeRecordTableName, futureAlternativeRecordTableName);
      }
      HmIDCollection fieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.FieldTypeIDs(id);
      foreach (int fieldTypeID in fieldTypeIDs)
      {
        if(DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Collection)
        {
          string fieldName = DataConnection.DomainElementFieldTypeDataBroker.GetName(fieldTypeID);
          HmIDCollection supportedDomainElementTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.SupportedDomainElementTypeIDs(fieldTypeID);

          foreach (int supportedDomainElementTypeID in supportedDomainElementTypeIDs)
          {
            string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(supportedDomainElementTypeID);

            string currentTableName = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(domainElementTypeName, 
              oldName, fieldName);

            if(TableExists(Database, currentTableName))
            {
              string futureTableName = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(domainElementTypeName,
                newName, fieldName);
              RenameTable(Database, currentTableName, futureTableName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs two updates per domain data set of the active data set type, one on HMIAlternative and
    /// one on HMIScenarioAlternative. In both, {0} is the old ID, {1} the new one and {2} the data
    /// set. For example, oldId 5, newId 9 and data set 2 give SET ... = 9 WHERE ... = 5 AND ...
    /// DomainDataSetID = 2.
    /// </summary>
    private void UpdateDataElementTypeID(int oldId, int newId)
    {
      HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
      for (int i = 0; i < domainDataSetIDs.Count; i++)
      {
        Database.Execute(string.Format(CultureInfo.InvariantCulture,
                                       "UPDATE HMIModelingElement INNER JOIN HMIAlternative ON HMIModelingElement.ElementID = " +
                                       "HMIAlternative.AlternativeID SET HMIAlternative.AlternativeTypeID = {1} " +
                                       "WHERE HMIAlternative.AlternativeTypeID = {0} AND HMIModelingElement.DomainDataSetID = {2};" , 
                                       oldId, newId, domainDataSetIDs[i]));
        Database.Execute(string.Format(CultureInfo.InvariantCulture,
          "UPDATE HMIModelingElement INNER JOIN HMIScenarioAlternative ON HMIModelingElement.ElementID = " +
          "HMIScenarioAlternative.ScenarioID SET HMIScenarioAlternative.AlternativeTypeID = {1} " +
          "WHERE HMIScenarioAlternative.AlternativeTypeID = {0} AND HMIModelingElement.DomainDataSetID = {2};",
          oldId, newId, domainDataSetIDs[i]));
      }
    }

    /// <summary>
    /// Releases the Name-sorted view after the base disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      alternativeTypeDataView = null;
    }

    /// <summary>
    /// Creates a table named after the type with one LONG column, AlternativeID, as primary key,
    /// and a foreign key tying that column to HMIAlternative.AlternativeID. For a type named
    /// Physical this gives table Physical, constraint Physical_PK and foreign key Physical_FK1.
    /// </summary>
    public static void CreateAlternativeTable(DaoDatabase database, string alternativeTypeName)
    {
      database.Execute(CreateAlternativeTableQueryText(alternativeTypeName));
      
      database.CreateForeignKey(alternativeTypeName + "_FK1", "HMIAlternative", "AlternativeID", alternativeTypeName, "AlternativeID");
    }

    /// <summary>
    /// The alternative table's name is the type name itself, so existence is a plain table-name
    /// check.
    /// </summary>
    public static bool AlternativeTableExist(DaoDatabase database, string alternativeTypeName)
    {
      return TableExists(database, alternativeTypeName);
    }
    #region SQL query statements

    private static string CreateAlternativeTableQueryText(string alternativeTypeName)
    {
      return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`AlternativeID` LONG NOT NULL, constraint `{0}_PK` primary key (`AlternativeID`));", alternativeTypeName);

    }

    #endregion
  }
}
