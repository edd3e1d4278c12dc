namespace Syrofen.Domain.DataObjects.Sqlite
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Timers;
    using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
    using Syrofen.SQLite;
    using Syrofen.Support.Library;
    using Syrofen.Support.OOP;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;

    /// <summary>
    /// An implementation of IDataConnection that communicates with a Sqlite data source.
    /// </summary>
    public abstract class SqliteDataConnectionBase : FileDataConnectionBase, ISqliteDataConnection
    {
        /// <summary>
        /// Get map of element IDs to double counts resulting from the element's linear length or from the element's USR length if it exists.
        /// </summary>
        /// <param name="linkElementTypeIDs"> The element type IDs. pipes expected.</param>
        /// <param name="geometryAltID"> The geometry alternative. </param>
        /// <param name="physicalAltID"> The physical alternative. </param>
        /// <param name="roundToNearest"> The round to nearest value</param>
        /// <param name="unitForResults"> The unit for results.</param>
        /// <returns> The mapping. </returns>
        public virtual IDictionary GetLinkLenghts(HmIDCollection linkElementTypeIDs, int geometryAltID, int physicalAltID, double roundToNearest, UnitConversionManager.UnitIndex unitForResults)
        {
            // An empty type list would leave nothing to choose the geometry and physical tables
            // from, and it would also produce an empty IN list.
            if (linkElementTypeIDs.Count == 0)
            {
                throw new ArgumentException();
            }

            UnitConversionManager.UnitIndex dummyResultsAsDummyResultsSchemaUnitIndex = unitForResults;
            Unit dummyResultsAsDummyResultsSchemaUnit = UnitConversionManager.Current.UnitAt(dummyResultsAsDummyResultsSchemaUnitIndex);

            int usrFieldTypeId = DomainElementFieldTypeDataBroker.GetId("Physical_UserDefinedLength", PhysicalAlternativeTypeID);
            UnitConversionManager.UnitIndex usrLengthsAsDummyResultsSchemaUnitIndex = DomainElementFieldTypeDataBroker.GetStorageUnit(usrFieldTypeId);
            Unit usrLengthsAsDummyResultsSchemaUnit = UnitConversionManager.Current.UnitAt(usrLengthsAsDummyResultsSchemaUnitIndex);

            int hmiFieldType = DomainElementFieldTypeDataBroker.GetId("HMIGeometry", GeometryAlternativeTypeID);
            UnitConversionManager.UnitIndex dummyLengthsAsDummyResultsSchemaUnitIndex = DomainElementFieldTypeDataBroker.GetStorageUnit(hmiFieldType);
            Unit dummyLengthsAsDummyResultsSchemaUnit = UnitConversionManager.Current.UnitAt(dummyLengthsAsDummyResultsSchemaUnitIndex);

            int? geometryTypeId = null;
            int? physicalTypeId = null;

            StringBuilder baseParentTypeIDs = new StringBuilder();
            Dictionary<int, bool> processedIDs = new Dictionary<int, bool>();
            for (int i = 0; i < linkElementTypeIDs.Count; ++i)
            {
                int typeID = linkElementTypeIDs[i];
                // Duplicates, whether passed in by the caller or reached again as a child type,
                // are skipped so each type appears once in the IN list.
                if (processedIDs.ContainsKey(typeID))
                {
                    continue;
                }

                int baseParentTypeID = DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(typeID, 1);
                // Every type, children included, must share one base parent for the geometry
                // alternative, because the query reads only one geometry table. A mismatch throws
                // instead of silently dropping elements that live in another table.
                if (!geometryTypeId.HasValue)
                {
                    geometryTypeId = baseParentTypeID;
                }
                else if (geometryTypeId != baseParentTypeID)
                {
                    throw new ApplicationException();
                }

                baseParentTypeID = DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(typeID, usrFieldTypeId);
                // A base parent ID of 0 is treated like "not set yet", so a later type may still
                // supply the physical parent. Once a nonzero parent is known, any different parent
                // throws.
                if (!physicalTypeId.HasValue || physicalTypeId == 0)
                {
                    physicalTypeId = baseParentTypeID;
                }
                else if (physicalTypeId != baseParentTypeID)
                {
                    throw new ApplicationException();
                }

                baseParentTypeIDs.Append(typeID);
                baseParentTypeIDs.Append(',');

                processedIDs.Add(typeID, true);

                // Child type IDs are appended to the same collection being iterated, so the loop
                // also visits every descendant type; the processedIDs check keeps a type reached
                // through two parents from being handled twice.
                linkElementTypeIDs.AddRange(DomainElementTypeDataBroker.ChildIDs(typeID, false));
            }
            // Drops the trailing comma left by the loop, so the IN list reads like "3,7,12". The
            // guard at the top means at least one ID was appended, so Length is never zero here.
            baseParentTypeIDs.Remove(baseParentTypeIDs.Length - 1, 1);

            string geometryParentTypeName = DomainElementTypeDataBroker.GetName(geometryTypeId.Value);
            string physicalParentTypeName = DomainElementTypeDataBroker.GetName(physicalTypeId.Value);

            string geometryTableSqlString = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName("HmiDataSetGeometry", geometryParentTypeName);
            string physicalTableSqlString = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName("Physical", physicalParentTypeName);

            int domainDataSetID = DomainDataSetDataBroker.GetDomainDataSetID(geometryAltID);

            // Each subquery restricts rows to live, non-prototype elements of the listed types in
            // one data set, and to the alternatives in the requested alternative's lineage.
            // Joining the two on DomainElementID keeps only elements that have both a geometry row
            // and a physical row.
            string sqlString = string.Format(CultureInfo.InvariantCulture,
                "SELECT GeometryDataTable.DomainElementID, " +
                        "GeometryDataTable.HMIGeometryScaledLength, " +
                        "PhysicalDataTable.Physical_IsUserDefinedLength, " +
                        "PhysicalDataTable.Physical_UserDefinedLength " +
                    "FROM (SELECT HMIDomainElement.DomainElementID, " +
                                 "HMIGeometryScaledLength " +
                        "FROM HMIDomainElement, HMIAlternative, {0} " +
                        "WHERE HMIDomainElement.DomainElementID = {0}.DomainElementID " +
                            "AND HMIAlternative.AlternativeID = {0}.AlternativeID " +
                            "AND HMIDomainElement.IsDeleted = {3} " +
                            "AND HMIAlternative.IsDeleted = {3} " +
                            "AND HMIDomainElement.DomainElementTypeID IN ({2}) " +
                            "AND HMIDomainElement.IsPrototype = {3} " +
                            "AND HMIDomainElement.DomainDataSetID = {6} " +
                            "AND HMIAlternative.AlternativeID {4}) AS GeometryDataTable, " +
                    "(SELECT HMIDomainElement.DomainElementID, " +
                            "Physical_IsUserDefinedLength, " +
                            "Physical_UserDefinedLength " +
                        "FROM HMIDomainElement, HMIAlternative, {1} " +
                        "WHERE HMIDomainElement.DomainElementID = {1}.DomainElementID " +
                            "AND HMIAlternative.AlternativeID = {1}.AlternativeID " +
                            "AND HMIDomainElement.IsDeleted = {3} " +
                            "AND HMIAlternative.IsDeleted = {3} " +
                            "AND HMIDomainElement.DomainElementTypeID IN ({2}) " +
                            "AND HMIDomainElement.IsPrototype = {3} " +
                            "AND HMIDomainElement.DomainDataSetID = {6} " +
                            "AND HMIAlternative.AlternativeID {5}) AS PhysicalDataTable " +
                "WHERE GeometryDataTable.DomainElementID = PhysicalDataTable.DomainElementID;",
                geometryTableSqlString,
                physicalTableSqlString,
                baseParentTypeIDs, // IDs of the element type(s) and their child types.
                SqliteLibrary.FalseKeyword, // SQLite keyword for false boolean value.
                SqliteLibrary.GetWhereAlternativeCriterion(((SqliteAlternativeManagerDataBroker)AlternativeManagerDataBroker(GeometryAlternativeTypeID)).GetAlternativeParentIDs, geometryAltID),
                SqliteLibrary.GetWhereAlternativeCriterion(((SqliteAlternativeManagerDataBroker)AlternativeManagerDataBroker(PhysicalAlternativeTypeID)).GetAlternativeParentIDs, physicalAltID),
                domainDataSetID); // ID of the dataset that we use.

            // A roundToNearest of 0 turns rounding off, which also avoids dividing by zero below.
            using (SQLiteCommand sqlCommand = new SQLiteCommand(sqlString, Connection))
            {
                bool fineRoundHasNoEffect = roundToNearest == 0;
                using (DbDataReader dataReader = sqlCommand.ExecuteReader())
                {
                    // The capacity hint is the element count of the first type in the data set.
                    // After the loop the collection also holds child types, but element [0] is
                    // still the caller's first type.
                    IHmIDToDoubleDictionary lenghts = (IHmIDToDoubleDictionary)TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, DomainElementManagerDataBroker(linkElementTypeIDs[0]).Count(domainDataSetID));
                    while (dataReader.Read())
                    {
                        int elementID = dataReader.GetInt32(0);

                        double length;
                        bool isUserDefinedLength = dataReader.GetBoolean(2);
                        // When the physical record flags a user-defined length, that value
                        // replaces the scaled geometry length. Each source has its own storage
                        // unit, so each is converted separately.
                        if (isUserDefinedLength)
                        {
                            length = dataReader.GetDouble(3);
                            if (usrLengthsAsDummyResultsSchemaUnitIndex != unitForResults)
                            {
                                length = dummyResultsAsDummyResultsSchemaUnit.ConvertFrom(length, usrLengthsAsDummyResultsSchemaUnit);
                            }
                        }
                        else
                        {
                            length = dataReader.GetDouble(1);
                            if (dummyLengthsAsDummyResultsSchemaUnitIndex != unitForResults)
                            {
                                length = dummyResultsAsDummyResultsSchemaUnit.ConvertFrom(length, dummyLengthsAsDummyResultsSchemaUnit);
                            }

                            // Only lengths taken from geometry are rounded. A user-defined length
                            // is kept exactly as entered, apart from the unit conversion.
                            if (!fineRoundHasNoEffect)
                            {
                                // Rounds to the nearest multiple of roundToNearest. For example,
                                // with a step of 0.5, 12.34 becomes 12.5. A length that would
                                // round to 0 is given one step instead, so a short link never gets
                                // zero length.
                                double roundedOff = roundToNearest * Math.Round(length / roundToNearest, 0);
                                length = (roundedOff == 0) ? roundToNearest : roundedOff;
                            }
                        }

                        lenghts.Add(elementID, length);
                    }

                    return lenghts;
                }
            }
        }

        /// <summary>
        /// Get the native representation of "true" for a boolean within an SQLiteConnection.
        /// </summary>
        public string TrueKeyword
        {
            get { return SqliteLibrary.TrueKeyword; }
        }

        /// <summary>
        /// Get the native representation of "false" for a boolean within an SQLiteConnection.
        /// </summary>
        public string FalseKeyword
        {
            get { return SqliteLibrary.FalseKeyword; }
        }

        /// <summary>
        /// Create an IDataReaderEnumerable needed for a domain element-specific stored query execution, using the specified fieldTypes for expected fields
        /// and the specified parameters.
        /// </summary>
        /// <param name="queryName">Query name to use in pulling data from the data catalog.</param>
        /// <param name="expectedFieldTypes">Expected collection of field IDs needed to grab results for particular domain element type being queried for.</param>
        /// <param name="parametersMap">IDictionary of parameters and their values to use to execute the stored query.</param>
        /// <returns>An IDataReaderEnumerable to get data from the fields ID?ed in fieldIDs, using the parameters in the parametersMap IDictionary.</returns>
        public IDisposableEnumerable<IEnumeratorDataAccessor> DomainElementFieldCollectionDataReaderEnumerable(string queryName, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
        {
            string query = StoredQueryDataBroker.GetQueryText(queryName);
            SQLiteCommand command = new SQLiteCommand(SqliteLibrary.ParseStoredQuerySQL(query, parametersMap, this), Connection);
            IFieldType[] expectedFieldArray = new IFieldType[expectedFieldTypes.Count];
            expectedFieldTypes.CopyTo(expectedFieldArray);
            return new SqliteDataReaderEnumerable(command, expectedFieldArray);
        }

        /// <summary>
        /// Constructor for SqliteDataConnectionBase.
        /// </summary>
        public SqliteDataConnectionBase()
        {
            EnableAutoFlush();
        }

        /// <summary>
        /// Enable the autoflush timer.
        /// </summary>
        public void EnableAutoFlush()
        {
            // Under unit tests no timer is created and no unhandled-exception hook is added, so
            // auto flush never runs there.
            if (TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }

            this.m_flushTimer = new System.Timers.Timer(FlushFrequencyInMilliseconds);
            this.m_flushTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.HandleFlushTimerElapsed);

            // A crash handler flushes the open transaction so that uncommitted work is committed
            // before the process ends.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleUnhandledException);
        }

        /// <summary>
        /// Disable the autoflush timer.
        /// </summary>
        public void DisableAutoFlush()
        {
            StopFlushTimer();

            if (this.m_flushTimer != null)
            {
                // Detaching uses a new delegate, which still removes the earlier one because
                // delegate equality compares the target and the method.
                AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(HandleUnhandledException);

                this.m_flushTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.HandleFlushTimerElapsed);
                this.m_flushTimer.Dispose();
            }
            this.m_flushTimer = null;
        }

        #region IDataConnection Members

        /// <summary>
        /// Compact agent.
        /// </summary>
        public override void Compact(CompactOperationContext context)
        {
            // Compaction opens the file itself with exclusive access, so an already open
            // connection is rejected first.
            if(this.Connection.State == ConnectionState.Open)
            {
                throw new ApplicationException(TextManager.Current["ex_CannotCompactDatabaseBecauseItIsOpen"]);
            }

            OpenConnection(true);

            // The version read from the file is stored back through SetCoreSchemaVersion before
            // caches are updated, because the updates that follow depend on the current schema.
            SetCoreSchemaVersion(GetCoreSchemaVersionImpl());

            // A failure while updating caches is only traced, so compaction still goes ahead.
            try
            {
                UpdateCaches(context);
            }
            catch (Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, "Exception while updating caches, before core db-compact: " + ex.Message);
            }

            // Dropping tables needs the cached commands disposed and the transaction committed,
            // which DeleteDroppedTables does itself before it runs.
            DeleteDroppedTables();

            // The connection is closed before BasicCompact because that method copies, deletes and
            // replaces the file on disk.
            CloseConnection(false);

            ProgressIndicator.AddTask(TextManager.Current["domainCompactingEyeCandy"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);
            BasicCompact();
            ProgressIndicator.IncrementStep();
            ProgressIndicator.EndTask();

            // The counter reset needs a fresh connection, since the file was replaced.
            OpenConnection(true);
            ClearNumberOfOpensSinceLastCompact();
            CloseConnection(false);
        }

        /// <summary>
        /// Update agent.
        /// </summary>
        public override void UpdateCaches(CompactOperationContext context)
        {
            if (context.Contains(CompactOperationTask.RefreshCachedAlternativeLevels))
            {
                UpdateCachedAlternativeLevels();
            }

            // These steps run in order. IsDeleted flags are synced first, because the selection
            // set check and the purge both read HMIModelingElement.IsDeleted. Purging then removes
            // the rows, and only after that are GIS IDs refreshed.
            if (context.Contains(CompactOperationTask.UpdateCachedIsDeleted) ||
                context.Contains(CompactOperationTask.PurgeDeletedRows))
            {
                UpdateDenormalizedIsDeletedFlags();

                CheckAndFixSelectionSets();

                // Passing true purges deleted elements even when they still have GIS IDs.
                // Otherwise only deleted elements with zero GIS IDs are purged.
                PurgeDeletedRows(context.Contains(CompactOperationTask.PurgeDeletedRows));

                UpdateGISIDs(false);

                UpdateNullGISIDs();
            }

            if (context.Contains(CompactOperationTask.VerifySelectionSetsThoroughly))
            {
                VerifySelectionSetsThoroughly();
            }

            if (context.Contains(CompactOperationTask.RefreshCachedManagerCounts))
            {
                UpdateCachedManagerCounts();
            }

            if (context.Contains(CompactOperationTask.RefreshCachedSmartLabels))
            {
                UpdateCachedSmartLabels();
            }


            if (context.Contains(CompactOperationTask.RefreshCachedCollectionCounts))
            {
                UpdateCachedCollectionCounts();
            }

            // The core schema check always runs last, whatever tasks the context holds.
            CheckAndFixCoreSchema();

        }

        /// <summary>
        /// Flush the current cache of the data connection.
        /// </summary>
        /// <remarks>This method should always be followed by a Commit.</remarks>
        public override void Flush()
        {
            Flush(true);
        }

        /// <summary>
        /// Flush changes to the repository
        /// </summary>
        /// <param name="newTransaction"> True to create or flush in a new transaction as well.</param>
        public void Flush(bool newTransaction)
        {
            // The lock serialises access to currentTransaction between callers. After the commit a
            // new transaction is begun only if the connection is still open, so a closing
            // connection is left without a transaction.
            lock (this) // Just to protect currentTransaction member field access.
            {
                if (this.currentTransaction != null)
                {
                    this.currentTransaction.Commit();
                }
                this.currentTransaction = null;

                if (newTransaction && this.Connection.State != ConnectionState.Closed)
                {
                    this.currentTransaction = this.Connection.BeginTransaction();
                }

                // Clearing the pending flag means the next auto flush waits for the timer to fire
                // again.
                this.m_flushPending = false;
            }
        }

        /// <summary>
        /// Returns true if this data connection is open and able to be worked on.
        /// </summary>
        /// <returns> True if open. </returns>
        public override bool IsOpen()
        {
            return this.Connection.State == ConnectionState.Open;
        }

        /// <summary>
        /// Method to get the value of the specified extended property.
        /// </summary>
        /// <param name="name"> Property name. </param>
        /// <returns> The property value. </returns>
        public override object GetExtendedPropertyValue(string name)
        {
            return GetStandardExtendedProperty(name, GetStandardExtendedPropertyFieldDataType(name));
        }

        /// <summary>
        /// Method to set the value of the specified extended property.
        /// </summary>
        /// <param name="name"> Property name. </param>
        /// <param name="value"> The value. </param>
        public override void SetExtendedPropertyValue(string name, object value)
        {
            SetStandardExtendedProperty(name, GetStandardExtendedPropertyFieldDataType(name), value);
        }

        #endregion

        /// <summary>
        /// Try to use a cached command if present or add to the cache with the specified text if not. When done, the command still needs to be filled with appropriate parameters and then executed.
        /// </summary>
        /// <param name="key"> The key. </param>
        /// <param name="sql"> The sql text. </param>
        /// <param name="retVal"> The retrieved or returned command. </param>
        /// <returns> True if command was retrieved from cache. </returns>
        public bool CachedCommand(string key, string sql, out SQLiteCommand retVal)
        {
            return CachedCommand(key,
                delegate(CommandTextContext context, out DbParameter[] parameters)
                {
                    parameters = null;
                    return sql;
                },
                CommandTextContext.Empty,
                out retVal);
        }

        /// <summary>
        /// Try to use a cached command if present or add to the cache with the specified text if not. When done, the command still needs to be filled with appropriate parameters and then executed.
        /// </summary>
        /// <param name="key"> The key. </param>
        /// <param name="sqlDelegate"> The sql text generation delegate. </param>
        /// <param name="context">The context to pass along to the sql text generation delegate if a cached command doesn't exist.</param>
        /// <param name="retVal"> The retrieved or returned command. </param>
        /// <returns> True if command was retrieved from cache. </returns>
        public bool CachedCommand(string key, CommandTextDelegate sqlDelegate, CommandTextContext context, out SQLiteCommand retVal)
        {
            #region Retrieve existing or create new

            // The command cache is created lazily. It is cleared back to null by
            // DisposeCachedCommands, so it is rebuilt after a close or disconnect.
            if (cachedCommandsMap == null)
            {
                cachedCommandsMap = new Dictionary<string, LinkedListNode<KeyValuePair<string, SQLiteCommand>>>();
                cachedCommandsList = new LinkedList<KeyValuePair<string, SQLiteCommand>>();
            }

            LinkedListNode<KeyValuePair<string, SQLiteCommand>> cmdNode;
            if (!cachedCommandsMap.TryGetValue(key, out cmdNode))
            {
                DbParameter[] parameters;
                retVal = new SQLiteCommand(sqlDelegate(context, out parameters), Connection);
                if (parameters != null && parameters.Length > 0)
                {
                    retVal.Parameters.AddRange(parameters);
                }

                cmdNode = new LinkedListNode<KeyValuePair<string, SQLiteCommand>>(new KeyValuePair<string, SQLiteCommand>(key, retVal));
                cachedCommandsMap.Add(key, cmdNode);
                cachedCommandsList.AddLast(cmdNode);

                // When the cache passes MaxCachedCommandCount, the least recently used commands at
                // the head of the list are disposed. For example, at 501 entries, 50 are dropped,
                // leaving 451. The command just added sits at the tail, so it survives the trim.
                if (cachedCommandsMap.Count > MaxCachedCommandCount)
                {
                    for (int i = 0; i < CachedCommandsToDisposeCount; i++)
                    {
                        DisposeCachedCommand(cachedCommandsList.First.Value.Key);
                    }
                }

                // A false return tells the caller the command is new, so it must add its
                // parameters. A cached command already carries them.
                return false;
            }

            // Moving a hit to the tail keeps the list ordered from least to most recently used,
            // which the eviction above relies on.
            if (cachedCommandsList.Last != cmdNode)
            {
                cachedCommandsList.Remove(cmdNode);
                cachedCommandsList.AddLast(cmdNode);
            }

            retVal = cmdNode.Value.Value;

            #endregion

            return true;
        }

        /// <summary>
        /// Try to dispose of cached command.
        /// </summary>
        /// <param name="key"> The key. </param>
        /// <returns> True if cached command was disposed. </returns>
        public bool DisposeCachedCommand(string key)
        {
            if (this.cachedCommandsMap == null)
            {
                return false;
            }

            LinkedListNode<KeyValuePair<string, SQLiteCommand>> cmdNode;
            if (!this.cachedCommandsMap.TryGetValue(key, out cmdNode))
            {
                return false;
            }

            cmdNode.Value.Value.Dispose();
            this.cachedCommandsMap.Remove(key);
            this.cachedCommandsList.Remove(cmdNode);

            return true;
        }

        /// <summary>
        /// Execute an automatic commit on this connection.
        /// </summary>
        public void ExecuteAutoFlush()
        {
            if (!this.m_flushPending)
            {
                return;
            }

            // During a bulk operation the commit is deferred. The pending flag stays set, so the
            // flush happens on a later call once the bulk state is None.
            if (DomainDataSetDataBroker.CurrentBulkOperationState != BulkOperationType.None)
            {
                return; // Avoid potential causes of fragmentation.
            }

            TraceLibrary.WriteLine(HmTraceLevel.Release, "SqliteDataConnectionBase.ExecuteAutoFlush");
            Flush();
        }

        /// <summary>
        /// Get the SQLiteConnection instance to use for this connection.
        /// </summary>
        public virtual SQLiteConnection Connection
        {
            get
            {
                if (this.connection == null)
                {
                    this.connection = new SQLiteConnection();
                }
                return this.connection;
            }
        }

        #region Overrides and base member overriding methods

        /// <summary>
        /// Fix product-specific meta data issues
        /// </summary>
        protected override void FixProductSpecificMetaData()
        {
            MetaDataCleanser.FixUpFloodHandbookMetaData(CurrentSchemaVersion);
        }

        /// <summary>
        /// Check and correct the core schema for the Default product.
        /// </summary>
        protected override void CheckAndFixCoreSchema()
        {
            base.CheckAndFixCoreSchema();

            VerifyAlternativeDataRows();
        }

        /// <summary>
        /// Handles flush timer elapsed.
        /// </summary>
        /// <param name="sender"> The Source sender . </param>
        /// <param name="e"> The Timer Event Args ElapsedEventArgs. </param>
        protected virtual void HandleFlushTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer callback only marks a flush as pending. The commit itself happens in
            // ExecuteAutoFlush, on whichever thread calls it, and never on the timer thread.
            if (ConnectionMode != ConnectionMode.Default)
            {
                return;
            }

            if (DomainDataSetDataBroker.CurrentBulkOperationState != BulkOperationType.None)
            {
                return; // Avoid potential causes of fragmentation.
            }

            this.m_flushPending = true;
        }

        /// <summary>
        /// Verifies selection sets.
        /// </summary>
        protected void VerifySelectionSetsThoroughly()
        {
            // The active data set type is switched for each root type, and restored in finally
            // even when the check throws.
            int oldDomainDataSetTypeID = ActiveDataSetTypeID;

            try
            {
                SelectionSetType[] selectionSetsTypes = (SelectionSetType[])Enum.GetValues(typeof(SelectionSetType));

                int selectionSetElementIDsFieldID = ModelingElementFieldTypeDataBroker(ModelingElementType.SelectionSet).GetId("SelectionSetElementIDs", 0, ModelingElementType.SelectionSet);

                HmIDCollection rootDataSetTypeIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
                for (int i = 0; i < rootDataSetTypeIDs.Count; i++)
                {
                    int dataSetTypeID = rootDataSetTypeIDs[i];
                    if (DomainDataSetTypeDataBroker.GetParentID(dataSetTypeID) == 0)
                    {
                        HmIDCollection dataSetIDs = DomainDataSetDataBroker.DomainDataSetIDs(dataSetTypeID);

                        SetActiveDataSetTypeIDBasic(dataSetTypeID);
                        for (int k = 0; k < dataSetIDs.Count; k++)
                        {
                            for (int j = 0; j < selectionSetsTypes.Length; j++)
                            {
                                SqliteSelectionSetManagerDataBroker selectionSetDataBroker = (SqliteSelectionSetManagerDataBroker)SelectionSetManagerDataBroker(selectionSetsTypes[j]);
                                HmIDCollection setIDs = selectionSetDataBroker.ElementIDs(dataSetIDs[k]);
                                for (int n = 0; n < setIDs.Count; n++)
                                {
                                    // The list is walked backwards so that removing entry m does
                                    // not shift the indices still to be checked.
                                    bool fixSet = false;
                                    HmIDCollection elementIDs = (HmIDCollection)selectionSetDataBroker.GetValue(setIDs[n], selectionSetElementIDsFieldID);
                                    for (int m = elementIDs.Count - 1; m >= 0; m--)
                                    {
                                        if (!DomainDataSetDataBroker.GetExists(elementIDs[m]))
                                        {
                                            elementIDs.RemoveAt(m);
                                            fixSet = true;
                                        }
                                    }

                                    if (fixSet)
                                    {
                                        selectionSetDataBroker.SetValue(setIDs[n], selectionSetElementIDsFieldID, elementIDs);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                SetActiveDataSetTypeIDBasic(oldDomainDataSetTypeID);
            }
        }

        /// <summary>
        /// Verifies selection sets in all repositories.
        /// </summary>
        protected void CheckAndFixSelectionSets()
        {
            ProgressIndicator.AddTask(TextManager.Current["domainVerifyingSelectionSetsEyeCandy"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);

            HmIDCollection deletedIDs;
            using (SQLiteCommand selectCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "SELECT ElementID FROM HMIModelingElement WHERE IsDeleted = {0} AND ElementType = {1};",
                SqliteLibrary.TrueKeyword,
                ((int)ModelingElementType.All).ToString(CultureInfo.InvariantCulture)), // ID of the DomainDataSet ModelingElementType.
                Connection))
            {
                deletedIDs = SqliteLibrary.GetHmIDCollection(selectCommand);
            }

            int oldDomainDataSetTypeID = ActiveDataSetTypeID;
            try
            {
                SelectionSetType[] selectionSetsTypes = (SelectionSetType[])Enum.GetValues(typeof(SelectionSetType));

                int selectionSetElementIDsFieldID = ModelingElementFieldTypeDataBroker(ModelingElementType.SelectionSet).GetId("SelectionSetElementIDs", 0, ModelingElementType.SelectionSet);

                HmIDCollection rootDataSetTypeIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
                for (int i = 0; i < rootDataSetTypeIDs.Count; i++)
                {
                    int dataSetTypeID = rootDataSetTypeIDs[i];
                    if (DomainDataSetTypeDataBroker.GetParentID(dataSetTypeID) == 0)
                    {
                        HmIDCollection dataSetIDs = DomainDataSetDataBroker.DomainDataSetIDs(dataSetTypeID);

                        SetActiveDataSetTypeIDBasic(dataSetTypeID);
                        for (int j = 0; j < dataSetIDs.Count; j++)
                        {
                            for (int k = 0; k < selectionSetsTypes.Length; k++)
                            {
                                SqliteSelectionSetManagerDataBroker selectionSetDataBroker = (SqliteSelectionSetManagerDataBroker)SelectionSetManagerDataBroker(selectionSetsTypes[k]);
                                HmIDCollection setIDs = selectionSetDataBroker.ElementIDs(dataSetIDs[j]);
                                for (int n = 0; n < setIDs.Count; n++)
                                {
                                    selectionSetDataBroker.CheckAndFixElementIDs(setIDs[n], selectionSetElementIDsFieldID, deletedIDs);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                SetActiveDataSetTypeIDBasic(oldDomainDataSetTypeID);
                ProgressIndicator.IncrementStep();
                ProgressIndicator.EndTask();
            }
        }

        /// <summary>
        /// Update all denormalized IsDeleted flags in one operation.
        /// </summary>
        protected void UpdateDenormalizedIsDeletedFlags()
        {
            UpdateDenormalizedIsDeletedFlagBasic("HMIDomainElement", "DomainElementID");
            UpdateDenormalizedIsDeletedFlagBasic("HMISupportElement", "SupportElementID");
            UpdateDenormalizedIsDeletedFlagBasic("HMIAlternative", "AlternativeID");
            UpdateDenormalizedIsDeletedFlagBasic("HMIScenario", "ScenarioID");
            UpdateDenormalizedIsDeletedFlagBasic("HMICalculationOptions", "CalculationOptionsID");
            UpdateDenormalizedIsDeletedFlagBasic("HMISelectionSet", "SelectionSetID");
            UpdateDenormalizedIsDeletedFlagBasic("HMIEmbeddedStickyObject", "EmbeddedStickyObjectID");
        }

        /// <summary>
        /// Update all cached alternative levels in one operation.
        /// </summary>
        protected void UpdateCachedAlternativeLevels()
        {
            // Build the mapping of AlternativeID to the pair of parent AlternativeID and computed Level.
            // If the parent is null, the Level is set to 1; otherwise it is set to 0 until computed.
            Dictionary<int, GenericPair<int?, int>> alternativeParents = new Dictionary<int, GenericPair<int?, int>>();
            using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT AlternativeID, ParentID FROM HMIAlternative;", Connection))
            {
                using (DbDataReader dataReader = sqlCommand.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        int alternativeID = dataReader.GetInt32(0);
                        int? parentID = (dataReader.IsDBNull(1)) ? null : dataReader.GetInt32(1);
                        alternativeParents.Add(alternativeID, new GenericPair<int?, int>(parentID, (parentID.HasValue) ? 0 : 1));
                    }
                }
            }

            // For each alternative with Level 0 set, keep pushing the parent ancestors on the stack till
            // we find an ancestor with Level set
            Stack<int> remainingNodesToCompute = new Stack<int>();
            foreach (var pair in alternativeParents)
            {
                if (pair.Value.Second <= 0)
                {
                    remainingNodesToCompute.Push(pair.Key);
                    do
                    {
                        int id = remainingNodesToCompute.Peek();
                        int? parentId = alternativeParents[id].First;
                        int parentLevel = alternativeParents[parentId.Value].Second;
                        if (parentLevel > 0)
                        {
                            // Update the level for th current node and pop it off the stack
                            alternativeParents[id].Second = parentLevel + 1;
                            remainingNodesToCompute.Pop();
                        }
                        else
                        {
                            // Push the parent on the stack
                            remainingNodesToCompute.Push(parentId.Value);
                        }
                    } while (remainingNodesToCompute.Count > 0);
                }
            }

            // Update all the levels in the database
            using (SQLiteCommand updateCommand = new SQLiteCommand("UPDATE HMIAlternative SET Level = @Level WHERE AlternativeID = @AlternativeID;", Connection))
            {
                updateCommand.Parameters.Add(new SQLiteParameter("@Level", DbType.Int32));
                updateCommand.Parameters.Add(new SQLiteParameter("@AlternativeID", DbType.Int32));
                foreach (var pair in alternativeParents)
                {
                    updateCommand.Parameters["@AlternativeID"].Value = pair.Key;
                    updateCommand.Parameters["@Level"].Value = pair.Value.Second;

                    // The update must touch exactly one row, since each AlternativeID came from
                    // the same table.
                    if (1 != updateCommand.ExecuteNonQuery())
                    {
                        throw new ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Update all cached smart labels in one operation.
        /// </summary>
        protected void UpdateCachedSmartLabels()
        {
            // Only rows with a label but no smart label are filled in. Rows that already have a
            // smart label are left unchanged.
            using (SQLiteCommand selectSmartLabelsCommand = new SQLiteCommand(
                "SELECT ElementID, Label, SmartLabel FROM HMIModelingElement WHERE " +
                "NOT Label IS NULL AND (SmartLabel IS NULL OR SmartLabel = \"\")", Connection))
            {
                using (DbDataReader dataReader = selectSmartLabelsCommand.ExecuteReader())
                {
                    using (SQLiteCommand updateSmartLabelCommand = new SQLiteCommand("UPDATE HMIModelingElement SET SmartLabel = @SmartLabel WHERE ElementID = @ElementID", Connection))
                    {
                        updateSmartLabelCommand.Parameters.Add(new SQLiteParameter("@SmartLabel", DbType.String));
                        updateSmartLabelCommand.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));

                        while (dataReader.Read())
                        {
                            int elementID = dataReader.GetInt32(0);
                            string label = dataReader.GetString(1);
                            string smartLabel = StringLibrary.GetSmartLabel(label);

                            updateSmartLabelCommand.Parameters["@ElementID"].Value = elementID;
                            updateSmartLabelCommand.Parameters["@SmartLabel"].Value = smartLabel;

                            if (1 != updateSmartLabelCommand.ExecuteNonQuery())
                            {
                                throw new ArgumentException();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update all cached collection counts in one operation for all collection fields in all alternatives, domain element and support elements.
        /// </summary>
        protected void UpdateCachedCollectionCounts()
        {
            SchemaVersion schema = CurrentSchemaVersion;
            MetaDataCache.FieldTypeRow[] collectionFieldTypes = (MetaDataCache.FieldTypeRow[])schema.MetaDataCache.FieldType.Select("FieldDataType = " + ((int)FieldDataType.Collection).ToString());
            string[] domainKeyFields = new string[] { "DomainElementID", "AlternativeID" };
            string[] keyFields = new string[1];
            foreach (MetaDataCache.FieldTypeRow collectionField in collectionFieldTypes)
            {
                // Collections stored as a binary blob have no child table, so there is nothing to
                // count.
                if (collectionField.IsSerializedAsBinary)
                {
                    continue;
                }

                // Collections that belong to an enumerated member whose own field type is itself a
                // collection are skipped.
                if (collectionField.EnumeratedTypeMemberParentID != 0)
                {
                    MetaDataCache.EnumeratedTypeMemberRow memberRow = schema.MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(collectionField.EnumeratedTypeMemberParentID);
                    if (memberRow.FieldTypeRow.CollectionFieldTypeID != 0)
                    {
                        continue;
                    }
                }

                // Collections inside another collection's rows (a storm's depths) keep their counts
                // in those rows, which this pass does not cover: they are skipped as well.
                if (!collectionField.IsNull("CollectionFieldTypeID") && collectionField.CollectionFieldTypeID != 0)
                {
                    continue;
                }

                // The cached count field is taken to be the field type whose ID directly follows
                // the collection's ID. For example, a collection with field type ID 120 keeps its
                // count in field type 121.
                int countFieldTypeId = collectionField.FieldTypeID + 1;

                MetaDataCache.DomainElementFieldTypeRow[] domainFieldTypes = collectionField.GetDomainElementFieldTypeRows();
                if (domainFieldTypes.Length != 0)
                {
                    // Update cache rows in collection table's parent table
                    foreach (MetaDataCache.SupportedDomainElementTypeRow supportedTypeRow in domainFieldTypes[0].GetSupportedDomainElementTypeRows())
                    {
                        string collectionTable = DomainElementFieldTypeDataBroker.GetTableName(collectionField.FieldTypeID, supportedTypeRow.DomainElementTypeID);
                        string parentTable = DomainElementFieldTypeDataBroker.GetTableName(countFieldTypeId, supportedTypeRow.DomainElementTypeID);
                        string countFieldName = DomainElementFieldTypeDataBroker.GetName(countFieldTypeId);
                        UpdateCachedCollectionCountsBasic(parentTable, countFieldName, collectionTable, domainKeyFields);
                    }
                }
                else
                {
                    string collectionTable = null;
                    string parentTable = null;
                    string countFieldName = null;

                    MetaDataCache.SupportElementFieldTypeRow[] supportFieldTypes = collectionField.GetSupportElementFieldTypeRows();
                    if (supportFieldTypes.Length != 0)
                    {
                        collectionTable = SupportElementFieldTypeDataBroker.GetTableName(collectionField.FieldTypeID);
                        parentTable = SupportElementFieldTypeDataBroker.GetTableName(countFieldTypeId);
                        countFieldName = SupportElementFieldTypeDataBroker.GetName(countFieldTypeId);
                        keyFields[0] = "SupportElementID";
                    }
                    else
                    {
                        MetaDataCache.SystemRecordFieldTypeRow[] systemFieldTypes = collectionField.GetSystemRecordFieldTypeRows();
                        if (systemFieldTypes.Length != 0)
                        {
                            collectionTable = SystemRecordFieldTypeDataBroker.GetTableName(collectionField.FieldTypeID);
                            parentTable = SystemRecordFieldTypeDataBroker.GetTableName(countFieldTypeId);
                            countFieldName = SystemRecordFieldTypeDataBroker.GetName(countFieldTypeId);
                            keyFields[0] = "AlternativeID";
                        }
                        else
                        {
                            MetaDataCache.ModelingElementFieldTypeRow[] modelingFieldTypes = collectionField.GetModelingElementFieldTypeRows();
                            if (modelingFieldTypes.Length != 0)
                            {
                                ModelingElementType type = (ModelingElementType)Enum.Parse(typeof(ModelingElementType), modelingFieldTypes[0].ModelingElementType);

                                countFieldName = ModelingElementFieldTypeDataBroker(type).GetName(countFieldTypeId);
                                switch (type)
                                {
                                    case ModelingElementType.SelectionSet:
                                        // Everything's a collection
                                        continue;
                                    case ModelingElementType.Profile:
                                        // Everything's a collection
                                        continue;
                                    case ModelingElementType.CalculationOptions:
                                        // Entire numerical engine is collection
                                        string typeName = NumericalEngineTypeDataBroker.GetName(modelingFieldTypes[0].ElementTypeID);
                                        collectionTable = SqliteNumericalEngineTypeSchemaUpdater.GetCollectionTableName(typeName, modelingFieldTypes[0].Name);
                                        if (collectionField.IsEnumeratedTypeMemberParentIDNull() || collectionField.EnumeratedTypeMemberParentID == 0)
                                        {
                                            parentTable = SqliteNumericalEngineTypeSchemaUpdater.GetNumericalEngineTableName(typeName);
                                        }
                                        else
                                        {
                                            parentTable = SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(typeName, schema.MetaDataCache, collectionField.EnumeratedTypeMemberParentID);
                                        }
                                        keyFields[0] = "CalculationOptionsID";
                                        break;
                                    case ModelingElementType.DomainElement:
                                        // All fields are collections
                                        collectionTable = SqliteSchemaUpdaterBase.GetModelingElementCollectionTableName(type, modelingFieldTypes[0].Name);
                                        parentTable = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(DomainElementTypeDataBroker.GetName(modelingFieldTypes[0].ElementTypeID));
                                        keyFields[0] = "DomainElementID";
                                        break;
                                    case ModelingElementType.All:
                                        // Non-Built-in modeling elements are all stored in the same table
                                        collectionTable = SqliteSchemaUpdaterBase.GetModelingElementCollectionTableName(type, modelingFieldTypes[0].Name);
                                        parentTable = "HMIModelingElement";
                                        keyFields[0] = "ElementID";
                                        break;
                                    default:
                                        throw new NotSupportedException();
                                } //switch (type)
                            }//if (modelingFieldTypes.Length != 0)
                            else
                            {
                                if (collectionField.GetResultRecordFieldTypeRows().Length != 0)
                                {
                                    // A Projection's Inputs field should not be populated at present; don't need
                                    // to go out of our way to validate counts
                                    continue;
                                }
                            }
                        } // else (systemFieldTypes.Length == 0)
                    } // else (supportFieldTypes.Length == 0)

                    // Every branch that reaches this point must have named a collection table. Any
                    // field type left unmapped throws rather than being skipped.
                    if (String.IsNullOrEmpty(collectionTable))
                    {
                        throw new NotSupportedException();
                    }

                    UpdateCachedCollectionCountsBasic(parentTable, countFieldName, collectionTable, keyFields);

                }// if domainFieldtypes.Length != 0
            } // foreach collectionField
        }

        /// <summary>
        /// Physically delete all elements flagged as deleted in the core table HMIModelingElement.
        /// </summary>
        /// <param name="purgeDeletedGISIDs">Flag to purge all deleted elements even if they contain external GeoDatabase IDs.</param>
        /// <remarks>Sub-types should override this method and call it before deleting rows from non-core tables (not HMIModelingElement).</remarks>
        protected virtual void PurgeDeletedRows(bool purgeDeletedGISIDs)
        {
            // Each ID is deleted with its own parameterised statement, which also lets the
            // progress indicator advance once per element.
            SQLiteCommand delCommand;

            StringBuilder cmdText = new StringBuilder(@"SELECT ElementID FROM HMIModelingElement WHERE IsDeleted = ");
            cmdText.Append(SqliteLibrary.TrueKeyword);
            cmdText.Append(@" AND HMIModelingElementGISIDsCount");
            // ">= 0" takes every deleted element, while "= 0" keeps any deleted element that still
            // has GIS IDs.
            cmdText.Append(purgeDeletedGISIDs ? " >= 0;" : " = 0;");

            HmIDCollection deletedIDs = new HmIDCollection();
            using (SQLiteCommand cmd = new SQLiteCommand(cmdText.ToString(), Connection))
            {
                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        deletedIDs.Add(dataReader.GetInt32(0));
                    }
                }
            }

            if (deletedIDs.Count == 0)
            {
                return;
            }

            ProgressIndicator.AddTask(TextManager.Current["domainPurgingDeletedElementsEyeCandy"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(deletedIDs.Count);

            using (delCommand = new SQLiteCommand(@"DELETE FROM HMIModelingElement WHERE ElementID = @ElementID;", Connection))
            {
                delCommand.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));
                foreach (int id in deletedIDs)
                {
                    delCommand.Parameters["@ElementID"].Value = id;
                    delCommand.ExecuteNonQuery();

                    ProgressIndicator.IncrementStep();
                }
            }

            ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Get the connection object.
        /// </summary>
        protected override object GetConnectionObject()
        {
            return Connection;
        }

        /// <summary>
        /// Method to get the core schema version for this data source.
        /// </summary>
        /// <returns> Core schema version. </returns>
        protected override SchemaVersion GetCoreSchemaVersionImpl()
        {
            string valueStr = (string)GetStandardExtendedProperty("HMICoreSchemaVersion", FieldDataType.Text);
            Version v = new Version(valueStr);
            return new SchemaVersion(v);
        }

        /// <summary>
        /// Method to determine whether the source is read-only.
        /// </summary>
        /// <returns> True if source is read only. </returns>
        protected override bool IsSourceReadOnly()
        {
            FileAttributes sourceAttributes = File.GetAttributes(this.FileName);
            return (sourceAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        /// <summary>
        /// Method to load schema.
        /// </summary>
        /// <param name="connection"> The connection. </param>
        protected override void LoadSchemaImpl(object connection)
        {
            SQLiteConnection conn = (SQLiteConnection)connection;
            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "CREATE TABLE {0} (Name CHAR PRIMARY KEY, Type INTEGER, Value BLOB);", this.SchemaInfoTableName), conn))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Method to add the value of the specified extended property.
        /// </summary>
        /// <param name="connection"> The connection. </param>
        /// <param name="name"> Property name. </param>
        /// <param name="dataType"> The data type. </param>
        /// <param name="value"> The value to set. </param>
        protected override void AddStandardExtendedProperty(object connection, string name, FieldDataType dataType, object value)
        {
            SQLiteConnection conn = (SQLiteConnection)connection;
            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (Name, Type, Value) VALUES (@Name, @Type, @Value)", this.SchemaInfoTableName), conn))
            {
                command.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
                command.Parameters.Add(new SQLiteParameter("@Type", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("@Value", DbType.String));
                command.Parameters["@Name"].Value = name;
                command.Parameters["@Type"].Value = (int)dataType;
                command.Parameters["@Value"].Value = value.ToString();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Method to set the value of the specified standard extended property.
        /// </summary>
        /// <param name="name"> The name of the extended property. </param>
        /// <param name="dataType"> The data type. </param>
        /// <param name="value"> The value to set. </param>
        protected override void SetStandardExtendedProperty(string name, FieldDataType dataType, object value)
        {
            SQLiteCommand cmd;
            if (!CachedCommand("SetStandardExtendedProperty", String.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET Value = @Value WHERE Name = @Name", this.SchemaInfoTableName), out cmd))
            {
                // Parameters are added only on the first creation. The @Value type is reset on
                // every call because the same cached command serves properties of different data
                // types.
                cmd.Parameters.Add(new SQLiteParameter("@Value", DbType.Object));
                cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
            }

            cmd.Parameters["@Value"].DbType = SqliteLibrary.GetDbType(dataType);
            cmd.Parameters["@Value"].Value = value;
            cmd.Parameters["@Name"].Value = name;

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Perform basic update schema operations.
        /// </summary>
        protected override void UpdateSchemaBasic()
        {
            CreateCoreSchemaTables(Connection, Assembly.GetExecutingAssembly().GetManifestResourceStream(DdlScriptResourcePath));
        }

        /// <summary>
        /// Returns true, the connection can be opened exclusively.
        /// </summary>
        protected override bool CanOpenConnectionExclusively()
        {
            return true;
        }

        /// <summary>
        /// Creates the data source.
        /// </summary>
        /// <param name="fileName"> Name of the file. </param>
        protected override void CreateDataSource(string fileName)
        {
            SqliteLibrary.CreateSqliteDatabase(fileName);
        }

        /// <summary>
        /// Sets the default pragmas for the connection.
        /// </summary>
        protected virtual void SetDefaultPragmas()
        {
            // SQLite keeps foreign keys off by default for each connection, so they are switched
            // on after every open.
            using (SQLiteCommand command = new SQLiteCommand("PRAGMA foreign_keys = ON;", this.Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Method to open the database connection for the specified DataSource.
        /// </summary>
        /// <param name="openExclusive">Flag to indicate whether or not to open the connection for exclusive access.</param>
        protected override void OpenConnection(bool openExclusive)
        {
            if (!IsOpen())
            {
                this.Connection.ConnectionString = this.FileName;
                this.Connection.Open();

                SetDefaultPragmas();

                this.currentTransaction = this.Connection.BeginTransaction();

                if (this.m_flushTimer == null)
                {
                    EnableAutoFlush();
                }

                StartFlushTimer();
            }
        }

        /// <summary>
        /// Basic CloseConnection.
        /// </summary>
        protected override void CloseConnectionBasic()
        {
            // The timer is stopped before the final commit so that no flush can be marked pending
            // on a connection that is being disposed.
            StopFlushTimer();
            Flush(false);

            DisableAutoFlush();

            DisposeCachedCommands();
            this.Connection.Dispose();
            this.connection = null;
        }

        /// <summary>
        /// Dispose of brokers.
        /// </summary>
        protected override void DisposeBrokers()
        {
            base.DisposeBrokers();
        }

        /// <summary>
        /// Disconnect brokers.
        /// </summary>
        /// <param name="dispose">True to dispose of the brokers; false just to disconnect as opposed to closing connection.</param>
        protected override void DisconnectBrokersImpl(bool dispose)
        {
            base.DisconnectBrokersImpl(dispose);
            DisposeCachedCommands();
        }

        /// <summary>
        /// Get the specified standard extended property.
        /// </summary>
        /// <param name="name">The extended property name.</param>
        /// <param name="dataType">The extended property data type.</param>
        /// <returns>The extended property value.</returns>
        protected override object GetStandardExtendedProperty(string name, FieldDataType dataType)
        {
            SQLiteCommand cmd;
            if (!CachedCommand("GetStandardExtendedProperty", String.Format(CultureInfo.InvariantCulture, "SELECT Value FROM {0} WHERE Name = @Name", this.SchemaInfoTableName), out cmd))
            {
                cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
            }

            cmd.Parameters["@Name"].Value = name;

            switch (dataType)
            {
                case FieldDataType.Text:
                    using (DbDataReader dataReader = cmd.ExecuteReader())
                    {
                        if (!dataReader.Read())
                        {
                            throw new ArgumentException();
                        }

                        return dataReader.GetString(0);
                    }

                case FieldDataType.Integer:
                    {
                        int? val = null;
                        // A missing row throws rather than returning a default value.
                        if (!cmd.ExecuteInt32(ref val))
                        {
                            throw new ArgumentException();
                        }

                        return val.Value;
                    }

                case FieldDataType.Boolean:
                    {
                        bool? val = null;
                        if (!cmd.ExecuteBoolean(ref val))
                        {
                            throw new ArgumentException();
                        }

                        return val.Value;
                    }
            }

            throw new ArgumentException();
        }

        #region Factory methods for retrieving data brokers for a repository

        #region Type broker factory methods

        /// <summary>
        /// New AlternativeManagerDataBroker for this data connection.
        /// </summary>
        protected override IAlternativeManagerDataBroker NewAlternativeManagerDataBroker(int alternativeTypeID)
        {
            return new SqliteAlternativeManagerDataBroker(this, alternativeTypeID);
        }

        /// <summary>
        /// New DomainDataSetTypeDataBroker for this data connection.
        /// </summary>
        protected override IDomainDataSetTypeDataBroker NewDomainDataSetTypeDataBroker()
        {
            return new SqliteDomainDataSetTypeDataBroker(this);
        }

        /// <summary>
        /// New AlternativeTypeDataBroker for this data connection.
        /// </summary>
        protected override IAlternativeTypeDataBroker NewAlternativeTypeDataBroker()
        {
            return new SqliteAlternativeTypeDataBroker(this);
        }

        /// <summary>
        /// New DomainElementTypeDataBroker for this data connection.
        /// </summary>
        protected override IDomainElementTypeDataBroker NewDomainElementTypeDataBroker()
        {
            return new SqliteDomainElementTypeDataBroker(this);
        }

        /// <summary>
        /// New SupportElementTypeDataBroker for this data connection.
        /// </summary>
        protected override ISupportElementTypeDataBroker NewSupportElementTypeDataBroker()
        {
            return new SqliteSupportElementTypeDataBroker(this);
        }

        /// <summary>
        /// New DomainDataSetFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override IDomainDataSetFieldTypeDataBroker NewDomainDataSetFieldTypeDataBroker()
        {
            return new SqliteDomainDataSetFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New DomainElementFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override IDomainElementFieldTypeDataBroker NewDomainElementFieldTypeDataBroker()
        {
            return new SqliteDomainElementFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New SupportElementFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override ISupportElementFieldTypeDataBroker NewSupportElementFieldTypeDataBroker()
        {
            return new SqliteSupportElementFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New SystemRecordFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override ISystemRecordFieldTypeDataBroker NewSystemRecordFieldTypeDataBroker()
        {
            return new SqliteSystemRecordFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New ModelingElementFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override IModelingElementFieldTypeDataBroker NewModelingElementFieldTypeDataBroker(ModelingElementType type)
        {
            if (type == ModelingElementType.CalculationOptions)
            {
                return new SqliteCalculationOptionsFieldTypeDataBroker(this);
            }

            return new SqliteModelingElementFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New ModelingElementEnumeratedTypeMemberDataBroker for this data connection.
        /// </summary>
        protected override IEnumeratedTypeMemberDataBroker NewModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType type)
        {
            return new SqliteModelingElementEnumeratedTypeMemberDataBroker(this);
        }

        /// <summary>
        /// New DomainElementEnumeratedTypeMemberDataBroker for this data connection.
        /// </summary>
        protected override IEnumeratedTypeMemberDataBroker NewDomainElementEnumeratedTypeMemberDataBroker()
        {
            return new SqliteDomainElementEnumeratedTypeMemberDataBroker(this);
        }

        /// <summary>
        /// New SupportElementEnumeratedTypeMemberDataBroker for this data connection.
        /// </summary>
        protected override IEnumeratedTypeMemberDataBroker NewSupportElementEnumeratedTypeMemberDataBroker()
        {
            return new SqliteSupportElementEnumeratedTypeMemberDataBroker(this);
        }

        /// <summary>
        /// New SystemRecordEnumeratedTypeMemberDataBroker for this data connection.
        /// </summary>
        protected override IEnumeratedTypeMemberDataBroker NewSystemRecordEnumeratedTypeMemberDataBroker()
        {
            return new SqliteSystemRecordEnumeratedTypeMemberDataBroker(this);
        }

        /// <summary>
        /// New ResultRecordTypeDataBroker for this data connection.
        /// </summary>
        protected override IResultRecordTypeDataBroker NewResultRecordTypeDataBroker()
        {
            return new SqliteResultRecordTypeDataBroker(this);
        }

        /// <summary>
        /// New StoredQueryDataBroker for this data connection.
        /// </summary>
        protected override IStoredQueryDataBroker NewStoredQueryDataBroker()
        {
            return new SqliteStoredQueryDataBroker(this);
        }

        /// <summary>
        /// New NumericalEngineFieldTypeDataBroker for this data connection.
        /// </summary>
        protected override INumericalEngineFieldTypeDataBroker NewNumericalEngineFieldTypeDataBroker()
        {
            return new SqliteNumericalEngineFieldTypeDataBroker(this);
        }

        /// <summary>
        /// New NumericalEngineTypeDataBroker for this data connection.
        /// </summary>
        protected override INumericalEngineTypeDataBroker NewNumericalEngineTypeDataBroker()
        {
            return new SqliteNumericalEngineTypeDataBroker(this);
        }

        /// <summary>
        /// New NumericFormatterDataBroker for this data connection.
        /// </summary>
        protected override INumericFormatterDataBroker NewNumericFormatterDataBroker()
        {
            return new NumericFormatterDataBroker(this);
        }

        #endregion

        #region Manager broker factory methods

        /// <summary>
        /// New DomainDataSetDataBroker for this data connection.
        /// </summary>
        protected override IDomainDataSetDataBroker NewDomainDataSetDataBroker()
        {
            return new SqliteDomainDataSetDataBroker(this);
        }

        /// <summary>
        /// New ScenarioManagerDataBroker for this data connection.
        /// </summary>
        protected override IScenarioManagerDataBroker NewScenarioManagerDataBroker()
        {
            return new SqliteScenarioManagerDataBroker(this);
        }

        /// <summary>
        /// New selection set manager data broker for this data connection for the specified selection set type.
        /// </summary>
        protected override IModelingElementManagerDataBroker NewSelectionSetManagerDataBroker(SelectionSetType selectionSetType)
        {
            return new SqliteSelectionSetManagerDataBroker(this, selectionSetType);
        }

        /// <summary>
        /// New SupportElementManagerDataBroker for this data connection that is generically applicable to any support element type.
        /// </summary>
        protected override ISupportElementManagerDataBroker NewSupportElementManagerDataBroker(int supportElementTypeID)
        {
            return new SqliteGenericSupportElementManagerDataBroker(this, supportElementTypeID);
        }

        /// <summary>
        /// New ModelingElementManagerDataBroker for this data connection that is specifically indicated by the modeling element type.
        /// </summary>
        protected override IModelingElementManagerDataBroker NewModelingElementManagerDataBroker(ModelingElementType type, int elementTypeID)
        {
            switch (type)
            {
                case ModelingElementType.CalculationOptions:
                    return new SqliteCalculationOptionsManagerDataBroker(this, elementTypeID);
                case ModelingElementType.SelectionSet:
                case ModelingElementType.Profile:
                    return NewSelectionSetManagerDataBroker(type == ModelingElementType.Profile ? SelectionSetType.Profile : SelectionSetType.Standard);
                case ModelingElementType.EmbeddedStickyObject:
                    return new SqliteEmbeddedStickyObjectManagerDataBroker(this);
                case ModelingElementType.All:
                    return new SqliteGenericModelingElementManagerDataBroker(this);
                default:
                    throw new NotSupportedException(TextManager.Current["ex_InvalidModelingElementManagerDataBroker"]);
            }
        }

        /// <summary>
        /// New PrototypeSupportElementManagerDataBroker for this data connection.
        /// </summary>
        protected override IPrototypeManagerDataBroker NewPrototypeSupportElementManagerDataBroker(int supportElementTypeID)
        {
            return new SqlitePrototypeSupportElementManagerDataBroker(this, supportElementTypeID);
        }

        /// <summary>
        /// New PrototypeDomainElementManagerDataBroker for this data connection.
        /// </summary>
        protected override IPrototypeManagerDataBroker NewPrototypeDomainElementManagerDataBroker(int domainElementTypeID)
        {
            return new SqlitePrototypeDomainElementManagerDataBroker(this, domainElementTypeID);
        }

        /// <summary>
        /// New AlternativeRecordDataBroker for this data connection.
        /// </summary>
        protected override IAlternativeRecordDataBroker NewAlternativeRecordDataBroker(int alternativeTypeID, int domainElementTypeID)
        {
            if (alternativeTypeID == GeometryAlternativeTypeID)
            {
                return new SqliteGeometryAlternativeRecordDataBroker(this, alternativeTypeID, domainElementTypeID);
            }

            return new SqliteGenericAlternativeRecordDataBroker(this, alternativeTypeID, domainElementTypeID);
        }

        /// <summary>
        /// New SystemAlternativeRecordDataBroker for this data connection.
        /// </summary>
        protected override ISystemAlternativeRecordDataBroker NewSystemAlternativeRecordDataBroker(int alternativeTypeID)
        {
            return new SqliteSystemAlternativeRecordDataBroker(this, alternativeTypeID);
        }

        /// <summary>
        /// New GenericDomainElementManagerDataBroker for this data connection.
        /// </summary>
        /// <param name="domainElementTypeID"> The domain element type ID. </param>
        /// <returns> The new broker. </returns>
        protected override IDomainElementManagerDataBroker NewDomainElementManagerDataBroker(int domainElementTypeID)
        {
            return new SqliteGenericDomainElementManagerDataBroker(this, domainElementTypeID);
        }

        /// <summary>
        /// New SqliteModelingElementDataBroker for this data connection.
        /// </summary>
        protected override IModelingElementDataBroker NewModelingElementDataBroker()
        {
            return new SqliteModelingElementDataBroker(this);
        }

        /// <summary>
        /// New AlternativeCrossElementFieldListManagerDataBroker for this data connection.
        /// </summary>
        protected override ICrossElementFieldListManagerDataBroker NewAlternativeCrossElementFieldListManagerDataBroker(int domainElementTypeID, IDomainElementFieldType fieldType)
        {
            return new SqliteAlternativeCrossElementFieldListManagerDataBroker(this, domainElementTypeID, fieldType);
        }

        /// <summary>
        /// New SupportCrossElementFieldListManagerDataBroker for this data connection.
        /// </summary>
        protected override ICrossElementFieldListManagerDataBroker NewSupportCrossElementFieldListManagerDataBroker(int supportElementTypeID, ISupportElementFieldType fieldType)
        {
            return new SqliteSupportCrossElementFieldListManagerDataBroker(this, fieldType);
        }

        /// <summary>
        /// New FieldCollectionDataReaderBroker for this data connection.
        /// </summary>
        protected override IFieldCollectionDataReaderBroker NewDomainElementFieldCollectionDataReaderBroker(string queryName, int domainElementTypeID, int domainDataSetID, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
        {
            return new SqliteGenericFieldCollectionDataReaderBroker(this, domainElementTypeID, domainDataSetID, queryName, expectedFieldTypes, parametersMap);
        }

        /// <summary>
        /// Basic method to determine whether the data source holds the schema info table.
        /// </summary>
        /// <returns>True if the schema info table exists.</returns>
        protected override bool IsDataSourceBasic()
        {
            return TableExists(SchemaInfoTableName);
        }

        /// <summary>
        /// Core method to perform the actual opening of the data source.
        /// This method is designed to be called from derived classes after any organization-specific or product-specific
        /// operations are performed before or after this method is called.
        /// </summary>
        /// <param name="checkSchemaVersion">True to check schema version and do the appropriate update.</param>
        /// <param name="initializeActiveDomainDataSetTypeId">True to set the active domain data set type id to that of the first root domain data that it finds.
        /// False to clear any current active domain data set type id.</param>
        protected override void OpenImpl(bool checkSchemaVersion, bool initializeActiveDomainDataSetTypeId)
        {
            if (!File.Exists(FileName))
            {
                throw new FileNotFoundException();
            }

            if (!IsDataSourceImpl(false))
            {
                CloseConnectionBasic();
                throw new FileLoadException(TextManager.Current["domainDatabaseFormatNotRecognized"]);
            }

            // The stored close flag is read here, and the open below sets it to false. A file
            // whose flag is still false was therefore not closed cleanly last time, and it gets a
            // basic compaction.
            bool successfulClose = true;
            if (checkSchemaVersion && IsPreviousSchemaVersionImpl())
            {
                successfulClose = (bool)GetExtendedPropertyValue("HMISuccessfulClose");
                UpdateCoreSchema();
                // The schema update leaves the connection open, so it is closed before the
                // compaction check and the final open.
                CloseConnectionBasic();
            }
            else if(checkSchemaVersion)
            {
                UpdateNullGISIDs();
                successfulClose = (bool)GetExtendedPropertyValue("HMISuccessfulClose");
            }

            if (CheckSuccessfulCloseFlag && !successfulClose)
            {
                if (this.Connection.State == ConnectionState.Open)
                {
                    CloseConnectionBasic();
                }

                try
                {
                    // Opening the file with FileShare.None checks that no other process holds it.
                    // If it is held, compaction is skipped without notice and the open goes ahead.
                    using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                    }

                    try
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Release, "SuccessfulCloseFlag is False. Compacting...");
                        Compact(CompactOperationContext.BasicOperations);
                    }
                    catch (Exception ex)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Compact", ex);
                    }
                }
                catch
                {
                }
            }

            OpenConnection(false);

            SetStandardExtendedProperty("HMISuccessfulClose", FieldDataType.Boolean, false);

            // Reset current active domain data set type ID.
            if (initializeActiveDomainDataSetTypeId)
            {
                InitializeActiveDomainDataSetTypeID();
            }
        }

        /// <summary>
        /// To be implemented by sub-type to perform operation after updating core model schema. Sub-type should call this after performing its operations.
        /// </summary>
        protected virtual void AfterUpdateCoreSchema(SchemaVersion oldCoreSchemaVersion)
        {
            // A null old version skips every version-based data fix.
            if (oldCoreSchemaVersion == null)
            {
                return; // Database may be corrupted
            }

            // Each data fix applies to files whose old core version is below the threshold. For
            // example, a file at version 1.0.39 runs all three fixes.
            if (oldCoreSchemaVersion.ToVersion() < new Version(1, 0, 40, 0))
            {
                this.UpdateGISIDs(true);
            }

            if (oldCoreSchemaVersion.ToVersion() < new Version(1, 0, 41, 0))
            {
                this.UpdateNullGISIDs();
            }

            if (oldCoreSchemaVersion.ToVersion() < new Version(1, 0, 43, 0))
            {
                foreach (int parentTypeId in this.DomainDataSetTypeDataBroker.DomainDataSetTypeIDs())
                {
                    foreach (int bookId in this.DomainDataSetDataBroker.DomainDataSetIDs(parentTypeId))
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE HMIDomainDataSet SET ChangeTrackingEnabled = 0, ChangeTrackingLocked = 0, ChangeTrackingPassword = '', ChangeTrackingPromptOnOpen = 1 WHERE DomainDataSetID = {0};", bookId), this.Connection))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Implementation for updating core model schema.
        /// </summary>
        /// <param name="version">The version of schema to update from.</param>
        protected virtual void UpdateCoreSchemaImpl(SchemaVersion version)
        {
            // The expected schema is built in an empty temp database. Tables, columns, indices and
            // properties missing from the current file are then added from it, and existing ones
            // are left alone.
            string tempDb = Path.GetTempFileName();
            try
            {
                // GetTempFileName creates an empty file, which is deleted so the database can be
                // created at that path.
                if (File.Exists(tempDb))
                {
                    File.Delete(tempDb);
                }

                SqliteLibrary.CreateSqliteDatabase(tempDb);
                using (SQLiteConnection tempConn = new SQLiteConnection(tempDb))
                {
                    tempConn.Open();

                    DbTransaction transaction = tempConn.BeginTransaction();

                    CreateCoreSchemaTables(tempConn, Assembly.GetExecutingAssembly().GetManifestResourceStream(DdlScriptResourcePath));
                    LoadSchemaImpl(tempConn);
                    AddStandardExtendedProperties(tempConn);

                    transaction.Commit();

                    VerifyTablesAndFields(Connection, tempConn);
                    VerifyIndices(Connection, tempConn);
                    VerifyProperties(Connection, tempConn, this.SchemaInfoTableName);
                }
            }
            finally
            {
                if (File.Exists(tempDb))
                {
                    File.Delete(tempDb);
                }
            }

            if (version.ToVersion() < new Version(1, 0, 36, 0))
            {
                VerifyIndicesOnDomainCollectionTablesAndRefFields();
            }
        }

        /// <summary>
        /// Subclasses must override to indicate the location in the main data storage of the DDL script for the core schema.
        /// </summary>
        protected override string DdlScriptResourcePath
        {
            get { return "Syrofen.Domain.DataObjects.Sqlite.CoreDataModel.DDL"; }
        }

        /// <summary>
        /// Issue indices on any new tables and fields for domain collection indices that have been added.
        /// </summary>
        private void VerifyIndicesOnDomainCollectionTablesAndRefFields()
        {
            // If any collection tables do not have the AlternativeID, DomainElementID index then add it
            IDomainDataSetTypeDataBroker broker = NewDomainDataSetTypeDataBroker();
            foreach (int dataSetTypeID in broker.DomainDataSetTypeIDs())
            {
                if (broker.GetParentID(dataSetTypeID) != 0)
                {
                    continue;
                }

                SchemaVersion schema = broker.GetDataSetTypeSchema(dataSetTypeID);
                foreach (MetaDataCache.FieldTypeRow collectionRow in schema.MetaDataCache.FieldType.Select("FieldDataType = " + ((int)FieldDataType.Collection).ToString(CultureInfo.InvariantCulture)))
                {
                    foreach (MetaDataCache.DomainElementFieldTypeRow fieldRow in collectionRow.GetDomainElementFieldTypeRows())
                    {
                        foreach (MetaDataCache.SupportedDomainElementTypeRow typeRow in fieldRow.GetSupportedDomainElementTypeRows())
                        {
                            string tableName = SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(fieldRow.AlternativeTypeRow.Name, typeRow.DomainElementTypeRow.Name, fieldRow.Name);
                            if (!SqliteLibrary.TableExists(this.Connection, tableName))
                            {
                                continue;
                            }
                            using (SQLiteCommand cmd = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "CREATE INDEX IF NOT EXISTS `{0}_IDX` ON {0} (AlternativeID, DomainElementID);", tableName), this.Connection))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // If any collection tables do not have their specified reference table(s) indexed then add the indices
                foreach (MetaDataCache.FieldTypeRow refRow in schema.MetaDataCache.FieldType.Select(String.Format(CultureInfo.InvariantCulture, "FieldDataType = {0}", ((int)FieldDataType.Referenced).ToString(CultureInfo.InvariantCulture))))
                {
                    foreach (MetaDataCache.DomainElementFieldTypeRow fieldRow in refRow.GetDomainElementFieldTypeRows())
                    {
                        foreach (MetaDataCache.SupportedDomainElementTypeRow typeRow in fieldRow.GetSupportedDomainElementTypeRows())
                        {
                            string tableName;
                            if (refRow.EnumeratedTypeMemberParentID == 0)
                            {
                                tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(fieldRow.AlternativeTypeRow.Name, typeRow.DomainElementTypeRow.Name);
                            }
                            else
                            {
                                tableName = SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(fieldRow.AlternativeTypeRow.Name, typeRow.DomainElementTypeRow.Name, schema.MetaDataCache, refRow.EnumeratedTypeMemberParentID);
                            }

                            if (!SqliteLibrary.TableExists(this.Connection, tableName))
                            {
                                continue;
                            }

                            using (SQLiteCommand cmd = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "CREATE INDEX IF NOT EXISTS `{0}_{1}_IDX` ON {0} ({1});", tableName, fieldRow.Name), this.Connection))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to get the type of the specified standard extended property.
        /// </summary>
        /// <param name="name">The extended property name.</param>
        /// <returns>The extended property type.</returns>
        private FieldDataType GetStandardExtendedPropertyFieldDataType(string name)
        {
            SQLiteCommand cmd;
            if (!CachedCommand("GetStandardExtendedPropertyFieldDataType", String.Format(CultureInfo.InvariantCulture, "SELECT Type FROM {0} WHERE Name=@Name", this.SchemaInfoTableName), out cmd))
            {
                cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
            }

            cmd.Parameters["@Name"].Value = name;

            int? retVal = null;
            if (!cmd.ExecuteInt32(ref retVal))
            {
                throw new ArgumentException();
            }

            return (FieldDataType)retVal.Value;
        }
        #endregion

        /// <summary>
        /// Method to determine whether a table with the specified name exists in the current data connection.
        /// </summary>
        /// <param name="name"> The table name. </param>
        /// <returns> True if table exists. </returns>
        private bool TableExists(string name)
        {
            SQLiteCommand cmd;
            if (!CachedCommand("TableExists", "SELECT 1 FROM sqlite_master WHERE type='table' AND name=@Name", out cmd))
            {
                cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
            }

            cmd.Parameters["@Name"].Value = name;

            int? retVal = null;
            return cmd.ExecuteInt32(ref retVal);
        }

        /// <summary>
        /// Delete any tables that the core schema knows about but its schema doesn't anymore.
        /// </summary>
        private void DeleteDroppedTables()
        {
            // Brokers and cached commands are released and the transaction is committed before any
            // table is dropped, since open statements or an active transaction can block DROP
            // TABLE.
            DisconnectBrokers();
            DisposeCachedCommands();
            Flush(false);

            List<KeyValuePair<string, bool>> deletedTables = new List<KeyValuePair<string, bool>>();
            using (SQLiteCommand cmd = new SQLiteCommand("SELECT Name FROM HMIDeletedTables", this.Connection))
            {
                using (DbDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // Key is the name of the table, Value is whether the table has been dropped.
                        deletedTables.Add(new KeyValuePair<string, bool>(dataReader.GetString(0), false));
                    }
                }
            }

            if (deletedTables.Count == 0)
            {
                return;
            }

            for (int i = 0; i < deletedTables.Count; ++i)
            {
                // A table that cannot be dropped now keeps its entry in HMIDeletedTables, so a
                // later compaction tries it again.
                try
                {
                    if (SqliteLibrary.TableExists(this.Connection, deletedTables[i].Key))
                    {
                        SqliteLibrary.DropTable(this.Connection, deletedTables[i].Key);
                    }
                    // A name whose table is already missing also counts as dropped, so its entry
                    // is removed.
                    deletedTables[i] = new KeyValuePair<string, bool>(deletedTables[i].Key, true);
                }
                catch (Exception)
                {
                    // expected...may not be able to delete the table right now
                }
            }

            using (SQLiteCommand cmd = new SQLiteCommand(@"DELETE FROM HMIDeletedTables WHERE Name = @Name;", this.Connection))
            {
                cmd.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
                foreach (KeyValuePair<string, bool> kvp in deletedTables)
                {
                    if (!kvp.Value)
                    {
                        continue; // Don't bother as it hasn't been removed from the database
                    }
                    cmd.Parameters["@Name"].Value = kvp.Key;
                    if (1 != cmd.ExecuteNonQuery())
                    {
                        throw new ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Compact the database, does not update caches or validate integrity.
        /// </summary>
        private void BasicCompact()
        {
            // Do compaction in two steps to avoid db corruption issues:

            // 1. Compact into a temparory file
            string tempCompactedDbFile = Path.GetTempFileName();
            File.Copy(this.FileName, tempCompactedDbFile, true);

            string renameFilename = null;
            try
            {
                SQLiteEngine engine = new SQLiteEngine(tempCompactedDbFile);
                engine.Compact(tempCompactedDbFile);

                File.Delete(FileName);
            }
            catch (Exception copyingEx)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "BasicComand", copyingEx);
                renameFilename = BackupCorruptedFile(FileName);
            }

            // 2. Replace the original file with the compacted one
            try
            {
                // If the move fails, the compacted copy remains at its temp path, and that path is
                // reported in the exception.
                File.Move(tempCompactedDbFile, FileName);
            }
            catch (Exception renameException)
            {
                throw new ApplicationException(TextManager.Current["ex_MovingCompactedDBFailed", tempCompactedDbFile, renameException.Message], renameException);
            }

            // After the copy has been put in place, the caller is told where the suspect original
            // was kept.
            if (renameFilename != null)
            {
                throw new PossibleCorruptedDatabaseException(TextManager.Current["ex_PossibleCorruptedDatabase", renameFilename], renameFilename);
            }
        }

        /// <summary>
        /// Backup a file by renaming it with the value of a resource string ex_CorruptedFileName in it.
        /// </summary>
        private string BackupCorruptedFile(string fileName)
        {
            string baseName = Path.GetFileNameWithoutExtension(fileName);
            int increment = 0;
            string corruptedFileName = TextManager.Current["ex_CorruptedFileName", baseName, increment.ToString(CultureInfo.InvariantCulture)];
            // The increment goes up until it gives a backup name that does not exist yet, so
            // earlier backups are never overwritten.
            while (File.Exists(corruptedFileName))
            {
                increment++;
                corruptedFileName = TextManager.Current["ex_CorruptedFileName", baseName, increment.ToString(CultureInfo.InvariantCulture)];
            }

            File.Move(fileName, corruptedFileName);
            return corruptedFileName;
        }

        /// <summary>
        /// Clear the number of opens since last compaction property.
        /// </summary>
        private void ClearNumberOfOpensSinceLastCompact()
        {
            SetExtendedPropertyValue("HMINumberOfOpensSinceLastCompact", 0);
        }

        /// <summary>
        /// Initialize the Active Domain DataSet Type ID as the ID of the first root Domain dataset type ID in the data set metadata or clear it if none.
        /// </summary>
        private void InitializeActiveDomainDataSetTypeID()
        {
            HmIDCollection rootDataSetTypeIDs = DomainDataSetTypeDataBroker.DomainDataSetTypeIDs();
            if (rootDataSetTypeIDs.Count == 0)
            {
                ActiveDataSetTypeID = 0;
            }
            else
            {
                ActiveDataSetTypeID = rootDataSetTypeIDs[0];
            }
        }

        /// <summary>
        /// Dispose of cached commands.
        /// </summary>
        private void DisposeCachedCommands()
        {
            if (this.cachedCommandsList != null)
            {
                foreach (KeyValuePair<string, SQLiteCommand> kvp in this.cachedCommandsList)
                {
                    kvp.Value.Dispose();
                }

                this.cachedCommandsList = null;
                this.cachedCommandsMap = null;
            }
        }

        /// <summary>
        /// Update denormalized IsDeleted issues in both the specified table as well as the core table.
        /// </summary>
        private void UpdateDenormalizedIsDeletedFlagBasic(string tableName, string keyFieldName)
        {
            // The core HMIModelingElement row is the source of truth. The specialized table's
            // IsDeleted and DomainDataSetID are overwritten wherever either one differs from the
            // core row.
            using (SQLiteCommand selectCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "SELECT {0}.ElementID, {0}.DomainDataSetID, {0}.IsDeleted FROM {0}, {1} WHERE {0}.ElementID = {1}.{2} AND ({0}.IsDeleted <> {1}.IsDeleted OR {0}.DomainDataSetID <> {1}.DomainDataSetID);", new string[] { "HMIModelingElement", tableName, keyFieldName }), this.Connection))
            {
                using (DbDataReader dataReader = selectCommand.ExecuteReader())
                {
                    if (!dataReader.Read())
                    {
                        return;
                    }

                    using (SQLiteCommand updateCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET DomainDataSetID = @DomainDataSetID, IsDeleted = @IsDeleted WHERE {1} = @ElementID;", new string[] { tableName, keyFieldName }), this.Connection))
                    {
                        updateCommand.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32));
                        updateCommand.Parameters.Add(new SQLiteParameter("@IsDeleted", DbType.Boolean));
                        updateCommand.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));

                        do
                        {
                            updateCommand.Parameters["@ElementID"].Value = dataReader.GetInt32(0);
                            updateCommand.Parameters["@DomainDataSetID"].Value = dataReader.GetInt32(1);
                            updateCommand.Parameters["@IsDeleted"].Value = dataReader.GetBoolean(2);

                            if (1 != updateCommand.ExecuteNonQuery())
                            {
                                throw new ArgumentException();
                            }
                        } while (dataReader.Read());
                    }
                }
            }
        }

        /// <summary>
        /// Perform the core schema update.
        /// </summary>
        private void UpdateCoreSchema()
        {
            // The old version is copied before CoreSchemaVersion is overwritten, so the later
            // steps still see the version the file had.
            SchemaVersion coreSchema = new SchemaVersion(this.CoreSchemaVersion.Major, this.CoreSchemaVersion.Minor, this.CoreSchemaVersion.Build, this.CoreSchemaVersion.Revision);
            BeginSchemaEdit();

            ProgressIndicator.AddTask(TextManager.Current["domainUpdateCoreSchema"]);
            ProgressIndicator.IncrementTask();
            ProgressIndicator.BeginTask(1);

            UpdateCoreSchemaImpl(coreSchema);

            Version newCoreVersion = GetExpectedCoreSchemaVersion();
            this.CoreSchemaVersion.Major = newCoreVersion.Major;
            this.CoreSchemaVersion.Minor = newCoreVersion.Minor;
            this.CoreSchemaVersion.Build = newCoreVersion.Build;
            this.CoreSchemaVersion.Revision = newCoreVersion.Revision;

            UpdateSchemaVersion();
            EndSchemaEdit();
            AfterUpdateCoreSchema(coreSchema);

            ProgressIndicator.EndTask();
        }

        private void UpdateCachedCollectionCountsBasic(string parentTable, string cachedCountFieldName, string collectionTable, string[] keyFieldNames)
        {
            StringBuilder selectKeyNamesBuilder = new StringBuilder();
            StringBuilder keyMatchBuilder = new StringBuilder();
            foreach (string keyName in keyFieldNames)
            {
                selectKeyNamesBuilder.Append(parentTable);
                selectKeyNamesBuilder.Append('.');
                selectKeyNamesBuilder.Append(keyName);
                selectKeyNamesBuilder.Append(',');

                keyMatchBuilder.Append(parentTable);
                keyMatchBuilder.Append('.');
                keyMatchBuilder.Append(keyName);
                keyMatchBuilder.Append('=');
                keyMatchBuilder.Append(collectionTable);
                keyMatchBuilder.Append('.');
                keyMatchBuilder.Append(keyName);
                keyMatchBuilder.Append(" AND ");
            }
            // Trims the trailing comma. The next line trims the trailing " AND ", which is 5
            // characters.
            selectKeyNamesBuilder.Remove(selectKeyNamesBuilder.Length - 1, 1);
            keyMatchBuilder.Remove(keyMatchBuilder.Length - 5, 5);

            // The first query finds parents whose cached count differs from the actual number of
            // child rows. The second finds parents that have a nonzero cached count but no child
            // rows at all, which an inner join would never return. Because SQLite lacks RIGHT
            // JOIN, the second case is a LEFT JOIN from the parent table.
            string selectCommandText = String.Format(CultureInfo.InvariantCulture,
                // Sqlite doesn't support RIGHT JOIN
                "SELECT COUNT({0}.{1}), {2} FROM {0}, {3} WHERE {4} GROUP BY {2} HAVING COUNT({0}.{1}) <> {3}.{5} " +
                "UNION " +
                "SELECT 0, {2} FROM {3} LEFT JOIN {0} ON {4} WHERE {3}.{5} > 0 AND {0}.{1} IS NULL;",
                collectionTable, keyFieldNames[0], selectKeyNamesBuilder, parentTable, keyMatchBuilder, cachedCountFieldName);

            using (SQLiteCommand selectCommand = new SQLiteCommand(selectCommandText, Connection))
            {
                using (DbDataReader dataReader = selectCommand.ExecuteReader())
                {
                    // Often, everything is dandy in the world and there is nothing that we need to do
                    if (!dataReader.Read())
                    {
                        return;
                    }

                    StringBuilder identifyRowBuilder = new StringBuilder();
                    SQLiteParameter[] identifyRowParameters = new SQLiteParameter[keyFieldNames.Length];

                    int i = 0;
                    foreach (string keyName in keyFieldNames)
                    {
                        identifyRowBuilder.Append(keyName);
                        identifyRowBuilder.Append('=');
                        identifyRowBuilder.Append('@');
                        identifyRowBuilder.Append(keyName);
                        identifyRowBuilder.Append(" AND ");
                        identifyRowParameters[i++] = new SQLiteParameter("@" + keyName, DbType.Int32);
                    }
                    identifyRowBuilder.Remove(identifyRowBuilder.Length - 5, 5);

                    string updateCommandText = String.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = @NewCount WHERE {2};", parentTable, cachedCountFieldName, identifyRowBuilder);

                    using (SQLiteCommand updateCommand = new SQLiteCommand(updateCommandText, Connection))
                    {
                        updateCommand.Parameters.Add(new SQLiteParameter("@NewCount", DbType.Int32));

                        updateCommand.Parameters.AddRange(identifyRowParameters);

                        while (true)
                        {
                            updateCommand.Parameters["@NewCount"].Value = dataReader.GetInt32(0);
                            // Reader column 0 holds the count, and columns 1 onward hold the key
                            // values. Parameter 0 is @NewCount, so parameter j lines up with key
                            // j-1 in keyFieldNames order.
                            for (int j = 1; j <= keyFieldNames.Length; ++j)
                            {
                                updateCommand.Parameters[j].Value = dataReader.GetInt32(j);
                            }

                            if (1 != updateCommand.ExecuteNonQuery())
                            {
                                throw new ArgumentException();
                            }

                            if (!dataReader.Read())
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void StartFlushTimer()
        {
            if (null != this.m_flushTimer)
            {
                this.m_flushTimer.Start();
            }
        }

        private void StopFlushTimer()
        {
            this.m_flushPending = false;
            if (null != this.m_flushTimer)
            {
                this.m_flushTimer.Stop();
            }
        }

        private void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (this.Connection.State != ConnectionState.Open)
            {
                // Don't even attempt to flush if the connection isn't open.
                return;
            }

            try
            {
                Flush();
            }
            catch(Exception ex)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
            }
        }

        /// <summary>
        /// Check and restore expected data rows for each alternative for each geometry element.
        /// </summary>
        private void VerifyAlternativeDataRows()
        {
            // Alternative record types
            foreach (int dataSetID in DomainDataSetDataBroker.DomainDataSetIDs(ActiveDataSetTypeID))
            {
                foreach (int alternativeTypeID in AlternativeTypeDataBroker.AlternativeTypeIDs(ActiveDataSetTypeID))
                {
                    foreach (int elementTypeID in AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(alternativeTypeID))
                    {
                        // Qualify the table name
                        string tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(AlternativeTypeDataBroker.GetName(alternativeTypeID), DomainElementTypeDataBroker.GetName(elementTypeID));
                        // Inserts the missing rows for each pair of a live base alternative (one
                        // with no parent) and a live element of this type that has no row in the
                        // alternative table.
                        using (SQLiteCommand cmd = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO `{0}` (AlternativeID, DomainElementID) " +
                                "SELECT CombinationTbl.AlternativeID, CombinationTbl.DomainElementID FROM (SELECT DomainElementID, AlternativeID FROM HMIDomainElement, HMIAlternative WHERE HMIAlternative.IsDeleted = {3} AND HMIDomainElement.IsDeleted = {3} AND DomainElementTypeID = {1} AND AlternativeTypeID = {2} AND ParentID IS NULL) AS CombinationTbl " +
                                "LEFT JOIN `{0}` ON CombinationTbl.DomainElementID = `{0}`.DomainElementID AND CombinationTbl.AlternativeID = `{0}`.AlternativeID WHERE `{0}`.DomainElementID IS NULL OR `{0}`.AlternativeID IS NULL;", tableName, elementTypeID, alternativeTypeID, SqliteLibrary.FalseKeyword), this.Connection))
                        {
                            int nRows = cmd.ExecuteNonQuery();
                            if (0 < nRows)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Release, String.Format(CultureInfo.InvariantCulture, "Missing data-rows added. Table: {0}, {1} rows added.", tableName, nRows));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Missing tables and fields should be added.  For fields, the metadata information should be updated as well.
        /// </summary>
        /// <param name="currentDb">The connection to the database to update.</param>
        /// <param name="expectedDb">The connection to the database holding the expected schema.</param>
        private static void VerifyTablesAndFields(SQLiteConnection currentDb, SQLiteConnection expectedDb)
        {
            // Tables first
            Dictionary<string, bool> tableNames = new Dictionary<string, bool>();
            foreach (string tableName in SqliteLibrary.GetTableNames(currentDb))
            {
                tableNames.Add(tableName, true);
            }

            foreach (string tableName in SqliteLibrary.GetTableNames(expectedDb))
            {
                if (!tableNames.ContainsKey(tableName))
                {
                    using (SQLiteCommand command = new SQLiteCommand(SqliteLibrary.GetTableDDL(expectedDb, tableName), currentDb))
                    {
                        command.ExecuteNonQuery();
                    }
                    continue;
                }

                Dictionary<string, bool> fieldNames = new Dictionary<string, bool>();
                foreach (string fieldName in SqliteLibrary.GetTableFieldNames(currentDb, tableName, false))
                {
                    fieldNames.Add(fieldName, true);
                }

                StringBuilder sb = new StringBuilder();
                sb.Append("ALTER TABLE `");
                sb.Append(tableName);
                sb.Append("` ");
                int prefixLength = sb.Length;

                foreach (object[] fieldInfo in SqliteLibrary.GetTableFieldsInfo(expectedDb, tableName))
                {
                    string fieldName = (string)fieldInfo[0];
                    if (fieldNames.ContainsKey(fieldName))
                    {
                        continue;
                    }

                    sb.Remove(prefixLength, sb.Length - prefixLength);
                    bool allowNull, isPrimaryKey, isAutoIncrement;
                    string dataType, defaultValue;
                    expectedDb.GetTableColumnMetaData(null, tableName, fieldName, out dataType, out defaultValue, out allowNull, out isPrimaryKey, out isAutoIncrement);
                    sb.Append(String.Format(CultureInfo.InvariantCulture, "ADD COLUMN `{0}` {1} ", fieldName, dataType));

                    // These change-tracking columns are added with NOT NULL or explicit defaults,
                    // so rows that already exist get usable values.
                    if (sb.ToString().Contains("ChangeTrackingEnabled"))
                    {
                        sb.Append(" NOT NULL DEFAULT 0");
                    }
                    if (sb.ToString().Contains("ChangeTrackingLocked"))
                    {
                        sb.Append(" NOT NULL DEFAULT 0");
                    }
                    if (sb.ToString().Contains("ChangeTrackingPassword"))
                    {
                        sb.Append(" DEFAULT ''");
                    }
                    if (sb.ToString().Contains("ChangeTrackingPromptOnOpen"))
                    {
                        sb.Append(" NOT NULL DEFAULT 1");
                    }

                    using (SQLiteCommand command = new SQLiteCommand(sb.ToString(), currentDb))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Missing indexes should be added.
        /// </summary>
        /// <param name="currentDb">The connection to the database to update.</param>
        /// <param name="expectedDb">The connection to the database holding the expected schema.</param>
        private static void VerifyIndices(SQLiteConnection currentDb, SQLiteConnection expectedDb)
        {
            Dictionary<string, string> indexNames = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in SqliteLibrary.GetIndexNames(currentDb))
            {
                indexNames.Add(pair.Key, pair.Value);
            }

            foreach (KeyValuePair<string,string> pair in SqliteLibrary.GetIndexNames(expectedDb))
            {
                if (!indexNames.ContainsKey(pair.Key))
                {
                    using (SQLiteCommand command = new SQLiteCommand(pair.Value, currentDb))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }

        }
        /// <summary>
        /// Missing extended properties should be added.
        /// </summary>
        /// <param name="currentDb">The connection to the database to update.</param>
        /// <param name="expectedDb">The connection to the database holding the expected properties.</param>
        /// <param name="schemaInfoTableName">The name of the schema info table.</param>
        private static void VerifyProperties(SQLiteConnection currentDb, SQLiteConnection expectedDb, string schemaInfoTableName)
        {
            using (SQLiteCommand selectCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "SELECT Name, Type FROM {0}", schemaInfoTableName), expectedDb))
            {
                using (DbDataReader dataReader = selectCommand.ExecuteReader())
                {
                    using (SQLiteCommand selectNameCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "SELECT 1 FROM {0} WHERE Name = @Name;", schemaInfoTableName), currentDb))
                    {
                        using (SQLiteCommand insertCommand = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (Name, Type) VALUES (@Name, @Type);", schemaInfoTableName), currentDb))
                        {
                            selectNameCommand.Parameters.Add(new SQLiteParameter("@Name", DbType.String));

                            insertCommand.Parameters.Add(new SQLiteParameter("@Name", DbType.String));
                            insertCommand.Parameters.Add(new SQLiteParameter("@Type", DbType.Int32));

                            while (dataReader.Read())
                            {
                                string name = dataReader.GetString(0);
                                selectNameCommand.Parameters["@Name"].Value = name;
                                int type = dataReader.GetInt32(1);

                                int? retVal = null;
                                if (!selectNameCommand.ExecuteInt32(ref retVal))
                                {
                                    insertCommand.Parameters["@Name"].Value = name;
                                    insertCommand.Parameters["@Type"].Value = type;
                                    if (1 != insertCommand.ExecuteNonQuery())
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Create the core schema tables for the specified connection and ddl.
        /// </summary>
        /// <param name="conn">The connection to create the tables in.</param>
        /// <param name="ddl">The stream holding the semicolon separated DDL commands.</param>
        public static void CreateCoreSchemaTables(SQLiteConnection conn, Stream ddl)
        {
            string ddlText;
            using (StreamReader reader = new StreamReader(ddl))
            {
                ddlText = reader.ReadToEnd();
            }

            // Statements are split on every ';', so the DDL script must not contain a semicolon
            // inside a literal or a trigger body.
            string[] ddlCommands = ddlText.Split(new char[] { ';' });
            foreach (string ddlSingleCommand in ddlCommands)
            {
                string ddlCommand = ddlSingleCommand.Trim();
                if (String.IsNullOrEmpty(ddlCommand))
                {
                    continue;
                }

                using (SQLiteCommand cmd = new SQLiteCommand(ddlCommand, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #endregion

        #region private and protected member fields

        /// <summary>
        /// The connection for this SqliteDataConnection.
        /// </summary>
        private SQLiteConnection connection = null;

        /// <summary>
        /// The currentTransaction for this SqliteDataConnection.
        /// Null if not in transaction.
        /// </summary>
        private DbTransaction currentTransaction = null;

        /// <summary>
        /// The flush timer utility for this SqliteDataConnection.
        /// </summary>
        private System.Timers.Timer m_flushTimer = null;

        /// <summary>
        /// Flag that indicates whether or not flush is pending.
        /// </summary>
        private bool m_flushPending = false;

        /// <summary>
        /// Map of command keys to command nodes in the command list.
        /// </summary>
        private Dictionary<string, LinkedListNode<KeyValuePair<string, SQLiteCommand>>> cachedCommandsMap = null;

        /// <summary>
        /// A linked list of commands in the order they were accessed, from least accessed to most accessed.
        /// </summary>
        private LinkedList<KeyValuePair<string, SQLiteCommand>> cachedCommandsList = null;

        /// <summary>
        /// The flush frequency in milliseconds.
        /// </summary>
        private const double FlushFrequencyInMilliseconds = 30000.0;

        /// <summary>
        /// Maximum number of cached commands we maintain through the session. At the moment, they are disposed of upon
        /// CloseConnection() and whenever deemed necessary under specific DataConnection member calls.
        /// </summary>
        private const int MaxCachedCommandCount = 500;

        /// <summary>
        /// Number of cached commands that should be disposed of when the maximum cached command count is reached.
        /// </summary>
        private const int CachedCommandsToDisposeCount = 50;

        /// <summary>
        /// The ID of the geometry alternative type.
        /// </summary>
        private const int GeometryAlternativeTypeID = 1;

        /// <summary>
        /// The ID of the physical alternative type.
        /// </summary>
        private const int PhysicalAlternativeTypeID = 4;
        #endregion

    }
}
