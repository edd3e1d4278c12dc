/*
 * Pushes the model's data set out to the tables of an external database link, one table at a time.
 * SynchronizeModel stores the data set, prompts and status objects in shared properties, snapshots
 * the link, fixes up its table and field links, and then runs the support-element, node, pipe,
 * polygon and collection passes in that order. Each pass walks the existing external records and
 * matches each record key to element IDs. It writes fields and geometry for matched records and
 * deletes records that have no element. It then adds records for elements that were never matched,
 * flushes the table and ends table processing. Lazily loaded geometry and topology maps, a
 * one-entry collection cache, a selection-set filter and a status message cache are shared by the
 * passes. The caches are cleared after each table and the messages are flushed at table ends and
 * at the finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using STRINGS=Syrofen.ModelBuilder.Strings;

namespace Syrofen.ModelBuilder
{
    #region class HmDataSynchronizerOut

    /// <summary>
    /// Holds the state of one outbound synchronization run. Most fields are filled per call by
    /// SynchronizeModel or lazily per table, and they are reset by CleanCaches once a table has
    /// been fully processed.
    /// </summary>
    public class HmDataSynchronizerOut : HmDataSynchronizerBase, IDataSynchronizer
    {
        /// <summary>
        /// A Real field whose value is NaN is written to the external record as this integer, so
        /// the column receives 0 instead of NaN.
        /// </summary>
        private const int INT_FOR_NAN = 0;

        /// <summary>
        /// Point geometry of the current table's elements keyed by element ID. It is loaded on
        /// first use in the link's coordinate unit and dropped by CleanCaches so the next table
        /// reloads it from its own element manager.
        /// </summary>
        private IHmIDToObjectDictionary m_GeometryPointMap;
        /// <summary>
        /// Polyline geometry keyed by element ID, filled only through the GeometryPolylineMap
        /// property and cleared with the other per-table maps.
        /// </summary>
        private IHmIDToObjectDictionary m_GeometryPolylineMap;
        /// <summary>
        /// Polygon rings keyed by element ID, loaded on first use by SynchronizePolygonGeometry.
        /// </summary>
        private IHmIDToObjectDictionary m_GeometryPolygonMap;
        /// <summary>
        /// Start node ID of each link element, used to find the key value of the record at the
        /// pipe's upstream end.
        /// </summary>
        private IHmIDToObjectDictionary m_StartNodeIDsMap;
        /// <summary>
        /// Stop node ID of each link element, the counterpart of m_StartNodeIDsMap for the
        /// downstream end.
        /// </summary>
        private IHmIDToObjectDictionary m_StopNodeIDsMap;
        /// <summary>
        /// One-entry cache of the collection rows of the element named by
        /// m_ElementIDOfCachedCollectionManager. SyncElementCollectionRecords and
        /// AddMissingCollectionElements ask for the same element more than once, and the cache
        /// avoids re-reading it.
        /// </summary>
        private ICollectionFieldListManager m_CachedCollectionManager;
        /// <summary>
        /// Element whose rows sit in m_CachedCollectionManager. The value 0 together with a null
        /// manager marks the cache as empty.
        /// </summary>
        private int m_ElementIDOfCachedCollectionManager;
        /// <summary>
        /// Set when a deletion was wanted but the database type cannot delete records.
        /// EndTableProcessing reports it once per table and then clears it.
        /// </summary>
        private bool m_DeleteAttemptedButNotSupported;
        private ModelBuilderGeometryHelper m_GeometryHelper;
        /// <summary>
        /// Active scenario captured at the start of the run. GetFieldValue checks result fields
        /// against it.
        /// </summary>
        private int m_ScenarioIDToSync;
        /// <summary>
        /// IDs of the optional selection set passed to SynchronizeModel.
        /// </summary>
        private HmIDCollection m_selectionSetIds;
        /// <summary>
        /// Lookup used by ElementIsNotPartOfSelectionSet. While it is null every element counts as
        /// selected. It is built only while still null, so a later call on the same instance keeps
        /// the dictionary from the first call.
        /// </summary>
        private IHmIDToObjectDictionary m_selectionSetIdsDict;

        protected HmTypedElementMap m_polygonmap = new HmTypedElementMap();

        #region Constructors

        /// <summary>
        /// Passes the link to the base class. Everything else a run needs is assigned in
        /// SynchronizeModel.
        /// </summary>
        public HmDataSynchronizerOut(IExternalDatabaseLink aexdblink)
            : base(aexdblink)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Unpacks a project into the arguments of the main overload. A null project passes null
        /// for each derived value, and a project that is not an ILabeledElementDomainProject passes
        /// no label generator manager.
        /// </summary>
        public bool SynchronizeModel(
            IDomainProject aproject,
            StatusManager astatusmgr,
            IYesNoToAllPrompt yesNoToAllForm,
            IMessageQuestionHandler messageHamder,
            ISyrofenArcGisHelper arcGisHelper,
            out bool controlsModified,
            SelectionSet selectionSet = null)
        {
            // The selection set and the out flag are forwarded unchanged.
            return this.SynchronizeModel(aproject == null ? null : aproject.DomainDataSet,
                aproject == null ? null : aproject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory,
                aproject == null ? null : aproject.FullPath,
                aproject is ILabeledElementDomainProject ? ((ILabeledElementDomainProject) aproject).ElementLabelGeneratorManager : null,
                astatusmgr, yesNoToAllForm, messageHamder, arcGisHelper, out controlsModified, selectionSet);
        }

        /// <summary>
        /// Runs one complete outbound synchronization. The shared properties must be assigned
        /// before any pass runs, because every helper below reads them rather than taking
        /// parameters.
        /// </summary>
        public bool SynchronizeModel(
            IDomainDataSet dataSet,
            string localUserSettingsDirectory,
            string modelPath,
            ElementLabelGeneratorManager elementLabelGeneratorManager,
            StatusManager astatusmgr,
            IYesNoToAllPrompt yesNoToAllprompt,
            IMessageQuestionHandler messageHandler,
            ISyrofenArcGisHelper arcGisHelper,
            out bool controlsModified,
            SelectionSet selectionSet = null)
        {
            //Default controlsModified to false so that any valid early returns result in not
            //triggering SynchronizeIn.  If set to true somewhere, then this should be
            //changed to true before all returns, or throws should have appropriate log file entries
            controlsModified = false;
            // The base class, the prompts and the status helpers read these properties, so they
            // are set before any table is touched.
            StatusManager = astatusmgr;
            // Per-record messages go into this cache and are written to the real status manager
            // only when a table ends and when the run finishes.
            StatusManagerToLogTo = new StatusMessageCache();
            YesNoToAllPrompt = yesNoToAllprompt;
            MessageHandler = messageHandler;
            DataSet = dataSet;
            LocalUserSettingsDirectory = localUserSettingsDirectory;
            ModelPath = modelPath;
            ElementLabelGenManager = elementLabelGeneratorManager;

            // Only the active scenario is synchronized. Result fields with no results in it are
            // written as 0.0 by GetFieldValue.
            m_ScenarioIDToSync = DataSet.ScenarioManager.ActiveScenarioID;
            if (selectionSet != null)
            {
                m_selectionSetIds = selectionSet.Ids;
            }

            if (m_selectionSetIdsDict == null)
            {
                // Built from whatever IDs the selection set supplied. When no selection set is
                // given on the first call, m_selectionSetIds stays as it was.
                m_selectionSetIdsDict = GenerateSelectionSetIdsDict(m_selectionSetIds);
            }
            // This sets a static switch from the database type, so field-name comparisons
            // elsewhere in the process follow this link's rule from here on.
            Syrofen.ModelBuilder.Support.SupportLibrary.TreatFieldsAsCaseInsensitive =
                ExternalDatabaseLink.ExternalDatabaseType.ShouldCompareFieldnamesInsensitively;

            //This is doing the equivalent of cloning the external database link, but is attempting to make
            //sure that all the field attributes exist in the FieldAttributeManagerCollection
            IExternalDatabaseLink damagedLink = HmExternalDBConnectionManager.CloneOf(DataSet, LocalUserSettingsDirectory, 
                ModelPath, 
                ExternalDatabaseLink, arcGisHelper, new SnapshotDiffPreviewOptionsElement());
            // The snapshot is taken from the cloned link and applied back onto
            // ExternalDatabaseLink on each exit. Changes made to the live link during the run,
            // such as fixed-up table links and the field links rewritten by
            // AddDirectedFieldToFieldLinks, therefore do not outlast the call.
            HmSerializingMemento linkMemento = new HmSerializingMemento(damagedLink);
            // Supplies the real point and polyline geometry that the node and pipe passes prefer
            // over the stored coordinates.
            m_GeometryHelper = new ModelBuilderGeometryHelper(DataSet, ExternalDatabaseLink.SpatialOptions);

            try
            {
                // Tasks are initialized inside the try, so the finally block's
                // ProgressIndicator.Done runs even when a check below returns early.
                InitializeProgressIndicatorTasks();

                // A database type that refuses outbound sync stops the run before any table is
                // read. The snapshot is restored here as well as in the finally block.
                if (ExternalDatabaseLink.ExternalDatabaseType.CanSynchronizeOut(ExternalDatabaseLink, astatusmgr) == false)
                {
                    linkMemento.RestoreTo(ExternalDatabaseLink);
                    return false;
                }

                // A missing domain manager or a cancelled fix-up ends the run. Other fix-up
                // results let it continue.
                FixupResult results = ExternalDatabaseLink.FixUpTableLinks(astatusmgr, ConnectionOperation.Synchronize);
                if ((results == FixupResult.DomainManagerMissing) || (results == FixupResult.Cancelled))
                {
                    linkMemento.RestoreTo(ExternalDatabaseLink);
                    return false;
                }

                // Field link attributes are resolved against the data set after the table links
                // are fixed, so each field link's Attribute is available to the passes.
                ExternalDatabaseLink.FixUpFieldLinkAttributes(DataSet);

                BuildProgressIndicatorTasks(SyncDirection.SyncOut);
                ProgressIndicator.EndTask();
                // The notice is logged with element ID -1 because it concerns the whole run rather
                // than one element.
                if (ExternalDatabaseLink.ShouldLimitSynchronizationMessages)
                {
                    StatusManagerToLogTo.AddInfoMessage(-1, STRINGS.MessageCountLimitedNotification);
                }

                // The passes run in a fixed order, and each one visits every selected table link
                // but acts only on the tables of its own kind. An abort makes the running pass
                // return at its next check, and each later pass returns at its own first check, so
                // FinishSynchronize still runs.
                SynchronizeSupportElements();
                SynchronizeNodes();
                SynchronizePipes();
                SynchronizePolygons();
                SynchronizeCollections();
                FinishSynchronize();
            }
            finally
            {
                // Runs on normal completion, early return and exception alike, so the progress
                // display is closed and the link is restored in every case.
                ProgressIndicator.Done();
                linkMemento.RestoreTo(ExternalDatabaseLink);
            }

            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Directory passed to the link clone. It is set per call.
        /// </summary>
        public string LocalUserSettingsDirectory { get; private set; }

        /// <summary>
        /// Path of the model, passed to the link clone. It is set per call.
        /// </summary>
        public string ModelPath { get; private set; }

        /// <summary>
        /// Label generator manager taken from the project when it provides one, otherwise null.
        /// </summary>
        public ElementLabelGeneratorManager ElementLabelGenManager { get; private set; }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Writes the point geometry of one node into the current external record. Coordinates come
        /// from the geometry helper when it supports real geometry and has data for the element,
        /// and otherwise from the point stored in the data set.
        /// </summary>
        protected virtual void SynchronizeNodeGeometry(string keyValue,
            IExternalTableLink atablelink,
            IDatabaseRecordMutator databaseMutator,
            int elementID)
        {
            if (m_GeometryPointMap == null)
            {
                // The working unit is set before GetValues so that every point in the map is
                // already in the link's coordinate unit.
                IGeometryPointField geoPoint = (IGeometryPointField) CurrentDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                geoPoint.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
                m_GeometryPointMap = (IHmIDToObjectDictionary)geoPoint.GetValues();
            }

            // The element is expected to have an entry in the map, because the cast does not allow
            // for a missing point.
            GeometryPoint coord = (GeometryPoint)m_GeometryPointMap[elementID];
            ModelBuilderCoordinates coords = null;
            if (m_GeometryHelper.SupportsRealGeometry)
            {
                coords = m_GeometryHelper.GetPointData(elementID, atablelink);
                // An empty result from the helper falls back to the stored point, so the record
                // always receives some coordinates.
                if (coords.IsEmpty)
                {
                    coords = new ModelBuilderCoordinates(coord);
                }
            }
            else
            {
                coords = new ModelBuilderCoordinates(coord);
            }

            databaseMutator.SetGeometry(keyValue, atablelink, coords);
        }

        /// <summary>
        /// Writes a link's geometry and its end-node keys into the current external record. Each
        /// end key is resolved in one of three ways: from the node's label when there is no
        /// internal key field or it is "Label", from its single GIS ID, or from the internal key
        /// field's value. A node with zero or several GIS IDs leaves that key empty and makes the
        /// result SyncUnableToUpdateTopologyDueToOneToManyMapping. The geometry is still written in
        /// that case, but with topology updating switched off.
        /// </summary>
        protected virtual SyncResult SynchronizePipeGeometry(string keyValue,
            IExternalTableLink atablelink,
            IExternalDatabaseType databaseType,
            int elementID,
            GeometryPoint[] geometryPointOverride = null)
        {
            SyncResult result = SyncResult.SyncOK;

            string startKeyValueStr = string.Empty;
            // The start key is only looked up when the table defines a start field. Otherwise it
            // stays empty.
            if (!HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.StartField))
            {
                if (m_StartNodeIDsMap == null)
                {
                    IField startNodeId = CurrentDomainElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                    m_StartNodeIDsMap = (IHmIDToObjectDictionary)startNodeId.GetValues();
                }
                // The cast assumes every link element has a start node entry in the topology map.
                int startElementID = (int)m_StartNodeIDsMap[elementID];
                int startElementTypeID = DataSet.DomainElementTypeID(startElementID);
                // Label mode. An absent internal key field means the record key is the element
                // label, so the start node's label is read from that node's own element manager.
                if (atablelink.InternalKeyField == null
                    || atablelink.InternalKeyField.Name == "Label")
                {
                    IField startLabel = DataSet.DomainElementManager(startElementTypeID).ModelingElementField("Label");
                    startKeyValueStr = (string) startLabel.GetValue(startElementID);
                }
                else if (atablelink.InternalKeyField.Name == "HMIModelingElementGISIDs")
                {
                    IDomainDataSetGISIDLinks gisids = (IDomainDataSetGISIDLinks)DataSet;
                    StringCollection values = gisids.GetGISIDsForElementID(startElementID);
                    // Only an unambiguous mapping is used. For example, a start node with GIS IDs
                    // "A" and "B" gives no key and sets the one-to-many result.
                    if (values.Count == 1)
                    {
                        startKeyValueStr = values[0];
                    }
                    else
                    {
                        result = SyncResult.SyncUnableToUpdateTopologyDueToOneToManyMapping;
                    }
                }
                else
                {
                    // Any other internal key field is read for the node's ID. A null value leaves
                    // the key as an empty string.
                    object value = atablelink.InternalKeyField.GetValue(startElementID);
                    if (value != null)
                    {
                        startKeyValueStr = value.ToString();
                    }
                }
            }
            string stopKeyValueStr = string.Empty;
            // The same three-way resolution as for the start node, applied to the stop field.
            if (!HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.StopField))
            {
                if (m_StopNodeIDsMap == null)
                {
                    IField stopNodeId = CurrentDomainElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                    m_StopNodeIDsMap = (IHmIDToObjectDictionary)stopNodeId.GetValues();
                }
                // The cast assumes every link element has a stop node entry in the topology map.
                int stopElementID = (int)m_StopNodeIDsMap[elementID];
                int stopElementTypeID = DataSet.DomainElementTypeID(stopElementID);
                if (atablelink.InternalKeyField == null
                    || atablelink.InternalKeyField.Name == "Label")
                {
                    IField stopLabel = DataSet.DomainElementManager(stopElementTypeID).ModelingElementField("Label");
                    stopKeyValueStr = (string) stopLabel.GetValue(stopElementID);
                }
                else if (atablelink.InternalKeyField.Name == "HMIModelingElementGISIDs")
                {
                    IDomainDataSetGISIDLinks gisids = (IDomainDataSetGISIDLinks)DataSet;
                    StringCollection values = gisids.GetGISIDsForElementID(stopElementID);
                    if (values.Count == 1)
                    {
                        stopKeyValueStr = values[0];
                    }
                    else
                    {
                        result = SyncResult.SyncUnableToUpdateTopologyDueToOneToManyMapping;
                    }
                }
                else
                {
                    object value = atablelink.InternalKeyField.GetValue(stopElementID);
                    if (value != null)
                    {
                        stopKeyValueStr = value.ToString();
                    }
                }
            }

            // Both outcomes reach the write. The boolean passed below tells the database type
            // whether the end keys can be trusted for topology.
            if (result == SyncResult.SyncOK || result == SyncResult.SyncUnableToUpdateTopologyDueToOneToManyMapping)
            {
                GeometryPoint[] geometryPoints = null;
                ModelBuilderCoordinatesList coordsList = null;
                // When the database type does not take implicit node geometry, coordsList stays
                // null and only the topology keys and other arguments are passed.
                if (databaseType.SupportsImplicitNodeGeometry(ExternalDatabaseLink))
                {
                    // A split pipe supplies its concatenated points as an override. Otherwise the
                    // element's own polyline is used.
                    geometryPoints = geometryPointOverride ?? (GeometryPoint[])GeometryPolylineMap[elementID];
                    if (m_GeometryHelper.SupportsRealGeometry)
                    {
                        coordsList = m_GeometryHelper.GetPolylineData(elementID, atablelink.ElementType);
                        // An empty polyline from the helper falls back to the stored points.
                        if (coordsList.Count == 0)
                        {
                            coordsList = new GeometryPointArrayModelBuilderCoordinateListAdapter(geometryPoints);
                        }
                    }
                    else
                    {
                        coordsList = new GeometryPointArrayModelBuilderCoordinateListAdapter(geometryPoints);
                    }
                }

                // The synchronizer passes itself so that the database type can call back into it
                // while writing the link.
                databaseType.SetLinkGeometry(keyValue, atablelink, coordsList, result == SyncResult.SyncOK, startKeyValueStr, stopKeyValueStr, elementID, this);
            }
            return result;
        }

        /// <summary>
        /// Writes polygon rings into the current external record. The rings are loaded only when
        /// the database type takes implicit node geometry and are passed as null otherwise.
        /// Elements outside the selection set get nothing written, although their rings are still
        /// loaded.
        /// </summary>
        protected virtual void SynchronizePolygonGeometry(string keyValue,
            IExternalTableLink atablelink,
            IExternalDatabaseType databaseType,
            int elementID)
        {
            GeometryPoint[][] geometryPoints = null;
            if (databaseType.SupportsImplicitNodeGeometry(ExternalDatabaseLink))
            {
                if (m_GeometryPolygonMap == null)
                {
                    IGeometryPolygonField geoPoly = (IGeometryPolygonField)CurrentDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                    geoPoly.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
                    m_GeometryPolygonMap = (IHmIDToObjectDictionary)geoPoly.GetValues();
                }

                // The jagged array is indexed by ring, and only ring 0 is copied below.
                geometryPoints = (GeometryPoint[][])m_GeometryPolygonMap[elementID];
                //Instead of seeing if the polygon is closed and we are then reducing the number of points proactively,
                //we should simply send the list of points to GIS. This will allow the customGIS code to decide on its own
                //what to do with the points. Open polygons still work and so this shouldn't be a problem.
                ArrayList pointsList = new ArrayList(geometryPoints[0]);
                // The copy replaces ring 0 inside the array taken from the cached map, so that map
                // entry now holds a new array with the same points.
                geometryPoints[0] = (GeometryPoint[])pointsList.ToArray(typeof(GeometryPoint));

            }
            // The selection check comes after the map load, so an unselected polygon still causes
            // the map to be built but writes no geometry.
            if (ElementIsNotPartOfSelectionSet(elementID))
            {
                return;
            }

            databaseType.SetPolygonGeometry(keyValue, atablelink, geometryPoints);
        }

        /// <summary>
        /// Returns true only when a selection dictionary exists and lacks the ID. With no selection
        /// set, every element passes.
        /// </summary>
        protected bool ElementIsNotPartOfSelectionSet(int elementId)
        {
            if (m_selectionSetIdsDict != null && !m_selectionSetIdsDict.Contains(elementId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Messages logged after the last table ends are written out here, after the base class has
        /// finished its own work.
        /// </summary>
        protected override void FinishSynchronize()
        {
            base.FinishSynchronize();
            StatusMessageCache.FlushToStatusManager(StatusManager);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Synchronizes one pipe record. Elements outside the selection set return
        /// SyncSkippedDueToSelectionSet with operation None before anything is written. Otherwise
        /// the fields are written, followed by the geometry unless skipGeometry is set. The result
        /// is the one from the geometry step, so a one-to-many end-node mapping shows up here.
        /// </summary>
        private SyncResult SyncPipe(string keyValue, IExternalDatabaseType databaseType, IExternalTableLink tableLink, out SyncElementOperation operation, int elementID, GeometryPoint[] geometryPointOverride = null, bool skipGeometry = false)
        {
            operation = SyncElementOperation.SyncOperationUpdated;
            SyncResult result = SyncResult.SyncOK;
            if (ElementIsNotPartOfSelectionSet(elementID))
            {
                operation = SyncElementOperation.SyncOperationNone;
                return SyncResult.SyncSkippedDueToSelectionSet;
            }
            SyncFieldLinksOut(tableLink, databaseType, elementID);
            if (!skipGeometry)
            {
                result = SynchronizePipeGeometry(keyValue, tableLink, databaseType, elementID, geometryPointOverride);
            }

            return result;
        }

        /// <summary>
        /// Appends one external record per collection row of the element, all carrying the same key
        /// value. For example, an element with 3 rows adds 3 records. Rows whose AddRecord fails
        /// are passed over without a message, and the method still returns SyncOK with operation
        /// None, which the callers overwrite.
        /// </summary>
        private SyncResult SyncElementCollectionRecords(string keyValue, IExternalDatabaseType databaseType, IExternalTableLink atablelink, out SyncElementOperation operation, int elementID)
        {
            operation = SyncElementOperation.SyncOperationNone;
            ICollectionFieldListManager listMgr = GetCollectionListManager(atablelink, elementID);
            // The cursor position is saved because AddRecord moves the cursor. Restoring it lets
            // the caller's MoveNext loop continue from the record it was on.
            int startRecordIndex = databaseType.GetCurrentRecordIndex();

            for (int i = 0; i < listMgr.Count; i++)
            {
                string returnMessage;
                if (databaseType.AddRecord(atablelink.KeyField, keyValue, out returnMessage))
                {
                    // The row index i is passed in the element-ID position together with the row
                    // manager, so each record receives that row's values.
                    SyncFieldLinksOut(atablelink, databaseType, i, listMgr);
                }
            }

            databaseType.MoveTo(startRecordIndex);

            return SyncResult.SyncOK;
        }

        /// <summary>
        /// Returns the collection rows of one element, re-reading them only when the element
        /// differs from the cached one or the cache is empty.
        /// </summary>
        private ICollectionFieldListManager GetCollectionListManager(IExternalTableLink atablelink, int elementID)
        {
            if (elementID != m_ElementIDOfCachedCollectionManager || m_CachedCollectionManager == null)
            {
                m_CachedCollectionManager = (ICollectionFieldListManager)atablelink.ElementTypeDefinition.CollectionField.GetValue(elementID);
                m_ElementIDOfCachedCollectionManager = elementID;
            }
            return m_CachedCollectionManager;
        }

        /// <summary>
        /// Applies the selection filter before writing fields. Elements outside the selection set
        /// leave the record untouched.
        /// </summary>
        private void SyncFieldLinksOut(IExternalTableLink atablelink, IDatabaseRecordMutator databaseMutator, int elementID)
        {
            if (ElementIsNotPartOfSelectionSet(elementID))
            {
                return;
            }

            SyncFieldLinksOut(atablelink, databaseMutator, elementID, null);
        }

        /// <summary>
        /// Copies each mapped field of one element, or of one collection row when a manager is
        /// given, into the current external record. Links with AttributeID 0 are skipped, as are
        /// the Z field and fields the mutator reports as read-only. Values are converted as
        /// follows: enumerated IDs become labels, positive element IDs become labels, NaN reals
        /// become INT_FOR_NAN, and over-long text is trimmed. A failure on one field is logged as
        /// SyncFieldWriteError and the loop moves on to the next field.
        /// </summary>
        private void SyncFieldLinksOut(IExternalTableLink atablelink, IDatabaseRecordMutator databaseMutator, int elementID, ICollectionFieldListManager collectionManager)
        {
            foreach (HmExternalFieldLink link in atablelink.ExternalFieldLinks)
            {
                if (link.AttributeID != 0)
                {
                    if (link.Field != HmExternalDatabaseLibrary.ZField)
                    {
                        if (!databaseMutator.IsFieldReadOnly(link.Field, atablelink, ExternalDatabaseLink))
                        {
                            try
                            {
                                // When a collection manager is passed, elementID carries the
                                // collection row index supplied by SyncElementCollectionRecords.
                                object val = GetFieldValue(link, elementID, collectionManager);
                                FieldDataType dataType = link.Attribute.FieldDataType;

                                if (dataType == FieldDataType.Enumerated)
                                {
                                    if (!link.UseValueDirectly)
                                    {
                                        // Unless the link asks for the raw value, the numeric
                                        // enumeration value is replaced by its label text.
                                        val = LookupEnumerationLabelForID((IEnumeratedField)link.Attribute, (int)val);
                                    }
                                }
                                else if (dataType == FieldDataType.ElementID)
                                {
                                    // Only positive IDs are translated. Null, zero or negative
                                    // IDs, and links that use the value directly, are written
                                    // unchanged.
                                    if (val != null && !link.UseValueDirectly && (int)val > 0)
                                    {
                                        IDomainField idField = (IDomainField)link.Attribute;

                                        IElementType idType = GetReferencedElementType(idField);
                                        int id = (int)val;
                                        // A referenced type that is not a domain element type is
                                        // resolved through LookupReferencedLabelForID. Domain
                                        // types, and fields with no resolvable type, read the
                                        // label from the owning element manager below.
                                        if (idType != null && !(idType is IDomainElementType))
                                        {
                                            val = LookupReferencedLabelForID(idType, id);
                                        }
                                        else
                                        {
                                            IModelingElementManager modelingElementManager;
                                            try
                                            {
                                                int domainElementTypeId = DataSet.DomainElementTypeID(id);
                                                modelingElementManager = DataSet.DomainElementManager(domainElementTypeId);
                                            }
                                            catch (COMException ex)
                                            {
                                                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "SyncFieldLinksOut", ex);
                                                int supportElementTypeId = DataSet.SupportElementTypeID(id);
                                                modelingElementManager = DataSet.SupportElementManager(supportElementTypeId);
                                            }
                                            IField labelField = modelingElementManager.ModelingElementField("Label");
                                            val = labelField.GetValue(id);
                                        }
                                    }
                                }
                                else if (dataType == FieldDataType.Real)
                                {
                                    // A double NaN is sent as 0, because the external column would
                                    // otherwise receive NaN.
                                    if (val != null && val is double && double.IsNaN((double)val))
                                    {
                                        val = INT_FOR_NAN;
                                    }
                                }
                                else if (dataType == FieldDataType.Text || dataType == FieldDataType.LongText)
                                {
                                    // A null value becomes an empty string, which is what is
                                    // written for null text.
                                    string text = val != null ? val.ToString() : string.Empty;
                                    int maxLength = databaseMutator.GetFieldMaxLength(link.Field);
                                    // For example, 14 characters against a maximum of 10 writes
                                    // the first 10 characters and logs a trim warning naming the
                                    // attribute.
                                    if (text.Length > maxLength)
                                    {
                                        AddSimpleStatusResultForElement(SyncResult.SyncOutStringValueTrimmedForExceedingMaxLength, atablelink, elementID, link.Attribute.Label);
                                        val = text.Substring(0, maxLength);
                                    }
                                }
                                // On the text path, val may now be the string form even when no
                                // trim happened.
                                databaseMutator.SetField(link.Field, val);
                            }
                            catch (Exception ex)
                            {
                                Trace.WriteLine(ex.Message);
                                AddSimpleStatusResultForElement(SyncResult.SyncFieldWriteError, atablelink, elementID, link.Attribute.Label, ex.Message);
                                // When we try to write a field that doesn't exist, it throws an exception telling us there is
                                // no field.
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts an enumeration value to its label through the base lookup. The result is cast
        /// to string.
        /// </summary>
        private string LookupEnumerationLabelForID(IEnumeratedField field, int enumValue)
        {
            object obj = LookupEnumerationIDOrLabel(field, enumValue, IndirectLookupType.LookupLabelForID);
            return (string)obj;
        }

        /// <summary>
        /// Converts a referenced element ID to that element's label through the base lookup.
        /// </summary>
        private string LookupReferencedLabelForID(IElementType referencedType, int referencedID)
        {
            object obj = LookupElementIdOrLabel(referencedType, referencedID, IndirectLookupType.LookupLabelForID);
            return (string)obj;
        }

        /// <summary>
        /// Gathers the labels of the mapped fields the database type reports as read-only and logs
        /// them as a single table-level message, joined with the file list delimiter. Nothing is
        /// logged when no mapped field is read-only.
        /// </summary>
        private void ValidateFieldLinks(IExternalTableLink atablelink)
        {
            ArrayList readOnlyLabels = new ArrayList();

            foreach (HmExternalFieldLink link in atablelink.ExternalFieldLinks)
            {
                if (link.Attribute.Id != 0)
                {
                    if (ExternalDatabaseLink.ExternalDatabaseType.IsFieldReadOnly(link.Field, atablelink, ExternalDatabaseLink))
                    {
                        readOnlyLabels.Add(link.Attribute.Label);
                    }
                }
            }

            if (readOnlyLabels.Count > 0)
            {
                AddStatusResult(SyncResult.SyncIgnoringReadOnlyAttributes, atablelink, -1, 
                    SyncElementOperation.SyncOperationNone, string.Empty, 
                    HmStringLibrary.ToDelimitedString(readOnlyLabels, STRINGS.FileListDelimiter));
            }
        }

        /// <summary>
        /// Synchronizes the tables of support elements. This pass sets the pattern shared with the
        /// node, pipe and polygon passes: load the table, check its links, prepare the list of
        /// unprocessed element IDs, pre-check writability, then walk the existing records. Each
        /// record's key is matched to one element, and the element is updated, or the record is
        /// deleted when no element matches. After the walk, records are added for elements still
        /// unprocessed, and the table is flushed and closed.
        /// </summary>
        private void SynchronizeSupportElements()
        {
            foreach (IExternalTableLink atablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
            {
                if (ProgressIndicator.IsAborted)
                {
                    return;
                }

                if (IsSelectedSupportTable(atablelink))
                {
                    IExternalDatabaseType databaseType = ExternalDatabaseLink.ExternalDatabaseType;
                    SyncElementOperation opType = SyncElementOperation.SyncOperationNone;

                    // The task is advanced before loading, so a table that fails to open still
                    // moves the overall progress.
                    ProgressIndicator.IncrementTask();
                    if (ReadSourceData(atablelink))
                    {
                        ValidateFieldLinks(atablelink);
                        // Prepares the set of element IDs of this table that AddMissingElements
                        // later treats as missing unless they are marked processed.
                        InitializeDomainTableRecords(atablelink, ExternalDatabaseLink);
                        IModelingElementManager elementManager = atablelink.GetElementManager(DataSet);
                        ProgressIndicator.BeginTask(elementManager.Count);

                        if (PreCheckTable(databaseType, atablelink, ExternalDatabaseLink))
                        {
                            // A set of keys already seen in this table, with null values. It also
                            // lets AddMissingElements detect key clashes with new records.
                            Hashtable processedLabels = new Hashtable(elementManager.Count);

                            while (databaseType.MoveNext())
                            {
                                if (ProgressIndicator.IsAborted)
                                {
                                    return;
                                }

                                SyncResult result = SyncResult.SyncOK;
                                string keyValue = databaseType.GetFieldValue(atablelink.KeyField).ToString();
                                // A value of 0 or less means no element in the model carries this
                                // key.
                                int elementID = GetElementIDFromLabel(keyValue);

                                // Only the first record with a given key is synchronized. For
                                // example, a second record keyed "J-1" is left as it is with
                                // operation None.
                                if (processedLabels.Contains(keyValue))
                                {
                                    opType = SyncElementOperation.SyncOperationNone;
                                }
                                else
                                {
                                    processedLabels[keyValue] = null;

                                    if (elementID <= 0)
                                    {
                                        // Deletion is conditional on the sync options, the
                                        // database type and the user's answer to the prompt.
                                        result = DeleteRecordFromExternalDataSource(databaseType, keyValue, atablelink, out opType);
                                    }
                                    else
                                    {
                                        result = SyncSupportElement(databaseType, atablelink, out opType, elementID);
                                        // Marked so that the element is not treated as missing
                                        // when the unprocessed IDs are walked after this loop.
                                        MarkElementRecordProcessed(elementID);
                                        ProgressIndicator.IncrementStep();
                                    }
                                }

                                // Every record gets a status entry. Non-OK results are labeled
                                // with the element's label, or with the record key when elementID
                                // is not positive.
                                AddStatusResultForElement(result, atablelink, elementID, opType);
                            }

                            // Adds records for support elements that matched no existing record.
                            AddMissingElements(atablelink, databaseType, ElementTypeToHandle.Support, processedLabels);

                            // An abort during the additions returns before the flush, so the
                            // table's changes are not written.
                            if (ProgressIndicator.IsAborted)
                            {
                                return;
                            }

                            ProgressIndicator.EndTask();
                            // The writes happen here, after all records of the table have been
                            // prepared.
                            FlushDataToExternalDatabase(atablelink);
                            EndTableProcessing(atablelink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes the fields of one support element. There is no geometry to write. The
        /// operation is reported as Updated even when the selection filter inside SyncFieldLinksOut
        /// wrote nothing.
        /// </summary>
        private SyncResult SyncSupportElement(IExternalDatabaseType databaseType, IExternalTableLink tablelink, out SyncElementOperation operation, int elementID)
        {
            SyncFieldLinksOut(tablelink, databaseType, elementID);
            operation = SyncElementOperation.SyncOperationUpdated;

            return SyncResult.SyncOK;
        }

        /// <summary>
        /// Rewrites the collection tables. For each existing record, an unmatched key deletes the
        /// record without a prompt. A matched key deletes the record, and the first time the
        /// element is met all of its rows are appended anew. For example, an element with 3 rows
        /// and 2 existing records: the first record is deleted and 3 are added, and the second
        /// record is only deleted, leaving 3 records.
        /// </summary>
        private void SynchronizeCollections()
        {
            // This pass iterates ExternalTableLinksSelected directly, whereas the other passes use
            // the grouped selection.
            foreach (IExternalTableLink atablelink in ExternalDatabaseLink.ExternalTableLinksSelected)
            {
                if (ProgressIndicator.IsAborted)
                {
                    return;
                }

                if (IsSelectedCollectionTable(atablelink))
                {
                    ProgressIndicator.IncrementTask();
                    if (ReadSourceData(atablelink))
                    {
                        ValidateFieldLinks(atablelink);
                        IExternalDatabaseType databaseType = ExternalDatabaseLink.ExternalDatabaseType;
                        SyncElementOperation opType = SyncElementOperation.SyncOperationNone;

                        InitializeDomainTableRecords(atablelink, ExternalDatabaseLink);
                        IModelingElementManager elementManager = atablelink.GetElementManager(DataSet);
                        ProgressIndicator.BeginTask(elementManager.Count);

                        if (this.PreCheckTable(databaseType, atablelink, this.ExternalDatabaseLink))
                        {
                            while (databaseType.MoveNext())
                            {
                                if (ProgressIndicator.IsAborted)
                                {
                                    return;
                                }
                                // Records appended during this walk are flagged as new and
                                // skipped, so the rows just added are not deleted again.
                                if (!databaseType.IsCurrentRecordNew)
                                {
                                    SyncResult result = SyncResult.SyncOK;
                                    opType = SyncElementOperation.SyncOperationNone;
                                    string keyValue = databaseType.GetFieldValue(atablelink.KeyField).ToString();
                                    int elementID = GetElementIDFromLabel(keyValue);

                                    if (elementID <= 0)
                                    {
                                        // Keys with no element are removed without consulting the
                                        // delete options or the prompt.
                                        result = ForceDeleteRecordFromExternalDataSource(databaseType, keyValue, out opType);
                                        // The operation is reset to None after the forced delete,
                                        // so the deletion is not reported as a per-element change.
                                        opType = SyncElementOperation.SyncOperationNone;
                                    }
                                    else
                                    {
                                        databaseType.DeleteCurrentRecord();
                                        // Only the first record of an element re-adds the rows.
                                        // Later records for the same element are just deleted
                                        // because it is no longer unprocessed.
                                        if (UnprocessedIDs.Contains(elementID))
                                        {
                                            result = SyncElementCollectionRecords(keyValue, databaseType, atablelink, out opType, elementID);
                                            MarkElementRecordProcessed(elementID);
                                            ProgressIndicator.IncrementStep();
                                            opType = SyncElementOperation.SyncOperationUpdated;
                                        }
                                    }
                                    AddStatusResultForElement(result, atablelink, elementID, opType);
                                }
                            }
                            // Elements that had no existing records but do have rows get new
                            // records.
                            AddMissingCollectionElements(atablelink, databaseType);
                            ProgressIndicator.EndTask();
                            FlushDataToExternalDatabase(atablelink);
                            EndTableProcessing(atablelink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes pipe tables. A key can map to several elements when a pipe has been split.
        /// No element leads to a deletion, one element to SyncPipe, and more than one to
        /// SynchronizeSplitPipes, which writes the combined record.
        /// </summary>
        protected virtual void SynchronizePipes()
        {
            foreach (IExternalTableLink atablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
            {
                if(ProgressIndicator.IsAborted)
                {
                    return;
                }

                if (IsTableForPipes(atablelink))
                {
                    IExternalDatabaseType databaseType = ExternalDatabaseLink.ExternalDatabaseType;
                    SyncElementOperation opType = SyncElementOperation.SyncOperationNone;

                    ProgressIndicator.IncrementTask();
                    if (ReadSourceData(atablelink))
                    {
                        ValidateFieldLinks(atablelink);
                        InitializeDomainTableRecords(atablelink, ExternalDatabaseLink);
                        IModelingElementManager elementManager = atablelink.GetElementManager(DataSet);
                        ProgressIndicator.BeginTask(elementManager.Count);

                        if (PreCheckTable(databaseType, atablelink, ExternalDatabaseLink))
                        {
                            Hashtable processedLabels = new Hashtable(elementManager.Count);

                            while (databaseType.MoveNext())
                            {
                                if (ProgressIndicator.IsAborted)
                                {
                                    return;
                                }
                                ProgressIndicator.IncrementStep();
                                SyncResult result = SyncResult.SyncOK;
                                string keyValue = databaseType.GetFieldValue(atablelink.KeyField).ToString();
                                // A key maps to a collection of element IDs. An empty or null
                                // collection means no element carries it.
                                HmIDCollection elementIDs = GetDomainElementIDsFromLabel(keyValue);

                                if (processedLabels.Contains(keyValue))
                                {
                                    opType = SyncElementOperation.SyncOperationNone;
                                    // Element ID 0 makes the status helper read the key from the
                                    // current external record whenever the result is not OK.
                                    AddStatusResultForElement(result, atablelink, 0, opType);
                                }
                                else 
                                {
                                    processedLabels[keyValue] = null;

                                    if (elementIDs == null || elementIDs.Count == 0)
                                    {
                                        result = DeleteRecordFromExternalDataSource(databaseType, keyValue, atablelink, out opType);
                                        AddStatusResultForElement(result, atablelink, 0, opType);
                                    }
                                    else if (elementIDs.Count == 1)
                                    {
                                        int elementID = elementIDs[0];
                                        result = SyncPipe(keyValue, databaseType, atablelink, out opType, elementID);
                                        MarkElementRecordProcessed(elementID);
                                        ProgressIndicator.IncrementStep();
                                        AddStatusResultForElement(result, atablelink, elementID, opType);
                                    }
                                    else
                                    {
                                        // Split pipes add their own status entries, through
                                        // MarkAllElementIdsAsProcessed.
                                        result = SynchronizeSplitPipes(atablelink, databaseType, out opType, keyValue, elementIDs);	
                                    }
                                }
                            }

                            // Pipes that matched no record are added, with their end-node keys
                            // resolved by SynchronizePipeGeometry.
                            AddMissingElements(atablelink, databaseType, ElementTypeToHandle.Pipe, processedLabels);

                            if(ProgressIndicator.IsAborted)
                            {
                                return;
                            }

                            ProgressIndicator.EndTask();
                            FlushDataToExternalDatabase(atablelink);
                            EndTableProcessing(atablelink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes several model pipes that share one key into a single record. The fields come from
        /// the last ID in the collection, so with IDs [12, 15, 18] the values of 18 are written.
        /// When the concatenator returns geometry, that combined polyline replaces element 18's
        /// own. When it returns null, the geometry step is skipped entirely.
        /// </summary>
        private SyncResult SynchronizeSplitPipes(IExternalTableLink atablelink, IExternalDatabaseType databaseType, out SyncElementOperation operation, string key, HmIDCollection elementIDs)
        {
            SyncResult result;
            List<GeometryPoint> geometryPoints = null;

            // The pipes' polylines are joined in the order of the ID collection, using the shared
            // polyline map.
            GeometryConcatenator concatenator = new GeometryConcatenator(elementIDs, GeometryPolylineMap);
            geometryPoints = concatenator.ConcatenatePipes();
            if (geometryPoints == null)
            {
                result = SyncPipe(key, databaseType, atablelink, out operation, elementIDs[elementIDs.Count - 1], null, true);
            }
            else
            {
                result = SyncPipe(key, databaseType, atablelink, out operation, elementIDs[elementIDs.Count - 1], geometryPoints.ToArray());	
            }

            // A null point list is taken to mean the pieces could not be joined.
            MarkAllElementIdsAsProcessed(atablelink, operation, result, elementIDs, geometryPoints == null);
            return result;
        }

        /// <summary>
        /// Marks every ID of a split pipe processed and gives each one the shared result. It then
        /// adds a last-one-wins warning on the last ID, and a geometry warning on it when the
        /// pieces could not be joined.
        /// </summary>
        private void MarkAllElementIdsAsProcessed(IExternalTableLink atablelink, SyncElementOperation operation, SyncResult result, HmIDCollection elementIDs, bool wasDiscontinuous)
        {
            for (int index = 0; index < elementIDs.Count; index++)
            {
                MarkElementRecordProcessed(elementIDs[index]);
                ProgressIndicator.IncrementStep();

                AddStatusResultForElement(result, atablelink, elementIDs[index], operation);
            }
            AddStatusResultForElement(SyncResult.SyncOutManyToOneLastOneWinsWarning, atablelink, elementIDs[elementIDs.Count-1], SyncElementOperation.SyncOperationNone);
            if (wasDiscontinuous)
            {
                AddStatusResultForElement(SyncResult.SyncOutGeometryNotSupportedForDiscontinuousOneToManyMapping, atablelink, elementIDs[elementIDs.Count - 1], SyncElementOperation.SyncOperationNone);
            }
        }

        /// <summary>
        /// Allows a deletion only when the sync options ask for deletions and the database type can
        /// delete records. In that case the base prompt decides. When deletions are wanted but
        /// unsupported, the flag is set so EndTableProcessing reports it once for the table.
        /// </summary>
        protected override bool ShouldDeleteRecord(string promptMessage)
        {
            HmSyncOptions syncOptions = ExternalDatabaseLink.SyncOptions;
            bool itemDeleted = false;

            if (syncOptions.DeleteElements)
            {
                if (ExternalDatabaseLink.ExternalDatabaseType.CanDeleteExternalRecords)
                {
                    itemDeleted = base.ShouldDeleteRecord(promptMessage);
                }
                else
                {
                    DeleteAttemptedButNotSupported = true;
                }
            }

            return itemDeleted;
        }
        /// <summary>
        /// Synchronizes node tables. Before loading a table, the directed-node or reference-node
        /// field link is remapped to the node's link ID. When several nodes share a key, each one
        /// is written onto the same record in turn and a last-one-wins warning is added.
        /// </summary>
        private void SynchronizeNodes()
        {
            foreach (IExternalTableLink atablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
            {
                if(ProgressIndicator.IsAborted)
                {
                    return;
                }

                if (IsTableForNodes(atablelink))
                {
                    // The remapping must precede ValidateFieldLinks and the writes so that the
                    // rewritten field link is the one used.
                    AddDirectedFieldsToFieldLinksMapping(atablelink);

                    IExternalDatabaseType databaseType = ExternalDatabaseLink.ExternalDatabaseType;
                    SyncElementOperation opType = SyncElementOperation.SyncOperationNone;

                    ProgressIndicator.IncrementTask();
                    if (ReadSourceData(atablelink))
                    {
                        ValidateFieldLinks(atablelink);
                        InitializeDomainTableRecords(atablelink, ExternalDatabaseLink);
                        IModelingElementManager elementManager = atablelink.GetElementManager(DataSet);
                        ProgressIndicator.BeginTask(elementManager.Count);

                        if (PreCheckTable(databaseType, atablelink, ExternalDatabaseLink))
                        {
                            Hashtable processedLabels = new Hashtable(elementManager.Count);

                            while (databaseType.MoveNext())
                            {
                                if (ProgressIndicator.IsAborted)
                                {
                                    return;
                                }

                                SyncResult result = SyncResult.SyncOK;
                                string keyValue = databaseType.GetFieldValue(atablelink.KeyField).ToString();
                                HmIDCollection elementIDs = GetDomainElementIDsFromLabel(keyValue);

                                if (processedLabels.Contains(keyValue))
                                {
                                    opType = SyncElementOperation.SyncOperationNone;
                                    AddStatusResultForElement(result, atablelink, 0, opType);
                                }
                                else
                                {
                                    processedLabels[keyValue] = null;

                                    if (elementIDs == null || elementIDs.Count == 0)
                                    {
                                        result = DeleteRecordFromExternalDataSource(databaseType, keyValue, atablelink, out opType);
                                        AddStatusResultForElement(result, atablelink, 0, opType);
                                    }
                                    else
                                    {
                                        // Each matching node writes onto the same current record.
                                        // For example, if key "N-5" maps to [3, 9], the values of
                                        // 3 are written and then overwritten by those of 9.
                                        foreach (int elementID in elementIDs)
                                        {
                                            result = SyncNode(keyValue, databaseType, atablelink, out opType, elementID);
                                            MarkElementRecordProcessed(elementID);
                                            ProgressIndicator.IncrementStep();
                                            AddStatusResultForElement(result, atablelink, elementID, opType);
                                        }

                                        if (elementIDs.Count > 1)
                                        {
                                            AddStatusResultForElement(SyncResult.SyncOutManyToOneLastOneWinsWarning, atablelink, elementIDs[elementIDs.Count - 1], opType);
                                        }
                                    }
                                }
                            }

                            AddMissingElements(atablelink, databaseType, ElementTypeToHandle.Node, processedLabels);

                            if(ProgressIndicator.IsAborted)
                            {
                                return;
                            }

                            ProgressIndicator.EndTask();
                            FlushDataToExternalDatabase(atablelink);
                            EndTableProcessing(atablelink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronizes one node record: the fields first, then the point geometry. Elements
        /// outside the selection set return SyncSkippedDueToSelectionSet with operation None before
        /// anything is written.
        /// </summary>
        private SyncResult SyncNode(string keyValue, IExternalDatabaseType databaseType, IExternalTableLink tablelink, out SyncElementOperation operation, int elementID)
        {
            operation = SyncElementOperation.SyncOperationUpdated;
            SyncResult result = SyncResult.SyncOK;
            if (ElementIsNotPartOfSelectionSet(elementID))
            {
                operation = SyncElementOperation.SyncOperationNone;
                return SyncResult.SyncSkippedDueToSelectionSet;
            }

            SyncFieldLinksOut(tablelink, databaseType, elementID);
            SynchronizeNodeGeometry(keyValue, tablelink, databaseType, elementID);

            return result;
        }

        /// <summary>
        /// Synchronizes polygon tables with the same record walk as the node pass. Duplicate keys,
        /// deletions of unmatched records and the last-one-wins warning for shared keys are handled
        /// the same way.
        /// </summary>
        private void SynchronizePolygons()
        {
            foreach (IExternalTableLink atablelink in ExternalDatabaseLink.GetGroupedExternalTableLinksSelected())
            {
                if(ProgressIndicator.IsAborted)
                {
                    return;
                }

                if (IsTableForPolygons(atablelink))
                {
                    ProgressIndicator.IncrementTask();
                    if (ReadSourceData(atablelink))
                    {
                        ValidateFieldLinks(atablelink);
                        IExternalDatabaseType databaseType = ExternalDatabaseLink.ExternalDatabaseType;

						InitializeDomainTableRecords(atablelink, ExternalDatabaseLink);
                        IModelingElementManager elementManager = atablelink.GetElementManager(DataSet);
                        ProgressIndicator.BeginTask(elementManager.Count);

                        if (PreCheckTable(databaseType, atablelink, ExternalDatabaseLink))
                        {
                            Hashtable processedLabels = new Hashtable(elementManager.Count);
                            SyncElementOperation opType = SyncElementOperation.SyncOperationNone;

                            while (databaseType.MoveNext())
                            {
                                if (ProgressIndicator.IsAborted)
                                {
                                    return;
                                }

                                ProgressIndicator.IncrementStep();
                                SyncResult result = SyncResult.SyncOK;
                                string keyValue = databaseType.GetFieldValue(atablelink.KeyField).ToString();
                                HmIDCollection elementIDs = GetDomainElementIDsFromLabel(keyValue);

                                if (processedLabels.Contains(keyValue))
                                {
                                    opType = SyncElementOperation.SyncOperationNone;
                                    AddStatusResultForElement(result, atablelink, 0, opType);
                                }
                                else
                                {
                                    processedLabels[keyValue] = null;

                                    if (elementIDs == null || elementIDs.Count == 0)
                                    {
                                        result = DeleteRecordFromExternalDataSource(databaseType, keyValue, atablelink, out opType);
                                        AddStatusResultForElement(result, atablelink, 0, opType);
                                    }
                                    else
                                    {
                                        foreach (int elementID in elementIDs)
                                        {
                                            result = SyncPolygon(keyValue, databaseType, atablelink, out opType, elementID);
                                            // The selection check is repeated here, so the
                                            // reported result shows an unselected element as
                                            // skipped.
                                            if (ElementIsNotPartOfSelectionSet(elementID))
                                            {
                                                result = SyncResult.SyncSkippedDueToSelectionSet;
                                            }
                                            MarkElementRecordProcessed(elementID);
                                            ProgressIndicator.IncrementStep();
                                            AddStatusResultForElement(result, atablelink, elementID, opType);
                                        }

                                        if (elementIDs.Count > 1)
                                        {
                                            AddStatusResultForElement(SyncResult.SyncOutManyToOneLastOneWinsWarning, atablelink, elementIDs[elementIDs.Count - 1], opType);
                                        }
                                    }
                                }
                            }

                            AddMissingElements(atablelink, databaseType, ElementTypeToHandle.Polygon, processedLabels);

                            if(ProgressIndicator.IsAborted)
                            {
                                return;
                            }

                            ProgressIndicator.EndTask();
                            FlushDataToExternalDatabase(atablelink);
                            EndTableProcessing(atablelink);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the result and operation from the selection filter, then calls both writers
        /// regardless. Each writer has its own selection guard, so an unselected polygon writes no
        /// fields and no geometry.
        /// </summary>
        private SyncResult SyncPolygon(string keyValue, IExternalDatabaseType databaseType, IExternalTableLink tableLink, out SyncElementOperation operation, int elementID)
        {
			SyncResult result;

            if (ElementIsNotPartOfSelectionSet(elementID))
            {
                operation = SyncElementOperation.SyncOperationNone;
                result = SyncResult.SyncSkippedDueToSelectionSet;
            }
            else
            {
                operation = SyncElementOperation.SyncOperationUpdated;
                result = SyncResult.SyncOK;
            }
            SyncFieldLinksOut(tableLink, databaseType, elementID);
            SynchronizePolygonGeometry(keyValue, tableLink, databaseType, elementID);

            return result;
        }

        /// <summary>
        /// Deletes the current record only when ShouldDeleteRecord allows it, after the prompt
        /// naming the element type and label. When it does not, the result stays SyncDeleteFail
        /// with operation None.
        /// </summary>
        private SyncResult DeleteRecordFromExternalDataSource(IDatabaseRecordMutator databaseMutator, string elementLabel, IExternalTableLink tableLink, out SyncElementOperation operation)
        {
            SyncResult result = SyncResult.SyncDeleteFail;
            operation = SyncElementOperation.SyncOperationNone;

            if (ShouldDeleteRecord(GetDeleteElementPrompt(elementLabel, tableLink)))
            {
                result =  ForceDeleteRecordFromExternalDataSource(databaseMutator, elementLabel, out operation);
            }

            return result;
        }

        /// <summary>
        /// Deletes the current record with no prompt. It returns SyncOK with operation Deleted only
        /// when the mutator reports success.
        /// </summary>
        private SyncResult ForceDeleteRecordFromExternalDataSource(IDatabaseRecordMutator databaseMutator, string elementLabel, out SyncElementOperation operation)
        {
            SyncResult result = SyncResult.SyncDeleteFail;
            operation = SyncElementOperation.SyncOperationNone;

            if (databaseMutator.DeleteCurrentRecord())
            {
                result = SyncResult.SyncOK;
                operation = SyncElementOperation.SyncOperationDeleted;
            }

            return result;
        }

        /// <summary>
        /// Adds records for the table's elements that matched no existing record. The key of each
        /// new record is the label, another internal key field's value, or each GIS ID of the
        /// element. One status entry is logged per element, carrying the result from its last key.
        /// </summary>
        private void AddMissingElements(IExternalTableLink tableLink, IExternalDatabaseType databaseType, ElementTypeToHandle typeToFind, IDictionary processedLabels)
        {
            IField labelField = ElementLabelField;
            // The unprocessed IDs are copied into a collection so that their labels or key values
            // can be fetched with a single GetValues call.
            HmIDCollection elementIDs = new HmIDCollection(UnprocessedIDs.Count);

            foreach (DictionaryEntry myDe in UnprocessedIDs)
            {
                elementIDs.Add((int)myDe.Key);
            }

            bool forceMissingGISIDsCase = false;
            IDictionary dict = null;
            IHmIDToObjectDictionary labelDict = null;
            // The cast requires the data set to expose GIS ID links. They are read only in GIS ID
            // mode.
            IDomainDataSetGISIDLinks gisids = (IDomainDataSetGISIDLinks)DataSet;
            // No internal key, key is the element label
            if (tableLink.InternalKeyField == null || tableLink.InternalKeyField.Name == "Label")
            {
                labelDict = (IHmIDToObjectDictionary)labelField.GetValues(elementIDs);
            }
            else if (tableLink.InternalKeyField.Name == "HMIModelingElementGISIDs")
            {
                // In GIS ID mode an element may own several GIS IDs, and each one gets its own
                // record.
                forceMissingGISIDsCase = true;
            }
            else
            {
                dict = tableLink.InternalKeyField.GetValues(elementIDs);
            }

            StringCollection gisIdCollection = new StringCollection();
            for (int index = 0; index < elementIDs.Count; index++)
            {
                if (ProgressIndicator.IsAborted)
                {
                    return;
                }

                int elementID = elementIDs[index];

                //Set the result of the action at the label level
                SyncResult operationResult = forceMissingGISIDsCase ? SyncResult.SyncCreatedSuccessfully : SyncResult.SyncDeleteSkippedByArrangement;
                SyncElementOperation operation = SyncElementOperation.SyncOperationNone;

                //Set to an empty string because the databaseType.AddRecord can fail, and we don't want information from the previous successful iteration
                string returnMessage = string.Empty;

                // The collection is cleared so that keys from the previous element do not carry
                // over.
                gisIdCollection.Clear();
                // Label mode reads from the label dictionary, field mode reads from the key
                // field's values, and GIS ID mode reads the element's GIS IDs.
                object value = labelDict != null ? labelDict[elementID] :
                    dict != null ? dict[elementID] : gisids.GetGISIDsForElementID(elementID);
                if (value is StringCollection)
                {
                    // GIS IDs already come as a collection. Any other value is wrapped as a single
                    // string below.
                    gisIdCollection = (StringCollection)value;
                }
                else
                {
                    gisIdCollection.Add(value.ToString());
                }
                foreach (string gisId in gisIdCollection)
                {
                    if (forceMissingGISIDsCase)
                    {
                        // In GIS ID mode the key written into the record is the GIS ID itself. In
                        // the other modes the original value object is written, and gisId is only
                        // its text form.
                        value = gisId;
                    }
                    if (ShouldAddRecord(GetAddElementPrompt(gisId, tableLink)))
                    {
                        //Keeping true to old behavior.  If doing gis id matching, we automatically create any missing records
                        if (processedLabels.Contains(gisId) && tableLink.InternalKeyField != null &&
                            tableLink.InternalKeyField.Name != "HMIModelingElementGISIDs")
                        {
                            // For example, if an earlier record already used label "P-7", a
                            // missing element labeled "P-7" is reported as a duplicate key and no
                            // record is added for it.
                            operationResult = SyncResult.SyncFailedDuplicateKeyFound;
                        }
                        else if (databaseType.AddRecord(tableLink.KeyField, value, out returnMessage))
                        {
                            // The new key is recorded so that a later element with the same key is
                            // caught as a duplicate.
                            processedLabels[gisId] = null;
                            if (typeToFind == ElementTypeToHandle.Pipe)
                            {
                                operationResult = SyncPipe(gisId, databaseType, tableLink, out operation, elementID);
                            }
                            else if (typeToFind == ElementTypeToHandle.Polygon)
                            {
                                operationResult = SyncPolygon(gisId, databaseType, tableLink, out operation, elementID);
                            }
                            else if (typeToFind == ElementTypeToHandle.Node)
                            {
                                operationResult = SyncNode(gisId, databaseType, tableLink, out operation, elementID);
                            }
                            else if (typeToFind == ElementTypeToHandle.Support)
                            {
                                operationResult = SyncSupportElement(databaseType, tableLink, out operation, elementID);
                            }
                            // Any successful add is reported as Created, overriding the operation
                            // set by the type-specific sync.
                            operation = SyncElementOperation.SyncOperationCreated;
                        }
                    }
                    else
                    {
                        // A declined prompt counts only in the statistics.
                        operationResult = SyncResult.SyncCreateFailStatisticsOnly;
                    }
                }

                ProgressIndicator.IncrementStep();
                // This entry carries returnMessage from the last AddRecord attempt, which starts
                // empty for each element.
                AddStatusResultForElement(operationResult, tableLink, elementID, operation, returnMessage);
            }
        }

        /// <summary>
        /// Adds rows for unprocessed elements of a collection table. The record key is always the
        /// element label, and each row becomes one record. Elements with no rows get no record, no
        /// progress step and no status entry.
        /// </summary>
        private void AddMissingCollectionElements(IExternalTableLink tableLink, IExternalDatabaseType databaseType)
        {
            IField labelField = ElementLabelField;

            foreach (DictionaryEntry myDe in UnprocessedIDs)
            {
                SyncResult operationResult = SyncResult.SyncCreateFailStatisticsOnly;
                SyncElementOperation operation = SyncElementOperation.SyncOperationNone;

                int elementID = (int)myDe.Key;
                string returnMessage = string.Empty;

                if (GetCollectionListManager(tableLink, elementID).Count > 0)
                {
                    string keyValue = labelField.GetValue(elementID).ToString();

                    // A declined prompt keeps SyncCreateFailStatisticsOnly as the reported result.
                    if (ShouldAddRecord(GetAddElementPrompt(keyValue, tableLink)))
                    {
                        operationResult = SyncElementCollectionRecords(keyValue, databaseType, tableLink, out operation, elementID);
                        // Reported as Updated rather than Created, even though the records are
                        // new.
                        operation = SyncElementOperation.SyncOperationUpdated;
                    }

                    ProgressIndicator.IncrementStep();
                    AddStatusResultForElement(operationResult, tableLink, elementID, operation, returnMessage);
                }
            }
        }

        /// <summary>
        /// Redirects one field link of a node table to a topology field. For a directed node, the
        /// table's downstream edge field receives the downstream link ID. For a reference node, the
        /// referenced node field receives the reference node link ID. A node of neither kind is
        /// left unchanged.
        /// </summary>
        private void AddDirectedFieldsToFieldLinksMapping(IExternalTableLink tableLink)
        {
            IDomainElementManager elementManager = (IDomainElementManager)tableLink.GetElementManager(DataSet);

            if (HmModelBuilderDomainLibrary.IsDirectedNode(DataSet, tableLink.ElementType))
            {
                IField stopLinkid = elementManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
                AddDirectedFieldToFieldLinks(tableLink, tableLink.ElementTypeDefinition.DownstreamEdgeField, stopLinkid, elementManager);
            }
            else if (HmModelBuilderDomainLibrary.IsReferenceNode(tableLink.DomainElementTypeID, DataSet))
            {
                IField refLinkid = elementManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
                AddDirectedFieldToFieldLinks(tableLink, tableLink.ElementTypeDefinition.ReferencedNodeField, refLinkid, elementManager);
            }
        }

        /// <summary>
        /// Finds the first field link whose external field name matches exactly, case-sensitively
        /// under invariant culture. It points that link at fieldToMapTo and re-initializes its
        /// attribute. The change is made on the live link and is undone by the snapshot restore in
        /// SynchronizeModel.
        /// </summary>
        private void AddDirectedFieldToFieldLinks(IExternalTableLink tableLink, string externalFieldName, IField fieldToMapTo, IDomainElementManager manager)
        {
            if (!HmExternalDatabaseLibrary.IsNoneField(externalFieldName))
            {
                for (int i = 0; i < tableLink.ExternalFieldLinks.Count; i++)
                {
                    HmExternalFieldLink link = (HmExternalFieldLink)tableLink.ExternalFieldLinks[i];
                    if (string.Compare(link.Field, externalFieldName, false, CultureInfo.InvariantCulture) == 0)
                    {
                        link.FieldNameProperties = HmModelBuilderDomainLibrary.NewFieldPropertiesObject(fieldToMapTo);
                        // Clearing UseValueDirectly makes SyncFieldLinksOut translate the stored
                        // element ID into the referenced element's label.
                        link.UseValueDirectly = false;
                        link.InitializeAttribute(manager);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a field link's value for an element, with no collection rows involved.
        /// </summary>
        private object GetFieldValue(HmExternalFieldLink fieldLink, int elementID)
        {
            return GetFieldValue(fieldLink, elementID, null);
        }

        /// <summary>
        /// Resolves the model field behind the link, or the row field when a collection manager is
        /// given, and reads it in the link's unit.
        /// </summary>
        private object GetFieldValue(HmExternalFieldLink fieldLink, int elementID, ICollectionFieldListManager collectionManager)
        {
            IField field = GetIFieldForFieldLink(fieldLink, collectionManager);
            return GetFieldValue(field, fieldLink.Unit, elementID);
        }

        /// <summary>
        /// Reads a field in its current working unit.
        /// </summary>
        private object GetFieldValue(IField field, int elementID)
        {
            return GetFieldValue(field, null, elementID);
        }

        /// <summary>
        /// Reads one value. A null field yields null. A result field with no results for the synced
        /// scenario yields 0.0 without being read. A unitized field is switched to the given unit
        /// first when one is supplied, and otherwise keeps whatever unit it already has.
        /// </summary>
        private object GetFieldValue(IField field, Unit workingUnit, int elementID)
        {
            object fieldValue = null;

            if (field != null)
            {
                if (field is IResultField && !((IResultField)field).HasResults(ScenarioIDToSync))
                {
                    return 0.0;
                }

                if (field is IUnitizedField)
                {
                    IUnitizedField unitizedField = (IUnitizedField)field;
                    if (workingUnit != null)
                    {
                        ((IUnitizedField)field).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(workingUnit);
                    }
                }
                fieldValue = field.GetValue(elementID);
            }

            return fieldValue;
        }

        /// <summary>
        /// Closes a table. It reports an unsupported deletion once, resets the flag for the next
        /// table, writes the cached messages out, and drops the per-table caches. PreCheckTable
        /// also calls it for tables that fail their checks.
        /// </summary>
        private void EndTableProcessing(IExternalTableLink tableLink)
        {
            if (DeleteAttemptedButNotSupported)
            {
                AddSimpleStatusResult(SyncResult.RecordDeletionNotSupported, -1, tableLink.Label);
            }
            DeleteAttemptedButNotSupported = false;
            StatusMessageCache.FlushToStatusManager(StatusManager);
            CleanCaches(true);
        }

        /// <summary>
        /// With a fully processed table, the geometry and topology maps and the collection cache
        /// are reset so the next table loads its own. The base class is called in both cases.
        /// </summary>
        protected override void CleanCaches(bool elementTypeFullyProcessed)
        {
            if (elementTypeFullyProcessed)
            {
                m_GeometryPointMap = null;
                m_GeometryPolylineMap = null;
                m_GeometryPolygonMap = null;
                m_StartNodeIDsMap = null;
                m_StopNodeIDsMap = null;

                m_CachedCollectionManager = null;
                m_ElementIDOfCachedCollectionManager = 0;
            }
            base.CleanCaches(elementTypeFullyProcessed);
        }

        /// <summary>
        /// Logs a result for one element. A key value is looked up only for non-OK results: the
        /// element label when elementID is positive, otherwise the key of the current external
        /// record. For example, a failed deletion logged with ID 0 names the record's key.
        /// </summary>
        private void AddStatusResultForElement(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, params string[] additionalText)
        {
            string keyValue = null;

            if (result != SyncResult.SyncOK)
            {
                if (elementID > 0)
                {
                    keyValue = ElementLabelField.GetValue(elementID).ToString();
                }
                else
                {
                    keyValue = ExternalDatabaseLink.ExternalDatabaseType.GetFieldValue(tableLink.KeyField).ToString();
                }
            }

            AddStatusResult(result, tableLink, elementID, operation, keyValue, additionalText);
        }

        /// <summary>
        /// Opens the table for writing. On any exception it logs SyncOpenTableFail for the table
        /// and returns false, so the caller skips the table.
        /// </summary>
        private bool ReadSourceData(IExternalTableLink tableLink)
        {
            bool dataLoaded = false;

            try
            {
                // Besides reading the records, this starts the data load that
                // FlushDataToExternalDatabase ends.
                InitializeTableRecords(ExternalDatabaseLink.ExternalDatabaseType, tableLink);
                dataLoaded = true;
            }
            catch(Exception)
            {
                // If we get an exception there is a good chance that there is no
                // corresponding data table in the external database. We need to
                // proactively mark this table processed without causing any data
                // operation. 
                ProgressIndicator.BeginTask(1);
                // Logged with element ID -1 because the failure belongs to the table rather than
                // to an element.
                AddSimpleStatusResult(SyncResult.SyncOpenTableFail, -1, tableLink.Label);
                ProgressIndicator.EndTask();
                // by calling the endTask method right after the BeginTask,
                // we cause the progress indicator to increase overall percent
                // complete at least by one tick.
            }

            return dataLoaded;
        }

        /// <summary>
        /// Ends the data load and writes the table back. On failure the cached messages that have
        /// not been flushed are discarded and replaced by a single SyncTableNotWritable entry
        /// carrying the exception message.
        /// </summary>
        private void FlushDataToExternalDatabase(IExternalTableLink tableLink)
        {
            try
            {
                ExternalDatabaseLink.ExternalDatabaseType.EndLoadData();
                ExternalDatabaseLink.ExternalDatabaseType.WriteDataTable(tableLink, ExternalDatabaseLink, this, ProgressIndicator);
            }
            catch(Exception ex)
            {
                Trace.Write(ex.Message);
                StatusMessageCache.Clear();
                AddStatusResult(SyncResult.SyncTableNotWritable, tableLink, -1, SyncElementOperation.SyncOperationNone, tableLink.Label, ex.Message);
            }
        }

        /// <summary>
        /// Records are initialized for the outbound direction, and a data load is begun that stays
        /// open until the flush.
        /// </summary>
        private void InitializeTableRecords(IExternalDatabaseType databaseType, IExternalTableLink tableLink)
        {
            databaseType.InitializeTableRecords(tableLink, ExternalDatabaseLink, SyncDirection.SyncOut);
            databaseType.BeginLoadData();
        }

        /// <summary>
        /// Builds the add prompt from the table's element type name and the key.
        /// </summary>
        private string GetAddElementPrompt(string elementLabel, IExternalTableLink tableLink)
        {
            return STRINGS.AddElementToExternalSourcePrompt.StringFormat(HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, tableLink.GetElementTypeEnumerationValue()), elementLabel);
        }

        /// <summary>
        /// Builds the delete prompt from the table's element type name and the key.
        /// </summary>
        private string GetDeleteElementPrompt(string elementLabel, IExternalTableLink tableLink)
        {
            return STRINGS.DeleteElementFromExternalSourcePrompt.StringFormat(HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, tableLink.GetElementTypeEnumerationValue()), elementLabel);
        }

        /// <summary>
        /// Checks that the table can take an outbound sync. It must be writable, its key field must
        /// not be the automatic label field, and an EC table on Oracle needs its sequence
        /// generator. The first failing check logs a table-level message. On failure this method
        /// also ends the caller's progress task and closes the table, so the caller only needs to
        /// skip the table.
        /// </summary>
        private bool PreCheckTable(IExternalDatabaseType databaseType, IExternalTableLink atablelink, IExternalDatabaseLink externalDatabaseLink)
        {
            bool succeeded = true;
            if (!databaseType.IsTableWritable(atablelink.Label, ExternalDatabaseLink))
            {
                AddStatusResult(SyncResult.SyncOutNotSupportedByTable, atablelink, -1, SyncElementOperation.SyncOperationNone, atablelink.Label);
                succeeded = false;
            }
            else if (atablelink.KeyField == HmExternalDatabaseLibrary.LabelField)
            {
                // Keying on the label field is refused for outbound sync, and the table is
                // skipped.
                AddStatusResult(SyncResult.SyncOutNotSupportedWithAutoLabelField, atablelink, -1, SyncElementOperation.SyncOperationNone, atablelink.Label);
                succeeded = false;
            }
            // check if the Oracle EC table has a valid sequence generator
            else if (atablelink is HmECExternalTableLink && databaseType is HmOracleExternalDatabaseType)
            {
                string sequenceGeneratorName = ((HmECExternalTableLink)atablelink).SequenceGeneratorName;
                if (!((HmOracleExternalDatabaseType)databaseType).DoesSequenceGeneratorExist(externalDatabaseLink, sequenceGeneratorName))
                {
                    AddStatusResult(SyncResult.SyncOutRequiresOracleSequenceGenerator, atablelink, -1, SyncElementOperation.SyncOperationNone, atablelink.Label);
                    succeeded = false;
                }
            }
            if (!succeeded)
            {
                // This closes the task the caller began with BeginTask, because the caller will
                // not reach its own EndTask.
                ProgressIndicator.EndTask();
                EndTableProcessing(atablelink);
            }

            return succeeded;
        }

        #endregion

        #region Private Properties

        private StatusMessageCache StatusMessageCache
        {
            // The cast holds because SynchronizeModel always assigns a StatusMessageCache to
            // StatusManagerToLogTo.
            get { return (StatusMessageCache)StatusManagerToLogTo; }
        }

        private IDomainElementManager CurrentDomainElementManager
        {
            // The base element manager cast to the domain interface, which is needed to read the
            // geometry and topology fields.
            get { return (IDomainElementManager)CurrentElementManager; }
        }

        private bool DeleteAttemptedButNotSupported
        {
            get { return m_DeleteAttemptedButNotSupported; }
            // Set only by ShouldDeleteRecord and cleared by EndTableProcessing.
            set { m_DeleteAttemptedButNotSupported = value; }
        }

        private int ScenarioIDToSync
        {
            // The scenario captured at the start of SynchronizeModel.
            get { return m_ScenarioIDToSync; }
        }

        /// <summary>
        /// Lazily loads the polyline geometry of the current table's elements in the link's
        /// coordinate unit. SynchronizePipeGeometry and the split-pipe concatenator share it, and
        /// it stays cached until CleanCaches clears it.
        /// </summary>
        private IHmIDToObjectDictionary GeometryPolylineMap
        {
            get
            {
                if (m_GeometryPolylineMap == null)
                {
                    IGeometryPolylineField geoPolyline = (IGeometryPolylineField)CurrentDomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                    geoPolyline.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
                    m_GeometryPolylineMap = (IHmIDToObjectDictionary)geoPolyline.GetValues();
                }
                return m_GeometryPolylineMap;
            }
        }

        #endregion
    }
    #endregion //class HmDataSynchronizerOut
}
