/*
 * Brings the SQLite storage for alternative types in line with the metadata cache of a schema
 * version. ApplyChanges sorts the cache's alternative type rows by row state. Added types go
 * through ProcessNew, which creates the `<name>_SystemData` table plus any enumerated-member and
 * collection tables, then seeds scenario and alternative record rows. Unchanged or modified types
 * go through ProcessModified, which renames the table when the name changed and then either alters
 * it in place or rebuilds it through temporary tables. Deleting a type raises
 * NotSupportedException. The static helpers at the end produce every table name the DDL builders
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.OOP;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
   public class SqliteAlternativeTypeSchemaUpdater : SqliteSchemaUpdaterBase
   {
      #region Constructor

      public SqliteAlternativeTypeSchemaUpdater(ISqliteDataConnection connection,
                                                int domainDataSetTypeID)
         : base(connection, domainDataSetTypeID)
      { }

      #endregion

      #region Methods

      public void ApplyChanges(SchemaVersion schemaVersion)
      {
         // Unchanged type rows are selected as well, since their system fields may have been added
         // or changed while the type row itself was not; ProcessModified then finds no rename and
         // only looks at the fields.
         DataRow[] dataRows = schemaVersion.MetaDataCache.AlternativeType.Select(string.Empty, string.Empty,
            DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);
         foreach (MetaDataCache.AlternativeTypeRow dataRow in dataRows)
         {
            switch (dataRow.RowState)
            {
               case DataRowState.Added:

                  ProcessNew(dataRow, schemaVersion.MetaDataCache);
                  break;

               case DataRowState.Unchanged:
               case DataRowState.Modified:

                  ProcessModified(dataRow, schemaVersion.MetaDataCache);
                  break;

               case DataRowState.Deleted:

                  // The exception stops the loop at the first deleted row, after the DDL for
                  // earlier rows has already been executed.
                  throw new NotSupportedException("Deleting an alternative type is not supported.");
            }
         }
      }

      protected void ProcessNew(MetaDataCache.AlternativeTypeRow newRow, MetaDataCache metaDataCache)
      {
         // In a sub-schema, a type whose name already exists in the parent schema is skipped
         // entirely, with no tables and no scenario rows, because this return comes before the
         // try. The filter doubles single quotes, so a name like Main's becomes 'Main''s' inside
         // the expression.
         if (IsSubSchema() && GetParentSchemaMetaData().MetaDataCache.AlternativeType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", newRow.Name.Replace("'", "''"))).Length > 0)
         { return; }  // alternative type already exists in parent schema

         MetaDataCache.SystemRecordFieldTypeRow[] systemRecordFieldRows = newRow.GetSystemRecordFieldTypeRows();
         // The finally block inserts scenario rows both when the type has no system fields and
         // when table creation throws; in the second case the exception still propagates
         // afterwards.
         try
         {
            if (systemRecordFieldRows.Length == 0)
            { return; }   // alternative has no system fields so no need to create a system data table

            // The bool result is not needed here: it is false only when there are no system field
            // rows, which the check above already returns on.
            CreateSystemAlternativeDataTable(newRow);
         }
         finally
         {
            // still need to add scenario-alternative rows
            InsertScenarioAlternativeRows(newRow.AlternativeTypeID);
         }
      }

      protected void ProcessModified(DataRow dataRow, MetaDataCache metaDataCache)
      {
         // For an Unchanged row both versions hold the same name, so no rename happens; Added
         // rows, which have no original version, never reach this method.
         string currentName = (string) dataRow["Name", DataRowVersion.Current];
         string originalName = (string) dataRow["Name", DataRowVersion.Original];

         // The rename comes first so the lookup below, which uses the current name, finds the
         // existing table; renaming type "Pipe" to "Main" moves "Pipe_SystemData" to
         // "Main_SystemData".
         if (currentName != originalName && SqliteLibrary.TableExists(Connection, GetSystemAlternativeDataTableName(originalName)))
         { SqliteLibrary.RenameTable(Connection, GetSystemAlternativeDataTableName(originalName), GetSystemAlternativeDataTableName(currentName), true); }

         var alternativeRow = (MetaDataCache.AlternativeTypeRow) dataRow;
         string tableName = GetSystemAlternativeDataTableName(alternativeRow.Name);
         if (SqliteLibrary.TableExists(Connection, tableName))
         {
            // When the table cannot be altered in place, it is renamed aside, recreated from the
            // full field list, and both name lists are handed to CopyDataAndDropRenamedTables.
            if (!AlterSystemAlternativeDataTable(alternativeRow))
            {
               IList<string> tempTables = RenameTablesToTemp(new[] { tableName });
               CreateSystemAlternativeDataTable(alternativeRow);
               CopyDataAndDropRenamedTables(new[] { tableName }, tempTables);
            }
         }
         else
         {
            // A type that had no system data table yet gets one here; if it still has no system
            // fields, CreateSystemAlternativeDataTable returns false without running any DDL.
            CreateSystemAlternativeDataTable(alternativeRow);
         }
      }

      /// <summary>
      /// Every scenario of every domain dataset of this updater's DomainDataSetTypeID gets a row
      /// for the new type; a scenario is flagged as master when its parent ID is 0.
      /// </summary>
      private void InsertScenarioAlternativeRows(int alternativeTypeID)
      {
         // need to add rows to the HMIScenario table for this new alternative type
         HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DomainDataSetTypeID);
         for (int i = 0; i < domainDataSetIDs.Count; ++i)
         {
            int domainDataSetID = domainDataSetIDs[i];
            HmIDCollection scenarioIDs = DataConnection.ScenarioManagerDataBroker.ElementIDs(domainDataSetID);
            for (int j = 0; j < scenarioIDs.Count; ++j)
            {
               int scenarioID = scenarioIDs[j];
               bool isMasterScenario = (DataConnection.ScenarioManagerDataBroker.GetParentID(scenarioID) == 0);
               DataConnection.ScenarioManagerDataBroker.InsertAlternativeID(scenarioID, alternativeTypeID, 0, isMasterScenario);
            }
         }
      }

      /// <summary>
      /// Returns false without running any DDL when the type has no system field rows; otherwise it
      /// executes all scripts, seeds rows for existing alternatives and returns true.
      /// </summary>
      private bool CreateSystemAlternativeDataTable(MetaDataCache.AlternativeTypeRow newRow)
      {
         MetaDataCache.SystemRecordFieldTypeRow[] sysFieldRows = newRow.GetSystemRecordFieldTypeRows();

         string tableName = GetSystemAlternativeDataTableName(newRow.Name);
         var ddlScripts = new List<StringBuilder>();
         // Maps an EnumeratedTypeMemberParentID to a builder pair and that member table's name.
         // Builder [0] holds the CREATE TABLE and its columns, while builder [1] collects
         // constraints that are appended to [0] only after every field is seen, so constraints
         // follow all columns.
         var enumTables = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();

         var createScript = new StringBuilder();
         createScript.Append(string.Format(CultureInfo.InvariantCulture, 
            "CREATE TABLE `{0}` (`AlternativeID` INTEGER PRIMARY KEY NOT NULL, ", tableName));
         // The main CREATE script is first in ddlScripts, so it runs before the member and
         // collection tables that reference it.
         ddlScripts.Add(createScript);

         var relationshipScripts = new StringBuilder();
         int fieldCount = 0;
         foreach (MetaDataCache.SystemRecordFieldTypeRow schemaSysFieldRow in sysFieldRows)
         {
            MetaDataCache.FieldTypeRow schemaFieldRow = schemaSysFieldRow.FieldTypeRow;
            var schemaFieldType = (FieldDataType) schemaFieldRow.FieldDataType;

            StringBuilder fieldDdl, constraints;
            string containerTableName;
            // Fields whose EnumeratedTypeMemberParentID is 0 go into the main table; any other ID
            // routes the field to that member's table, whose script pair is created the first time
            // the ID is met.
            if (schemaFieldRow.EnumeratedTypeMemberParentID == 0)
            {
               fieldDdl = createScript;
               constraints = relationshipScripts;
               containerTableName = tableName;
            }
            else
            {
               KeyValuePair<StringBuilder[], string> enumTable;
               if (!enumTables.TryGetValue(schemaFieldRow.EnumeratedTypeMemberParentID, out enumTable))
               {
                  // Example: type "Pipe", enum field "Status" and member "Open" give the table
                  // "Pipe_Status_Open".
                  string enumTableName = GetEnumeratedMemberTableName(newRow.Name, 
                     (MetaDataCache) schemaFieldRow.Table.DataSet, schemaFieldRow.EnumeratedTypeMemberParentID);
                  var enumScripts = new[] { new StringBuilder(), new StringBuilder() };
                  enumScripts[0].Append(string.Format(CultureInfo.InvariantCulture,
                     "CREATE TABLE `{0}` (`AlternativeID` INTEGER NOT NULL, ", enumTableName));
                  ddlScripts.Add(enumScripts[0]);

                  enumTable = new KeyValuePair<StringBuilder[], string>(enumScripts, enumTableName);
                  enumTables.Add(schemaFieldRow.EnumeratedTypeMemberParentID, enumTable);
               }
               fieldDdl = enumTable.Key[0];
               constraints = enumTable.Key[1];
               containerTableName = enumTable.Value;
            }

            // A collection serialized as binary is stored as a plain column; only other
            // collections get a table of their own.
            if ((schemaFieldType != FieldDataType.Collection) || (schemaFieldRow.IsSerializedAsBinary))
            {
               AddDdlForField(fieldDdl, schemaSysFieldRow.Name, schemaFieldRow);
               // Foreign keys for referenced fields go into the constraints builder rather than
               // the column list, so they land after all columns of their table.
               if (schemaFieldType == FieldDataType.Referenced)
               { AddDdlForReferencedField(constraints, schemaSysFieldRow.Name, schemaFieldRow, true); }
            }
            else
            {
               // The collection table is named `<type>_<field>`, keyed by AlternativeID and tied
               // to whichever table would otherwise have held the column.
               foreach (KeyValuePair<string,StringBuilder> collection in GetBasicDdlForNewCollectionField
                  (schemaFieldRow, newRow.Name, GetCollectionTableName(newRow.Name, schemaSysFieldRow.Name), 
                  containerTableName, new[] {"AlternativeID"}))
               { ddlScripts.Add(collection.Value); }
            }
            // fieldCount grows for every system field row, so it is 0 only when sysFieldRows is
            // empty.
            ++fieldCount;
         }

         if (fieldCount == 0)
         { return false; }  // no user-defined fields, therefore no need for a table

         // Each member table gets a primary key on AlternativeID, so it holds at most one row per
         // alternative, and a cascading key to the system data table; the ");" closes its CREATE
         // statement. For "Pipe_Status_Open" the key is named `Pipe_Status_Open_PK`.
         foreach (KeyValuePair<int, KeyValuePair<StringBuilder[], string>> enumTable in enumTables)
         {
            StringBuilder fieldDdl = enumTable.Value.Key[0];
            StringBuilder constraint = enumTable.Value.Key[1];
            constraint.Append(string.Format(CultureInfo.InvariantCulture,
               "CONSTRAINT `{0}_PK` PRIMARY KEY (AlternativeID), ", enumTable.Value.Value));
            constraint.Append(string.Format(CultureInfo.InvariantCulture,
               "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (AlternativeID) REFERENCES {0} (AlternativeID) ON DELETE CASCADE);",
               tableName, enumTable.Value.Value));
            fieldDdl.Append(constraint.ToString());
         }

         // Closes the main CREATE statement with a cascading foreign key to HMIAlternative, so
         // deleting an alternative removes its system data row.
         relationshipScripts.Append(string.Format(CultureInfo.InvariantCulture,
            "CONSTRAINT `HMIAlternative_{0}_FK1` FOREIGN KEY (AlternativeID) ", newRow.Name));
         relationshipScripts.Append("REFERENCES HMIAlternative (AlternativeID) ON DELETE CASCADE );");
         createScript.Append(relationshipScripts.ToString());

         ExecuteDdlScripts(ddlScripts);

         // only need to add rows for domain datasets that match the same dataset type as the alternative
         HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
         for (int i = 0; i < domainDataSetIDs.Count; ++i)
         { AddRowsForNewSystemAlternativeRecord(domainDataSetIDs[i], newRow.AlternativeTypeID); }

         return true;
      }

      /// <summary>
      /// Returns true when every new field could be added in place, and false to ask
      /// ProcessModified for a rebuild. Each ALTER runs as soon as it is built, so columns added
      /// before a later false are already in the table when it is moved aside.
      /// </summary>
      private bool AlterSystemAlternativeDataTable(MetaDataCache.AlternativeTypeRow alternativeRow)
      {
         MetaDataCache metaDataCache = (MetaDataCache) alternativeRow.Table.DataSet;
         string tableName = GetSystemAlternativeDataTableName(alternativeRow.Name);
         string alterTableStatementBegin = string.Format(CultureInfo.InvariantCulture,
            "ALTER TABLE `{0}` ", tableName);

         // Only this type's system field rows are considered, so any deleted or modified one
         // forces a rebuild.
         DataRelation typeRelation = metaDataCache.SystemRecordFieldType.ParentRelations.Cast<DataRelation>()
            .First(r => r.ParentTable == metaDataCache.AlternativeType);
         // The selection covers the system fields of all alternative types, including deleted
         // rows; the parent check below keeps only this type's.
         MetaDataCache.SystemRecordFieldTypeRow[] sysFieldRows = (MetaDataCache.SystemRecordFieldTypeRow[])
            metaDataCache.SystemRecordFieldType.Select(string.Empty, string.Empty,
            DataViewRowState.Added | DataViewRowState.Unchanged | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);
         foreach (MetaDataCache.SystemRecordFieldTypeRow schemaSysFieldRow in sysFieldRows)
         {
            // A deleted row has no current version, so its parent is read through the original
            // version.
            DataRowVersion parentVersion = schemaSysFieldRow.RowState == DataRowState.Deleted
               ? DataRowVersion.Original : DataRowVersion.Default;
            if (schemaSysFieldRow.GetParentRow(typeRelation, parentVersion) != alternativeRow)
            { continue; }

            switch (schemaSysFieldRow.RowState)
            {
               case DataRowState.Deleted:
               case DataRowState.Modified:

                  return false;  // delete and recreate table
            }

            // Only field types in the Added state produce DDL; unchanged or modified field types
            // need nothing here.
            MetaDataCache.FieldTypeRow schemaFieldRow = schemaSysFieldRow.FieldTypeRow;
            switch (schemaFieldRow.RowState)
            {
               case DataRowState.Added:
                  {
                     var schemaFieldType = (FieldDataType) schemaFieldRow.FieldDataType;
                     if ((schemaFieldType != FieldDataType.Collection) || schemaFieldRow.IsSerializedAsBinary)
                     {
                        var alterTable = new StringBuilder();
                        alterTable.Append(alterTableStatementBegin);
                        alterTable.Append("ADD COLUMN ");

                        AddDdlForField(alterTable, schemaSysFieldRow.Name, schemaFieldRow);
                        // For a referenced field, the trailing ", " of the column DDL is cut so
                        // the reference clause joins the same column definition; the trim that
                        // follows removes the separator left by whichever piece came last.
                        if (schemaFieldType == FieldDataType.Referenced)
                        {
                           alterTable.Remove(alterTable.Length - ", ".Length, ", ".Length);
                           alterTable.Append(" ");
                           AddDdlForReferencedField(alterTable, schemaSysFieldRow.Name, schemaFieldRow, false);
                        }
                        alterTable.Remove(alterTable.Length - ", ".Length, ", ".Length);
                        alterTable.Append(';');
                        using(var command = new SQLiteCommand(alterTable.ToString(), Connection))
                        { command.ExecuteNonQuery(); }
                     }
                     else
                     {
                        string newTableName = GetCollectionTableName(alternativeRow.Name,schemaSysFieldRow.Name);
                        
                        // can't alter table to add collection, so delete it first.  However,
                        // if the user added a user-defined field to a previous version, then the
                        // schemaSysFieldRow row won't be in the added state, but the table would
                        // have already been created so don't delete the table.
                        if(schemaSysFieldRow.RowState != DataRowState.Added
                           && (SqliteLibrary.TableExists(Connection,newTableName)))
                        {
                           return false;
                        }

                        var ddlScripts = new List<StringBuilder>();
                        foreach (KeyValuePair<string,StringBuilder> collection in GetBasicDdlForNewCollectionField
                           (schemaFieldRow, alternativeRow.Name, newTableName, tableName, new[]{"AlternativeID"}))
                        { ddlScripts.Add(collection.Value); }

                        ExecuteDdlScripts(ddlScripts);
                     }
                     break;
                  }
            }
         }

         return true;
      }

      /// <summary>
      /// Inserts a base record for each base alternative of the domain dataset, then a record for
      /// every descendant of it.
      /// </summary>
      private void AddRowsForNewSystemAlternativeRecord(int domainDataSetID, int alternativeTypeID)
      {
         ISystemAlternativeRecordDataBroker sysAltRecDataBroker = DataConnection.SystemAlternativeRecordDataBroker(alternativeTypeID);
         IAlternativeManagerDataBroker alternativeManagerDataBroker = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);

         HmIDCollection alternativeIDs = alternativeManagerDataBroker.BaseIDs(domainDataSetID);
         for (int i = 0; i < alternativeIDs.Count; ++i)
         {
            int alternativeID = alternativeIDs[i];
            sysAltRecDataBroker.InsertBaseRecord(alternativeID);
            InsertChildSystemAlternativeRecords(sysAltRecDataBroker, alternativeManagerDataBroker, alternativeID);
         }
      }

      /// <summary>
      /// Works depth-first: each child record is inserted before its own children, so a parent's
      /// record always precedes its descendants'.
      /// </summary>
      private void InsertChildSystemAlternativeRecords(ISystemAlternativeRecordDataBroker sysAltRecDataBroker, 
         IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID)
      {
         HmIDCollection alternativeIDs = alternativeManagerDataBroker.ChildIDs(alternativeID);
         for (int i = 0; i < alternativeIDs.Count; ++i)
         {
            int childID = alternativeIDs[i];
            sysAltRecDataBroker.InsertChildRecord(childID);
            InsertChildSystemAlternativeRecords(sysAltRecDataBroker, alternativeManagerDataBroker, childID);
         }
      }

      #endregion

      #region Static Methods

      /// <summary>
      /// Example: "Pipe" gives "Pipe_SystemData".
      /// </summary>
      public static string GetSystemAlternativeDataTableName(string alternativeTypeName)
      { return string.Format(CultureInfo.InvariantCulture, "{0}_SystemData", alternativeTypeName); }

      public static string GetEnumeratedMemberTableName(string alternativeTypeName, 
         MetaDataCache metaDataCache, int enumMemberId)
      {
         // Uses the name of the first system record field row of the member's field type; a
         // missing member ID or a field type without such a row ends in an exception.
         MetaDataCache.EnumeratedTypeMemberRow enumMemberRow = metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumMemberId);
         MetaDataCache.SystemRecordFieldTypeRow sysRecFieldRow = enumMemberRow.FieldTypeRow.GetSystemRecordFieldTypeRows()[0];
         return GetEnumeratedMemberTableName(alternativeTypeName,
            sysRecFieldRow.Name, enumMemberRow.Name);
      }

      public static string GetEnumeratedMemberTableName(string alternativeTypeName,
         string enumFieldName, string enumMemberName)
      {
         return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}",
            alternativeTypeName, enumFieldName, enumMemberName);
      }

      /// <summary>
      /// Example: "Pipe" and "Notes" give "Pipe_Notes".
      /// </summary>
      public static string GetCollectionTableName(string alternativeTypeName, string collectionFieldName)
      { return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", alternativeTypeName, collectionFieldName); }

      #endregion
   }
}
