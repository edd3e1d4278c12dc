/*
 * Synchronizes external table rows into the model, covering node tables, support element tables
 * and the snapshot-based change detection that can wrap a whole synchronization. SynchronizeNodes
 * and SynchronizeSupportElements both follow the same steps for each selected table link: check
 * the field links, read the source data, call SyncNode or SyncSupportElement for each record, then
 * delete the model elements no row claimed once every link for that element type is done, and
 * clean the caches. HandleSnapshots runs before a sync; when it builds a snapshot diff, it swaps
 * the external source for the diff and calls SynchronizeModel again. For that nested run it sets
 * m_SyncingSnapshotDiff, which turns on the row-level diff readers. The finally block restores the
 * link from the memento and clears the flag again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Support;
using Syrofen.Support.Storage;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Domain;
using Syrofen.Support.Support;

using Bentley.EngineeringContent.Geometry;
using Syrofen.Support;
using System.Linq;

namespace Syrofen.ModelBuilder
{
    public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
    {
        /// <summary>
        /// Sorts the table link's field links in place, then raises at most one status result for
        /// the whole link. That result lists the label of each linked attribute that has a non-zero
        /// Id but cannot be edited. Those attributes are skipped with a warning rather than failing
        /// the sync.
        /// </summary>
        protected void ValidateFieldLinks(IExternalTableLink atablelink)
        {
            SortFieldLinks(atablelink);
            ArrayList badlinks = new ArrayList();
            foreach (HmExternalFieldLink tableFieldLink in atablelink.ExternalFieldLinks)
            {
                //This is to avoid adding a warning when linking a label field.
                if (tableFieldLink.Attribute.Id != 0)
                {
                    //The attribute is being linked to an external table is not editable.
                    if (!(tableFieldLink.Attribute is IEditField))
                    {
                        // ArrayList of labels only; with two such attributes, one warning is
                        // raised whose text joins both labels with the localized delimiter.
                        badlinks.Add(tableFieldLink.Attribute.Label);
                    }
                }
            }

            // When every linked attribute is editable, or only Id 0 attributes are linked, no
            // status result is added.
            if (badlinks.Count > 0)
            {
                AddStatusResult(SyncResult.SyncIgnoringReadOnlyAttributes, atablelink, -1, SyncElementOperation.SyncOperationNone, string.Empty, HmStringLibrary.ToDelimitedString(badlinks, TextManager.Current["mb.FileListDelimiter"]));
            }
        }

        /// <summary>
        /// The sort changes the order of the link's own ExternalFieldLinks list, so every later
        /// pass over the field links sees the comparer's order. A null list is left alone.
        /// </summary>
        private void SortFieldLinks(IExternalTableLink atablelink)
        {
            if (atablelink.ExternalFieldLinks == null)
            {
                return;
            }
            atablelink.ExternalFieldLinks.Sort(new ExternalFieldLinkComparer());
        }

        /// <summary>
        /// The value returned by Add is used twice: as the index for fetching the new selection
        /// set, and as the element id under which the member ids are stored in its
        /// "SelectionSetElementIDs" field.
        /// </summary>
        private void CreateSelectionSetBasic(string alabel, HmIDCollection ids)
        {
            int index = DataSet.SelectionSetManager.Add();
            ISelectionSet branch = (ISelectionSet)DataSet.SelectionSetManager.Element(index);
            branch.Label = alabel;
            IEditField selectionSetField = (IEditField)branch.SelectionSetField("SelectionSetElementIDs");
            selectionSetField.SetValue(index, ids);
        }

        /// <summary>
        /// Counts as one progress task with a single step, whether zero, one or two selection sets
        /// get created. Each set needs its option turned on and at least one id recorded during
        /// this run.
        /// </summary>
        private void CreateSelectionSets()
        {
            StatusManager.ProgressIndicator.IncrementTask();
            StatusManager.ProgressIndicator.BeginTask(1);
            if (ExternalDatabaseLink.ShouldCreateSelectionSetWithAdded && this.DomainElementsAdded.Count > 0)
            {
                // The label includes the current time in the current culture's format, so runs at
                // different times give distinct labels.
                this.CreateSelectionSetBasic(TextManager.Current["MBAddedElementsSelectionSetLabel", DateTime.Now.ToString(CultureInfo.CurrentCulture)], this.DomainElementsAdded);
                this.StatusManagerToLogTo.IncrementStatistics(TextManager.Current["MBStatisticMessageSelectionSetAdded"]);
            }
            if (ExternalDatabaseLink.ShouldCreateSelectionSetWithModified && this.DomainElementsModified.Count > 0)
            {
                this.CreateSelectionSetBasic(TextManager.Current["MBModifiedElementsSelectionSetLabel", DateTime.Now.ToString(CultureInfo.CurrentCulture)], this.DomainElementsModified);
                this.StatusManagerToLogTo.IncrementStatistics(TextManager.Current["MBStatisticMessageSelectionSetModified"]);
            }
            StatusManager.ProgressIndicator.IncrementStep();
            StatusManager.ProgressIndicator.EndTask();
        }

        /// <summary>
        /// Returns true when any node row created, updated or restored an element, or when
        /// unprocessed elements were deleted. Table links are reordered by OrderSelectedTableLinks
        /// before the loop. Tables that are not node tables are skipped here. An abort returns the
        /// flag as it stands at that moment, with no deletion, EndTask or CleanCaches for the
        /// current table.
        /// </summary>
        private bool SynchronizeNodes()
        {
            bool hasModificationOccuredInModel = false;
            IList tableLinks = ExternalDatabaseLink.GetGroupedExternalTableLinksSelected();
            tableLinks = OrderSelectedTableLinks(tableLinks);
            // Starts as true for the first table. After each node table it is recomputed, and the
            // new value is passed into the next ReadSourceDataAndGeometry call and into
            // CleanCaches.
            bool handleUnprocessedElements = true;

            for (int i = 0; i < tableLinks.Count; i++)
            {
                IExternalTableLink tableLink = (IExternalTableLink)tableLinks[i];

                if (ProgressIndicator.IsAborted)
                {
                    return hasModificationOccuredInModel;
                }

                if (IsTableForNodes(tableLink))
                {
                    bool currentTableLinkHasBadRows = false;

                    // Computed once per table rather than for every row, then passed to SyncNode
                    // for each record.
                    bool directedNodeType = HmModelBuilderDomainLibrary.IsDirectedNode(DataSet, tableLink.ElementType);
                    ProgressIndicator.IncrementTask();

                    ValidateFieldLinks(tableLink);

                    GeometryPointDictionary pointMap;
                    // The lambda builds a GeometryPointDictionary from the link and source. When
                    // reading fails, the whole table is skipped, including its deletion step.
                    if (ReadSourceDataAndGeometry<GeometryPointDictionary>(tableLink, out pointMap, handleUnprocessedElements, ((link, db) => this.GetNodeGeometryMap(link, db))))
                    {
                        // Kept in a field as well, so members outside this loop can reach the
                        // current table's point map.
                        m_nodeGeoMap = pointMap;
                        IExternalDatabaseType externalDatabaseType = ExternalDatabaseLink.ExternalDatabaseType;
                        HmClosestMatchingGeometrySearcher searcher = null;

                        // With spatial join on, the searcher matches each source record to model
                        // elements of this domain type within the tolerance. SyncNode then uses
                        // that match in place of the lookup by label.
                        if (ExternalDatabaseLink.SyncOptions.SpatialJoin)
                        {
                            int domainElementTypeId = (int)tableLink.DomainElementTypeID;
                            ModelingElementCollection elements = DataSet.DomainElementManager(domainElementTypeId).Elements();
                            IGeometryPointField field = GetCachedGeometryNodeField(domainElementTypeId);

                            searcher = new HmClosestMatchingGeometrySearcher(field, elements, externalDatabaseType, tableLink.KeyField, pointMap);
                            searcher.Search(ExternalDatabaseLink.SyncOptions.SpatialJoinTolerance);

                            // The searcher was given the same record source that the loop below
                            // reads. Resetting the pointer makes the while loop start at the first
                            // record.
                            externalDatabaseType.ResetRecordPointer();
                        }

                        int recordCount = externalDatabaseType.GetNumRecords();
                        ProgressIndicator.BeginTask(recordCount);
                        
                        // An Abort answer does not stop at once. It sets IsAborted, and the first
                        // check inside the loop then returns.
                        if (UseBulkLoadTechniquesIfNeeded(recordCount) == ModelBuilderSyncAction.Abort)
                        {
                            ProgressIndicator.IsAborted = true;
                        }

                        while (externalDatabaseType.MoveNext())
                        {
                            if (ProgressIndicator.IsAborted)
                            {
                                return hasModificationOccuredInModel;
                            }

                            ProgressIndicator.IncrementStep();

                            SyncElementOperation operation;
                            IDictionary<int, bool> elementIDs;
                            SyncResult syncResult = SyncNode(externalDatabaseType, tableLink, pointMap, out operation, out elementIDs, directedNodeType, searcher);

                            // Status is recorded for every row, failed ones included, before the
                            // modification flag is updated.
                            AddStatusResultForElement(syncResult, tableLink, elementIDs, operation);

                            // A row that returns SyncOK with SyncOperationNone, such as an
                            // unchanged row or a skipped diff row, does not count as a model
                            // change.
                            if ((syncResult == SyncResult.SyncOK) && (operation != SyncElementOperation.SyncOperationNone))
                            {
                                hasModificationOccuredInModel = true;
                            }
                            else if (syncResult == SyncResult.SyncCreateFail)
                            {
                                // A failed create does not stop the table. It only makes the
                                // single SyncMissingKeyWarning below get raised once for this
                                // link.
                                currentTableLinkHasBadRows = true;
                            }
                        }

                        // If we only synchronize part of the model and the cached
                        // variable HandlingUnprocessedElements is set at the start of
                        // synchronization we will never delete anything.
                        handleUnprocessedElements = IsElementTypeFullyProcessed(tableLinks, i);

                        // Deletion is attempted only once the last link for this element type has
                        // been processed, so rows from a later link of the same type can still
                        // claim elements first.
                        if (handleUnprocessedElements && DeleteElementsFromModel(tableLink))
                        {
                            hasModificationOccuredInModel = true;
                        }

                        if (currentTableLinkHasBadRows)
                        {
                            AddStatusResult(SyncResult.SyncMissingKeyWarning, tableLink, -1, SyncElementOperation.SyncOperationNone, string.Empty);
                        }

                        ProgressIndicator.EndTask();

                        // Runs after deletion, because DeleteElementsFromModel reads
                        // UnprocessedIDs and the maps that the caches hold.
                        CleanCaches(handleUnprocessedElements);
                    }
                }
            }

            return hasModificationOccuredInModel;
        }

        // Returns true if it handled the sync and we don't need to continue.
        private bool HandleSnapshots(ISyrofenArcGisHelper arcGisHelper, ref bool controlsModified, HmSerializingMemento amemento, out bool syncResult)
        {

            // The nested SynchronizeModel call below runs with this flag set, so its own call here
            // returns false and the sync goes on against the diff data.
            if (m_SyncingSnapshotDiff) // Avoid infinite recursion.
            {
                syncResult = false;
                return false;
            }

            // Returning false with syncResult false tells the caller to carry on with its normal
            // synchronization.
            if (!ExternalDatabaseLink.SyncOptions.SnapshotsEnabled)
            {
                syncResult = false;
                return false;
            }

            bool snapshotSettingsCorrupt = false;
            bool snapshotsExist = true;
            // A validation failure is fatal only when the settings are corrupt or the snapshot
            // directory is missing. It then logs an error and throws ApplicationException. If
            // validation fails for another reason, it falls through.
            if (ExternalDatabaseLink.SyncOptions.UseSnapshotToDetectChanges && !HmSnapshotCompareManager.ValidateSnapshotSettings(this.ExternalDatabaseLink, out snapshotSettingsCorrupt, out snapshotsExist))
            {
                string messageText = null;

                string snapshot = ExternalDatabaseLink.SyncOptions.SnapshotForDetectingChanges(ExternalDatabaseLink.Label);

                if (snapshotSettingsCorrupt)
                {
                    messageText = TextManager.Current["MBSyncWarningCorruptSnapshotFile", snapshot];
                }
                else if (!snapshotsExist)
                {
                    messageText = TextManager.Current["MBSyncWarningMissingSnapshotDirectory", snapshot];
                }
                if (messageText != null)
                {
                    StatusManager.MessageManager.AddErrorMessage(-1, messageText);
                    throw new ApplicationException(messageText);
                }
            }

            // Read before the new snapshot is written, so this is the path the diff compares
            // against.
            string previousSnapshotPath = ExternalDatabaseLink.SyncOptions.SnapshotForDetectingChanges(ExternalDatabaseLink.Label);
            // The folder name comes from the current minute. GetNextUnusedSnapshotFolder adds a
            // counter when two runs land in the same minute.
            string snapshotName = DateTime.Now.ToString("yyyy.MM.dd HH.mm");
            string newSnapshotPath = GetNextUnusedSnapshotFolder(snapshotName);

            // m_SnapshotCompareFields is passed by ref, so the compare fields chosen here stay on
            // the instance. The connection settings are saved beside the snapshot only when
            // writing succeeded.
            bool snapshotCreated = HmSnapshotCompareManager.WriteOutSnapshot(ExternalDatabaseLink, newSnapshotPath, ref m_SnapshotCompareFields);
            if (snapshotCreated)
            {
                string settingsFilePath = Path.Combine(newSnapshotPath, @"settings.mbc");

                SaveDBConnection(settingsFilePath, ExternalDatabaseLink, arcGisHelper);
            }

            // Clears the caches before the diff sync or normal sync goes on, passing false as the
            // unprocessed-handling argument.
            CleanCaches(false);

            // Set the last sync snapshot to new one in the journal.
            if (snapshotsExist)
            {
                // snapshotsExist starts as true and changes only through validation. So when
                // snapshot change detection is off, this path always runs: the new snapshot is
                // written to the journal and the normal sync continues.
                ExternalDatabaseLink.SyncJournal.NewSnapshotPath = newSnapshotPath;
                syncResult = false;
                return false;
            }

            string tempDbPath = null;
            try
            {
                IList<SnapshotDiffPreviewElement> missingSynchronizableFeatureLayerConfigurations;
                Dictionary<string, string> spatialDataIDFieldMap = HmSnapshotCompareManager.GetTableLinkKeyFields(this.ExternalDatabaseLink);
                // The last argument tells the diff whether a selection set restricts this sync. It
                // returns the temp database path and lists the tables missing from one side of the
                // comparison.
                tempDbPath = HmSnapshotCompareManager.CreateSnapshotDiff(spatialDataIDFieldMap, previousSnapshotPath, newSnapshotPath, out missingSynchronizableFeatureLayerConfigurations, m_selectionSetIdsDict != null);

                List<string> deletedSnapshotNames = new List<string>();
                foreach (SnapshotDiffPreviewElement missingElement in missingSynchronizableFeatureLayerConfigurations)
                {
                    if (missingElement.DiffState == SnapshotLibrary.SnapshotDiffState.Deleted)
                    {
                        deletedSnapshotNames.Add(missingElement.TableName);
                    }
                }
                if (deletedSnapshotNames.Count > 0)
                {
                    // Only tables whose diff state is Deleted are listed, joined with ", ", as a
                    // single info message.
                    string tablesList = string.Join(", ", deletedSnapshotNames.ToArray());
                    StatusManager.MessageManager.AddInfoMessage(0, TextManager.Current["MBSyncInfoSnapshotTablesRemoved", tablesList]);
                }

                // The journal is updated only if the snapshot folder actually exists on disk, and
                // this happens before checking whether a diff was produced.
                if (Directory.Exists(newSnapshotPath))
                {
                    this.ExternalDatabaseLink.SyncJournal.NewSnapshotPath = newSnapshotPath;
                }

                // An empty or null temp path means there is no diff to sync. The normal sync then
                // runs against the original source.
                if (string.IsNullOrEmpty(tempDbPath))
                {
                    syncResult = false;
                    return false;
                }
                else
                {
                    // Captures the current table links before the database type is swapped, so
                    // their settings can be copied onto the links used for the diff sync. Two
                    // links with the same TableLinkKey would make ToDictionary throw.
                    Dictionary<string, IExternalTableLink> externalTableLinks = ExternalDatabaseLink.ExternalTableLinks.Cast<IExternalTableLink>().ToDictionary(link => link.TableLinkKey);

                    HmSnapshotExternalDatabaseType externalDatabaseType = new HmSnapshotExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles, snapshotName, "*.shp");

                    // The original database type is disposed before the replacement is installed.
                    // The finally block disposes whatever type is current at that time, and the
                    // memento then restores the original link state.
                    this.ExternalDatabaseLink.ExternalDatabaseType.Dispose();
                    this.ExternalDatabaseLink.ExternalDatabaseType = externalDatabaseType;
                    this.ExternalDatabaseLink.ExternalDataSource = tempDbPath;
                    // The dataset name is the comma-joined file names, without directories, of the
                    // diff's missing-table entries.
                    this.ExternalDatabaseLink.ArcGisDatasetName = string.Join(",", missingSynchronizableFeatureLayerConfigurations.Select(element => Path.GetFileName(element.Filename)).ToArray());

                    ProjectWiseLibrary.InitializeLocalFileProxyObject(ExternalDatabaseLink, externalDatabaseType);

                    foreach (IExternalTableLink externalTableLink in ExternalDatabaseLink.ExternalTableLinks)
                    {
                        IExternalTableLink tableLink;
                        // Looks up by Label in the dictionary keyed by TableLinkKey. Links with no
                        // match keep their settings unchanged.
                        externalTableLinks.TryGetValue(externalTableLink.Label, out tableLink);
                        if (tableLink != null)
                        {
                            externalTableLink.ElementTypeDefinition = tableLink.ElementTypeDefinition;
                            externalTableLink.IsSelected = tableLink.IsSelected;
                            externalTableLink.UseWhereClause = tableLink.UseWhereClause;
                            externalTableLink.WhereClause = tableLink.WhereClause;

                            // Use the same mappings. Otherwise the tables that have been actually modified will add attribute deletions in memory compared to the previous model sync.
                            externalTableLink.InitializeMappingsFrom(tableLink);

                            // if this link compares against geodatabase id's, we need to make the key field externally mapped as well as internal.
                            // assume geodatabase if the key field is 'HMI_LABEL'; the only way for the user to get here with this internal key field is for a gdb ID mapping.
                            if (HmExternalDatabaseLibrary.IsLabelField(externalTableLink.KeyField))
                            {
                                // The key field is replaced with the upper-invariant form of
                                // LabelField, so it matches the diff's external field name.
                                externalTableLink.KeyField = HmExternalDatabaseLibrary.LabelField.ToUpper(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    // Must be set before SynchronizeModel. It makes the nested HandleSnapshots
                    // return at once, and it makes the diff field readers return real values
                    // instead of their defaults.
                    m_SyncingSnapshotDiff = true;
                    syncResult = SynchronizeModel(this.DataSet, LocalUserSettingsDirectory, ModelPath, ElementLabelGeneratorManager, StatusManager, YesNoToAllPrompt, MessageHandler, arcGisHelper, out controlsModified, m_selectionSet);
                    // Returning true tells the caller that the nested sync has done all the work.
                    // syncResult then carries the nested SynchronizeModel result.
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on every path past the journal update, whether the result was success, no
                // diff or an exception.
                this.ExternalDatabaseLink.ExternalDatabaseType.Dispose();

                // Captures the journal as it stands after the run before amemento rolls the link
                // back. Re-applying it afterwards keeps the journal updates, such as
                // NewSnapshotPath, while the rest of the link returns to its pre-diff state.
                HmSerializingMemento reconnectingMemento = new HmSerializingMemento(this.ExternalDatabaseLink.SyncJournal);
                amemento.RestoreTo(this.ExternalDatabaseLink);
                reconnectingMemento.RestoreTo(this.ExternalDatabaseLink.SyncJournal);

                m_SyncingSnapshotDiff = false;

                // Removes the temp diff database. The "Quietly" helper is also called when
                // tempDbPath is still null because the diff creation threw.
                SupportLibrary.DeleteDirectoryQuietly(tempDbPath);
            }
        }

        /// <summary>
        /// Returns the first folder path that does not yet exist. For a base name N, it tries N,
        /// then N(1), N(2) and so on. The counter is always added to the base name, never stacked
        /// onto a previous suffix.
        /// </summary>
        private string GetNextUnusedSnapshotFolder(string snapshotName)
        {
            int moveOn = 1;
            string nextPreviousSnapshotPath = ExternalDatabaseLink.SyncOptions.SnapshotFolder(ExternalDatabaseLink.Label, snapshotName);
            while (Directory.Exists(nextPreviousSnapshotPath))
            {
                string plusedSnapshotName = snapshotName + @"(" + moveOn + ")";
                nextPreviousSnapshotPath = ExternalDatabaseLink.SyncOptions.SnapshotFolder(ExternalDatabaseLink.Label, plusedSnapshotName);
                moveOn++;
            }

            return nextPreviousSnapshotPath;
        }

        private string GetSnapshotDiffStateFromRow(IDatabaseRecordAccessor databaseAccessor)
        {
            return GetSnapshotDiffFieldValue("<STATE>", databaseAccessor);
        }

        private bool GetSnapshotDiffIncludeStateFromRow(IDatabaseRecordAccessor databaseAccessor)
        {
            return GetSnapshotDiffFieldValueBool("<ACCEPT>", databaseAccessor);
        }

        private string GetSnapshotDiffRowChanges(IDatabaseRecordAccessor databaseAccessor)
        {
            return GetSnapshotDiffFieldValue("<CHANGES>", databaseAccessor);
        }

        /// <summary>
        /// Outside a snapshot diff sync there are no diff fields on the record, so this returns
        /// null. A non-string value also yields null, through the as cast.
        /// </summary>
        private string GetSnapshotDiffFieldValue(string field, IDatabaseRecordAccessor databaseAccessor)
        {
            if (m_SyncingSnapshotDiff)
            {
                object val = databaseAccessor.GetFieldValue(field);
                return val as string;
            }
            return null;
        }

        /// <summary>
        /// Outside a diff sync this returns true, so every row counts as accepted. Inside one, the
        /// field is unboxed directly as bool.
        /// </summary>
        private bool GetSnapshotDiffFieldValueBool(string field, IDatabaseRecordAccessor databaseAccessor)
        {
            if (m_SyncingSnapshotDiff)
            {
                return (bool)databaseAccessor.GetFieldValue(field);
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the changes text is non-empty and starts with '0'. Outside a diff
        /// sync the text is null, so the result is false.
        /// </summary>
        private bool GeometryUnmodifiedInSnapshotDiffRow(IDatabaseRecordAccessor databaseAccessor)
        {
            string changes = GetSnapshotDiffRowChanges(databaseAccessor);
            if (!string.IsNullOrEmpty(changes))
            {
                if (changes[0].Equals('0'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True means the caller should stop processing this row. Rejected rows not in the
        /// UNMODIFIED state, and UNMODIFIED rows, mark their elements processed so they survive
        /// deletion. Accepted DELETED rows return true without marking anything, so their elements
        /// stay unprocessed and can be removed by DeleteElementsFromModel. Outside a diff sync,
        /// includeState is true and state is null, so it returns false and the row is synced
        /// normally.
        /// </summary>
        private bool ProcessSnapshotDiffRow(IDatabaseRecordAccessor databaseAccessor, ModelingElementCollection domainElements)
        {
            bool includeState = GetSnapshotDiffIncludeStateFromRow(databaseAccessor);
            string state = GetSnapshotDiffStateFromRow(databaseAccessor);

            if (!includeState && state != "UNMODIFIED")
            {
                // Mark the elements as already processed so they are not deleted later
                if (domainElements != null && domainElements.Count > 0)
                {
                    foreach (IDomainElement domainElement in domainElements)
                    {
                        MarkElementRecordProcessed(domainElement.Id);
                    }
                }
                return true;
            }

            if (state == "DELETED")
            {
                return true;
            }

            if (state == "UNMODIFIED")
            {
                // Mark the elements as already processed so they are not deleted later
                if (domainElements != null && domainElements.Count > 0)
                {
                    foreach (IDomainElement domainElement in domainElements)
                    {
                        MarkElementRecordProcessed(domainElement.Id);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes a "ProjectSettings" storage file at the given path, holding a connection manager
        /// with only this link registered. It always returns true; any failure would come out as an
        /// exception from Write.
        /// </summary>
        private bool SaveDBConnection(string filename, IExternalDatabaseLink dbLink, ISyrofenArcGisHelper arcGisHelper)
        {
            ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(new ExternalDatabaseStorageFile("ProjectSettings", filename));
            HmExternalDBConnectionManager dbConnectionManager = new HmExternalDBConnectionManager(null, null, null, true, arcGisHelper, new SnapshotDiffPreviewOptionsElement());
            dbConnectionManager.AddNewConnection(dbLink);

            storageManager.Register(dbConnectionManager);

            storageManager.Write(StorageWriteContext.Empty);

            return true;
        }

        /// <summary>
        /// Casts DataSet to the GIS-ID links interface. True when at least one GIS ID maps to the
        /// element.
        /// </summary>
        private bool ElementIDHasGISID(int elementID)
        {
            return ((IDomainDataSetGISIDLinks)DataSet).GetGISIDsForElementID(elementID).Count > 0;
        }

        /// <summary>
        /// Deletes each element still listed in UnprocessedIDs, after confirming through the delete
        /// prompt. Returns true if at least one element was deleted. When the current manager is
        /// not a domain element manager, elementTypeID stays -1 and that value is passed to
        /// RemoveElementFromMaps.
        /// </summary>
        protected bool DeleteElementsFromModel(IExternalTableLink tableLink)
        {
            bool hasModificationOccuredInModel = false;
            bool elementTypeIsNode = false;
            int elementTypeID = -1;

            //If the current ElementManager is a DomainElementManager.
            //This block of code is checking if the element in deletion
            //is one of the two node types (initial or final)
            IModelingElementManager currentElementManager = CurrentElementManager;
            if (currentElementManager is IDomainElementManager)
            {
                elementTypeID = ((IDomainElementManager)currentElementManager).DomainElementType().Id;
                if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType(elementTypeID))
                {
                    elementTypeIsNode = true;
                }
            }

            foreach (DictionaryEntry de in UnprocessedIDs)
            {
                int elementId = (int)de.Key;

                // In GIS-ID key mode with RemoveMappedGISIDElementsOnly, elements without any GIS
                // ID are never deleted here.
                if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs"
                    && ExternalDatabaseLink.SyncOptions.RemoveMappedGISIDElementsOnly
                    && !ElementIDHasGISID(elementId))
                {
                    continue;
                }

                // With no selection set, every unprocessed id is a candidate; otherwise only ids
                // inside the selection set are.
                if (m_selectionSetIdsDict == null || m_selectionSetIdsDict.Contains(elementId))
                {
                    // The label is read before Delete, because it is needed afterwards for the
                    // status text and for removing the element from the maps.
                    string elementLabel = (string)ElementLabelField.GetValue(elementId);

                    if (ShouldDeleteRecord(GetDeleteElementPrompt(elementLabel, tableLink)))
                    {
                        CurrentElementManager.Delete(elementId);
                        hasModificationOccuredInModel = true;
                        AddStatusResult(SyncResult.SyncOK, tableLink, elementId, SyncElementOperation.SyncOperationDeleted, elementLabel);

                        //Clear the references of the links connected to the deleted NODE.
                        if (elementTypeIsNode)
                        {
                            ClearStartAndStopLinkValuesForLinksConnectedToThisDeletedNode(elementId);
                        }
                        //Remove the element from the internal maps
                        RemoveElementFromMaps(elementLabel, elementTypeID);
                    }
                }
            }

            return hasModificationOccuredInModel;
        }

        /// <summary>
        /// Always false unless the internal key is the GIS-ID field. In that mode it checks
        /// DeletedGISIDMap for the given id.
        /// </summary>
        protected bool IsDeletedGISID(string agisID)
        {
            return (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs"
                && DeletedGISIDMap.Contains(agisID));
        }

        /// <summary>
        /// Looks up the links that start and stop at this node in m_startnodemap and m_stopnodemap.
        /// It sets their start or stop node field to null so they do not reference the deleted
        /// node. The field is fetched for each link's own element type, because links of different
        /// types can share a node.
        /// </summary>
        private void ClearStartAndStopLinkValuesForLinksConnectedToThisDeletedNode(int nodeElementID)
        {
            ArrayList links = (ArrayList)m_startnodemap[nodeElementID];
            if (links != null)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    int elementID = (int)links[i];
                    int elementType = DataSet.DomainElementTypeID(elementID);
                    IEditField field = (IEditField)GetCachedStartNodeIDField(elementType);
                    field.SetValue(elementID, null);
                }
            }

            links = (ArrayList)m_stopnodemap[nodeElementID];
            if (links != null)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    int elementID = (int)links[i];
                    int elementType = DataSet.DomainElementTypeID(elementID);
                    IEditField field = (IEditField)GetCachedStopNodeIDField(elementType);
                    field.SetValue(elementID, null);
                }
            }
        }

        /// <summary>
        /// Syncs one source record onto the node elements it maps to. First it resolves the
        /// matching elements: by label, then narrowed by the selection set, then by the snapshot
        /// diff, then by spatial match. If none exist, it restores or creates one, then writes
        /// fields and geometry. elementIDs collects the touched element ids with a flag for each;
        /// operation reports what happened.
        /// </summary>
        private SyncResult SyncNode(IDatabaseRecordAccessor databaseAccessor, IExternalTableLink tablelink, GeometryPointDictionary geomap, out SyncElementOperation operation, out IDictionary<int, bool> elementIDs, bool isDirectedNodeType, HmClosestMatchingGeometrySearcher searcher)
        {
            IDomainElement domainElement = null;
            // Capacity of 1 because most rows touch a single element.
            elementIDs = new Dictionary<int, bool>(1);
            operation = SyncElementOperation.SyncOperationNone;

            object keyFieldValue = databaseAccessor.GetFieldValue(tablelink.KeyField);
            string elementLabel = keyFieldValue.ToString();
            bool wasRestored = false;

            // An empty key value stops the row with SyncMissingKey before the key is added to the
            // duplicate map.
            if (elementLabel.Length == 0)
            {
                return SyncResult.SyncMissingKey;
            }

            SyncResult syncResult = SyncResult.SyncOK;
            // A duplicate key is recorded as the result but does not stop the row. The row is
            // still synced, and SyncDuplicateKeyFound is returned only if no earlier return
            // happens.
            if (HasElementKeyBeenAddedInThisRun(elementLabel, HmEnumExternalTableLinkTypes.Point))
            {
                syncResult = SyncResult.SyncDuplicateKeyFound;
            }
            else
            {
                AddNewElementKeyToMap(elementLabel, HmEnumExternalTableLinkTypes.Point);
            }

            ModelingElementCollection domainElements = GetNodes(tablelink.DomainElementTypeID, elementLabel);

            // With a selection set active, only elements inside it are synced. A row whose
            // elements all lie outside the set, or that has no elements at all, returns SyncOK
            // without creating anything.
            if (m_selectionSetIdsDict != null)
            {
                ModelingElementCollection elements = new ModelingElementCollection();

                if (domainElements != null)
                {
                    foreach (IModelingElement el in domainElements)
                    {
                        if (m_selectionSetIdsDict.Contains(el.Id))
                        {
                            elements.Add(el);
                        }
                    }
                }

                if (elements.Count == 0)
                {
                    return SyncResult.SyncOK;
                }
                else
                {
                    domainElements = elements;
                }
            }

            //If the snapshot diff row shows an unmodified, rejected or deleted element, then there's not much to be done.
            if (ProcessSnapshotDiffRow(databaseAccessor, domainElements))
            {
                return SyncResult.SyncOK;
            }

            // The spatial match replaces the label lookup entirely, including any selection-set
            // filtering done above.
            if (searcher != null)
            {
                ModelingElementCollection matchingElements = searcher.MatchingElementsInModel(databaseAccessor);
                domainElements = matchingElements;
            }

            if (domainElements == null || domainElements.Count == 0)
            {
                bool isDeletedGISID = IsDeletedGISID(elementLabel);
                // A row whose key is a deleted GIS ID is either skipped, when recreation is off,
                // or has its deleted elements restored.
                if (ExternalDatabaseLink.SyncOptions.RecreateDeletedGISIDs == false
                    && isDeletedGISID)
                {
                    return SyncResult.SyncCreateSkippedDueToDeletedGISID;
                }

                if (isDeletedGISID)
                {
                    domainElements = RestoreDeletedElements(elementLabel, (int)tablelink.DomainElementTypeID);
                    if (domainElements.Count > 0)
                    {
                        foreach (IModelingElement el in domainElements)
                        {
                            IDomainElement tmpDomainElement = (IDomainElement)el;
                            // Restored elements are mapped and counted as added, so they appear in
                            // the added-elements selection set.
                            AddNodeToMap(tmpDomainElement, tmpDomainElement.DomainElementTypeID);
                            DomainElementsAdded.Add(tmpDomainElement.Id);
                        }
                        wasRestored = true;
                        operation = SyncElementOperation.SyncOperationRestored;
                    }
                }
            }

            if (domainElements == null || domainElements.Count == 0)
            {
                //We're here cause we have no modeling elements to sync.
                //We need to create one, if desirable.
                if (!ShouldAddRecord(GetAddElementPrompt(elementLabel, tablelink)))
                {
                    return SyncResult.SyncCreateFailStatisticsOnly;
                }

                try
                {
                    // Create a domain element
                    domainElement = CreateNode(elementLabel, tablelink.DomainElementTypeID);
                    // A new element is flagged like a restored one, so the update block below runs
                    // whenever AddElements is on and writes every field, even if UpdateElements is
                    // off.
                    wasRestored = true;
                }
                catch
                {
                    // Any exception from CreateNode becomes SyncCreateFail. The caller counts it
                    // to raise one warning for the table.
                    return SyncResult.SyncCreateFail;
                }

                //Collect statistics when node is created.
                if (domainElement != null)
                {
                    operation = SyncElementOperation.SyncOperationCreated;
                    // Map it
                    AddNodeToMap(domainElement, tablelink.ElementType);

                    // With a searcher, the new element is the only target. Otherwise the lookup by
                    // label is repeated so the new element is picked up along with anything else
                    // that maps to this key.
                    if (domainElements == null || domainElements.Count == 0)
                    {
                        if (searcher != null)
                        {
                            domainElements = new ModelingElementCollection(1);
                            domainElements.Add(domainElement);
                        }
                        else
                        {
                            // Now look up all the nodes it maps to
                            domainElements = GetNodes(tablelink.DomainElementTypeID, elementLabel);
                        }
                    }
                }
            }
            else
            {
                // Existing or restored elements are marked processed so deletion skips them. Their
                // flag is true only when they were restored.
                foreach (IModelingElement el in domainElements)
                {
                    IDomainElement tmpDomainElement = (IDomainElement)el;
                    elementIDs[tmpDomainElement.Id] = wasRestored;
                    MarkElementRecordProcessed(tmpDomainElement.Id);
                }

                //We didn't create any modeling element. We're working on existing ones. Make sure we pick the right one.
                domainElement = (IDomainElement)domainElements[0];
            }

            // For a new element, elementIDs is still empty at this point, so the created element
            // is added with true.
            if (domainElement != null && elementIDs.Count == 0)
            {
                elementIDs[domainElement.Id] = true;
            }

            // Parsed as (AddElements && wasRestored) || UpdateElements. Created or restored
            // elements are written when adding is enabled; existing ones are written only when
            // updating is enabled.
            if (ExternalDatabaseLink.SyncOptions.AddElements && wasRestored || ExternalDatabaseLink.SyncOptions.UpdateElements)
            {
                bool supportsChildRecords = (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs");
                // One row mapped to several elements is written only in GIS-ID key mode with
                // cascading allowed; otherwise the whole update is skipped.
                if (domainElements.Count > 1)
                {
                    //We're here because we updated an existing model element.
                    //We're going to apply updates only if they are mapped to GIS ID, 
                    //and we allow the user to update multiple elements per row within the database.
                    if (!supportsChildRecords || !ExternalDatabaseLink.SyncOptions.CascadeUpdatesOnOneToManyMappings)
                        return SyncResult.SyncSkippedCascadeOneToManyMappingsDisabled;
                }

                foreach (IModelingElement el in domainElements)
                {
                    IDomainElement tmpDomainElement = (IDomainElement)el;

                    // Associate nodes with rows
                    if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType(tablelink.ElementType))
                    {
                        AssociateNodeWithRow(tmpDomainElement, databaseAccessor);
                    }

                    // In GIS-ID mode, only the element's first GIS ID drives field updates. This
                    // keeps several child rows from overwriting the same element.
                    if (!supportsChildRecords || IsFirstGISIDForElement(tmpDomainElement.Id, elementLabel))
                    {
                        if (wasRestored)
                        {
                            // Restored or created elements get a stored yes answer for the update
                            // prompt, so their fields are written without asking.
                            ShouldUpdateRecordAnswersMap[tmpDomainElement.Id] = true;
                        }

                        bool hasChanged;
                        SyncFieldLinksIn(tablelink, databaseAccessor, elementLabel, tmpDomainElement.Id, out hasChanged);
                        // Changes to restored or created elements do not count as modifications.
                        // They are already listed as added, or reported as created.
                        if (hasChanged && !wasRestored)
                        {
                            DomainElementsModified.Add(tmpDomainElement.Id);
                            elementIDs[tmpDomainElement.Id] = true;
                            operation = SyncElementOperation.SyncOperationUpdated;
                        }
                    }
                }

                // Geometry is synced only for a one-to-one mapping that passes the first-GIS-ID
                // check. Failing either condition returns
                // SyncUnableToUpdateGeometryDueToOneToManyMapping after the field updates have
                // already been applied.
                if (domainElements.Count == 1 && (!supportsChildRecords || IsFirstGISIDForElement(domainElement.Id, elementLabel)))
                {
                    // Synchronizes geometry for a row
                    bool wasUpdated;
                    SynchronizeNodeGeometry(tablelink, geomap, databaseAccessor, domainElement, (operation == SyncElementOperation.SyncOperationCreated), out wasUpdated);
                    if (wasUpdated)
                    {
                        elementIDs[domainElement.Id] = true;
                        if (!wasRestored)
                        {
                            operation = SyncElementOperation.SyncOperationUpdated;
                            // SyncFieldLinksIn may have just added this id, so only the last entry
                            // is checked. This prevents a field change followed by a geometry
                            // change from listing the id twice.
                            if (DomainElementsModified.Count == 0 || DomainElementsModified[DomainElementsModified.Count - 1] != domainElement.Id)
                            {
                                DomainElementsModified.Add(domainElement.Id);
                            }
                        }
                    }
                }
                else
                {
                    return SyncResult.SyncUnableToUpdateGeometryDueToOneToManyMapping;
                }
            }
            else
            {
                // With neither option allowing writes, matched elements are marked processed but
                // reported as no operation.
                operation = SyncElementOperation.SyncOperationNone;
            }

            return syncResult;
        }
        /// <summary>
        /// Works like SynchronizeNodes for support element tables, with no reordering of links and
        /// no geometry. Unlike the node version, an abort returns false even if earlier tables
        /// changed elements. Deletions do not set the result either. The result is true only when a
        /// processed table is of a control-related type.
        /// </summary>
        private bool SynchronizeSupportElements()
        {
            bool hasModificationOccuredInModel = false;
            IList tableLinks = ExternalDatabaseLink.GetGroupedExternalTableLinksSelected();

            bool handleUnprocessedElements = true;

            for (int i = 0; i < tableLinks.Count; i++)
            {
                IExternalTableLink tableLink = (IExternalTableLink)tableLinks[i];

                if (ProgressIndicator.IsAborted)
                {
                    return false;
                }

                if (IsSelectedSupportTable(tableLink))
                {
                    bool currentTableLinkHasBadRows = false;
                    ProgressIndicator.IncrementTask();

                    ValidateFieldLinks(tableLink);

                    // Reading failure skips the table, including its deletion and cache cleanup.
                    if (ReadSourceData(tableLink, handleUnprocessedElements))
                    {
                        SyncElementOperation operation;
                        IDatabaseRecordAccessor externalDatabaseType = ExternalDatabaseLink.ExternalDatabaseType;
                        int recordCount = externalDatabaseType.GetNumRecords();
                        ProgressIndicator.BeginTask(recordCount);

                        if (UseBulkLoadTechniquesIfNeeded(recordCount) == ModelBuilderSyncAction.Abort)
                        {
                            ProgressIndicator.IsAborted = true;
                        }

                        while (externalDatabaseType.MoveNext())
                        {
                            if (ProgressIndicator.IsAborted)
                            {
                                return false;
                            }

                            ProgressIndicator.IncrementStep();
                            int elementID;
                            SyncResult syncResult = SyncSupportElement(externalDatabaseType, tableLink, out operation, out elementID);
                            // Status is recorded for every row. Only SyncCreateFail marks the
                            // table for the missing-key warning.
                            AddStatusResultForElement(syncResult, tableLink, elementID, operation);
                            if (syncResult == SyncResult.SyncCreateFail)
                            {
                                currentTableLinkHasBadRows = true;
                            }
                        }

                        // If we only synchronize part of the model and the cached
                        // variable HandlingUnprocessedElements is set at the start of
                        // synchronization we will never delete anything.
                        handleUnprocessedElements = IsElementTypeFullyProcessed(tableLinks, i);

                        // Deleted support elements do not affect the return value, unlike in
                        // SynchronizeNodes.
                        if (handleUnprocessedElements)
                        {
                            DeleteElementsFromModel(tableLink);
                        }

                        if (currentTableLinkHasBadRows)
                        {
                            AddStatusResult(SyncResult.SyncMissingKeyWarning, tableLink, -1, SyncElementOperation.SyncOperationNone, string.Empty);
                        }

                        //Register if we've updated a table that requires a model repaint.
                        if (IsControlRelatedType(tableLink.ElementType))
                        {
                            hasModificationOccuredInModel = true;
                        }

                        ProgressIndicator.EndTask();

                        CleanCaches(handleUnprocessedElements);
                    }
                }
            }

            return hasModificationOccuredInModel;
        }

        /// <summary>
        /// Casts the numeric element type to SupportElementType. Only FlowControlValve, LiftStation
        /// and PressureValve return true.
        /// </summary>
        private bool IsControlRelatedType(int elementTypeID)
        {
            SupportElementType type = (SupportElementType)elementTypeID;

            switch (type)
            {
                case SupportElementType.FlowControlValve:
                case SupportElementType.LiftStation:
                case SupportElementType.PressureValve:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Finds a support element by exact label, or creates one after the add prompt, then writes
        /// all field links onto it. Existing elements are always reported as updated and marked
        /// processed. SyncFieldLinksIn reports whether anything changed, but that value is not
        /// used. Once past the create step the result is SyncOK. elementID stays 0 unless an
        /// element was found or created.
        /// </summary>
        private SyncResult SyncSupportElement(IDatabaseRecordAccessor databaseAccessor, IExternalTableLink tablelink, out SyncElementOperation operation, out int elementID)
        {
            elementID = 0;
            operation = SyncElementOperation.SyncOperationNone;

            object keyFieldValue = databaseAccessor.GetFieldValue(tablelink.KeyField);

            string elementLabel = keyFieldValue.ToString();

            if (elementLabel.Length == 0)
            {
                return SyncResult.SyncMissingKey;
            }

            // Uses a linear scan of every label of this type for each row, so one table costs rows
            // times elements comparisons.
            ISupportElement supportElement = GetSupportElement(tablelink.ElementType, elementLabel);

            if (supportElement == null)
            {
                if (!ShouldAddRecord(GetAddElementPrompt(elementLabel, tablelink)))
                {
                    return SyncResult.SyncCreateFailStatisticsOnly;
                }

                try
                {
                    supportElement = CreateSupportElement(elementLabel, tablelink.ElementType);
                }
                catch
                {
                    return SyncResult.SyncCreateFail;
                }

                if (supportElement != null)
                {
                    operation = SyncElementOperation.SyncOperationCreated;
                }
            }
            else
            {
                operation = SyncElementOperation.SyncOperationUpdated;
                MarkElementRecordProcessed(supportElement.Id);
            }

            if (supportElement != null)
            {
                elementID = supportElement.Id;
            }

            bool hasChanged;
            // The label argument is null here, whereas SyncNode passes the row key.
            SyncFieldLinksIn(tablelink, databaseAccessor, null, supportElement.Id, out hasChanged);

            return SyncResult.SyncOK;
        }

        /// <summary>
        /// Scans the manager's label values and returns the first element whose label matches
        /// exactly, using ordinal, case-sensitive string equality. It returns null when nothing
        /// matches. When several elements share a label, which one comes first depends on the
        /// dictionary's enumeration order.
        /// </summary>
        private ISupportElement GetSupportElement(int elementType, string alabel)
        {
            ISupportElementManager supportManager = DataSet.SupportElementManager(elementType);
            IField labelField = supportManager.ModelingElementField("Label");
            IHmIDToObjectDictionary values = (IHmIDToObjectDictionary)labelField.GetValues();

            IHmIDToObjectDictionaryEnumerator enumerator = values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (((string)enumerator.Value) == alabel)
                {
                    return (ISupportElement)supportManager.Element(enumerator.Int32Key);
                }
            }

            return null;
        }
    }
}
