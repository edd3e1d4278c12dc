/*
 * Keeps the SQLite tables of support element types in step with the metadata cache of a schema
 * version. ApplyChanges creates tables for added types, rechecks unchanged and modified types, and
 * only then drops the tables of deleted types. For an existing type, a rename or a type-ID change
 * is applied first. The nested SqliteSupportElementAlterTable then tries to alter the table in
 * place; failing that, the affected tables are renamed aside, recreated, refilled and the old
 * copies dropped. CreateSupportElementDataTable builds the CREATE TABLE statements, and the static
 * helpers derive every table name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.SQLite;
using Enumerable = System.Linq.Enumerable;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
    public class SqliteSupportElementTypeSchemaUpdater : SqliteSchemaUpdaterBase
    {
        public SqliteSupportElementTypeSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID) :
			base(connection, domainDataSetTypeID)
        {
        }

        public void ApplyChanges(SchemaVersion schemaVersion)
        {
            // Deleted rows are also met here but match no case; they are handled below from a
            // separate changes table.
            foreach (MetaDataCache.SupportElementTypeRow typeRow in schemaVersion.MetaDataCache.SupportElementType)
            {
                switch (typeRow.RowState)
                {
                    case DataRowState.Added:
                        ProcessNew(typeRow, schemaVersion);
                        break;
                    // Unchanged types still go through ProcessModified, because fields of the type
                    // may have been added or removed even when the type row itself is untouched.
                    case DataRowState.Unchanged:
                    case DataRowState.Modified:
                        ProcessModified(typeRow, schemaVersion);
                        break;
                }
            }

            // GetChanges returns a copy holding only the deleted rows, or null when there are
            // none; those rows keep their Deleted state, so only original values can be read from
            // them.
            DataTable deletedTable = schemaVersion.MetaDataCache.SupportElementType.GetChanges(DataRowState.Deleted);

            if (deletedTable != null)
            {
                foreach (MetaDataCache.SupportElementTypeRow deletedRow in deletedTable.Rows)
                {
                    ProcessDeleted(deletedRow);
                }
            }
        }

        /// <summary>
        /// In a sub-schema, a type that already exists by name in the parent schema already has a
        /// table, so it is handled as a change to that table instead of a new one.
        /// </summary>
        protected void ProcessNew(MetaDataCache.SupportElementTypeRow newRow, SchemaVersion schemaVersion)
        {
            // If updating a merged schema, make sure the row doesn't already exist.
            if (IsSubSchema() && GetParentSchemaMetaData().MetaDataCache.SupportElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", newRow.Name)).Length > 0)
            {
                ProcessModified(newRow, schemaVersion);
                return;
            }

            // the parameter is null to indicate that we should ignore the tablesToDelete list, because the table doesn't already exist
            CreateSupportElementDataTable(newRow, null);
        }

        protected void ProcessDeleted(MetaDataCache.SupportElementTypeRow deletedRow)
        {
            // The name comes from the Original version because a deleted row has no current
            // values; the table named after the type is dropped.
            SqliteLibrary.DropTable(Connection, (string)deletedRow["Name", DataRowVersion.Original]);
        }

        protected void ProcessModified(MetaDataCache.SupportElementTypeRow dataRow, SchemaVersion schemaVersion)
        {
            // Only a Modified row has an Original version to compare with; for Unchanged or Added
            // rows the rename and ID steps are skipped.
            if (dataRow.RowState == DataRowState.Modified)
            {
                string currentName = (string)dataRow["Name", DataRowVersion.Current];
                string originalName = (string)dataRow["Name", DataRowVersion.Original];

                if (currentName != originalName)
                {
                    // Renaming first leaves the table under the current name, which every later
                    // step uses to find it.
                    SqliteLibrary.RenameTable(Connection, originalName, currentName, true);
                }

                int currentId = (int)dataRow["SupportElementTypeID", DataRowVersion.Current];
                int originalId = (int)dataRow["SupportElementTypeID", DataRowVersion.Original];
                if (currentId != originalId)
                {
                    UpdateSupportElementTypeID(originalId, currentId);
                }
            }

            // Field rows of this type are taken in unchanged, added, deleted and current modified
            // states, so the alter step sees both new and removed fields.
            MetaDataCache fullMetaDataCache = schemaVersion.MetaDataCache;
            MetaDataCache.SupportElementFieldTypeRow[] addedFieldRows = (MetaDataCache.SupportElementFieldTypeRow[])
                fullMetaDataCache.SupportElementFieldType
                    .Select(
                        string.Format(CultureInfo.InstalledUICulture, "SupportElementTypeID = {0}",
                            dataRow.SupportElementTypeID),
                        string.Empty,
                        DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

            IList<string> tablesToDropLater;
            // A false result means the table cannot be altered in place; tablesToDropLater then
            // names the tables that must be rebuilt.
            if (!AlterSupportElementTable(dataRow, addedFieldRows, out tablesToDropLater))
            {
                // The old tables are moved aside under temporary names, so the new ones can be
                // created under the original names and the data copied back.
                IList<string> tablesToDelete = RenameTablesToTemp(tablesToDropLater);
                MetaDataCache.SupportElementTypeRow fixedRow = dataRow;
                // For a sub-schema the type row is taken from a cloned merged schema, so the
                // rebuilt table also holds the columns that come from the parent schema.
                if (IsSubSchema())
                {
                    schemaVersion = GetClonedMergedSchema(GetParentSchemaMetaData(), schemaVersion, DomainDataSetTypeID);
                    fixedRow = (MetaDataCache.SupportElementTypeRow)
                               schemaVersion.MetaDataCache.SupportElementType.Select(
                                   string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", dataRow.Name))[0];
                }
                // Passing the list limits creation to the tables that were renamed aside; the
                // other tables of the type are left as they are.
                CreateSupportElementDataTable(fixedRow, tablesToDropLater);
                CopyDataAndDropRenamedTables(tablesToDropLater, tablesToDelete);
            }
        }

        protected void UpdateSupportElementTypeID(int oldId, int newId)
        {
            // The update runs once for each domain data set of this domain data set type; with no
            // data sets, no row is touched.
            HmIDCollection domainDataSetIds = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DomainDataSetTypeID);

            using (SQLiteCommand command = new SQLiteCommand(
                "UPDATE HMISupportElement SET SupportElementTypeID = @NewSupportElementTypeID WHERE SupportElementTypeID = @OldSupportElementTypeID AND DomainDataSetID = @DomainDataSetID;",
                Connection))
            {
                command.Parameters.Add(new SQLiteParameter("@NewSupportElementTypeID", DbType.Int32, newId));
                command.Parameters.Add(new SQLiteParameter("@OldSupportElementTypeID", DbType.Int32, oldId));
                // This parameter is added without a value and set on each pass, so one command
                // serves every data set.
                command.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32));

                for (int i = 0; i < domainDataSetIds.Count; i++)
                {
                    command.Parameters["@DomainDataSetID"].Value = domainDataSetIds[i];

                    command.ExecuteNonQuery();
                }
            }
        }

		/// <param name="tablesToRecreate">Names of the tables to create.
		/// A null value indicates that the table(s) don't already exist.</param>
        private void CreateSupportElementDataTable(MetaDataCache.SupportElementTypeRow newRow, IList<string> tablesToRecreate)
        {
            // Builds every table of one support element type and runs the queued DDL at the end.
            // Each builder is queued before its columns and closing constraint are appended, which
            // works because the list holds the builders themselves and they are only executed
            // after the loops finish. For a type Pump the type table reads CREATE TABLE `Pump`
            // (`SupportElementID` INTEGER PRIMARY KEY NOT NULL, then its columns and reference
            // constraints, then CONSTRAINT `HMISupportElement_Pump_FK1` FOREIGN KEY
            // (SupportElementID) REFERENCES HMISupportElement (SupportElementID) ON DELETE
            // CASCADE);
            string tableName = GetSupportElementTableName(newRow.Name);

            List<StringBuilder> ddlList = new List<StringBuilder>();

            StringBuilder entityTable = new StringBuilder();
            entityTable.Append(string.Format(CultureInfo.InvariantCulture, @"CREATE TABLE `{0}` (`SupportElementID` INTEGER PRIMARY KEY NOT NULL, ", tableName));

            // A null list means a brand-new type, so every table is created; otherwise only the
            // tables named in the list are rebuilt.
            if (tablesToRecreate == null || tablesToRecreate.Contains(tableName))
            {
                ddlList.Add(entityTable);
            }
            // Collects the foreign-key constraints of referenced fields; it is appended to the
            // type table after all columns, so the constraints follow the column definitions.
            StringBuilder referenceTable = new StringBuilder();

            // key = enumerated member ID, value = pair, key = table ddl, value = table name.
            Dictionary<int, KeyValuePair<StringBuilder[], string>> collectionTables = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();

            foreach (MetaDataCache.SupportElementFieldTypeRow row in newRow.GetSupportElementFieldTypeRows())
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = row.FieldTypeRow;
                FieldDataType fieldType = (FieldDataType)fieldTypeRow.FieldDataType;

                string collectionTableName;
                StringBuilder collectionTableDDL, collectionReferenceTableDDL;
                // A zero parent ID puts the field straight into the type table; otherwise the
                // field belongs to an enumerated member and goes into that member's own table.
                if (fieldTypeRow.EnumeratedTypeMemberParentID == 0)
                {
                    collectionTableDDL = entityTable;
                    collectionReferenceTableDDL = referenceTable;
                    collectionTableName = tableName;
                }
                else
                {
                    KeyValuePair<StringBuilder[], string> pair;
                    if (!collectionTables.TryGetValue(fieldTypeRow.EnumeratedTypeMemberParentID, out pair))
                    {
                        string enumMemberTable = GetEnumeratedMemberTableName(
                            newRow.Name, (MetaDataCache)fieldTypeRow.Table.DataSet, fieldTypeRow.EnumeratedTypeMemberParentID);
                        // Key[0] holds the member table's columns and Key[1] its reference
                        // constraints; they are joined at the end in the same way as for the type
                        // table.
                        pair = new KeyValuePair<StringBuilder[], string>(new[] { new StringBuilder(), new StringBuilder() }, enumMemberTable);
                        pair.Key[0].Append(string.Format(CultureInfo.InvariantCulture,
                            @"CREATE TABLE `{0}` (`SupportElementID` INTEGER PRIMARY KEY NOT NULL, ", pair.Value));
                        collectionTables.Add(fieldTypeRow.EnumeratedTypeMemberParentID, pair);

                        // In a sub-schema an existing member table is not recreated. The pair
                        // stays registered, so later fields of the same member find it and write
                        // into a builder that is never queued, and none of them produce DDL.
                        if (IsSubSchema() && SqliteLibrary.TableExists(Connection, enumMemberTable))
                        {
							// if the enumerated member table exists, processing collection fields inside this list is not necessary
                            continue;
                        }

                        if (tablesToRecreate == null || tablesToRecreate.Contains(enumMemberTable))
                        {
                            ddlList.Add(pair.Key[0]);
                        }
                    }
                    collectionTableDDL = pair.Key[0];
                    collectionReferenceTableDDL = pair.Key[1];
                    collectionTableName = pair.Value;
                }

                // Fields stored as a column are any non-collection field and any collection
                // serialized as binary into one column.
                if (fieldType != FieldDataType.Collection ||
                    fieldTypeRow.IsSerializedAsBinary)
                {
                    AddDdlForField(collectionTableDDL, row.Name, fieldTypeRow);

                    // Referenced fields also get a constraint, kept in the separate reference
                    // builder so that it lands after the columns.
                    if (fieldType == FieldDataType.Referenced)
                    {
                        AddDdlForReferencedField(collectionReferenceTableDDL, row.Name, fieldTypeRow, true);
                    }
                }
                else
                {
                    // Other collections get a child table named type_field, for example
                    // Pump_Inlets, whose parent is the type table or the enumerated-member table
                    // that the field belongs to.
                    string collectionChildTableName = GetCollectionTableName(newRow.Name, row.Name);

                    // In a sub-schema an existing child table is left as it is.
                    if (!IsSubSchema() || !SqliteLibrary.TableExists(Connection, collectionChildTableName))
                    {
                        foreach (KeyValuePair<string, StringBuilder> pair in GetBasicDdlForNewCollectionField(fieldTypeRow,
                            newRow.Name, collectionChildTableName, collectionTableName, new[]{"SupportElementID"}))
                        {
                            if (tablesToRecreate == null || tablesToRecreate.Contains(pair.Key))
                            {
                                ddlList.Add(pair.Value);
                            }
                        }
                    }
                }
            }
            // add extra table contraints for enumerated collections to the end
            foreach (KeyValuePair<int, KeyValuePair<StringBuilder[], string>> pair in collectionTables)
            {
                // Each member table is closed here with its reference constraints plus a cascade
                // foreign key to the type table on SupportElementID. For type Pump and member
                // table Pump_Curve_Head the key is named Pump_Pump_Curve_Head_FK1.
                StringBuilder enumMemberDdl = pair.Value.Key[0];
                StringBuilder enumMemberReferenceDdl = pair.Value.Key[1];

                enumMemberReferenceDdl.Append(string.Format(CultureInfo.InvariantCulture, @"CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (SupportElementID) REFERENCES {0} (SupportElementID) ON DELETE CASCADE);",
                    newRow.Name, pair.Value.Value));
                enumMemberDdl.Append(enumMemberReferenceDdl.ToString());
            }

            // Closes the type table with a cascade foreign key to HMISupportElement, so deleting a
            // base support element row also deletes its typed row.
            referenceTable.Append(string.Format(CultureInfo.InvariantCulture, @"CONSTRAINT `HMISupportElement_{0}_FK1` FOREIGN KEY (SupportElementID) ", newRow.Name));
            referenceTable.Append(@"REFERENCES HMISupportElement (SupportElementID) ON DELETE CASCADE);");

            entityTable.Append(referenceTable.ToString());

            ExecuteDdlScripts(ddlList);
        }

        private bool AlterSupportElementTable(MetaDataCache.SupportElementTypeRow newRow,
            IEnumerable<MetaDataCache.SupportElementFieldTypeRow> fieldList, out IList<string> tablesToRecreate)
        {
            // The in-place attempt is delegated to TryAlterTable of the nested class's base, which
            // sets the out list of tables to recreate.
            SqliteSupportElementAlterTable alter = new SqliteSupportElementAlterTable(this);

            return alter.TryAlterTable(newRow, fieldList, out tablesToRecreate);
        }

        /// <summary>
        /// Supplies the support-element names, lookups and DDL templates that the generic alter
        /// base works with; each hook reads the type or field row or forwards to the outer static
        /// name helpers.
        /// </summary>
        public class SqliteSupportElementAlterTable :
            SqliteAlterExistingTableBase<MetaDataCache.SupportElementTypeRow, MetaDataCache.SupportElementFieldTypeRow>
        {
            public SqliteSupportElementAlterTable(SqliteSupportElementTypeSchemaUpdater schemaUpdater)
                : base(schemaUpdater)
            {
            }

            protected override string GetTypeTableName(MetaDataCache.SupportElementTypeRow row)
            {
                return GetSupportElementTableName(row.Name);
            }

            protected override int GetTypeID(MetaDataCache.SupportElementTypeRow row)
            {
                return row.SupportElementTypeID;
            }

            protected override string GetTypeName(MetaDataCache.SupportElementTypeRow row)
            {
                return row.Name;
            }

            protected override string GetFieldTypeName(MetaDataCache.SupportElementFieldTypeRow row)
            {
                return row.Name;
            }

            protected override MetaDataCache.SupportElementTypeRow FindTypeRow(MetaDataCache metaDataCache, string name)
            {
                // The name is matched through a DataTable filter expression; zero matches and
                // several matches both give null.
                MetaDataCache.SupportElementTypeRow[] rows = (MetaDataCache.SupportElementTypeRow[])metaDataCache.SupportElementType.Select(
                    string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", name));

                // there could be more
                return rows.Length == 1 ? rows[0] : null;
            }

            protected override MetaDataCache.SupportElementFieldTypeRow FindFieldTypeRow(MetaDataCache metaDataCache, int typeId, string name)
            {
                // Field rows are keyed by type ID and field name together.
                return metaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(typeId, name);
            }

            protected override MetaDataCache.FieldTypeRow GetFieldTypeRow(MetaDataCache.SupportElementFieldTypeRow row)
            {
                return row.FieldTypeRow;
            }

            protected override string GetEnumeratedMemberTableName(MetaDataCache.SupportElementTypeRow typeRow, MetaDataCache metaDataCache, int enumMemberId)
            {
                return SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(typeRow.Name, metaDataCache, enumMemberId);
            }

            protected override string GetCollectionTableName(MetaDataCache.SupportElementTypeRow typeRow, MetaDataCache.SupportElementFieldTypeRow fieldTypeRow)
            {
                return SqliteSupportElementTypeSchemaUpdater.GetCollectionTableName(typeRow.Name, fieldTypeRow.Name);
            }

            protected override string GetEnumeratedMemberTableDDL(string tableName)
            {
                // Opens a member table with only the SupportElementID key and a trailing
                // separator, leaving the statement open for columns and the closing parenthesis.
                return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (SupportElementID INTEGER PRIMARY KEY, ", tableName);
            }

            protected override string GetCollectionTableDDL(string collectionParentTableName, string collectionTableName)
            {
                // Creates the table named by the first argument and ties its key to ItemID of the
                // second with a cascade delete. For (A, B) the result is CREATE TABLE `A`
                // (SupportElementID INTEGER PRIMARY KEY, CONSTRAINT `B_A_FK1` FOREIGN KEY
                // (SupportElementID) REFERENCES B (ItemID) ON DELETE CASCADE);
                return string.Format(CultureInfo.InvariantCulture,
                    "CREATE TABLE `{0}` (SupportElementID INTEGER PRIMARY KEY, " +
                    "CONSTRAINT `{1}_{0}_FK1` FOREIGN KEY (SupportElementID) REFERENCES {1} (ItemID) ON DELETE CASCADE);",
                    collectionParentTableName, collectionTableName);
            }

            protected override string FieldTypeRelationName
            {
                get { return "FieldTypeSupportElementFieldType"; }
            }

            protected override string[] ColumnIDNames
            {
                // A new array is returned on each call, so no caller can change a shared instance.
                get { return new[]{"SupportElementID"}; }
            }
		}

		public static string GetSupportElementTableName(string supportElementTypeName)
		{
			// The table of a support element type carries the type name unchanged, which is why
			// renaming a type renames its table and deleting one drops the table of that name.
			return supportElementTypeName;
		}

		public static string GetCollectionTableName(string supportElementTypeName, string collectionFieldName)
		{
			// Collection tables join the type and field names, so Pump and Inlets give
			// Pump_Inlets.
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", supportElementTypeName, collectionFieldName);
		}

		public static string GetEnumeratedMemberTableName(string supportElementTypeName, MetaDataCache metaDataCache, int enumMemberId)
		{
			// Picks the field name for the member table: the first support element field that uses
			// the member's field type, or a combined name for a collection nested in a collection.
			MetaDataCache.EnumeratedTypeMemberRow enumMemberRow = metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumMemberId);
			string enumFieldName;
			MetaDataCache.SupportElementFieldTypeRow[] entityRows = enumMemberRow.FieldTypeRow.GetSupportElementFieldTypeRows();
			if (entityRows.Length != 0)
			{
				enumFieldName = entityRows[0].Name;
			}
			else
			{
				// compute a field name for collection in collection
				MetaDataCache.FieldTypeRow fieldTypeRow = enumMemberRow.FieldTypeRow;
				// The member's field type leads through CollectionFieldTypeID to the outer
				// collection field type. The first support element field of that type and the
				// first collection field of the member's type are joined, so Loads and Points give
				// Loads_Points.
				MetaDataCache.FieldTypeRow parentIdFieldTypeRow =
					metaDataCache.FieldType.FindByFieldTypeID(fieldTypeRow.CollectionFieldTypeID);
				enumFieldName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}",
					parentIdFieldTypeRow.GetSupportElementFieldTypeRows()[0].Name,
					fieldTypeRow.GetCollectionFieldTypeRows()[0].Name);

			}
			// glue the relevant field name by an underscore
			return GetEnumeratedMemberTableName(supportElementTypeName, enumFieldName, enumMemberRow.Name);
		}

		public static string GetEnumeratedMemberTableName(string supportElementTypeName, string enumFieldName, string enumMemberName)
		{
			// The three parts are joined by underscores, so Pump, Curve and Head give
			// Pump_Curve_Head.
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}",
				supportElementTypeName,
				enumFieldName,
				enumMemberName);
		}
    }
}
