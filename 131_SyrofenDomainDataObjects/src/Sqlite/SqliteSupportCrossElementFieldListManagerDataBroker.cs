/*
 * Manages the items of a support-element collection field across all support elements, using a
 * collection table whose rows carry an ItemID and the owning SupportElementID. Item fields may
 * live in other tables keyed by item ID, and rows in those tables are created only when needed.
 * Before a cross-element query is built, CheckForLazyInitializedRows fills in the missing rows so
 * that joins see every live item. Table names, the statistics SQL, the cross-collection query SQL
 * and the bulk-update SQL all come from schema-updater helpers and SQL generators built from the
 * collection field type. The field-type and manager brokers are reached through the data
 * connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using System.Collections.Generic;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteSupportCrossElementFieldListManagerDataBroker : SqliteCrossElementFieldListManagerDataBrokerBase
  {
    public SqliteSupportCrossElementFieldListManagerDataBroker(ISqliteDataConnection dataConnection, ISupportElementFieldType collFieldType)
      : base(dataConnection, collFieldType, collFieldType.SupportElementType.FieldType(collFieldType.Name + "Count"))
    {
    }

    protected override string EnumTableFieldIDName
    {
      get { return "SupportElementID"; }
    }

    protected override IModelingElementManagerDataBroker ModelingElementManagerDataBroker
    {
      get { return DataConnection.SupportElementManagerDataBroker(SupportElementCollectionFieldType.SupportElementType.Id); }
    }

    protected ISupportElementFieldType SupportElementCollectionFieldType
    {
      get { return (ISupportElementFieldType)CollectionFieldType; }
    }

    protected override void CheckForLazyInitializedRowsImpl(HmIDCollection fieldIds)
    {
      // Several fields can share one table, so each table is checked only once per call. For
      // example, fields stored in tables A, A and B produce two checks.
      Dictionary<string, bool> checkedTables = new Dictionary<string, bool>();
      for (int i = 0; i < fieldIds.Count; i++)
      {
        int fieldId = fieldIds[i];
        string fieldTableName = DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldId);
        // The collection table itself is skipped because its rows are the items and need no
        // backfilling.
        if (fieldTableName != CollectionTableName && !checkedTables.ContainsKey(fieldTableName))
        {
          checkedTables.Add(fieldTableName, true);
          StringBuilder sqlStatementBuilder = new StringBuilder();
          // The query finds collection items with no row in the field table, limited to support
          // elements not flagged as deleted. The {0}, {1} and {2} placeholders are replaced
          // textually below.
          sqlStatementBuilder.Append("SELECT {0}.ItemID FROM ");
          sqlStatementBuilder.Append("{0} LEFT JOIN {1} ON ");
          sqlStatementBuilder.Append("{0}.ItemID = {1}.SupportElementID, HMISupportElement ");
          sqlStatementBuilder.Append("WHERE HMISupportElement.SupportElementID = {0}.SupportElementID AND ");
          sqlStatementBuilder.Append("{1}.SupportElementID IS NULL AND HMISupportElement.IsDeleted = {2};");
          sqlStatementBuilder.Replace("{0}", CollectionTableName);
          sqlStatementBuilder.Replace("{1}", fieldTableName);
          sqlStatementBuilder.Replace("{2}", SqliteLibrary.FalseKeyword);
          using (SQLiteCommand cmd = NewCommand(sqlStatementBuilder.ToString()))
          {
            using (DbDataReader reader = cmd.ExecuteReader())
            {
              if (reader.Read())
              {
                // The insert command is built only when at least one missing item was found. It is
                // then reused for every row, changing only the item ID.
                using (SQLiteCommand cmdInsert = NewCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (SupportElementID) VALUES (@ItemID);", fieldTableName)))
                {                  
                  AddParameter(cmdInsert, "@ItemID", DbType.Int32);
                  do
                  {
                    // The field table's SupportElementID column receives the collection's ItemID,
                    // matching the join condition in the query above.
                    cmdInsert.Parameters["@ItemID"].Value = reader.GetInt32(0);
                    if (cmdInsert.ExecuteNonQuery() != 1)
                      throw new ArgumentException();
                  }
                  while (reader.Read());
                }
              }
            }
          }
        }
      }
    }

    protected override string GetStatisticValuesQueryText(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes)
    {
      SqliteFilterContextSupportCrossCollectionStatsSQLGenerator statsSQLGenerator = new SqliteFilterContextSupportCrossCollectionStatsSQLGenerator(CollectionTableName, (ISupportElementFieldType)CollectionFieldType);
      // Statistics are computed only over the items that pass the active filter contexts.
      return statsSQLGenerator.SelectFilteredStatisticsQueryText(statTypes, fieldTypeName, ActiveFilterContexts);
    }

    protected override string AddItemQueryText(CommandTextContext context, out DbParameter[] parameters)
    {
      parameters = new DbParameter[] { NewParameter("@ElementID", DbType.Int32) };
      // The new item row receives only its owning support element ID; its other columns are left
      // unset.
      return String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (SupportElementID) VALUES (@ElementID);", CollectionTableName);
    }

    protected override string EnumTableNameForBasic(int fieldTypeId)
    {
      // Enumerated-member tables are named from the support element type's name and the field's
      // enumerated parent type.
      int parentEnumTypeID = DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);
      ISupportElementType supportElementType = SupportElementCollectionFieldType.SupportElementType;
      return SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(supportElementType.Name, MetaDataCache, parentEnumTypeID);
    }

    protected override bool IsSubEnumeratedField(int fieldTypeId)
    {
      // A nonzero enumerated parent ID marks the field as a member of a sub-enumeration.
      return DataConnection.SupportElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId) != 0;
    }

    protected override string GetCollectionTableName()
    {
      return SqliteSupportElementTypeSchemaUpdater.GetCollectionTableName(SupportElementCollectionFieldType.SupportElementType.Name, CollectionFieldType.Name);
    }

    public override string GetTableName(int fieldTypeId)
    {
      MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
      // A parent ID of 0 means the field is stored in the collection table itself.
      if (fieldTypeRow.EnumeratedTypeMemberParentID == 0)
        return CollectionTableName;

      return SqliteSchemaUpdaterBase.GetSubCollectionEnumeratedMemberTableName(CollectionTableName, MetaDataCache, fieldTypeRow.EnumeratedTypeMemberParentID);
    }

    protected override SQLiteCommand NewCrossElementCommand(out IDictionary<string, int> fieldNameToRecordsetIndexMap)
    {
      // Missing field-table rows must exist before the query runs, or the generated joins could
      // leave those items out.
      CheckForLazyInitializedRows(ActiveSortContexts, ActiveFilterContexts);
      SqliteFilterContextSupportCrossCollectionSQLGenerator sqlGenerator = new SqliteFilterContextSupportCrossCollectionSQLGenerator(CollectionTableName, DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState, (ISupportElementFieldType)CollectionFieldType);
      return NewCommand(sqlGenerator.SelectFilteredCrossCollectionQueryText(ActiveSortContexts, ActiveFilterContexts, out fieldNameToRecordsetIndexMap));
    }

    protected override string SetValuesCommandTextDelegate(string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
    {
      StringBuilder sqlCommandTextBuilder = new StringBuilder();
      int supportElementTypeID = SupportElementCollectionFieldType.SupportElementType.Id;
      int fieldTypeID = DataConnection.SupportElementFieldTypeDataBroker.GetId(fieldTypeName, supportElementTypeID);
      string fieldTableName = DataConnection.SupportElementFieldTypeDataBroker.GetTableName(fieldTypeID);
      // The UPDATE targets the field's own table, with the SET clause built from the operation,
      // the field data type and the value.
      sqlCommandTextBuilder.Append(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET {1} ", fieldTableName, SqliteLibrary.GetUpdateSetClause(fieldTypeName, operation, DataConnection.SupportElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID), value)));
      SqliteFilterContextSupportCrossCollectionSQLGenerator sqlGenerator = new SqliteFilterContextSupportCrossCollectionSQLGenerator(CollectionTableName, BulkOperationType.None, (ISupportElementFieldType)CollectionFieldType);
      // This is switched off for the nested query, whose results feed the ItemID IN list below.
      sqlGenerator.ShouldReturnElementID = false;
      sqlCommandTextBuilder.Append("WHERE ItemID IN (");
      IDictionary<string, int> fieldNameToRecordsetIndexMap;
      // An empty sort collection is passed because ordering has no effect inside the IN subquery.
      sqlCommandTextBuilder.Append(sqlGenerator.SelectFilteredCrossCollectionQueryText(new SortContextCollection(), filterContextCollection, out fieldNameToRecordsetIndexMap));
      sqlCommandTextBuilder.Append(");");
      return sqlCommandTextBuilder.ToString();
    }
  }

  /// <summary>
  /// Declares only a constructor that passes the connection to its base; all behavior comes from
  /// SqliteEnumeratedTypeMemberDataBrokerBase.
  /// </summary>
  internal sealed class SqliteSupportElementEnumeratedTypeMemberDataBroker : SqliteEnumeratedTypeMemberDataBrokerBase
  {
    public SqliteSupportElementEnumeratedTypeMemberDataBroker(ISqliteDataConnection dataConnection)
      : base(dataConnection)
    { }
  }
}
