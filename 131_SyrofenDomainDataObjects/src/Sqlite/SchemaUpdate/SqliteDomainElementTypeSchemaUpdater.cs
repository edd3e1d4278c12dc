/*
 * Brings the SQLite tables for domain element types in line with an edited MetaDataCache. It reads
 * each DataRow's RowState and original values to decide whether to create, alter or rebuild a
 * table. ApplyChanges orders element types by inheritance depth and sends each one to ProcessNew
 * or ProcessModified. Those build or alter the element's own table, one data table per alternative
 * type, and the enumerated-member and collection tables that hang off it.
 * GetFieldPerAlternativeTypeMap supplies the per-alternative field lists both paths use. The
 * static name builders at the end fix the table naming scheme that every lookup here depends on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
    /// <summary>
    /// Every table name this class creates, renames or checks comes from the static builders at the
    /// bottom, so changing their format changes which existing tables are found.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Complexity being hidden more than its displayed in the class")]
    public class SqliteDomainElementTypeSchemaUpdater : SqliteSchemaUpdaterBase
    {
        public SqliteDomainElementTypeSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID)
            : base(connection, domainDataSetTypeID) { }

        /// <summary>
        /// Computes each element type's depth by following ParentID links until a null or zero
        /// ParentID, then processes the types shallowest first. Example: Equipment with no parent
        /// gets 0, Pump under Equipment gets 1, and a type under Pump gets 2. Equipment's tables
        /// therefore exist before Pump's data table looks for a parent data table to reference. The
        /// loop ends only if every parent chain ends.
        /// </summary>
        public void ApplyChanges(SchemaVersion schemaVersion)
        {
            // Two parallel lists hold a row and its depth at the same index; they become arrays
            // for the keyed sort below.
            List<MetaDataCache.DomainElementTypeRow> deTypeList = new List<MetaDataCache.DomainElementTypeRow>();
            List<int> transDepthList = new List<int>();
            foreach (MetaDataCache.DomainElementTypeRow row in schemaVersion.MetaDataCache.DomainElementType)
            {
                deTypeList.Add(row);

                int transitiveDepth = 0;
                for (MetaDataCache.DomainElementTypeRow checkRow = row; !checkRow.IsParentIDNull() && checkRow.ParentID != 0;
                     checkRow = schemaVersion.MetaDataCache.DomainElementType.FindByDomainElementTypeID(checkRow.ParentID))
                {
                    transitiveDepth++;
                }
                transDepthList.Add(transitiveDepth);
            }

            MetaDataCache.DomainElementTypeRow[] deTypeRows = deTypeList.ToArray();
            int[] deTypeDepths = transDepthList.ToArray();

            // Array.Sort with a key array reorders deTypeRows in step with deTypeDepths. The sort
            // is not stable, so types of equal depth can come out in any order.
            Array.Sort(deTypeDepths, deTypeRows);

            foreach (MetaDataCache.DomainElementTypeRow row in deTypeRows)
            {
                // Unchanged element type rows also take the modified path, because their field
                // links or alternatives can change while the type row itself does not. A deleted
                // element type throws NotImplementedException, which ends the update for all
                // remaining types.
                switch (row.RowState)
                {
                    case DataRowState.Added:
                        ProcessNew(row, schemaVersion);
                        break;
                    case DataRowState.Unchanged:
                    case DataRowState.Modified:
                        ProcessModified(row, schemaVersion);
                        break;
                    case DataRowState.Deleted:
                        throw new NotImplementedException();
                }
            }
        }
        
        /// <summary>
        /// The element's own table is created first, and then its per-alternative data tables,
        /// whose foreign keys name that table.
        /// </summary>
        protected void ProcessNew(MetaDataCache.DomainElementTypeRow newRow, SchemaVersion schemaVersion)
        {
            CreateDomainElementTypeTable(newRow, schemaVersion);
            CreateAlternativeDataTables(newRow, schemaVersion);
        }

        /// <summary>
        /// Renames the element table when its Name changed, then handles every alternative type
        /// with added, deleted or modified field links. It adds new columns to the element table
        /// itself last.
        /// </summary>
        protected void ProcessModified(MetaDataCache.DomainElementTypeRow dataRow, SchemaVersion schemaVersion)
        {
            string currName = (string)dataRow["Name", DataRowVersion.Current];
            // An Added row has no Original version, and reading one would throw, so an added row's
            // original name is taken to be its current name.
            string origName = dataRow.RowState == DataRowState.Added ? currName : (string)dataRow["Name", DataRowVersion.Original];
            if (currName != origName)
            {
                SqliteLibrary.RenameTable(this.Connection, origName, currName, true);
            }

            // Only links that are Added, Deleted or Modified count here, so an alternative whose
            // links are all Unchanged is skipped. Example: the filter is 4 | 8 | 16 = 28, and an
            // Unchanged link (2) gives 2 & 28 = 0, which differs from 2, so it is left out.
            IDictionary<int, List<MetaDataCache.DomainElementFieldTypeRow>> altIdFieldListMap =
                GetFieldPerAlternativeTypeMap(dataRow, schemaVersion.MetaDataCache, DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
            foreach (KeyValuePair<int, List<MetaDataCache.DomainElementFieldTypeRow>> idFieldListPair in altIdFieldListMap)
            {
                MetaDataCache.AlternativeTypeRow altRow = schemaVersion.MetaDataCache.AlternativeType.FindByAlternativeTypeID(idFieldListPair.Key);
                //This is to cover case of new changes to databases that already have new DomainElementTypes in them which are currently being saved.
                //The additions to HMIAlternativeType aren't proess by this point, so in those cases we just ceate them which effectivly makes this transient
                if (SqliteLibrary.TableExists(this.Connection, GetAlternativeDataTableName(altRow.Name, dataRow.Name)))
                {
                    IList<string> tablesToRecreate;
                    // AlterAlternativeDataTable applies what it can with ALTER TABLE. It returns
                    // false when some field needs a rebuild and lists the affected table names in
                    // tablesToRecreate.
                    if (!AlterAlternativeDataTable(dataRow, altRow, idFieldListPair.Value, out tablesToRecreate))
                    {
                        //Create the any needed tables and copy the data  then drop the initial tables
                        IList<string> rrtRet = RenameTablesToTemp(tablesToRecreate);

                        MetaDataCache.AlternativeTypeRow altRow2 = altRow;
                        MetaDataCache.DomainElementTypeRow dataRow2 = dataRow;

                        List<MetaDataCache.DomainElementFieldTypeRow> fieldList;
                        // In a sub-schema the full field list comes from the schema that
                        // GetClonedMergedSchema returns for the parent metadata and this schema.
                        // The matching alternative and element rows are looked up there by Name,
                        // and the first match is used.
                        if (IsSubSchema())
                        {
                            SchemaVersion cloneSchema = GetClonedMergedSchema(GetParentSchemaMetaData(), schemaVersion, DomainDataSetTypeID);

                            altRow2 = (MetaDataCache.AlternativeTypeRow)cloneSchema.MetaDataCache.AlternativeType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", altRow.Name))[0];
                            dataRow2 = (MetaDataCache.DomainElementTypeRow)cloneSchema.MetaDataCache.DomainElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", dataRow.Name))[0];
                            // A null filter gives current rows only, so the rebuilt table gets
                            // every live field of the alternative, not just the changed ones.
                            // Indexing by the alternative ID expects that alternative to have
                            // fields in the clone.
                            fieldList = GetFieldPerAlternativeTypeMap(dataRow2, cloneSchema.MetaDataCache, null)[altRow2.AlternativeTypeID];
                        }
                        else
                        {
                            // An ordinary schema uses the same unfiltered list. If the alternative
                            // has no current fields at all, the changed-field list is used
                            // instead.
                            if (!GetFieldPerAlternativeTypeMap(dataRow2, schemaVersion.MetaDataCache, null).TryGetValue(altRow2.AlternativeTypeID, out fieldList))
                                fieldList = idFieldListPair.Value;
                        }

                        // Because tablesToRecreate is passed, CreateAlternativeDataTable emits
                        // CREATE TABLE only for the listed tables. Its index statements use IF NOT
                        // EXISTS, so reissuing them for tables that were kept does no harm.
                        CreateAlternativeDataTable(dataRow2, altRow2, fieldList, tablesToRecreate);

                        CopyDataAndDropRenamedTables(tablesToRecreate, rrtRet);
                    }
                }
                else
                {
                    // When this alternative has no data table yet, the table is built from the
                    // changed fields. It then gets a key row for each existing element and
                    // alternative, and is seeded with values of fields the broker reports as
                    // refactored up from other element types.
                    CreateAlternativeDataTable(dataRow, altRow, idFieldListPair.Value, null);
                    AddAlternativeDataRowsForExistingDomainElements(dataRow, altRow);
                    CopyRefactoredUpDownData(dataRow, altRow);
                }
            }

            // This runs after the alternative tables, so a rename at the top has already given the
            // element table its current name, which this call uses.
            AlterDomainElementTypeTable(dataRow, schemaVersion.MetaDataCache);
        }

        /// <summary>
        /// Moves the values of field types that the data broker reports as refactored up into this
        /// element type's new data table for the alternative, grouping them by the element type
        /// that currently holds them. Nothing happens unless the broker is a
        /// SqliteDomainElementTypeDataBroker that reports such fields for this alternative.
        /// </summary>
        private void CopyRefactoredUpDownData(MetaDataCache.DomainElementTypeRow dataRow, MetaDataCache.AlternativeTypeRow alternativeTypeRow)
        {
            SqliteDomainElementTypeDataBroker deTypeBroker = this.DataConnection.DomainElementTypeDataBroker as SqliteDomainElementTypeDataBroker;
            if (deTypeBroker == null || !deTypeBroker.HasFieldTypesRefactoredUp(alternativeTypeRow.AlternativeTypeID))
                return;

            string newDataTableName = GetAlternativeDataTableName(alternativeTypeRow.Name, dataRow.Name);

            // Groups the contexts by CurrentElementTypeID so each source element type's data table
            // is handled once. A key seen again appends to its existing list, and a new key starts
            // a one-item list.
            Dictionary<int, IList<SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext>> id2FieldCtxListMap =
                new Dictionary<int, IList<SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext>>();

            foreach (SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext ctx in
                    deTypeBroker.GetFieldTypesRefactoredUp(alternativeTypeRow.AlternativeTypeID, dataRow.DomainElementTypeID))
            {
                IList<SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext> fieldTypes;
                if (id2FieldCtxListMap.TryGetValue(ctx.CurrentElementTypeID, out fieldTypes))
                {
                    fieldTypes.Add(ctx);
                }
                else
                {
                    fieldTypes = new List<SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext>(1);
                    fieldTypes.Add(ctx);
                    id2FieldCtxListMap.Add(ctx.CurrentElementTypeID, fieldTypes);
                }
            }

            foreach (KeyValuePair<int, IList<SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext>> id2FieldCtxListPair in id2FieldCtxListMap)
            {
                // The source type row comes from the same DomainElementType table as dataRow, and
                // its data table for the same alternative is what gets copied from.
                MetaDataCache.DomainElementTypeDataTable deTable = (MetaDataCache.DomainElementTypeDataTable)dataRow.Table;
                MetaDataCache.DomainElementTypeRow refactorDeRow = deTable.FindByDomainElementTypeID(id2FieldCtxListPair.Key);

                string refactorTableName = GetAlternativeDataTableName(alternativeTypeRow.Name, refactorDeRow.Name);

                // Three statements are assembled side by side: a join SELECT, a REPLACE INTO for
                // rows present in both tables, and an INSERT for source rows that have no match in
                // the new table.
                StringBuilder sqlSb = new StringBuilder(string.Format(CultureInfo.InvariantCulture,
                    "SELECT {0}.DomainElementID, {0}.AlternativeID,", refactorTableName));

                StringBuilder replSqlSb = new StringBuilder("REPLACE INTO ");
                replSqlSb.AppendFormat("`{0}` (DomainElementID, AlternativeID,", newDataTableName);

                StringBuilder insertNulSqlSb = new StringBuilder("INSERT INTO ");
                insertNulSqlSb.AppendFormat("`{0}` (DomainElementID, AlternativeID,", newDataTableName);

                // Holds the source table's column names as a set so the new table's own extra
                // columns can be told apart.
                Dictionary<string, bool> fieldsFromSet = new Dictionary<string, bool>();
                foreach (string s in SqliteLibrary.GetTableFieldNames(Connection, refactorTableName, false))
                {
                    fieldsFromSet.Add(s, true);
                }

                using (SQLiteCommand cmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, sqlSb.ToString()), Connection))
                {
                    using (SQLiteCommand replCmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, sqlSb.ToString()), Connection))
                    {
                        using (SQLiteCommand insertNulCmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, insertNulSqlSb.ToString()), Connection))
                        {
                            StringBuilder replFromSb = new StringBuilder();
                            // The new table's key columns lead the REPLACE select list to line up
                            // with DomainElementID and AlternativeID at the head of its column
                            // list.
                            replFromSb.AppendFormat("`{0}`.DomainElementID, `{0}`.AlternativeID, ", newDataTableName);

                            //Keep the existing data of the fields that only our data table has
                            foreach (string s in SqliteLibrary.GetTableFieldNamesFiltered(Connection, newDataTableName, true,
                                delegate(string fieldName, string typeName) { return !fieldsFromSet.ContainsKey(fieldName); } ))
                            {
                                // REPLACE deletes a conflicting row and writes a new one, so any
                                // column left out of its list would lose its value. Listing the
                                // new table's own columns with their current values keeps them.
                                replSqlSb.AppendFormat("{0},", s);
                                replFromSb.AppendFormat("`{0}`.{1},", newDataTableName, s);
                            }

                            StringBuilder insertNulSb = new StringBuilder();
                            for (int i = 0; i < id2FieldCtxListPair.Value.Count; i++) {
                                SqliteDomainElementTypeDataBroker.SqliteRefactorFieldTypeContext refactorFieldCtx = id2FieldCtxListPair.Value[i];
                                // Each refactored field is found by its FieldTypeID. The name of
                                // its first DomainElementFieldType owner is used as the column
                                // name in both the source table and the new table.
                                MetaDataCache.FieldTypeRow fieldRow = ((MetaDataCache)dataRow.Table.DataSet).FieldType.FindByFieldTypeID(refactorFieldCtx.FieldTypeID);
                                MetaDataCache.DomainElementFieldTypeRow fieldOwnerRow = fieldRow.GetDomainElementFieldTypeRows()[0];

                                sqlSb.AppendFormat("`{0}`.`{1}`,", refactorTableName, fieldOwnerRow.Name);
                                replSqlSb.AppendFormat("`{0}`,", fieldOwnerRow.Name);
                                replFromSb.AppendFormat("`{0}`.`{1}`,", refactorTableName, fieldOwnerRow.Name);
                                insertNulSqlSb.AppendFormat("`{0}`,", fieldOwnerRow.Name);
                                insertNulSb.AppendFormat("`{0}`.`{1}`,", refactorTableName, fieldOwnerRow.Name);
                            }

                            // Every list was built with a trailing comma, which is dropped here
                            // before the closing text is appended.
                            sqlSb.Remove(sqlSb.Length - 1, 1);
                            replSqlSb.Remove(replSqlSb.Length - 1, 1);
                            insertNulSqlSb.Remove(insertNulSqlSb.Length - 1, 1);
                            insertNulSb.Remove(insertNulSb.Length - 1, 1);

                            // The LEFT JOIN with the IS NULL test picks source rows with no row
                            // for the same element and alternative in the new table. Those rows
                            // get only their keys and the refactored values, so other columns take
                            // their defaults.
                            insertNulSqlSb.AppendFormat(") SELECT {1}.DomainElementID, {1}.AlternativeID, {0} FROM {1} " +
                                "LEFT JOIN {2} ON {1}.DomainElementID = {2}.DomainElementID AND {1}.AlternativeID = {2}.AlternativeID "+
                                "WHERE {2}.DomainElementID IS NULL;", insertNulSb.ToString(), refactorTableName, newDataTableName);

                            sqlSb.AppendFormat(" FROM {0}, {1} WHERE {0}.DomainElementID = {1}.DomainElementID AND " +
                                "{0}.AlternativeID = {1}.AlternativeID;", refactorTableName, newDataTableName);

                            replFromSb.Remove(replFromSb.Length - 1, 1);

                            // The comma join limits REPLACE to key pairs present in both tables.
                            // Each matching row is rewritten with its own carried-over columns
                            // plus the source's refactored values.
                            replSqlSb.AppendFormat(") SELECT {0} FROM {1}, {2} WHERE {1}.DomainElementID = {2}.DomainElementID AND " +
                                "{1}.AlternativeID = {2}.AlternativeID;", replFromSb.ToString(), refactorTableName, newDataTableName);

                            cmd.CommandText = sqlSb.ToString();
                            replCmd.CommandText = replSqlSb.ToString();
                            insertNulCmd.CommandText = insertNulSqlSb.ToString();

                            // REPLACE runs before the INSERT, so each source row is written once.
                            // If the INSERT ran first, the REPLACE would also match the rows it
                            // had just added and rewrite them.
                            replCmd.ExecuteNonQuery();
                            insertNulCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a key row into the new data table for every domain element of this type or any
        /// subtype, paired with every alternative of this alternative type. Both the element and
        /// the alternative must have IsDeleted equal to SqliteLibrary.FalseKeyword, and only rows
        /// with a null ParentID are taken.
        /// </summary>
        private void AddAlternativeDataRowsForExistingDomainElements(MetaDataCache.DomainElementTypeRow domRow, MetaDataCache.AlternativeTypeRow alternativeTypeRow)
        {
            string tableName = GetAlternativeDataTableName(alternativeTypeRow.Name, domRow.Name);

            // build list of element type ids
            MetaDataCache.DomainElementTypeDataTable deTable = (MetaDataCache.DomainElementTypeDataTable)domRow.Table;
            List<int> deTypeList = new List<int>(1);
            Stack<int> deTypeStack = new Stack<int>();

            // A depth-first walk over ParentID links collects this type and all its descendants.
            // Example: type 5 with child 7, which in turn has child 9, yields 5, 7 and 9, in the
            // order the stack pops them.
            deTypeStack.Push(domRow.DomainElementTypeID);

            do
            {
                int id = deTypeStack.Pop();
                deTypeList.Add(id);

                foreach (MetaDataCache.DomainElementTypeRow childRow in deTable.Select("ParentID = " + id.ToString()))
                {
                    deTypeStack.Push(childRow.DomainElementTypeID);
                }
            } while (deTypeStack.Count > 0);
             
            // A single type ID is matched with "=", and several with an IN list built from
            // deTypeList.
            string op = deTypeList.Count == 1 ? " = {2} " : " IN ({2}) ";
            StringBuilder sqlPopSb = new StringBuilder(string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO {0} (AlternativeID, DomainElementID) " +
                "SELECT AlternativeID, DomainElementID FROM HMIDomainElement, HMIAlternative " +
                "WHERE HMIDomainElement.IsDeleted = {1} AND HMIAlternative.IsDeleted = {1} AND " +
                "DomainElementTypeID" + op + "AND AlternativeTypeID = {3} " +
                "AND ParentID IS NULL;",
                tableName, SqliteLibrary.FalseKeyword, StringLibrary.ToCsv(deTypeList), alternativeTypeRow.AlternativeTypeID));
            
            ExecuteDdlScripts(sqlPopSb);
        }

        /// <summary>
        /// Builds one CREATE TABLE for the element type's own table. DomainElementID is the primary
        /// key, and each non-collection or binary-serialized field of the type gets a column.
        /// Referenced fields get foreign-key clauses, and the table has a cascade-delete link to
        /// HMIDomainElement. In a sub-schema an existing table is kept as it is.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "1 extra class")]
        private void CreateDomainElementTypeTable(MetaDataCache.DomainElementTypeRow newRow, SchemaVersion schemaVersion)
        {
            string tableName = GetDomainElementTableName(newRow.Name);

            if (IsSubSchema() && SqliteLibrary.TableExists(Connection, tableName))
                return;

            StringBuilder colDdlSb = new StringBuilder();
            colDdlSb.Append(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`DomainElementID` INTEGER PRIMARY KEY NOT NULL, ", tableName));

            MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows = (MetaDataCache.ModelingElementFieldTypeRow[])
                schemaVersion.MetaDataCache.ModelingElementFieldType.Select(string.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}",
                                                                                           ModelingElementType.DomainElement, newRow.DomainElementTypeID));
            // Column definitions and constraint clauses are collected apart because SQLite needs
            // table constraints after all column definitions; the two are joined at the end.
            StringBuilder fkDdlSb = new StringBuilder();
            foreach (MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow in fieldTypeRows)
            {
                MetaDataCache.FieldTypeRow fieldRow = fieldTypeRow.FieldTypeRow;

                FieldDataType type = (FieldDataType)fieldRow.FieldDataType;
                // Collections not serialized as binary get their own tables, so no column is added
                // for them here.
                if (type != FieldDataType.Collection || fieldRow.IsSerializedAsBinary)
                {
                    AddDdlForField(colDdlSb, fieldTypeRow.Name, fieldRow);
                    if (type == FieldDataType.Referenced)
                    {
                        AddDdlForReferencedField(fkDdlSb, fieldTypeRow.Name, fieldRow, true);
                    }
                }
            }

            // The last constraint follows the columns and other constraints directly and closes
            // the statement with its parenthesis.
            fkDdlSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `HMIDomainElement_{0}_FK1` FOREIGN KEY (DomainElementID) ", newRow.Name));
            fkDdlSb.Append("REFERENCES HMIDomainElement (DomainElementID) ON DELETE CASCADE);");
            colDdlSb.Append(fkDdlSb.ToString());

            using (SQLiteCommand cmd = new SQLiteCommand(colDdlSb.ToString(), Connection))
                 cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Adds a column for each field row in Added state. A Deleted field row makes it return
        /// false at once, leaving later rows unprocessed, and Unchanged or Modified rows cause no
        /// change. In a sub-schema an existing element table is left alone, and the method returns
        /// true.
        /// </summary>
        private bool AlterDomainElementTypeTable(MetaDataCache.DomainElementTypeRow newRow, MetaDataCache metaDataCache)
        {
            string tableName = GetDomainElementTableName(newRow.Name);

            if (IsSubSchema() && SqliteLibrary.TableExists(Connection, tableName))
                return true;

            // Field rows are read in every state, Deleted included, so the Deleted case below can
            // be reached.
            MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows = (MetaDataCache.ModelingElementFieldTypeRow[])
                                      metaDataCache.ModelingElementFieldType.Select(string.Format(CultureInfo.InvariantCulture,
                                        "ModelingElementType = '{0}' AND ElementTypeID = {1}", ModelingElementType.DomainElement, newRow.DomainElementTypeID),
                                         string.Empty, DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

            
            string alterDdl = string.Format(CultureInfo.InvariantCulture,
                                            "ALTER TABLE {0} ", tableName);
            bool executedDdl = false;
            foreach (MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow in fieldTypeRows)
            {
                switch (fieldTypeRow.RowState)
                {
                    case DataRowState.Added:
                        StringBuilder retSb = new StringBuilder(alterDdl);
                        retSb.Append("ADD COLUMN ");
                        AddDdlForField(retSb, fieldTypeRow.Name, fieldTypeRow.FieldTypeRow);
                        // The two characters AddDdlForField appends after a column definition are
                        // cut so the ADD COLUMN statement can end with a semicolon.
                        retSb.Remove(retSb.Length - 2, 2);
                        retSb.Append(';');

                        using (SQLiteCommand cmd = new SQLiteCommand(retSb.ToString(), Connection))
                           cmd.ExecuteNonQuery();

                        executedDdl = true;

                        break;
                    case DataRowState.Deleted:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns, per AlternativeTypeID, the DomainElementFieldType rows that apply to
        /// domTypeRow: those linked through SupportedDomainElementType and those reached through a
        /// supported collection field. A null filter reads current rows only. A filter reads rows
        /// in any state and keeps those whose RowState is among its flags, reading deleted rows
        /// through their original values.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "1 extra class")]
        private IDictionary<int, List<MetaDataCache.DomainElementFieldTypeRow>> GetFieldPerAlternativeTypeMap(
                                        MetaDataCache.DomainElementTypeRow domTypeRow, MetaDataCache metaDataCache, DataRowState? filter)
        {
            Dictionary<int, List<MetaDataCache.DomainElementFieldTypeRow>> ret = new Dictionary<int, List<MetaDataCache.DomainElementFieldTypeRow>>();
            foreach (MetaDataCache.SupportedDomainElementTypeRow sdeRow in
                      metaDataCache.SupportedDomainElementType.Select(string.Format(CultureInfo.InvariantCulture, "DomainElementTypeID = {0}", domTypeRow.DomainElementTypeID),
                                                     string.Empty, (filter.HasValue ? DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent : DataViewRowState.CurrentRows)))
            {
                // Example: with the filter Added | Deleted | Modified (28), a Deleted link (8)
                // gives 8 & 28 = 8, equal to its state, so it is kept.
                if (filter.HasValue && (sdeRow.RowState & filter.Value) != sdeRow.RowState)
                    continue;
                
                List<MetaDataCache.DomainElementFieldTypeRow> deftList;
                MetaDataCache.DomainElementFieldTypeRow defTypeRow;
                // A deleted link has no current values, so its field row is found by the original
                // DomainElementFieldTypeID. The search looks first among live field rows and then
                // among deleted ones.
                if(sdeRow.RowState != DataRowState.Deleted)
                {
                    defTypeRow = sdeRow.DomainElementFieldTypeRow;
                }
                else
                {
                    //Originals
                    int defTypeId = (int)sdeRow["DomainElementFieldTypeID", DataRowVersion.Original];
                    DataRow[] defTypeRows = metaDataCache.DomainElementFieldType.Select(string.Format(CultureInfo.InvariantCulture, "FieldTypeID = {0}", defTypeId), string.Empty);
                    
                    //If this does not turn up any, then its because we have deleted DomainElementTypes in the schema or core DE's
                    if(defTypeRows == null || defTypeRows.Length == 0)
                        defTypeRows = metaDataCache.DomainElementFieldType.Select(string.Format(CultureInfo.InvariantCulture, "FieldTypeID = {0}", defTypeId), string.Empty, DataViewRowState.Deleted);
                    defTypeRow = (MetaDataCache.DomainElementFieldTypeRow)defTypeRows[0];
                }


                // A deleted field row is filed under its original AlternativeTypeID, since reading
                // a current value of a deleted row throws.
                int altTypeId = defTypeRow.RowState != DataRowState.Deleted ? defTypeRow.AlternativeTypeID :
                                    (int)defTypeRow["AlternativeTypeID", DataRowVersion.Original];
                
                if (!ret.TryGetValue(altTypeId, out deftList))
                {
                    deftList = new List<MetaDataCache.DomainElementFieldTypeRow>();
                    ret.Add(altTypeId, deftList);
                }

                deftList.Add(defTypeRow);
            }

            //Deal with FieldTypeRows that are available for a DomainElementType
            foreach (MetaDataCache.CollectionFieldTypeRow ctRow in metaDataCache.CollectionFieldType.Select(string.Empty, string.Empty, (filter.HasValue ? DataViewRowState.Unchanged | DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent : DataViewRowState.CurrentRows)))
            {
                // Collection rows pass the same state test as above. Each one is traced to the
                // field type that GetFieldTypeRowCoreValues reports, and a row whose field type is
                // missing from the cache is skipped.
                if (filter.HasValue && (ctRow.RowState & filter.Value) != ctRow.RowState)
                    continue;

                int defTypeId;
                int fieldTypeId;
                MetaDataCache.FieldTypeRow fieldRow, collFieldRow;
                FieldDataType fieldType;
                bool isSerializedAsBinary;
                GetFieldTypeRowCoreValues(ctRow, "FieldTypeCollectionFieldType", "CollectionFieldTypeID",
                                          out collFieldRow, out fieldType, out defTypeId, out fieldTypeId, out isSerializedAsBinary);
                
                fieldRow = metaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
              
                if(fieldRow == null)
                    continue;

                // For a deleted field type, its owning DomainElementFieldType rows are read
                // through the relation's original version. Only the first owner is used from here
                // on.
                MetaDataCache.DomainElementFieldTypeRow[] defTypeRows = fieldRow.RowState == DataRowState.Deleted ? 
                    (MetaDataCache.DomainElementFieldTypeRow[])fieldRow.GetChildRows("FieldTypeDomainElementFieldType", DataRowVersion.Original) : fieldRow.GetDomainElementFieldTypeRows();

                //This should not logically happen, but if it does we dont wantt to break the lorry
                if (defTypeRows.Length <= 0)
                    continue;

                bool supportType = false;
                // The field counts only if its first owner's supported-type links include
                // domTypeRow. For a deleted owner, the links are searched among original rows by
                // its original FieldTypeID, and a deleted link is compared by its original
                // DomainElementTypeID.
                foreach (MetaDataCache.SupportedDomainElementTypeRow supTypeRow in defTypeRows[0].RowState == DataRowState.Deleted ?
                    metaDataCache.SupportedDomainElementType.Select(string.Format(CultureInfo.InvariantCulture, "DomainElementFieldTypeID = {0}", defTypeRows[0]["FieldTypeID", DataRowVersion.Original]), string.Empty, DataViewRowState.OriginalRows) :
                    defTypeRows[0].GetSupportedDomainElementTypeRows())
                {
                    if ((supTypeRow.RowState == DataRowState.Deleted ? (int)supTypeRow["DomainElementTypeID", DataRowVersion.Original] : supTypeRow.DomainElementTypeID) == domTypeRow.DomainElementTypeID)
                    {
                        supportType = true;
                        break;
                    }
                }

                if (!supportType)
                    continue;

                int altTypeId = defTypeRows[0].RowState != DataRowState.Deleted ? defTypeRows[0].AlternativeTypeID :
                                    (int)defTypeRows[0]["AlternativeTypeID", DataRowVersion.Original];

                List<MetaDataCache.DomainElementFieldTypeRow> deftList;

                if (!ret.TryGetValue(altTypeId, out deftList))
                {
                    deftList = new List<MetaDataCache.DomainElementFieldTypeRow>();
                    ret.Add(altTypeId, deftList);
                }
                else //We can get this same defTypeRows if the field is supported as a multi-collection object, bail if that is the case
                {
                    bool previousDefFTFound = false;
                    foreach (MetaDataCache.DomainElementFieldTypeRow deftRow in deftList)
                    {
                        // Owners are compared by FieldTypeID, using the original value for deleted
                        // rows. A field reached through several collection rows, or already added
                        // by the first loop, is therefore listed only once.
                        int checkId = deftRow.RowState == DataRowState.Deleted ? 
                            (int)deftRow["FieldTypeID", DataRowVersion.Original] : deftRow.FieldTypeID;

                        int cFtId = defTypeRows[0].RowState == DataRowState.Deleted ? 
                            (int)defTypeRows[0]["FieldTypeID", DataRowVersion.Original]: defTypeRows[0].FieldTypeID;

                        if (checkId == cFtId)
                        {
                            previousDefFTFound = true;
                            break;
                        }
                    }

                    if (previousDefFTFound)
                        continue;
                }

                deftList.Add(defTypeRows[0]);
            }
            return ret;
        }

        /// <summary>
        /// For a new element type, builds one data table for each alternative that has added field
        /// links. In a sub-schema it goes through ProcessModified instead, which alters data tables
        /// that already exist and creates the missing ones.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "1 extra class")]
        private void CreateAlternativeDataTables(MetaDataCache.DomainElementTypeRow newRow, SchemaVersion schemaVersion)
        {
            if (IsSubSchema())
            {
                ProcessModified(newRow, schemaVersion);
                return;
            }

            IDictionary<int, List<MetaDataCache.DomainElementFieldTypeRow>> altIdFieldListMap =
                        GetFieldPerAlternativeTypeMap(newRow, schemaVersion.MetaDataCache, DataRowState.Added);

            foreach (KeyValuePair<int, List<MetaDataCache.DomainElementFieldTypeRow>> idFieldListPair in altIdFieldListMap)
            {
                CreateAlternativeDataTable(newRow, schemaVersion.MetaDataCache.AlternativeType.FindByAlternativeTypeID(idFieldListPair.Key),
                                           idFieldListPair.Value, null);
            }
        }

        /// <summary>
        /// Applies each field's change in place where it can and returns true only if every field
        /// it counts was handled. Any other field puts its table's name in tablesToRecreate, once
        /// per table, for the caller to rebuild. Deleted and Modified field rows are not handled in
        /// place unless the sub-schema check below skips them.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "1 extra class")]
        private bool AlterAlternativeDataTable(MetaDataCache.DomainElementTypeRow newRow,
            MetaDataCache.AlternativeTypeRow alternativeRow, IEnumerable<MetaDataCache.DomainElementFieldTypeRow> fieldList, out IList<string> tablesToRecreate)
        {
            // The list starts empty so the caller gets a list even when every field is handled.
            tablesToRecreate = new List<string>(0);

            string basicTableName = GetAlternativeDataTableName(alternativeRow.Name, newRow.Name);
            
            bool tablesFullyHandled = true;
            foreach (MetaDataCache.DomainElementFieldTypeRow fieldTypeRow in fieldList)
            {
                bool handled = true;
                if (fieldTypeRow.RowState == DataRowState.Deleted || fieldTypeRow.RowState == DataRowState.Modified)
                {
                    handled = false;
                }
                else if(fieldTypeRow.RowState == DataRowState.Unchanged)
                {
                    // OriginalRows includes deleted links, so an unchanged field that lost a
                    // supported-type link is marked for rebuild.
                    foreach (MetaDataCache.SupportedDomainElementTypeRow cdr in ((MetaDataCache)fieldTypeRow.Table.DataSet).SupportedDomainElementType.Select(
                                string.Format(CultureInfo.InvariantCulture, "DomainElementFieldTypeID = {0}", fieldTypeRow.FieldTypeID),
                                    string.Empty, DataViewRowState.OriginalRows))
                    {
                        if (cdr.RowState == DataRowState.Deleted)
                            handled = false;
                    }

                }
                
                
                MetaDataCache.FieldTypeRow fieldRow; int parentEnumID, fieldTypeId;
                string tableName;
                FieldDataType type; bool isCollectionSerializedAsBinary;
                // The call fills in the field type row, data type and enumerated-member parent ID.
                // A parent ID of 0 places the field in the alternative's basic data table.
                // Otherwise it goes in the member's table, such as Pump_Base_Shape_Circular for
                // element Pump, alternative Base, field Shape and member Circular.
                GetFieldTypeRowCoreValues(fieldTypeRow, "FieldTypeDomainElementFieldType", "FieldTypeID",
                                          out fieldRow, out type, out parentEnumID, out fieldTypeId, out isCollectionSerializedAsBinary);

                if (parentEnumID == 0)
                {
                    tableName = basicTableName;
                }
                else
                {
                    tableName = GetEnumeratedMemberTableName(alternativeRow.Name, newRow.Name,
                                                             (MetaDataCache)fieldRow.Table.DataSet, parentEnumID);
                }

                string alterTable = string.Format(CultureInfo.InvariantCulture,
                                                  "ALTER TABLE `{0}` ", tableName);

                //Check column type changes, if any and which table then handle the copy of all the columns to the new table.
                //If only one table has been changed then we make the change here rather then having to copy all the columns for all the tables
                //Bit of a bastard of a function

                if (IsSubSchema())
                {
                    // In a sub-schema the field is compared with the parent schema's field that
                    // has the same alternative name and field name. If the parent's definition
                    // needs no rebuild, the field is skipped with continue and does not affect the
                    // return value. If the definition differs, the table is rebuilt. A deleted
                    // field must match the parent's data type and default value.
                    MetaDataCache parentMds = GetParentSchemaMetaData().MetaDataCache;

                    MetaDataCache.AlternativeTypeRow[] alternativeTypeRows = (MetaDataCache.AlternativeTypeRow[])
                            parentMds.AlternativeType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'",
                                fieldTypeRow.RowState == DataRowState.Deleted ? alternativeRow.Name : fieldTypeRow.AlternativeTypeRow.Name));

                    // The parent's field is looked up only when exactly one parent alternative has
                    // that name; otherwise the field takes the normal path.
                    if (alternativeTypeRows.Length == 1)
                    {
                        MetaDataCache.DomainElementFieldTypeRow parentDefRow = parentMds.DomainElementFieldType.FindByAlternativeTypeIDName(alternativeTypeRows[0].AlternativeTypeID,
                            fieldTypeRow.RowState == DataRowState.Deleted ? (string)fieldTypeRow["Name", DataRowVersion.Original] : fieldTypeRow.Name);
                        //We need to handle type changes when dealing with sub-schemas
                        if (parentDefRow != null)
                        {
                            if (fieldTypeRow.RowState == DataRowState.Deleted
                                    ? parentDefRow.FieldTypeRow.FieldDataType == (int)type && parentDefRow.FieldTypeRow.DefaultValue == fieldRow["DefaultValue", DataRowVersion.Original] as string
                                    : !DoesFieldTypeChangeNeedTableRecreation(parentDefRow.FieldTypeRow, fieldTypeRow.FieldTypeRow))
                                continue;
                            
                            handled = false;
                        }
                    }
                }

                //Add the new fields here
                if (handled)
                {
                    // Simple fields and binary-serialized collections become columns. A missing
                    // target table is created with its key columns, and an existing one is
                    // extended with ADD COLUMN.
                    if (type != FieldDataType.Collection || fieldRow.IsSerializedAsBinary)
                    {
                        StringBuilder ddlSb = new StringBuilder();
                        bool fieldExists = SqliteLibrary.TableExists(Connection, tableName);
                        if (!fieldExists)
                        {
                            alterTable = string.Format(CultureInfo.InvariantCulture,
                                                       "CREATE TABLE `{0}` (`DomainElementID` INTEGER NOT NULL, `AlternativeID` INTEGER NOT NULL, ", tableName);
                            ddlSb.Append(alterTable);
                        }
                        else
                        {
                            ddlSb.Append(alterTable);
                            ddlSb.Append("ADD COLUMN ");
                        }

                        StringBuilder indexDdlSb = new StringBuilder();
                        AddDdlForField(ddlSb, fieldTypeRow.Name, fieldRow);
                        if (type == FieldDataType.Referenced)
                        {
                            // For a Referenced field the trailing separator becomes a space, so
                            // AddDdlForReferencedField's text follows the column definition
                            // directly. The column also gets an index.
                            ddlSb.Remove(ddlSb.Length - 2, 2);
                            ddlSb.Append(' ');
                            AddDdlForReferencedField(ddlSb, fieldTypeRow.Name, fieldRow, false);
                            indexDdlSb.Append(string.Format(CultureInfo.InvariantCulture,
                                "CREATE INDEX IF NOT EXISTS `{0}_{1}_IDX` ON {0} ({1});", tableName, fieldTypeRow.Name));
                        }

                        bool fieldFound = false;
                        if (!fieldExists)
                        {
                            // A newly created table keys on (DomainElementID, AlternativeID) and
                            // cascades deletes and key updates from the alternative's basic data
                            // table.
                            ddlSb.Append(string.Format(CultureInfo.InvariantCulture,
                                "CONSTRAINT `{0}_PK` PRIMARY KEY (DomainElementID, AlternativeID), ", tableName));

                            ddlSb.Append(string.Format(CultureInfo.InvariantCulture,
                                "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (DomainElementID, AlternativeID) REFERENCES {1} (DomainElementID, AlternativeID) ON DELETE CASCADE ON UPDATE CASCADE)", tableName, basicTableName));
                        }
                        else
                        {
                            // For an existing table the separator is trimmed, and the statement
                            // runs only if the column is not already there, so a repeated pass
                            // does not fail on a duplicate column.
                            ddlSb.Remove(ddlSb.Length - 2, 2);
                            string fieldType;
                            fieldFound = SqliteLibrary.TableFieldExists(Connection, tableName, fieldTypeRow.Name, out fieldType);
                        }

                        ddlSb.Append(';');

                        if (!fieldFound)
                        {
                            ExecuteDdlScripts(ddlSb, indexDdlSb);
                        }
                        
                        // When the field's enumerated-member parent changed, its values are copied
                        // from the old member table into the current target. The copy goes row by
                        // row with a parameterized UPDATE matched on both keys. Only a move back
                        // into the basic table is carried out; a move into a member table throws
                        // NotImplementedException.
                        if (fieldRow.RowState == DataRowState.Modified && 
                                    parentEnumID != (int)fieldRow["EnumeratedTypeMemberParentID", DataRowVersion.Original])
                        {
                            const string sqlSelect = "SELECT DomainElementID, AlternativeID, {0} FROM {1}";
                            const string sqlInsert = "UPDATE {0} SET {1} = @FieldValue WHERE DomainElementID = @DomainElementID AND AlternativeID = @AlternativeID;";

                            string sourceTableName;
                            string destTableName;
                            
                            //Copy previous data over to new table/column
                            if (parentEnumID == 0)
                            {
                                sourceTableName = GetEnumeratedMemberTableName(alternativeRow.Name, newRow.Name, (MetaDataCache)fieldRow.Table.DataSet, 
                                    (int)fieldRow["EnumeratedTypeMemberParentID", DataRowVersion.Original]);
                                destTableName = tableName;
                            }
                            else
                            {
                                throw new NotImplementedException();
                            }
                            
                            using (SQLiteCommand cmdSel = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, sqlSelect, fieldTypeRow.Name, sourceTableName), Connection))
                            {
                                using (SQLiteCommand cmdInsert = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, sqlInsert, destTableName, fieldTypeRow.Name), Connection))
                                {
                                    cmdInsert.Parameters.Add(new SQLiteParameter("@FieldValue", SqliteLibrary.GetDbType(type )));
                                    cmdInsert.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
                                    cmdInsert.Parameters.Add(new SQLiteParameter("@AlternativeID", DbType.Int32));

                                    using (DbDataReader insertReader = cmdSel.ExecuteReader())
                                    {
                                        while (insertReader.Read())
                                        {
                                            cmdInsert.Parameters["@DomainElementID"].Value = insertReader.GetInt32(0);
                                            cmdInsert.Parameters["@AlternativeID"].Value = insertReader.GetInt32(1);
                                            cmdInsert.Parameters["@FieldValue"].Value = insertReader.GetValue(2);
                                            // Each UPDATE must change exactly one row; a source
                                            // row with no matching destination row throws
                                            // ArgumentException.
                                            if (1 != cmdInsert.ExecuteNonQuery())
                                                throw new ArgumentException();

                                        }
                                    }
                                }
                            }

                            //This case is basically a rename operation in that we don't need to copy 
                            //everything else over so we take it in the null case as handled specially
                            // for instance pipesize in circular -> rect
                            handled = false;
                            
                            // The old member table is queued for rebuild once, and the cleared
                            // flag makes the method return false.
                            if(!tablesToRecreate.Contains(sourceTableName))
                                tablesToRecreate.Add(sourceTableName);
                        }
                    }
                    else if (fieldRow.IsSerializedAsBinary == false)
                    {
                        // handle more complex collection DE's
                        string cTableName = GetCollectionTableName(alternativeRow.Name, newRow.Name, fieldTypeRow.Name);
                        // A non-binary collection lives in its own table. An existing table gets
                        // new columns for added child field types, and a missing one is created
                        // from GetBasicDdlForNewCollectionField. In a sub-schema an existing
                        // collection table is left as it is and the field is skipped.
                        bool fieldTableExists = SqliteLibrary.TableExists(Connection, cTableName);

                        if (IsSubSchema() && fieldTableExists)
                            continue;
                        
                        if (fieldTableExists)
                        {
                            MetaDataCache mds = (MetaDataCache)fieldTypeRow.Table.DataSet;

                            //Deal with collection changes for existing rows.
                            foreach (MetaDataCache.FieldTypeRow colChildRow in mds.FieldType.Select(
                                            string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", fieldTypeRow.FieldTypeID),
                                                string.Empty, (DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent)))
                            {
                                if ((colChildRow.RowState & DataRowState.Deleted) == DataRowState.Deleted ||
                                    (colChildRow.RowState & DataRowState.Modified) == DataRowState.Modified)
                                {
                                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "AlterAlternativeDataTable", "Schema-update operation not implemented");
                                }
                                else if (colChildRow.EnumeratedTypeMemberParentID != 0)
                                {
                                    //This could introduce an issue where coll change could require drop of previous but no one does ths
                                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "AlterAlternativeDataTable", "Schema-update operation not implemented");
                                }
                                else
                                {
                                    // A plain added child field becomes a column of the collection
                                    // table, named by its first CollectionFieldType row.
                                    MetaDataCache.CollectionFieldTypeRow[] collRow = colChildRow.GetCollectionFieldTypeRows();
                                    StringBuilder ddl = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ADD COLUMN ", cTableName));
                                    AddDdlForField(ddl, collRow[0].Name, colChildRow);
                                    ddl.Remove(ddl.Length - 2, 2);
                                    ExecuteDdlScripts(ddl);
                                }
                            }
                        }
                        else
                        {
                            // All statements returned for the new collection field are run
                            // together, with DomainElementID and AlternativeID passed as the key
                            // column names.
                            List<StringBuilder> bulkCreationSb = new List<StringBuilder>();

                            foreach (KeyValuePair<string, StringBuilder> ddlPair in
                                        GetBasicDdlForNewCollectionField(fieldRow, GetNestedCollectionTableBaseName(alternativeRow.Name, newRow.Name), cTableName, tableName,
                                            new string[] { "DomainElementID", "AlternativeID" }))
                            {
                                bulkCreationSb.Add(ddlPair.Value);
                            }

                            ExecuteDdlScripts(bulkCreationSb);
                        }
                    }
                }
                else if (!tablesToRecreate.Contains(tableName))
                    tablesToRecreate.Add(tableName);

                // A field counts as handled unless a case above cleared the flag; fields skipped
                // with continue leave the result unchanged.
                tablesFullyHandled &= handled;
            }

            return tablesFullyHandled;

        }

        /// <summary>
        /// Builds and runs the DDL for an alternative's data table, its enumerated-member tables,
        /// its collection tables and their indexes from the given fields. With tablesToRecreate
        /// null every table is created; otherwise only the named ones are. Returns false, and runs
        /// nothing, when no field reached a table.
        /// </summary>
        private bool CreateAlternativeDataTable(MetaDataCache.DomainElementTypeRow newRow,
            MetaDataCache.AlternativeTypeRow alternativeRow, List<MetaDataCache.DomainElementFieldTypeRow> fieldList, IList<string> tablesToRecreate)
        {
            string tableName = GetAlternativeDataTableName(alternativeRow.Name, newRow.Name);


            
            List<StringBuilder> bulkCreationSb = new List<StringBuilder>();
            Dictionary<int, KeyValuePair<StringBuilder[], string>> enumIdDdlMap = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();

            StringBuilder createTableDdlSb = new StringBuilder();
            createTableDdlSb.Append(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` " +
                "(DomainElementID INTEGER NOT NULL, AlternativeID INTEGER NOT NULL, ", tableName));

            // The list keeps the StringBuilder itself, so columns and constraints appended later
            // are part of the statement when it runs.
            if (tablesToRecreate == null || tablesToRecreate.Contains(tableName))
                bulkCreationSb.Add(createTableDdlSb);

            List<StringBuilder> fkIndexSbList = new List<StringBuilder>();

            int actualMembers = 0;
            StringBuilder fkSb = new StringBuilder();

            foreach (MetaDataCache.DomainElementFieldTypeRow fieldTypeRow in fieldList)
            {
                if (fieldTypeRow.RowState == DataRowState.Deleted || fieldTypeRow.RowState == DataRowState.Detached)
                    continue;   // deleted or detached fields don't need ddl changes or updates.
                
                MetaDataCache.FieldTypeRow fieldRow = fieldTypeRow.FieldTypeRow;
                FieldDataType type = (FieldDataType)fieldRow.FieldDataType;

                StringBuilder tableSb;
                StringBuilder fkTableSb;
                string actualTableName;

                // first off let's determine what table we're going to put the field in.
                if (fieldRow.EnumeratedTypeMemberParentID == 0)
                {
                    tableSb = createTableDdlSb;
                    fkTableSb = fkSb;
                    actualTableName = tableName;
                }
                else
                {
                    // Fields under an enumerated member go to that member's table. Each member's
                    // CREATE builder and constraint builder are made once and kept by member ID
                    // together with the table name.
                    KeyValuePair<StringBuilder[], string> ptrBuilderPair;
                    if (!enumIdDdlMap.TryGetValue(fieldRow.EnumeratedTypeMemberParentID, out ptrBuilderPair))
                    {
                        string alternativeTableName = GetEnumeratedMemberTableName(alternativeRow.Name, newRow.Name, (MetaDataCache)fieldRow.Table.DataSet, fieldRow.EnumeratedTypeMemberParentID);

                        ptrBuilderPair = new KeyValuePair<StringBuilder[], string>(new StringBuilder[] { new StringBuilder(), new StringBuilder() }, alternativeTableName);

                        ptrBuilderPair.Key[0].Append(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` " +
                            "(`DomainElementID` INTEGER NOT NULL, `AlternativeID` INTEGER NOT NULL, ", alternativeTableName));
                        enumIdDdlMap.Add(fieldRow.EnumeratedTypeMemberParentID, ptrBuilderPair);

                        // In a sub-schema an existing member table is not created again and this
                        // field is skipped. The map entry stays, so later fields of that member
                        // append to a builder that is not queued.
                        if (IsSubSchema() && SqliteLibrary.TableExists(Connection, alternativeTableName))
                            continue;
                        else if (tablesToRecreate == null || tablesToRecreate.Contains(alternativeTableName))
                            bulkCreationSb.Add(ptrBuilderPair.Key[0]);
                    }

                    tableSb = ptrBuilderPair.Key[0];
                    fkTableSb = ptrBuilderPair.Key[1];
                    actualTableName = ptrBuilderPair.Value;
                }

                // now that we have our target table, I'm free and clear to do
                // any logic I want to that table.
                if (type != FieldDataType.Collection || fieldRow.IsSerializedAsBinary)
                {
                    AddDdlForField(tableSb, fieldTypeRow.Name, fieldRow);
                    if (type == FieldDataType.Referenced)
                    {
                        AddDdlForReferencedField(fkTableSb, fieldTypeRow.Name, fieldRow, true);
                        fkIndexSbList.Add(new StringBuilder(string.Format(CultureInfo.InvariantCulture, "CREATE INDEX IF NOT EXISTS `{0}_{1}_IDX` ON {0} ({1});", actualTableName, fieldTypeRow.Name)));
                    }
                }
                else//Collection
                {
                    # region collection handling
                    // A non-binary collection gets separate tables from
                    // GetBasicDdlForNewCollectionField, filtered by the table names it returns
                    // when tablesToRecreate is given. It also gets an index on (AlternativeID,
                    // DomainElementID).
                    string cTableName = GetCollectionTableName(alternativeRow.Name, newRow.Name, fieldTypeRow.Name);

                    if (IsSubSchema() && SqliteLibrary.TableExists(Connection, cTableName))
                        continue;

                    foreach (KeyValuePair<string, StringBuilder> ddlPair in
                                GetBasicDdlForNewCollectionField(fieldRow, GetNestedCollectionTableBaseName(alternativeRow.Name, newRow.Name), cTableName, actualTableName,
                                                    new[] { "DomainElementID", "AlternativeID" }))
                    {
                        if (tablesToRecreate == null || tablesToRecreate.Contains(ddlPair.Key))
                            bulkCreationSb.Add(ddlPair.Value);
                    }

                    fkIndexSbList.Add(new StringBuilder(string.Format(CultureInfo.InvariantCulture, "CREATE INDEX IF NOT EXISTS `{0}_IDX` ON {0} (AlternativeID, DomainElementID);", cTableName)));
                    #endregion
                }
                // Counts the fields that reached a table; deleted, detached and skipped fields do
                // not count.
                actualMembers++;
            }

            // When no field needed a table or column, nothing is created, not even the basic data
            // table.
            if (actualMembers == 0)
                return false;
            
            // Each member table gets its composite primary key, a foreign key to the basic data
            // table that cascades deletes and key updates, and its closing parenthesis.
            foreach (KeyValuePair<int, KeyValuePair<StringBuilder[], string>> idBuilderTablePair in enumIdDdlMap)
            {
                StringBuilder createEnumTableDdlSb = idBuilderTablePair.Value.Key[0];
                StringBuilder fkEnumSb = idBuilderTablePair.Value.Key[1];
                fkEnumSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_PK` PRIMARY KEY (DomainElementID, AlternativeID), ", idBuilderTablePair.Value.Value));

                fkEnumSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (DomainElementID, AlternativeID) REFERENCES {0} (DomainElementID, AlternativeID) ON DELETE CASCADE ON UPDATE CASCADE);",
                    tableName, idBuilderTablePair.Value.Value));

                createEnumTableDdlSb.Append(fkEnumSb.ToString());
            }

            // The basic data table keys on (DomainElementID, AlternativeID) and references the
            // element table, which is named by the element type name, with cascade delete.
            fkSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_PK` PRIMARY KEY (DomainElementID, AlternativeID), ", tableName));
            fkSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (DomainElementID) REFERENCES {0} (DomainElementID) ON DELETE CASCADE, ", newRow.Name, tableName));


            MetaDataCache.DomainElementTypeDataTable deTypeDataTable = (MetaDataCache.DomainElementTypeDataTable)newRow.Table;
            MetaDataCache.DomainElementTypeRow searchRow = newRow;


            // Walks up the parent chain to the nearest ancestor whose data table for this
            // alternative exists, and adds a composite foreign key to it. Example: for a type
            // under Pump, which is under Equipment, in alternative Base, Pump_Base_Data is used if
            // present, otherwise Equipment_Base_Data. With neither present, no such key is added.
            // This lookup is why ApplyChanges handles parents first.
            while (!searchRow.IsParentIDNull() && searchRow.ParentID != 0)
            {
                searchRow = deTypeDataTable.FindByDomainElementTypeID(searchRow.ParentID);

                string parentDataTableName = GetAlternativeDataTableName(alternativeRow.Name, searchRow.Name);
                if (SqliteLibrary.TableExists(Connection, parentDataTableName))
                {
                    fkSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (DomainElementID, AlternativeID) REFERENCES {0} (DomainElementID, AlternativeID) ON DELETE CASCADE ON UPDATE CASCADE, ", parentDataTableName, tableName));
                    break;
                }
            }

            // The constraint to HMIAlternative comes last and closes the column list.
            fkSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `HMIAlternative_{0}_FK1` FOREIGN KEY (AlternativeID) REFERENCES HMIAlternative (AlternativeID) ON DELETE CASCADE);", tableName));

            createTableDdlSb.Append(fkSb.ToString());

            //Add the indecies for the comlumns
            bulkCreationSb.AddRange(fkIndexSbList);

            // The indexes follow every CREATE TABLE in the batch, so their tables exist when they
            // run.
            ExecuteDdlScripts(bulkCreationSb);

            return true;
        }
        
        /// <summary>
        /// The element table is named by the element type name unchanged, which is also what the
        /// data tables' foreign keys reference.
        /// </summary>
        public static string GetDomainElementTableName(string domainElementTypeName)
        {
            return domainElementTypeName;
        }

        /// <summary>
        /// Example: alternative Base and element Pump give Pump_Base; the element name comes first
        /// even though the alternative is the first parameter.
        /// </summary>
        public static string GetNestedCollectionTableBaseName(string alternativeTypeName, string domainElementTypeName)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", domainElementTypeName, alternativeTypeName);
        }

        /// <summary>
        /// Example: alternative Base and element Pump give Pump_Base_Data, the table that
        /// ProcessModified checks for and renames aside.
        /// </summary>
        public static string GetAlternativeDataTableName(string alternativeTypeName, string domainElementTypeName)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_Data", domainElementTypeName, alternativeTypeName);
        }

        /// <summary>
        /// Takes the field name from the field that owns the member's field type. A field owned
        /// directly by a domain element gives its own name; a field inside a collection gives the
        /// owning collection field's name joined to the member's collection field name. Example:
        /// direct field Shape with member Circular gives Pump_Base_Shape_Circular, and inside
        /// collection Nozzles it gives Pump_Base_Nozzles_Shape_Circular.
        /// </summary>
        public static string GetEnumeratedMemberTableName(string alternativeTypeName, string domainElementTypeName, MetaDataCache metaDataCache, int enumMemberId)
        {
            MetaDataCache.EnumeratedTypeMemberRow enumMemberRow = metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumMemberId);

            string enumFieldName;
            MetaDataCache.DomainElementFieldTypeRow[] defTypeRows = enumMemberRow.FieldTypeRow.GetDomainElementFieldTypeRows();
            if (defTypeRows.Length != 0)
            {
                enumFieldName = defTypeRows[0].Name;
            }
            else
            {
                MetaDataCache.FieldTypeRow collectionFieldTypeRow = enumMemberRow.FieldTypeRow;
                MetaDataCache.FieldTypeRow parentFieldTypeRow = metaDataCache.FieldType.FindByFieldTypeID(collectionFieldTypeRow.CollectionFieldTypeID);
                enumFieldName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", parentFieldTypeRow.GetDomainElementFieldTypeRows()[0].Name, collectionFieldTypeRow.GetCollectionFieldTypeRows()[0].Name);
            }

            return GetEnumeratedMemberTableName(alternativeTypeName, domainElementTypeName, enumFieldName, enumMemberRow.Name);
        }

        /// <summary>
        /// Example: Base, Pump, Shape and Circular give Pump_Base_Shape_Circular.
        /// </summary>
        public static string GetEnumeratedMemberTableName(string alternativeTypeName, string domainElementTypeName, string enumFieldName, string enumMemberName)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}", domainElementTypeName, alternativeTypeName, enumFieldName, enumMemberName);
        }

        /// <summary>
        /// Example: Base, Pump and Nozzles give Pump_Base_Nozzles.
        /// </summary>
        public static string GetCollectionTableName(string alternativeTypeName, string domainElementTypeName, string collectionFieldName)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", domainElementTypeName, alternativeTypeName, collectionFieldName);
        }
    }
}
