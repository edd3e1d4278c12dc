/*
 * Reads and writes one collection field's items for the elements of one domain element type,
 * limited to a single alternative and held in SQLite tables. Initialize must run before use: it
 * stores the alternative, clears the cached add-command name and works out whether the alternative
 * has a parent. In a child alternative, Add, SetValue, Delete and SetValues first copy the
 * inherited record into this alternative and then hand the change to the base class. Reads,
 * statistics and bulk updates are built by SQL generator classes over the alternative's data
 * table, the collection table and the enumerated-member tables. Each change is also written to
 * DomainElementChangeLogger.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.OOP.Data;
using Syrofen.SQLite;
using System.Globalization;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Also implements IAlternativeCrossElementFieldListManagerDataBroker. Every item row it
    /// inserts or selects is keyed by DomainElementID and AlternativeID.
    /// </summary>
    public class SqliteAlternativeCrossElementFieldListManagerDataBroker : SqliteCrossElementFieldListManagerDataBrokerBase, IAlternativeCrossElementFieldListManagerDataBroker
    {
        /// <summary>
        /// Holds zero until Initialize sets it. Many SQL strings embed this value.
        /// </summary>
        public int AlternativeID
        {
            get { return alternativeID; }
        }

        /// <summary>
        /// A field with no enumerated-type parent (parent ID 0) lives in the collection table
        /// itself. Any other field lives in the sub-collection table of its parent member.
        /// </summary>
        public override string GetTableName(int fieldTypeId)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
            if (row.EnumeratedTypeMemberParentID == 0)
            {
                return CollectionTableName;
            }
            else
            {
                return SqliteSchemaUpdaterBase.GetSubCollectionEnumeratedMemberTableName(CollectionTableName, MetaDataCache, row.EnumeratedTypeMemberParentID);
            }
        }

        /// <summary>
        /// alternativeID is assigned first because the isChildAlternative lookup and
        /// BaseAddCommandName both read it. baseAddCommandName is cleared so the next read rebuilds
        /// it with the new ID. The two-argument Initialize is called last.
        /// </summary>
        public void Initialize(int alternativeID, SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            this.alternativeID = alternativeID;
            baseAddCommandName = null;
            isChildAlternative = DataConnection.AlternativeManagerDataBroker(DomainElementCollectionFieldType.AlternativeType.Id)
                .GetParentID(AlternativeID) != 0;
            Initialize(sortContexts, filterContexts);
        }

        /// <summary>
        /// In a child scenario an inherited record is copied locally first. Its count is set to the
        /// number of copied items before base.Add increments it.
        /// </summary>
        public override int Add(int elementID)
        {
            // Only a child alternative whose record for this element is still inherited is copied.
            // A local record or a root alternative goes straight to logging and base.Add. For
            // example, 3 inherited items give a count of 3, which base.Add then raises.
            if (isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal(elementID, AlternativeID))
            {
                AlternativeRecordDataBroker.MakeRecordLocal(elementID, AlternativeID);
                AlternativeRecordDataBroker.SetValue(elementID, AlternativeID, CollectionCountFieldType.Id, GetItemIDsForElementID(elementID).Count);
            }
            // Logged before the row is inserted. The single-index Delete instead logs after
            // removing.
            DomainElementChangeLogger.WriteCollectionValueAdd(elementID, AlternativeID, GetAlternativeTypeID(), DomainElementCollectionFieldType);
            return base.Add(elementID);
        }

        public override void SetValue(int index, int fieldTypeId, string fieldTypeName, object value)
        {
            // Key is the item ID and Value is the element ID of the row at this index.
            KeyValuePair<int, int> idPair = GetItemIDElementIDPair(index);
            int itemID = idPair.Key;
            int elementID = idPair.Value;
            if (isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal(elementID, AlternativeID))
            {
                // Copies the inherited record first so the base write has this alternative's copy
                // to change. It also fills ModifiedItemIDMap with the old-to-new item IDs.
                MakeRecordLocalImpl(elementID, index, ref itemID);
            }
            base.SetValue(index, fieldTypeId, fieldTypeName, value);
            DomainElementChangeLogger.WriteDomainElementEdit(elementID, AlternativeID, GetAlternativeTypeID(), fieldTypeName, value);
        }

        public override void Delete(int index)
        {
            KeyValuePair<int, int> idPair = GetItemIDElementIDPair(index);
            int elementID = idPair.Value;
            if (isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal(elementID, AlternativeID))
            {
                // Starts at 0, so MakeRecordLocalImpl matches no item unless one has ID 0. It then
                // falls back to re-reading the item ID at this index. The value is not read
                // afterwards.
                int itemID = 0;
                MakeRecordLocalImpl(elementID, index, ref itemID);
            }
            base.Delete(index);
            DomainElementChangeLogger.WriteCollectionValueDelete(elementID, AlternativeID, GetAlternativeTypeID(), DomainElementCollectionFieldType);
        }

        /// <summary>
        /// Every index is localized and logged before one base.Delete removes them all. An index
        /// listed twice is logged twice.
        /// </summary>
        public override void Delete(HmIDCollection indices)
        {
            for (int i = 0; i < indices.Count; i++)
            {
                int index = indices[i];
                KeyValuePair<int, int> idPair = GetItemIDElementIDPair(index);
                int elementID = idPair.Value;
                if (isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal(elementID, AlternativeID))
                {
                    int itemID2 = 0;
                    MakeRecordLocalImpl(elementID, index, ref itemID2);
                }
                DomainElementChangeLogger.WriteCollectionValueDelete(elementID, AlternativeID, GetAlternativeTypeID(), DomainElementCollectionFieldType);
            }
            base.Delete(indices);
        }

        public override void SetValues(string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
        {
            // Copies every inherited record with a non-zero count in one pass, because the bulk
            // update touches many elements at once.
            MakeAllLocal();
            IFieldType fieldType = DomainElementCollectionFieldType.CollectionFieldType(fieldTypeName);
            if (fieldType.IsEnumeratedMemberField)
            {
                // The UPDATE built by SetValuesCommandTextDelegate targets member-table rows by
                // DomainElementID. Items with no row there would be skipped, so missing rows for
                // this one field are created first.
                CheckForLazyInitializedRows(null, filterContextCollection, new[] { fieldType.Id });
            }
            base.SetValues(fieldTypeName, operation, value, filterContextCollection);
        }

        /// <summary>
        /// The count field is found on the alternative type by appending "Count" to the collection
        /// field's name. For example, collection "Parts" uses field "PartsCount".
        /// </summary>
        public SqliteAlternativeCrossElementFieldListManagerDataBroker(
            ISqliteDataConnection dataConnection,
            int domainElementTypeID,
            IDomainElementFieldType collectionFieldType)
            : base(dataConnection, collectionFieldType, collectionFieldType.AlternativeType.FieldType(collectionFieldType.Name + "Count"))
        {
            this.domainElementTypeID = domainElementTypeID;
        }

        /// <summary>
        /// Member tables key their rows by a column of this name. It holds the collection's ItemID,
        /// as the join in CheckForLazyInitializedRowsImpl shows.
        /// </summary>
        protected override string EnumTableFieldIDName
        {
            get { return "DomainElementID"; }
        }

        /// <summary>
        /// The add SQL embeds AlternativeID, so the cached name carries it too. For example, base
        /// name "Add" and alternative 7 give "Add7". Initialize resets the cache.
        /// </summary>
        protected override string BaseAddCommandName
        {
            get
            {
                if (baseAddCommandName == null)
                {
                    baseAddCommandName = base.BaseAddCommandName + AlternativeID;
                }
                return baseAddCommandName;
            }
        }

        /// <summary>
        /// Created on first use for the alternative type and the nearest base element type that
        /// supports it. Initialize does not reset it, since neither argument depends on
        /// AlternativeID.
        /// </summary>
        protected IAlternativeRecordDataBroker AlternativeRecordDataBroker
        {
            get
            {
                if (alternativeRecordDataBroker == null)
                {
                    int alternativeTypeID = DomainElementCollectionFieldType.AlternativeType.Id;
                    alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(
                        alternativeTypeID,
                        DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, alternativeTypeID));
                }
                return alternativeRecordDataBroker;
            }
        }

        /// <summary>
        /// For each distinct member table among the given fields, finds the non-deleted items of
        /// this alternative that have no row there (LEFT JOIN … IS NULL) and inserts one with
        /// DomainElementID set to the ItemID.
        /// </summary>
        protected override void CheckForLazyInitializedRowsImpl(HmIDCollection fieldIds)
        {
            // Used as a set so each member table is scanned only once, however many of its fields
            // are passed. The collection table is skipped because its rows always exist.
            Dictionary<string, bool> tableNames = new Dictionary<string, bool>();
            for (int i = 0; i < fieldIds.Count; ++i)
            {
                int fieldTypeId = fieldIds[i];
                string tableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(fieldTypeId, DomainElementTypeID);
                if (tableName != CollectionTableName && !tableNames.ContainsKey(tableName))
                {
                    tableNames.Add(tableName, true);

                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT {0}.ItemID FROM ");
                    sql.Append("{0} LEFT JOIN {1} ON ");
                    sql.Append("{0}.ItemID = {1}.DomainElementID, HMIAlternative, HMIDomainElement ");
                    sql.Append("WHERE HMIAlternative.AlternativeID = {0}.AlternativeID AND HMIDomainElement.DomainElementID = {0}.DomainElementID AND {1}.DomainElementID IS NULL AND HMIAlternative.AlternativeID = {2} AND HMIDomainElement.IsDeleted = {3};");
                    // The {n} markers are replaced as plain text, not through string.Format. Each
                    // marker may therefore appear more than once.
                    sql.Replace("{0}", CollectionTableName);
                    sql.Replace("{1}", tableName);
                    sql.Replace("{2}", AlternativeID.ToString(CultureInfo.InvariantCulture));
                    sql.Replace("{3}", SqliteLibrary.FalseKeyword);

                    using (SQLiteCommand cmd = NewCommand(sql.ToString()))
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        // The insert command is built only when at least one missing row exists.
                        // It is then reused for every row the reader returns.
                        if (reader.Read())
                        {
                            string insertCommandText = string.Format(CultureInfo.InvariantCulture,
                                "INSERT INTO {0} (DomainElementID) VALUES (@ItemID);", tableName);

                            IDbDataParameter param;

                            using (SQLiteCommand insertCommand = NewCommand(insertCommandText))
                            {
                                AddParameter(insertCommand, "@ItemID", DbType.Int32);

                                do
                                {
                                    param = insertCommand.Parameters["@ItemID"];
                                    param.Value = reader.GetInt32(0);
                                    // Each insert must add exactly one row. Otherwise an
                                    // ArgumentException aborts the rest of the scan.
                                    if (1 != insertCommand.ExecuteNonQuery())
                                    {
                                        throw new System.ArgumentException();
                                    }
                                } while (reader.Read());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The statistics query covers this element type and all its child types. The alternative
        /// data table is named from the alternative type and the base type that supports it.
        /// </summary>
        protected override string GetStatisticValuesQueryText(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes)
        {
            int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id);
            string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID));
            // ChildIDs does not include the type itself, so it is added here.
            HmIDCollection elementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
            elementTypeIDs.Add(DomainElementTypeID);
            SqliteFilterContextAlternativeCrossCollectionStatsSQLGenerator sqlGenerator =
                new SqliteFilterContextAlternativeCrossCollectionStatsSQLGenerator(
                    alternativeTableName, CollectionTableName, (IDomainElementFieldType)CollectionFieldType, elementTypeIDs, AlternativeID, ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(1)).GetAlternativeParentIDs);

            return sqlGenerator.SelectFilteredStatisticsQueryText(statTypes, fieldTypeName, ActiveFilterContexts);
        }

        /// <summary>
        /// Each key is an amount subtracted from the cached count of every element in its ID list,
        /// limited to this alternative. For example, key 2 with elements 5 and 9 lowers both counts
        /// by 2.
        /// </summary>
        protected override void BulkUpdateCachedCounts(IDictionary<int, HmIDCollection> offsetCountToIdsMap)
        {
            int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id);
            string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID));

            foreach (KeyValuePair<int, HmIDCollection> pair in offsetCountToIdsMap)
            {
                using (SQLiteCommand cmd = NewCommand(string.Format(CultureInfo.InvariantCulture,
                    "UPDATE {0} SET {1} = {1} - {2} WHERE {0}.DomainElementID IN ({3}) AND {0}.AlternativeID = {4}",
                    alternativeTableName,
                    CollectionCountFieldType.Name,
                    pair.Key,
                    StringLibrary.ToCsv(pair.Value),
                    AlternativeID)))
                {
                    // The UPDATE must touch one row per listed ID. A missing or extra match throws
                    // ArgumentException.
                    if (pair.Value.Count != cmd.ExecuteNonQuery())
                    {
                        throw new System.ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the count, adds the increment and writes it back through a record broker for
        /// DomainElementTypeID. For example, count 3 with increment -1 stores 2. The log context is
        /// set before the write so the edit is attributed to this element type.
        /// </summary>
        protected override void UpdateCollectionCachedCount(int elementID, int increment)
        {
            IDomainElementFieldType cfType = (IDomainElementFieldType)CollectionFieldType;
            IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(cfType.AlternativeType.Id, DomainElementTypeID);
            int count = (int)alternativeRecordDataBroker.GetValue(elementID, AlternativeID, CollectionCountFieldType.Id);
            count += increment;
            DomainElementChangeLogger.WriteDomainElementTypeLogContext(elementID, DomainElementTypeID);
            alternativeRecordDataBroker.SetValue(elementID, AlternativeID, CollectionCountFieldType.Id, count);
        }

        /// <summary>
        /// Only the element ID is a parameter. The alternative ID is written into the text, which
        /// is why BaseAddCommandName differs per alternative.
        /// </summary>
        protected override string AddItemQueryText(CommandTextContext context, out DbParameter[] parameters)
        {
            parameters = new DbParameter[] { NewParameter("@ElementID", DbType.Int32) };
            return string.Format(CultureInfo.InvariantCulture,
                "INSERT INTO {0} (DomainElementID, AlternativeID) VALUES (@ElementID, {1});",
                CollectionTableName, AlternativeID);
        }

        /// <summary>
        /// Named from the alternative type, the base element type that supports it and the
        /// collection field.
        /// </summary>
        protected override string GetCollectionTableName()
        {
            IDomainElementFieldType cfType = (IDomainElementFieldType)CollectionFieldType;
            int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id);
            return SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(cfType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID), cfType.Name);
        }

        /// <summary>
        /// Missing member-table rows for the active sort and filter fields are created before
        /// querying. Without them, items with no row would not be joined.
        /// </summary>
        protected override SQLiteCommand NewCrossElementCommand(out IDictionary<string, int> fieldNameToRecordsetIndexMap)
        {
            CheckForLazyInitializedRows(ActiveSortContexts, ActiveFilterContexts);
            string collectionTableName = CollectionTableName;
            int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id);
            string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID));
            HmIDCollection elementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
            elementTypeIDs.Add(DomainElementTypeID);
            SqliteFilterContextAlternativeCrossCollectionSQLGenerator sqlGenerator =
                new SqliteFilterContextAlternativeCrossCollectionSQLGenerator(
                    alternativeTableName, collectionTableName, DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState, (IDomainElementFieldType)CollectionFieldType, elementTypeIDs, AlternativeID, ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(DomainElementCollectionFieldType.AlternativeType.Id)).GetAlternativeParentIDs);

            return NewCommand(sqlGenerator.SelectFilteredCrossCollectionQueryText(ActiveSortContexts, ActiveFilterContexts,
                out fieldNameToRecordsetIndexMap));
        }

        /// <summary>
        /// Resolves the member table of the field's enumerated parent, named after the alternative
        /// type and this element type.
        /// </summary>
        protected override string EnumTableNameForBasic(int fieldTypeId)
        {
            int parentTypeId = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId);
            return SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(
                DomainElementCollectionFieldType.AlternativeType.Name, DomainElementTypeName, MetaDataCache, parentTypeId);
        }

        /// <summary>
        /// True when the field has an enumerated-type parent, meaning it is stored in a member
        /// table.
        /// </summary>
        protected override bool IsSubEnumeratedField(int fieldTypeId)
        {
            return DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeId) != 0;
        }

        /// <summary>
        /// Builds "UPDATE `table` SET … WHERE key IN (filtered item query)". Rows in the collection
        /// table are matched by ItemID. Rows in a member table are matched by DomainElementID,
        /// which holds item IDs there.
        /// </summary>
        protected override string SetValuesCommandTextDelegate(string fieldTypeName, SetValuesOperation operation,
            object value, FilterContextCollection filterContextCollection)
        {
            StringBuilder setValuesCommandText = new StringBuilder();
            int baseAlternativeTypeID = DomainElementCollectionFieldType.AlternativeType.Id;
            int fieldTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetId(fieldTypeName, baseAlternativeTypeID);
            string tableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(fieldTypeID, DomainElementTypeID);
            setValuesCommandText.Append(string.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET {1} ", tableName, SqliteLibrary.GetUpdateSetClause(fieldTypeName, operation, DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType(fieldTypeID), value)));

            int baseParentTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, baseAlternativeTypeID);
            string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseParentTypeID));
            HmIDCollection elementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(DomainElementTypeID, true);
            elementTypeIDs.Add(DomainElementTypeID);
            SqliteFilterContextAlternativeCrossCollectionSQLGenerator sqlGenerator =
                new SqliteFilterContextAlternativeCrossCollectionSQLGenerator(
                    alternativeTableName, CollectionTableName, BulkOperationType.None, DomainElementCollectionFieldType, elementTypeIDs, AlternativeID, ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(baseAlternativeTypeID)).GetAlternativeParentIDs);
            // Set before the generator builds the subquery used inside the IN list.
            sqlGenerator.ShouldReturnElementID = false;
            string primaryKeyName = (DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID) == 0) ? "ItemID" : "DomainElementID";
            // Marks where the WHERE clause begins so it can be copied into the logging SELECT.
            int updateSetLength = setValuesCommandText.Length;
            StringBuilder logSetValues = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "SELECT DomainElementID FROM '{0}' ", tableName));
            setValuesCommandText.Append("WHERE ");
            setValuesCommandText.Append(primaryKeyName);
            setValuesCommandText.Append(" IN (");
            IDictionary<string, int> fieldNameToRecordsetIndexMap;
            setValuesCommandText.Append(sqlGenerator.SelectFilteredCrossCollectionQueryText(new SortContextCollection(), filterContextCollection, out fieldNameToRecordsetIndexMap));
            setValuesCommandText.Append(");");
            string commandText = setValuesCommandText.ToString();
            // With logging off, the extra SELECT is never built or run.
            if (!DomainElementChangeLogger.Enabled)
            {
                return commandText;
            }
            // Appends the copied WHERE clause, so the log query selects the same rows the UPDATE
            // changes.
            logSetValues.Append(commandText, updateSetLength, setValuesCommandText.Length - updateSetLength);
            LogSetValues(fieldTypeName, logSetValues.ToString(), value);
            return commandText;
        }

        /// <summary>
        /// Copies into this alternative every element whose nearest record in the ancestor chain
        /// belongs to another alternative and has a non-zero collection count. It does nothing for
        /// a root alternative.
        /// </summary>
        private void MakeAllLocal()
        {
            int alternativeTypeID = DomainElementCollectionFieldType.AlternativeType.Id;
            if (DataConnection.AlternativeManagerDataBroker(alternativeTypeID).GetParentID(AlternativeID) == 0)
            {
                return;
            }
            int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, alternativeTypeID);
            string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID));

            HmIDCollection parentIDs =
                ((SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(alternativeTypeID)).GetAlternativeParentIDs(AlternativeID);
            StringBuilder sql = new StringBuilder();
            sql.Append(string.Format(CultureInfo.InvariantCulture,
                "SELECT HMIDomainElement.DomainElementID, {0}.{3} FROM HMIDomainElement,HMIAlternative,{0} WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID AND HMIAlternative.AlternativeID = {0}.AlternativeID AND HMIDomainElement.IsDeleted = {1} AND HMIAlternative.AlternativeID IN ({4})",
                alternativeTableName, SqliteLibrary.FalseKeyword, AlternativeID, CollectionCountFieldType.Name, StringLibrary.ToCsv(parentIDs)));
            // Keeps, per element, the record at the highest alternative level. It drops elements
            // whose highest record already belongs to this alternative, since those are already
            // local.
            sql.Append("GROUP BY HMIDomainElement.DomainElementID HAVING HMIAlternative.Level = Max(HMIAlternative.Level) AND HMIAlternative.AlternativeID <> ");
            sql.Append(AlternativeID);

            using (SQLiteCommand cmd = NewCommand(sql.ToString()))
            {
                HmIDCollection elementsToBeLocalized = new HmIDCollection();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int elementId = reader.GetInt32(0);
                        int collectionCount = reader.GetInt32(1);
                        // An inherited record with no items is left alone.
                        if (collectionCount != 0)
                        {
                            elementsToBeLocalized.Add(elementId);
                        }
                    }
                }
                IDataConnectionMessaging messaging = (IDataConnectionMessaging)DataConnection;
                if (elementsToBeLocalized.Count > 0)
                {
                    messaging.ProgressIndicator.CanCancel = true;
                    messaging.ProgressIndicator.AddTask(TextManager.Current["domainMakingRecordsLocalProgress"]);
                    messaging.ProgressIndicator.IncrementTask();
                    messaging.ProgressIndicator.BeginTask(elementsToBeLocalized.Count);
                }

                bool shouldEndTask = false;
                try
                {
                    foreach (int elementId in elementsToBeLocalized)
                    {
                        // If the user aborts, they are asked to confirm. "No" ends the progress
                        // display and throws ApplicationException, which stops the copying. Any
                        // other answer clears the abort flag and copying continues.
                        if (messaging.ProgressIndicator.IsAborted)
                        {
                            if (messaging.MessageQuestionHandler.ShowQuestion(
                                TextManager.Current["domainStopOperationQuestionNoUndo"], string.Empty, false) == MessageHandlerResult.No)
                            {
                                messaging.ProgressIndicator.Done();
                                throw new System.ApplicationException(TextManager.Current["domainOperationCancelled"]);
                            }
                            messaging.ProgressIndicator.IsAborted = false;
                        }
                        AlternativeRecordDataBroker.MakeRecordLocal(elementId, AlternativeID);
                        messaging.ProgressIndicator.IncrementStep();
                    }
                    // Set only when the loop finishes, so EndTask is skipped after a cancellation
                    // or failure.
                    shouldEndTask = true;
                }
                finally
                {
                    if (elementsToBeLocalized.Count > 0)
                    {
                        if (shouldEndTask)
                        {
                            messaging.ProgressIndicator.EndTask();
                        }
                        // When records were copied, re-initializing with the same alternative and
                        // contexts rebuilds the cached state. This happens even after an
                        // exception.
                        Initialize(AlternativeID, ActiveSortContexts, ActiveFilterContexts);
                        messaging.ProgressIndicator.Done();
                    }
                }
            }
        }

        /// <summary>
        /// Pairs item IDs by position before and after the copy and records each pair in
        /// ModifiedItemIDMap. itemID is moved to its new value. For example, before [11,12] and
        /// after [40,41] with itemID 12 map 11→40 and 12→41 and set itemID to 41.
        /// </summary>
        private void MakeRecordLocalImpl(int elementID, int index, ref int itemID)
        {
            HmIDCollection itemIDsBefore = GetItemIDsForElementID(elementID);
            AlternativeRecordDataBroker.MakeRecordLocal(elementID, AlternativeID);
            HmIDCollection itemIDsAfter = GetItemIDsForElementID(elementID);
            bool itemIDFound = false;
            for (int i = 0; i < itemIDsAfter.Count; ++i)
            {
                // Indexes the before list by the after count. The copy must therefore give no more
                // items than before, in the same ItemID order.
                int oldItemID = itemIDsBefore[i];
                int newItemID = itemIDsAfter[i];
                if (!itemIDFound && oldItemID == itemID)
                {
                    itemID = newItemID;
                    itemIDFound = true;
                }
                ModifiedItemIDMap[oldItemID] = newItemID;
            }
            // When itemID matched no old ID, the new item ID is read from the row at index. If the
            // copy produced no items, itemID is left unchanged.
            if (!itemIDFound && itemIDsAfter.Count > 0)
            {
                itemID = GetItemIDElementIDPair(index).Key;
            }
        }

        private HmIDCollection GetItemIDsForElementID(int elementID)
        {
            HmIDCollection itemIDs;
            // For a child, the items come from whichever alternative in the ancestor chain holds
            // the element's highest-level record, ordered by ItemID. MakeRecordLocalImpl relies on
            // that order.
            if (isChildAlternative)
            {
                int currentAltType = DataConnection.DomainDataSetDataBroker.GetAlternativeTypeID(AlternativeID);
                SqliteAlternativeManagerDataBroker manager = (SqliteAlternativeManagerDataBroker)DataConnection.AlternativeManagerDataBroker(currentAltType);
                int baseAlternativeTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id);
                string alternativeTableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(DomainElementCollectionFieldType.AlternativeType.Name, DataConnection.DomainElementTypeDataBroker.GetName(baseAlternativeTypeID));
                string sql = string.Format(CultureInfo.InvariantCulture,
                    "SELECT ItemID FROM {0}, (SELECT CollectionDataTable.ElementID,CollectionDataTable.AlternativeID FROM (SELECT {1} AS ElementID, HMIAlternative.AlternativeID FROM HMIAlternative,{2} WHERE {2}.DomainElementID = {1} AND {2}.AlternativeID = HMIAlternative.AlternativeID AND HMIAlternative.AlternativeID IN ({3}) GROUP BY {2}.DomainElementID HAVING MAX(HMIAlternative.Level) = HMIAlternative.Level) AS CollectionDataTable) AS DataTable WHERE {0}.DomainElementID = DataTable.ElementID AND {0}.AlternativeID = DataTable.AlternativeID ORDER BY ItemID",
                    CollectionTableName, elementID, alternativeTableName, StringLibrary.ToCsv(manager.GetAlternativeParentIDs(AlternativeID)));
                using (SQLiteCommand cmd = NewCommand(sql))
                {
                    itemIDs = SqliteLibrary.GetHmIDCollection(cmd);
                }
            }
            else
            {
                // A root alternative reads its own rows directly, with no ordering.
                string sql = string.Format(CultureInfo.InvariantCulture,
                    "SELECT ItemID FROM {0} WHERE {0}.DomainElementID = {1} AND {0}.AlternativeID = {2}",
                    CollectionTableName, elementID, AlternativeID);
                using (SQLiteCommand cmd = NewCommand(sql))
                {
                    itemIDs = SqliteLibrary.GetHmIDCollection(cmd);
                }
            }
            return itemIDs;
        }

        private int GetAlternativeTypeID()
        {
            return DataConnection.DomainDataSetDataBroker.GetAlternativeTypeID(AlternativeID);
        }

        /// <summary>
        /// Collects the element IDs the bulk edit will affect and logs one global edit for them.
        /// </summary>
        private void LogSetValues(string fieldTypeName, string sql, object value)
        {
            List<int> elementIDs = new List<int>();
            try
            {
                using (SQLiteCommand cmd = NewCommand(sql))
                using (SQLiteDataReader reader = (SQLiteDataReader)cmd.ExecuteReader(CommandBehavior.SingleResult))
                {
                    while (reader.Read())
                    {
                        elementIDs.Add(reader.GetInt32(0));
                    }
                }
            }
            catch
            {
                // swallow
            }
            DomainElementChangeLogger.WriteCollectionFieldGlobalEdit(AlternativeID, GetAlternativeTypeID(), DomainElementCollectionFieldType, fieldTypeName, elementIDs, value);
        }

        private string DomainElementTypeName
        {
            get { return DataConnection.DomainElementTypeDataBroker.GetName(DomainElementTypeID); }
        }

        public int DomainElementTypeID
        {
            get { return domainElementTypeID; }
        }

        private IDomainElementFieldType DomainElementCollectionFieldType
        {
            get
            {
                return (IDomainElementFieldType)CollectionFieldType;
            }
        }

        private int alternativeID;
        private int domainElementTypeID;
        private string baseAddCommandName;
        /// <summary>
        /// True when the alternative has a non-zero parent ID. It decides whether records must be
        /// copied before changes.
        /// </summary>
        private bool isChildAlternative;
        private IAlternativeRecordDataBroker alternativeRecordDataBroker;
    }
}
