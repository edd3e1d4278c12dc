/*
 * Implements update, delete, lock and unlock for instances stored in relational tables, turning EC
 * instances and instance references into row updates, inserts, deletes and locking queries on the
 * relational session. UpdateObject and DeleteObject first let a handler cancel through the Cancel
 * flag of the event args, then hand off to private helpers. The row-level helpers wrap their
 * statements in StartLogicalGroup and EndLogicalGroup, calling AbortLogicalGroup before a failure
 * is rethrown. Composite instance ids are split into parts by InstanceIdConverter and bound as
 * where-clause values, in several places under a base name followed by _1, _2 suffixes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Collections;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.Exceptions;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.Storage;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Mapping/mapped query class for object-based access to an instance stored in relational tables.
    /// </summary>
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage
    {
        /// <summary>
        /// Copies the parts of the instance id into the class's primary key properties, matched by
        /// position. For example, an id parsing to ["7", "B"] with key properties [X, Y] sets X to
        /// "7" and Y to "B". Throws ApplicationException when the class yields no primary key
        /// property names. Also throws ApplicationException, wrapping the cause, when a value
        /// cannot be set.
        /// </summary>
        private void ApplyObjectId(ECDbMappedClass dbMap, Bentley.ECObjects.Instance.IECInstance instance)
        {
            // The instance_id may not have had the property values set that provide the id, so
            //  these need to be initialized each time before deserialization.
            IList<String> idPropertyList;

            if (!KeyConstraintHelper.TryGetPrimaryKeyPropertyNames(instance.ClassDefinition, out idPropertyList))
            {
                string format = StringResourceManager.GetString("missing object id property");
                string message = string.Format(format, instance.InstanceId, instance.ClassDefinition.Name);
                throw new ApplicationException(message);
            }

            // Get the property values from the id and apply them to the instance
            string[] objectId = InstanceIdConverter.Default.ParseInstanceId(instance.InstanceId);
            // The loop runs over the id parts, so each part needs a key property name at the same
            // index in idPropertyList.
            for (int iId = 0, nId = objectId.Length; iId < nId; iId++)
            {
                String propName = idPropertyList[iId];
                String idValue = objectId[iId];
                // Read-only is lifted only around the single SetAsString call and restored in
                // finally, so the instance's read-only state is the same after success or failure.
                bool wasReadOnly = instance.IsReadOnly;
                instance.IsReadOnly = false;
                try
                {
                    instance.SetAsString(propName, idValue);
                }
                catch (Exception e)
                {
                    string format = StringResourceManager.GetString("apply object id error");
                    string message = String.Format(format, instance.InstanceId, instance.ClassDefinition.Name, idValue, propName);
                    throw new ApplicationException(message, e);
                }
                finally
                {
                    instance.IsReadOnly = wasReadOnly;
                }
            }
        }

        #region IECUpdateableStorage Members

        /// <summary>
        /// Updates the specified object. Caller must arrange updateable meta-data via appropriate ordering; this method does not assume different/appropriate insertion times for rows of meta-data.
        /// </summary>
        /// <param name="updatedObject">Instance being updated - must have valid ClassDefinition. InstanceId must be set only if the ClassDefinition does not specify a ClassId.</param>
        public void UpdateObject(Bentley.ECObjects.Instance.IECInstance updatedObject)
        {
            // Any failure below, including one thrown from a handler, is wrapped in an
            // ApplicationException whose message carries the serialized instance, with the
            // original exception as inner exception.
            try
            {
                // Topology posting operations take their own path. When the named topology does
                // not exist, nothing is updated and no handler is called.
                ECTopoPostingOperation topoOp = updatedObject as ECTopoPostingOperation;
                if (topoOp != null)
                {
                    if (ExistsTopology(topoOp.TopologyName))
                    {
                        DoUpdateTopoObject(topoOp);
                    }
                }
                else
                {
                    bool thereAreCancellers = false;
                    // If aa is non-null, it is called with ECUpdatingObjectEventArgs. A true
                    // Cancel on those args skips both the write and the call to ab.
                    if (null != aa)
                    {
                        ECUpdatingObjectEventArgs eventArgs = new ECUpdatingObjectEventArgs(updatedObject);
                        aa(this, eventArgs);
                        thereAreCancellers = eventArgs.Cancel;
                    }
                    if (!thereAreCancellers)
                    {
                        // Instances for which ClassDefinition.Is(TextureImageECClass) is true are
                        // written through the texture session; all others go through
                        // DoUpdateObject.
                        if (updatedObject.ClassDefinition.Is(AppearanceSchemaHelper.TextureImageECClass))
                        {
                            DoUpdateTextureObject(updatedObject);
                        }
                        else
                        {
                            DoUpdateObject(updatedObject);
                        }
                        // ab is called with ECUpdatedObjectEventArgs only after the write returned
                        // without throwing.
                        if (null != ab)
                        {
                            ECUpdatedObjectEventArgs eventArgs = new ECUpdatedObjectEventArgs(updatedObject);
                            ab(this, eventArgs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Builds the exception message from the serialized instance. If serialization
                // itself fails, it writes a formatted line with the instance id and class name,
                // followed by the serialization error's message.
                TextWriter tw = new StringWriter();
                try
                {
                    tw.WriteLine(SerializeInstance(updatedObject));
                }
                catch (Exception e)
                {
                    string format = StringResourceManager.GetString("Unable to serialize instance");
                    // Fallback resource strings are used when the instance id or the class name is
                    // null.
                    string instanceId = StringResourceManager.GetString("null");
                    if (null != updatedObject.InstanceId)
                    {
                        instanceId = updatedObject.InstanceId;
                    }
                    string className = StringResourceManager.GetString("unknown");
                    if (null != updatedObject && null != updatedObject.ClassDefinition && null != updatedObject.ClassDefinition.Name)
                    {
                        className = updatedObject.ClassDefinition.Name;
                    }
                    string message = String.Format(format, instanceId, className);

                    tw.Write(message + ": ");
                    tw.WriteLine(e.Message);
                }
                // The original failure, not the serialization error, becomes the inner exception.
                throw new ApplicationException(tw.ToString(), ex);
            }
        }

        /// <summary>
        /// Updates a texture by id.
        /// </summary>
        void DoUpdateTextureObject(IECInstance updatedObject)
        {
            // Texture updates need a session implementing IECTextureStorageSession. Otherwise a
            // ProgrammerException is passed through ThrowingPolicy.Apply and thrown.
            IECTextureStorageSession textureSession = m_relationalStorageSession as IECTextureStorageSession;
            if (null == textureSession)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("Storage does not implement " + "IECTextureStorageSession."));
            }
            // Only the native value of the Data property is written, keyed by the instance id; no
            // other property of the instance is passed to the texture session.
            IECPropertyValue dataPropValue = updatedObject.FindPropertyValue("Data", true, false, false);
            textureSession.UpdateTextureById(updatedObject.InstanceId, dataPropValue.NativeValue);
        }

        /// <summary>
        /// Replaces an instance by a delete followed by an insert inside one logical group. The
        /// delete runs with the date range widened to span both the current range and
        /// m_oldStartDate..m_oldEndDate. The current range is then restored, so the insert gets the
        /// caller's dates.
        /// </summary>
        void DoNonSequencedUpdateObject(IECInstance updatedObject)
        {
            StartLogicalGroup();

            DateTime saveStartDate = this.StartDate,
                saveEndDate = this.EndDate;

            try
            {
                // The widened range takes the earlier start and the later end. For example, if the
                // current start is later than m_oldStartDate, the delete uses m_oldStartDate; if
                // the current end is earlier than m_oldEndDate, it uses m_oldEndDate.
                this.StartDate = saveStartDate < m_oldStartDate ? saveStartDate : m_oldStartDate;
                this.EndDate = saveEndDate > m_oldEndDate ? saveEndDate : m_oldEndDate;
                // DoDeleteObject opens its own logical group nested inside the one started above.
                DoDeleteObject(new ECInstanceReference(updatedObject.InstanceId, updatedObject.ClassDefinition));
                this.StartDate = saveStartDate;
                this.EndDate = saveEndDate;
                DoInsertObject(updatedObject);
            }
            catch (Exception ex)
            {
                // On failure the group is aborted and the cause is rethrown as the inner exception
                // of an Exception with an empty message.
                AbortLogicalGroup();
                throw new Exception(String.Empty, ex);
            }

            EndLogicalGroup();
        }

        /// <summary>
        /// Updates an instance in place, table by table, from the rows produced by
        /// DecomposeInstanceToRelationalRows. A singleton table gets one UpdateRow matched on the
        /// instance key, plus the container key when the table defines one. A multi-row table with
        /// both key definitions is upserted row by row, then rows under the same container whose
        /// keys were not written are deleted. Any other multi-row table is cleared for the
        /// container and fully reinserted.
        /// </summary>
        void DoSequencedUpdateObject(IECInstance updatedObject)
        {
            ECDbMappedClass dbMap = GetDbMappedClass(updatedObject.ClassDefinition);
            IDictionary<string, IDictionary> dataRowsByTableName;
            dbMap.DecomposeInstanceToRelationalRows(out dataRowsByTableName, updatedObject);

            // Decomposition happens before the logical group starts, so a failure here leaves no
            // group to abort.
            Array dataRowsArray = GetDecomposedRowsAsArray(dataRowsByTableName);

            StartLogicalGroup();

            string variablePrefix = RelationalStorageSession.SQLBindVariablePrefix;

            try
            {
                // clean up preexisting data and store new data.
                IECRowSelectionData rowSelection = new ECRowSelectionData();
                // One rowSelection is reused for every table and row, which is why its Tables and
                // bind values are cleared before each statement is built.
                foreach (ECDbDecomposedDataRows decomposedData in dataRowsArray)
                {
                    rowSelection.Tables.Clear();
                    rowSelection.Tables.Add(decomposedData.Table.TableName); // Really only required for singleton
                    if (decomposedData.Table.IsSingleton)
                    {
                        IList<IECColumnDefinition> singletonInstanceIdKeyCols = decomposedData.Table.ObjectKeyColumnDefinition,
                            singletonContainerIdKeyCols = decomposedData.Table.ContainerKeyColumnDefinition;

                        rowSelection.WhereClauseBindValues.Clear();
                        IECDataRow singletonDataRow = decomposedData.SingletonRow;
                        string instanceIdBind = variablePrefix + INSTANCE_ID_BIND_NAME;
                        AddWhereClauseKeyBindValues(rowSelection,
                            singletonDataRow, singletonInstanceIdKeyCols, instanceIdBind);
                        string containerIdBindBase = null;

                        // Container key binds are added only when the table has container key
                        // columns; otherwise containerIdBindBase stays null when GetSQLIdString
                        // builds the where clause.
                        if (singletonContainerIdKeyCols != null && 0 < singletonContainerIdKeyCols.Count)
                        {
                            containerIdBindBase = variablePrefix + CONTAINER_ID_BIND_NAME;
                            AddWhereClauseKeyBindValues(rowSelection, singletonDataRow, singletonContainerIdKeyCols, containerIdBindBase);
                        }
                        rowSelection.WhereClause = decomposedData.Table.GetSQLIdString(instanceIdBind, containerIdBindBase, updatedObject.ClassDefinition, true);

                        // The update count of the singleton row is not checked, and no insert
                        // follows when no row matched.
                        RelationalStorageSession.UpdateRow(decomposedData.SingletonRow, rowSelection, decomposedData.Table.UseCompositeSurface);
                    }
                    else
                    {
                        ArrayList subfeatureIdList = new ArrayList();
                        IList<IECColumnDefinition> nonSingletonInstanceIdKeyCols = decomposedData.Table.ObjectKeyColumnDefinition,
                            nonSingletonContainerIdKeyCols = decomposedData.Table.ContainerKeyColumnDefinition;

                        if ((null != nonSingletonInstanceIdKeyCols) && (null != nonSingletonContainerIdKeyCols))
                        {
                            String instanceIdString = decomposedData.InstanceId;

                            // Update the instance data; store new instances if they are missing; store subfeature ids for deleting others
                            foreach (IECDataRow dataRow in decomposedData.NonSingletonRows)
                            {
                                rowSelection.WhereClauseBindValues.Clear();

                                string instanceIdBind = variablePrefix + INSTANCE_ID_BIND_NAME;
                                AddWhereClauseKeyBindValues(rowSelection, dataRow, nonSingletonInstanceIdKeyCols, instanceIdBind);
                                string rowContainerIdBind = variablePrefix + CONTAINER_ID_BIND_NAME;
                                AddWhereClauseKeyBindValues(rowSelection, dataRow, nonSingletonContainerIdKeyCols, rowContainerIdBind);
                                rowSelection.WhereClause = decomposedData.Table.GetSQLIdString(instanceIdBind, rowContainerIdBind,
                                                                                         updatedObject.ClassDefinition, true);

                                // Upsert: when UpdateRow reports zero or fewer affected rows, the
                                // row is inserted instead.
                                if (0 >= RelationalStorageSession.UpdateRow(dataRow, rowSelection,
                                                                       decomposedData.Table.UseCompositeSurface))
                                RelationalStorageSession.InsertRow(dataRow, decomposedData.Table.UseCompositeSurface);

                                // The key of each written row, built from its instance key
                                // columns, is remembered so the later delete spares that row.
                                string subfeatureId = BuildKey(dataRow, nonSingletonInstanceIdKeyCols);
                                subfeatureIdList.Add(subfeatureId);
                            }

                            // Remove terminated subfeatures ids.
                            rowSelection.WhereClauseBindValues.Clear();
                            string containerIdBind = variablePrefix + CONTAINER_ID_BIND_NAME;
                            // The container binds come from the parts of the owning instance's id.
                            // The first part is named containerIdBind and later parts
                            // containerIdBind_1, containerIdBind_2, matching the naming used by
                            // AddWhereClauseKeyBindValues.
                            String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(instanceIdString);
                            int nPart = parsedObjectId.Length;
                            IList bindValues = rowSelection.WhereClauseBindValues;
                            for (int iPart = 0; iPart < nPart; iPart++)
                            {
                                String bindName = (0 == iPart) ? containerIdBind : containerIdBind + "_" + iPart;
                                bindValues.Add(new DictionaryEntry(bindName, parsedObjectId[iPart]));
                            }
                            StringBuilder whereBuilder = new StringBuilder();
                            decomposedData.Table.AddIdEqualsExpression(containerIdBind, true, nonSingletonContainerIdKeyCols,
                                whereBuilder);
                            // When no rows were written, the NOT filter is omitted and every row
                            // for the container is deleted.
                            if (subfeatureIdList.Count > 0)
                            {
                                whereBuilder.Append(" and NOT(");
                                AddSubfeatureFilterExpression(variablePrefix, bindValues,
                                                            nonSingletonInstanceIdKeyCols, decomposedData.Table.TableName,
                                                            subfeatureIdList, whereBuilder);
                                whereBuilder.Append(")");
                            }
                            rowSelection.WhereClause = whereBuilder.ToString();

                            RelationalStorageSession.DeleteRow(rowSelection);
                        }
                        else
                        {
                            // Remove all instance data
                            rowSelection.WhereClauseBindValues.Clear();
                            // Builds the same container-key where clause as the branch above, but
                            // without any NOT filter, so the delete removes all of the container's
                            // rows before they are reinserted.
                            string instanceId = decomposedData.InstanceId;
                            string containerIdBind = variablePrefix + CONTAINER_ID_BIND_NAME;
                            String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(instanceId);
                            int nPart = parsedObjectId.Length;
                            IList bindValues = rowSelection.WhereClauseBindValues;
                            for (int iPart = 0; iPart < nPart; iPart++)
                            {
                                String bindName = (0 == iPart) ? containerIdBind : containerIdBind + "_" + iPart;
                                bindValues.Add(new DictionaryEntry(bindName, parsedObjectId[iPart]));
                            }
                            StringBuilder whereBuilder = new StringBuilder();

                            decomposedData.Table.AddIdEqualsExpression(containerIdBind, true, nonSingletonContainerIdKeyCols,
                                whereBuilder);
                            rowSelection.WhereClause = whereBuilder.ToString();
                            
                            RelationalStorageSession.DeleteRow(rowSelection);

                            // Every decomposed row is inserted after the delete, with no update
                            // attempted.
                            foreach (IECDataRow dataRow in decomposedData.NonSingletonRows)
                            {
                                RelationalStorageSession.InsertRow(dataRow, decomposedData.Table.UseCompositeSurface);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AbortLogicalGroup();
                throw new Exception(String.Empty, ex);
            }

            EndLogicalGroup();
        }

        /// <summary>
        /// Appends an OR of per-subfeature key matches for the caller's NOT filter. For example,
        /// two ids with key columns a and b in table T and base name B give (T.a = B0 and T.b =
        /// B0_1) or (T.a = B1 and T.b = B1_1), and add bind values B0, B0_1, B1 and B1_1 from the
        /// parsed ids. Each id must parse into at least as many parts as objectKeyDef has columns.
        /// </summary>
        static void AddSubfeatureFilterExpression(string sessionBindValuePrefix, IList bindValues, IList<IECColumnDefinition> objectKeyDef,
                                                  string tableName, IList subfeatureIdList, StringBuilder whereBuilder)
        {
            int subIdIter = 0;
            // The base is the instance id bind name followed by a running number, so these names
            // differ from the unsuffixed container binds already in the same where clause.
            string subBindName = sessionBindValuePrefix + INSTANCE_ID_BIND_NAME;
            int instanceIdColCount = objectKeyDef.Count;
            bool needsLogicalOr = false;
            whereBuilder.Append("(");
            foreach (string subfeatureId in subfeatureIdList)
            {
                String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(subfeatureId);
                // needsLogicalOr is false only for the first id; each later id closes the previous
                // group and opens a new one.
                if (needsLogicalOr)
                {
                    whereBuilder.Append(") or (");
                }
                else
                {
                    needsLogicalOr = true;
                }

                for (int colIter = 0; colIter < instanceIdColCount; colIter++)
                {
                    string logicalOr = string.Empty;
                    if (0 < colIter)
                    {
                        whereBuilder.Append(" and ");
                        logicalOr = "_" + colIter;
                    }

                    string keyColName = objectKeyDef[colIter].ColumnName;
                    whereBuilder.Append(tableName + '.' + keyColName);
                    whereBuilder.Append(" = ");
                    string bindValueString = subBindName + subIdIter + logicalOr;
                    whereBuilder.Append(bindValueString);
                    bindValues.Add(new DictionaryEntry(bindValueString, parsedObjectId[colIter]));
                }
                subIdIter++;
            }
            whereBuilder.Append(")");
        }

        /// <summary>
        /// Binds the key column values of dataRow, read as strings, under bindVariableBase,
        /// bindVariableBase_1, bindVariableBase_2 and so on, so three key columns give three
        /// entries with those three names. At least one key column is required, since index 0 is
        /// read before the loop.
        /// </summary>
        void AddWhereClauseKeyBindValues(IECRowSelectionData rowSelection, IECDataRow dataRow,
            IList<IECColumnDefinition> keyColumnDefinition, string bindVariableBase)
        {
            int keyCount = keyColumnDefinition.Count;
            IList bindValues = rowSelection.WhereClauseBindValues;
            IECDataRowDefinition dataRowDef = dataRow.RowDefinition;
            int columnIndex = dataRowDef.GetColumnIndexByName(keyColumnDefinition[0].ColumnName);
            string keyValue = dataRow.GetString(columnIndex);

            bindValues.Add(new DictionaryEntry(bindVariableBase, keyValue));

            for (int keyIndex = 1; keyIndex < keyCount; keyIndex++)
            {
                columnIndex = dataRowDef.GetColumnIndexByName(keyColumnDefinition[keyIndex].ColumnName);
                keyValue = dataRow.GetString(columnIndex);
                bindValues.Add(new DictionaryEntry(bindVariableBase + '_' + keyIndex, keyValue));
            }
        }

        /// <summary>
        /// Uses the same naming as the row overload, with values taken from already parsed id
        /// parts. keyVals must be non-empty, since keyVals[0] is read before the loop.
        /// </summary>
        void AddWhereClauseKeyBindValues(IECRowSelectionData rowSelection, string[] keyVals, string bindVariableBase)
        {
            int keyCount = keyVals.Length;
            IList bindValues = rowSelection.WhereClauseBindValues;
            string keyValue = keyVals[0];

            bindValues.Add(new DictionaryEntry(bindVariableBase, keyValue));

            for (int keyIndex = 1; keyIndex < keyCount; keyIndex++)
            {
                bindValues.Add(new DictionaryEntry(bindVariableBase + '_' + keyIndex, keyVals[keyIndex]));
            }
        }

        /// <summary>
        /// Rejects ids starting with DISTINCT_VALUE_PREFIX by throwing a ProgrammerException, then
        /// applies temporal control. It then picks the in-place sequenced path or the
        /// delete-and-reinsert path according to MakeSequencedChanges.
        /// </summary>
        void DoUpdateObject(IECInstance updatedObject)
        {
            if (updatedObject.InstanceId.StartsWith(ECObjectToRelationalStorage.DISTINCT_VALUE_PREFIX))
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("Application attempted to update an non-updateable instance of class " +
                    updatedObject.ClassDefinition.Name + " instance id " + updatedObject.InstanceId));
            }

            ApplyTemporalControl(updatedObject);

            if (MakeSequencedChanges)
            {
                DoSequencedUpdateObject(updatedObject);
            }
            else
            {
                DoNonSequencedUpdateObject(updatedObject);
            }
        }

        /// <summary>
        /// When the session is not an IECTopologyStorageSession, this returns without updating or
        /// calling any handler. Otherwise it runs the same cancel check as UpdateObject, then sends
        /// the update to the topology session inside a logical group.
        /// </summary>
        void DoUpdateTopoObject(Bentley.ECObjects.Instance.IECInstance topoInstance)
        {
            IECTopologyStorageSession topoSession = RelationalStorageSession as IECTopologyStorageSession;
            if (null == topoSession)
                return;

            bool thereAreCancellers = false;
            if (null != aa)
            {
                ECUpdatingObjectEventArgs eventArgs = new ECUpdatingObjectEventArgs(topoInstance);
                aa(this, eventArgs);
                thereAreCancellers = eventArgs.Cancel;
            }
            // When the update is cancelled, no updated event is raised. When the update
            // succeeds, the updated event is raised from this method.
            if (!thereAreCancellers)
            {
                ApplyTemporalControl(topoInstance);
                StartLogicalGroup();
                try
                {
                    // Before posting, a relationship update operation is filled in from the mapped
                    // class of its referenced feature: the layer table name, the first object key
                    // column, and whether that column is string-typed.
                    ECTopoRelationUpdatePostingOperation topoRelUpdateOp = topoInstance as ECTopoRelationUpdatePostingOperation;
                    if (null != topoRelUpdateOp)
                    {
                        IECClass ecClass = topoRelUpdateOp.FeatureRef.ClassDefinition;
                        ECDbMappedClass mappedClass = new ECDbMappedClass(ecClass, RelationalStorageSession);
                        topoRelUpdateOp.LayerTableName = mappedClass.PrimaryTable.TableName;
                        // Keeps only the text after the first dot, so owner.Roads becomes Roads; a
                        // name with no dot is left as is.
                        int indexOfDot = topoRelUpdateOp.LayerTableName.IndexOf(".");
                        if (-1 != indexOfDot)
                        {
                            topoRelUpdateOp.LayerTableName = topoRelUpdateOp.LayerTableName.Substring(++indexOfDot);
                        }
                        IECColumnDefinition pkCol = mappedClass.PrimaryTable.ObjectKeyColumnDefinition[0];
                        topoRelUpdateOp.PrimaryKeyColumn = pkCol.ColumnName;
                        // The flag is set to false first and then to true only for
                        // RELDATATYPE_String, so any earlier value on the operation object is
                        // overwritten.
                        topoRelUpdateOp.IsPrimaryKeyColumnStringType = false;
                        if (ECRelationalDataTypes.RELDATATYPE_String == pkCol.DataType)
                        {
                            topoRelUpdateOp.IsPrimaryKeyColumnStringType = true;
                        }
                        topoSession.UpdateTopology(topoRelUpdateOp);
                    }
                    else
                    {
                        topoSession.UpdateTopology(topoInstance);
                    }
                }
                catch (Exception ex)
                {
                    AbortLogicalGroup();
                    throw new Exception(String.Empty, ex);
                }
                EndLogicalGroup();
                // ab is called only after EndLogicalGroup, so it is not called when the update
                // throws.
                if (null != ab)
                {
                    ECUpdatedObjectEventArgs eventArgs = new ECUpdatedObjectEventArgs(topoInstance);
                    ab(this, eventArgs);
                }
            }
        }
        #endregion

        #region IECDeleteableStorage Members

        /// <summary>
        /// Deletes the specified instance from the storage.
        /// </summary>
        public void DeleteObject(IECInstanceReference instanceToDelete)
        {
            // Any failure, including one from a handler, is wrapped in an ApplicationException
            // whose message names the instance id and class.
            try
            {
                bool thereAreCancellers = false;
                // If u is non-null, it is called with ECDeletingObjectEventArgs. A true Cancel on
                // those args skips both the delete and the call to v.
                if (null != u)
                {
                    ECDeletingObjectEventArgs eventArgs = new ECDeletingObjectEventArgs(instanceToDelete);
                    u(this, eventArgs);
                    thereAreCancellers = eventArgs.Cancel;
                }
                if (!thereAreCancellers)
                {
                    // MakeSequencedChanges is set to true before the delete; DoUpdateObject reads
                    // the same member to choose its update path.
                    MakeSequencedChanges = true;
                    DoDeleteObject(instanceToDelete);
                    if (null != v)
                    {
                        ECDeletedObjectEventArgs eventArgs = new ECDeletedObjectEventArgs(instanceToDelete);
                        v(this, eventArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                string format = StringResourceManager.GetString("Unable to delete instance");
                string message = String.Format(format, instanceToDelete.InstanceId, instanceToDelete.ClassDefinition.Name);
                throw new ApplicationException(message, ex);
            }
        }

        /// <summary>
        /// Issues one DeleteRow against the first mapped table in TablePriorityComparer order; no
        /// statement is built for the other tables of the mapping. The id parts are bound under the
        /// instance id bind name and its _1, _2 suffixes, and null is passed for the container
        /// bind.
        /// </summary>
        void DoDeleteObject(IECInstanceReference instanceToDelete)
        {
            string variablePrefix = RelationalStorageSession.SQLBindVariablePrefix;

            ECDbMappedClass dbMap = GetDbMappedClass(instanceToDelete.ClassDefinition);
            // The table values are copied into an array so they can be sorted; after sorting,
            // index 0 is the only table used.
            Array objectTables = Array.CreateInstance(typeof(ECDbTableInfo), dbMap.Tables.Values.Count);
            dbMap.Tables.Values.CopyTo(objectTables, 0);
            Array.Sort(objectTables, ECDbTableInfo.TablePriorityComparer);

            StartLogicalGroup();

            try
            {
                IECRowSelectionData rowSelection = new ECRowSelectionData();

                // Get delete statement for all table data..
                ECDbTableInfo tableData = (ECDbTableInfo)objectTables.GetValue(0);
                rowSelection.Tables.Clear();
                rowSelection.Tables.Add(tableData.TableName); // Needed for singletons

                rowSelection.WhereClauseBindValues.Clear();
                string instanceIdBind = variablePrefix + INSTANCE_ID_BIND_NAME;
                String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(instanceToDelete.InstanceId);
                AddWhereClauseKeyBindValues(rowSelection, parsedObjectId, instanceIdBind);
                rowSelection.WhereClause = tableData.GetSQLIdString(instanceIdBind, null, instanceToDelete.ClassDefinition, true);

                RelationalStorageSession.DeleteRow(rowSelection);
            }
            catch (Exception ex)
            {
                AbortLogicalGroup();
                throw new Exception(String.Empty, ex);
            }
            EndLogicalGroup();
        }


        #endregion

        #region IECLockableObject Members

        /// <summary>
        /// Queries each mapped table, in TablePriorityComparer order, for the referenced instance,
        /// using the given cursor modifiers; LockObject and UnlockObject differ only in the
        /// modifiers they pass. Lock info is taken from a cursor only when
        /// AcquireLockAndPositionOnFirst is set; with other modifiers the result is null.
        /// </summary>
        IECLockInfo ObjectOperation(IECInstanceReference instanceToOperate, ECCursorModifiers modifiers)
        {
            string variablePrefix = RelationalStorageSession.SQLBindVariablePrefix;
            IECLockInfo result = null;

            StartLogicalGroup();

            try
            {
                ECDbMappedClass dbMap = GetDbMappedClass(instanceToOperate.ClassDefinition);
                string className = instanceToOperate.ClassDefinition.Name;
                ECDbTableInfo[] objectTables = new ECDbTableInfo[dbMap.Tables.Count];
                dbMap.Tables.Values.CopyTo(objectTables, 0);
                Array.Sort(objectTables, ECDbTableInfo.TablePriorityComparer);

                IECQueryDefinition queryDef = new ECQueryDefinition();

                foreach (ECDbTableInfo tableData in objectTables)
                {
                    queryDef.Tables.Clear();
                    queryDef.Tables.Add(tableData.TableName); // Specifying just one table minimizes the query joins
                    queryDef.Columns.Clear();
                    AddPrecursorColumnsToQuery(className, tableData, queryDef);
                    foreach (IECColumnDefinition colDef in tableData.DataRowDefinition.Columns) // All columns in table just in case there are topology blocks etc.
                    {
                        queryDef.Columns.Add(colDef);
                    }
                    queryDef.RowSelectionData = new ECRowSelectionData();

                    string sessionIdBindBase = null, containerSessionIdBindBase = null;
                    string instanceId = instanceToOperate.InstanceId;
                    // Tables without container key columns are matched on the instance key and
                    // other tables on the container key. Every id part is added under the same
                    // unsuffixed bind name.
                    if (null == tableData.ContainerKeyColumnDefinition) // an object row should be singleton
                    {
                        sessionIdBindBase = variablePrefix + INSTANCE_ID_BIND_NAME;
                        foreach (string keyValue in InstanceIdConverter.Default.ParseInstanceId(instanceId))
                        {
                            queryDef.RowSelectionData.WhereClauseBindValues.Add(
                                new DictionaryEntry(sessionIdBindBase, keyValue));
                        }
                    }
                    else
                    {
                        containerSessionIdBindBase = variablePrefix + CONTAINER_ID_BIND_NAME;
                        foreach (string keyValue in InstanceIdConverter.Default.ParseInstanceId(instanceId))
                        {
                            queryDef.RowSelectionData.WhereClauseBindValues.Add(
                                new DictionaryEntry(containerSessionIdBindBase, keyValue));
                        }
                    }

                    queryDef.RowSelectionData.WhereClause = tableData.GetSQLIdString(
                        sessionIdBindBase, containerSessionIdBindBase, instanceToOperate.ClassDefinition, true);

                    IECDataRowCursor cursor = RelationalStorageSession.ExecuteQuery(queryDef, modifiers);
                    if (null != cursor)
                    {
                        // Only the first non-null cursor supplies lock info, but later tables are
                        // still queried and their cursors closed.
                        if (null == result && (ECCursorModifiers.AcquireLockAndPositionOnFirst & modifiers) != 0)
                        {
                            cursor.Read();
                            result = cursor.LockInfo;
                        }
                        cursor.Close();
                    }
                }
            }
            catch
            {
                AbortLogicalGroup();
                throw;
            }
            finally
            {
                EndLogicalGroup();
            }
            return result;
        }

        /// <summary>
        /// Returns true when every reference's ClassDefinition equals that of the first. The list
        /// must be non-empty, since index 0 is read first.
        /// </summary>
        bool HasInstancesOfSingleClass(IList<IECInstanceReference> instances)
        {
            IECInstanceReference firstInstanceRef = instances[0];
            foreach (IECInstanceReference instanceRef in instances)
            {
                if (!firstInstanceRef.ClassDefinition.Equals(instanceRef.ClassDefinition))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Groups references by family key: all parsed id parts except the last, rejoined with the
        /// converter's delimiter. For example, ids parsing to [A, 1], [A, 2] and [B, 1] give group
        /// A with two references and group B with one. Once an id parses to a single part, the key
        /// becomes OneKey and is not recomputed, so that reference and every later one go into the
        /// OneKey group.
        /// </summary>
        IDictionary<string, IList<IECInstanceReference>> GetKeyMap(IList<IECInstanceReference> instances)
        {
            IDictionary<string, IList<IECInstanceReference>> keyMap = new Dictionary<string, IList<IECInstanceReference>>();
            bool hasOnlyOneKey = false;
            string familyId = string.Empty;
            foreach (IECInstanceReference instanceRef in instances)
            {
                if (!hasOnlyOneKey)
                {
                    String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(instanceRef.InstanceId);
                    String[] parsedFamilyId = new String[parsedObjectId.Length - 1];
                    if (1 == parsedObjectId.Length)
                    {
                        familyId = "OneKey";
                        hasOnlyOneKey = true;
                    }
                    else
                    {
                        Array.Copy(parsedObjectId, parsedFamilyId, parsedObjectId.Length - 1);
                        familyId = string.Join(InstanceIdConverter.Default.Delimiter, parsedFamilyId);
                    }
                }
                if (keyMap.ContainsKey(familyId))
                {
                    keyMap[familyId].Add(instanceRef);
                }
                else
                {
                    IList<IECInstanceReference> instRefFamily = new List<IECInstanceReference>();
                    instRefFamily.Add(instanceRef);
                    keyMap.Add(familyId, instRefFamily);
                }
            }
            return keyMap;
        }

        /// <summary>
        /// Batch form of ObjectOperation for references of a single class. It returns an empty list
        /// for null or empty input and throws ApplicationException when the classes differ.
        /// Otherwise it queries each mapped table with an OR of IN clauses, one per id family from
        /// GetKeyMap, and collects the lock info of the rows read. It returns null as soon as a
        /// table's query yields no cursor.
        /// </summary>
        IList<IECLockInfo> ObjectsOperation(IList<IECInstanceReference> instancesToOperate, ECCursorModifiers modifiers)
        {
            List<IECLockInfo> result = new List<IECLockInfo>();

            if (null == instancesToOperate || instancesToOperate.Count == 0)
                return result;

            string variablePrefix = RelationalStorageSession.SQLBindVariablePrefix;
            IECLockInfo lockInfo = null;

            StartLogicalGroup();

            if (false == HasInstancesOfSingleClass(instancesToOperate))
            {
                string message = StringResourceManager.GetString("List instances do not all refer to a single class.");
                throw new ApplicationException(message);
            }

            IECInstanceReference instanceRef = instancesToOperate[0];

            try
            {
                ECDbMappedClass dbMap = GetDbMappedClass(instanceRef.ClassDefinition);
                string className = instanceRef.ClassDefinition.Name;
                ECDbTableInfo[] objectTables = new ECDbTableInfo[dbMap.Tables.Count];
                dbMap.Tables.Values.CopyTo(objectTables, 0);
                Array.Sort(objectTables, ECDbTableInfo.TablePriorityComparer);

                IECQueryDefinition queryDef = new ECQueryDefinition();

                foreach (ECDbTableInfo tableData in objectTables)
                {
                    queryDef.Tables.Clear();
                    queryDef.Tables.Add(tableData.TableName); // Specifying just one table minimizes the query joins
                    queryDef.Columns.Clear();
                    // Only the precursor columns are requested, whereas ObjectOperation also adds
                    // every column of the table.
                    AddPrecursorColumnsToQuery(className, tableData, queryDef);
                    queryDef.RowSelectionData = new ECRowSelectionData();

                    string instanceIdBind = null;
                    instanceIdBind = variablePrefix + INSTANCE_ID_BIND_NAME;

                    IDictionary<string, IList<IECInstanceReference>> keyMap = GetKeyMap(instancesToOperate);
                    string orExpression = string.Empty;
                    foreach (KeyValuePair<string, IList<IECInstanceReference>> pair in keyMap)
                    {
                        IList<IECInstanceReference> instRefs = pair.Value;
                        IECInstanceReference firstInst = instRefs[0];
                        // For each family, the bind values are its shared leading id parts, taken
                        // from the first reference, followed by the last id part of each
                        // reference, all under the same instanceIdBind name.
                        String[] parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(firstInst.InstanceId);
                        for (int i = 0; i < (parsedObjectId.Length - 1); i++)
                        {
                            queryDef.RowSelectionData.WhereClauseBindValues.Add(new DictionaryEntry(instanceIdBind, parsedObjectId[i]));
                        }
                        foreach (IECInstanceReference instRef in instRefs)
                        {
                            parsedObjectId = InstanceIdConverter.Default.ParseInstanceId(instRef.InstanceId);
                            queryDef.RowSelectionData.WhereClauseBindValues.Add(new DictionaryEntry(instanceIdBind, 
                                parsedObjectId[parsedObjectId.Length - 1]));
                        }

                        // sqlIdIn is a format string whose placeholder receives a list of numbered
                        // binds, restarting at 1 for each family. Three references give prefix1,
                        // prefix2, prefix3 once the leading comma is removed.
                        string sqlIdIn = tableData.GetSQLIdInString(instanceIdBind, instanceRef.ClassDefinition, true);
                        string inClauseBindValuesExpression = string.Empty;
                        int count = instRefs.Count;
                        for (int i = 0; i < count;)
                        {
                            inClauseBindValuesExpression = inClauseBindValuesExpression + ", " + variablePrefix + Convert.ToString(++i);
                        }
                        if (inClauseBindValuesExpression.StartsWith(", "))
                        {
                            inClauseBindValuesExpression = inClauseBindValuesExpression.Remove(0, 2);
                        }
                        string whereClauseExpression = string.Format(sqlIdIn, inClauseBindValuesExpression);

                        // The clauses of the families are joined with OR into one where clause.
                        if (0 < orExpression.Length)
                        {
                            orExpression = orExpression + " OR ";
                        }
                        orExpression = orExpression + whereClauseExpression;
                    }
                    queryDef.RowSelectionData.WhereClause = orExpression;

                    IECDataRowCursor cursor = RelationalStorageSession.ExecuteQuery(queryDef, modifiers);
                    if (null == cursor)
                    {
                        return null;
                    }
                    // Reads rows until a read returns null or a row has no lock info, adding each
                    // lock info found. Without AcquireLockAndPositionOnFirst nothing is read and
                    // lockInfo is still null when the condition is checked, so the body runs once.
                    do
                    {
                        if ((ECCursorModifiers.AcquireLockAndPositionOnFirst & modifiers) != 0)
                        {
                            if (null == cursor.Read())
                            {
                                lockInfo = null;
                            }
                            else
                            {
                                lockInfo = cursor.LockInfo;
                                if (null != lockInfo)
                                {
                                    result.Add(lockInfo);
                                }
                            }
                        }
                    } while (null != lockInfo);
                    cursor.Close();
                }
            }
            catch
            {
                AbortLogicalGroup();
                throw;
            }
            finally
            {
                EndLogicalGroup();
            }
            return result;
        }

        /// <summary>
        /// Locks instance the specified reference. If too many readers or a writer this will throw exception. The lock is valid until IECLockInfo.Dispose().
        /// </summary>
        /// <param name="instanceToLock">Instance to lock.</param>
        /// <param name="makeExclusive">If true, aquire lock exclusively and readers will not be allowed. If false, readers will be allowed but not other writers.</param>
        /// <exception cref="ObjectLockedException">The instance cannot be locked because of too many readers or a writer has already locked the instance.</exception>
        public IECLockInfo LockObject(IECInstanceReference instanceToLock, bool makeExclusive)
        {
            // Exclusive locks pass ForUpdate and shared locks pass Shared. Both keep
            // AcquireLockAndPositionOnFirst, so ObjectOperation returns the lock info.
            ECCursorModifiers modifiers = (ECCursorModifiers.AcquireLockAndPositionOnFirst | ECCursorModifiers.ForUpdate);
            if (!makeExclusive)
            {
                modifiers = (ECCursorModifiers.AcquireLockAndPositionOnFirst | ECCursorModifiers.Shared);
            }
            IECLockInfo lockInfo = ObjectOperation(instanceToLock, modifiers);
            return lockInfo;
        }

        /// <summary>
        /// Unlocks the specified instance reference.
        /// </summary>
        /// <param name="instanceToUnlock">Instance to unlock.</param>
        public void UnlockObject(IECInstanceReference instanceToUnlock)
        {
            // Unlock is passed without AcquireLockAndPositionOnFirst, so ObjectOperation returns
            // null here and the result is discarded.
            ObjectOperation(instanceToUnlock, ECCursorModifiers.Unlock);
        }

        #endregion
    }
}
