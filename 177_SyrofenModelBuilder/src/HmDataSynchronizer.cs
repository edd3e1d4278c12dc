/*
 * Pulls records from an external database link into a domain data set and reports what changed.
 * SynchronizeModel snapshots the link in a memento, fixes up table and field links, and builds the
 * key, is-active and element maps. It then syncs support elements, nodes, pipes, polygons and
 * topology, followed by collections, selection sets and GIS IDs. Finally it puts the link back to
 * its pre-fixup state while keeping the sync journal. Nodes are synced before pipes, because pipe
 * endpoints are found by label in the node maps, and node moves are pushed into connected pipes
 * through the start/stop node maps. The helpers from InitializeModelHelpers must exist before any
 * node is created or moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using HmUnitConversionLibrary = Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.ModelBuilder
{
public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
{
#region Private Constants
private readonly double SAME_POINT_THRESHOLD = 1;
#endregion

#region Private Members
private bool m_BulkInsertAllowed = true;
private int m_TopologyStartNodeFieldID = -1;
private int m_TopologyStopNodeFieldID = -1;
/// <summary>
/// Counter for the fallback label template in NextUniqueNodeLabel. It starts at 1 and only ever
/// increases, so a label tried once in this synchronizer is never tried again.
/// </summary>
int m_nextlabelIndex = 1;
/// <summary>
/// Keyed by pipe element ID. Holds the pipe's first vertex as it was just before
/// SynchronizeNodeGeometry moved it to its start node's new position.
/// </summary>
Dictionary<int, GeometryPoint> m_prevPipeGeoStart = new Dictionary<int, GeometryPoint>();
/// <summary>
/// Same as the start map, but for the pipe's last vertex, which is rewritten when the pipe's stop
/// node moves.
/// </summary>
Dictionary<int, GeometryPoint> m_prevPipeGeoStop = new Dictionary<int, GeometryPoint>();
/// <summary>
/// Label-keyed lookup of nodes that are valid pipe endpoints; GetPipeTopology resolves start and
/// stop labels only here. Other node types live in m_standaloneNodeMap, as RemoveElementFromMaps
/// shows.
/// </summary>
protected HmTypedElementMap m_nodemap = new HmTypedElementMap();
Hashtable m_internalKeyFieldMap = new Hashtable();
protected HmTypedElementMap m_standaloneNodeMap = new HmTypedElementMap();
protected HmTypedElementMap m_pipemap = new HmTypedElementMap();
/// <summary>
/// Keyed by node ID; each value is an ArrayList of IDs of pipes that start at that node. A missing
/// key yields null, which SynchronizeNodeGeometry treats as "no connected pipes".
/// </summary>
protected Hashtable m_startnodemap = new Hashtable();
/// <summary>
/// Keyed by node ID; each value is an ArrayList of IDs of pipes that end at that node.
/// </summary>
protected Hashtable m_stopnodemap = new Hashtable();
protected HmTypedElementMap m_polygonmap = new HmTypedElementMap();
protected Hashtable m_implicitDownstreamLinkIDMap = new Hashtable();
protected IDictionary<int, bool> m_isActiveFieldMappedMap = new Dictionary<int, bool>();
HashSet<int> m_manyToOneProcessedElements = new HashSet<int>();
IGeometryPointField m_CachedGeometryNodeField;
IField m_CachedNodeIsActiveField;
int m_CachedFieldsNodeType;
IField m_CachedGISIDCountField;

IGeometryPolylineField m_CachedGeometryPipeField;
IField m_CachedPipeStartIDField;
IField m_CachedPipeStopIDField;
IField m_CachedPipeIsActiveField;
int m_CachedFieldsPipeType;

IGeometryPolygonField m_CachedGeometryPolygonField;

IField m_CachedPolygonIsActiveField;
int m_CachedFieldsPolygonType;

int m_ReferencedDomainElementsCreated;

bool m_BulkInsertModeEntered;
bool m_ModelBoundingBoxUpdateNeeded;
IScenario m_targetChildScenario;
IDictionary<int, int> m_AlternativeTypesTochildAlternativeIDsMap;
IDictionary<int, bool> m_shouldUpdateRecordAnswersMap;
IDictionary m_deletedGISIDMap;

HmIDCollection m_domainElementsAdded;

HmIDCollection m_domainElementsModified;

ModelBuilderGeometryHelper m_RealGeometryHelper;
ModelBuilderElevationHelper m_ElevationHelper;
FieldCacher m_DomainFieldCacher;
/// <summary>
/// When true, the live link is used without cloning, progress tasks are skipped, and node geometry
/// whose snapshot row is unchanged is left alone.
/// </summary>
bool m_SyncingSnapshotDiff;
IDictionary<string, IList<string>> m_SnapshotCompareFields;
protected IDictionary<HmEnumExternalTableLinkTypes, IDictionary<string, object>> m_newElementKeyMap;
/// <summary>
/// Filled from the selection set IDs only when nothing has set it before SynchronizeModel runs.
/// </summary>
IHmIDToObjectDictionary m_selectionSetIdsDict;
HmIDCollection m_selectionSetIds;
SelectionSet m_selectionSet;
GeometryPointDictionary m_nodeGeoMap;
#endregion

#region Constructors

public HmDataSynchronizer(IExternalDatabaseLink aexdblink) : base(aexdblink)
{
}

#endregion

#region Public Methods

// Interface to HmImportComponent
public virtual bool SynchronizeModel(IDomainProject aproject, StatusManager astatusmgr, IYesNoToAllPrompt yesNoToAllForm, IMessageQuestionHandler messageHamder, Syrofen.Framework.Support.ISyrofenArcGisHelper arcGisHelper, out bool controlsModified, SelectionSet selectionSet = null)
{
    // Project is stored here; the overload stores all the other run state.
    Project = aproject;

	// Each project-derived argument becomes null when there is no project. The label generator
	// manager is passed only for labeled-element projects; without it, NextUniqueNodeLabel falls
	// back to the text template.
	return SynchronizeModel(aproject == null ? null : aproject.DomainDataSet,
		(aproject == null) ? null : aproject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory,
		(aproject == null) ? null : aproject.FullPath,
		aproject is ILabeledElementDomainProject ? ((ILabeledElementDomainProject) aproject).ElementLabelGeneratorManager : null,
		astatusmgr, yesNoToAllForm, messageHamder, arcGisHelper, out controlsModified, selectionSet);
}

/// <summary>
/// Returns true when node, pipe, polygon or reference-topology syncing reports a change, or when
/// referenced domain elements were created. It returns false early, after restoring the link from
/// the memento, when fixup is cancelled or the domain manager is missing, when map building throws
/// ApplicationException, or when snapshot handling throws.
/// </summary>
public virtual bool SynchronizeModel(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelPath, ElementLabelGeneratorManager elementLabelGeneratorManager,
                                     StatusManager astatusmgr, IYesNoToAllPrompt yesNoToAllprompt, IMessageQuestionHandler messageHandler, Syrofen.Framework.Support.ISyrofenArcGisHelper arcGisHelper, out bool controlsModified, SelectionSet selectionSet = null)
{
	// These values are kept in properties because the rest of the synchronizer reads them from
	// there, not from parameters.
	StatusManager = astatusmgr;
	StatusManagerToLogTo = astatusmgr;            
	DataSet = dataSet;
	LocalUserSettingsDirectory = localUserSettingsDirectory;
	ModelPath = modelPath;
	ElementLabelGeneratorManager = elementLabelGeneratorManager;
	YesNoToAllPrompt = yesNoToAllprompt;
	MessageHandler = messageHandler;
    bool ret = false;
    controlsModified = false;

    // Selection set IDs are copied only when a selection set is given.
    m_selectionSet = selectionSet;
    if (m_selectionSet != null)
    {
        m_selectionSetIds = m_selectionSet.Ids;
    }

    // Handles the case where this class is not derived from HmExportElementSelector and
    // therefore m_selectionSetIdsDict may be null (but the SelectionSet Ids is to be limited).
    if (m_selectionSetIdsDict == null)
    {
        m_selectionSetIdsDict = GenerateSelectionSetIdsDict(m_selectionSetIds);
    }

	// Field-name matching across the support library follows the case rules of the external
	// database type.
	SupportLibrary.TreatFieldsAsCaseInsensitive = ExternalDatabaseLink.ExternalDatabaseType.ShouldCompareFieldnamesInsensitively;

	// Outside snapshot diffing, a clone of the link is built. The memento is taken before
	// FixUpTableLinks, so every later RestoreTo undoes the fixups.
	IExternalDatabaseLink fixupExternalDatabaseLink = m_SyncingSnapshotDiff ?
		ExternalDatabaseLink :
		HmExternalDBConnectionManager.CloneOf(DataSet, LocalUserSettingsDirectory, ModelPath, ExternalDatabaseLink, arcGisHelper, new SnapshotDiffPreviewOptionsElement());
	HmSerializingMemento memento = new HmSerializingMemento(fixupExternalDatabaseLink);  // before fixups

    InitializeModelHelpers();

    if (!m_SyncingSnapshotDiff)
    {
        InitializeProgressIndicatorTasks();
    }

	FixupResult returnvalue;
	// fixup and if it fails, bail
    try
    {
        // An IOException here means the file is in use. It is logged and then takes the same path
        // as a cancelled fixup.
        returnvalue = ExternalDatabaseLink.FixUpTableLinks(astatusmgr, ConnectionOperation.Synchronize);
    }
    catch (IOException)
    {
        StatusManagerToLogTo.AddErrorMessage(-1, TextManager.Current["MBFileInUse"]);
        returnvalue = FixupResult.Cancelled;
    }
    // Any other fixup result lets synchronization continue.
    if (returnvalue == FixupResult.DomainManagerMissing || returnvalue == FixupResult.Cancelled)
    {
        memento.RestoreTo(ExternalDatabaseLink);
        return false;
    }

	ExternalDatabaseLink.FixUpFieldLinkAttributes(DataSet);

    if (!m_SyncingSnapshotDiff)
    {
        BuildProgressIndicatorTasks(SyncDirection.SyncIn);
    }

    AddSelectionSetTasks(SyncDirection.SyncIn);
	
	try
	{
        // An ApplicationException from any of these builders aborts the run. The link is restored
        // and the message is shown as a warning.
        BuildInternalKeyFieldMap();
        BuildIsActiveFieldMappedMap();
		BuildElementMaps();
	}
	catch (ApplicationException applicationException)
	{
		memento.RestoreTo(ExternalDatabaseLink);
		MessageBoxLibrary.ShowWarning(applicationException.Message, TextManager.Current["MBName"]);
		return false;
	}

    if (!m_SyncingSnapshotDiff)
    {
        // Progress tasks were only built outside snapshot diffing, so only then is there a task to
        // end.
        ProgressIndicator.EndTask();
    }

	// handle the snapshot comparison total and return
	try
	{
		bool result;
		// A true return means snapshot handling has finished the run by itself, and its result is
		// returned as is.
		if (HandleSnapshots(arcGisHelper, ref controlsModified, memento, out result))
		{
			return result; 
		}
	}
	catch (Exception ex)
	{
		TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(HmDataSynchronizer), "SynchronizeModel", ex);
		memento.RestoreTo(ExternalDatabaseLink);
		MessageBoxLibrary.ShowWarning(TextManager.Current["ExceptionHandlingSnapshots", ex.Message], TextManager.Current["MBName"]);
		return false;
	}

	if (ExternalDatabaseLink.ShouldLimitSynchronizationMessages)
	{
		StatusManagerToLogTo.AddInfoMessage(-1, TextManager.Current["mb.MessageCountLimitedNotification"]);
	}

	bool supportElementsModified = SynchronizeSupportElements();
	// This can only raise controlsModified; a true value already set by HandleSnapshots is never
	// cleared.
	if (!controlsModified & supportElementsModified)  controlsModified = true;

	// The cast is done before the try so the finally block can leave bulk mode. It throws
	// InvalidCastException if the data set lacks bulk operations.
	IDomainDataSetBulkOperations domainDataSetBulkOperations = (IDomainDataSetBulkOperations)DataSet;

    try
    {
        // Nodes go first because GetPipeTopology finds endpoint IDs by looking labels up in
        // m_nodemap. The result of directed node topology is not counted towards the return value.
        if (SynchronizeNodes())  ret = true;

        if (SynchronizePipes())  ret = true;

        if (SynchronizePolygons()) ret = true;

        SynchronizeDirectedNodeTopology();
        if (SynchronizeReferenceNodeTopology())  ret = true;
    }
    finally
    {
        // The finally block runs even when a sync step throws. The bounding box is refreshed and
        // bulk mode is exited before the exception propagates.
        if (ModelBoundingBoxUpdateNeeded)
        {
            // Update the bounding box.
            IDataSourceConnection dataSource = (IDataSourceConnection)DataSet.DomainDataSetManager.DataSource;
            dataSource.UpdateCaches(new CompactOperationContext(CompactOperationTask.RefreshBoundingBox));
        }

        // Added this in a finally statement for ponds...see 3614.
        // This really isn't my favorite solution, I'd prefer to do this on a per
        // element basis.  Also, if BulkInsert is not supported, this would
        // be better to be done around node adds as well as pipe adds
        // to save from firing so many sql statements
        if (BulkInsertModeEntered)
        {
            domainDataSetBulkOperations.ExitBulkOperationState();
            BulkInsertModeEntered = false;
        }
    }

	// These steps run only when every element sync above completed without throwing.
	UpdateImplicitDownstreamLinkIDs();

	// sync the domain collection
	SynchronizeCollections();

    CreateSelectionSets();

    UpdateGISIDs(dataSet);

    FinishSynchronize();

    ProgressIndicator.Done();

	// a hack to get around sqlite transaction modifications
	//    because it doesn't handle query then insert/delete/update well
	HmSerializingMemento fixupMemento = new HmSerializingMemento(ExternalDatabaseLink.SyncJournal);
	memento.RestoreTo(ExternalDatabaseLink);
	fixupMemento.RestoreTo(ExternalDatabaseLink.SyncJournal);

    // Creating referenced elements counts as a model change even when no element sync reported
    // one.
    if (ReferencedDomainElementsCreated)
		ret = true;

	// The "nothing modified" notice appears only when nothing changed and no messages or report
	// sections were produced.
	if (!ret && !StatusManager.MessageManager.HasMessages && StatusManager.ReportManager.Sections.Count == 0)
	{
		// Warn the user that nothing happened to their model.
		StatusManager.MessageManager.AddInfoMessage(0, TextManager.Current["MBSyncInfoNoElementsWereModified"]);
	}

    return ret;
}

/// <summary>
/// Used only when GIS IDs are the internal key. For every added and every modified element, it
/// reads the current set of GIS IDs and writes it back as one CSV value. An element found in both
/// collections is written twice with the same value.
/// </summary>
protected void UpdateGISIDs(IDomainDataSet domainDataSet)
{
    if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
    {
        IDomainDataSetGISIDLinks idLinks = domainDataSet as IDomainDataSetGISIDLinks;

        // Go through all newly added elements to make sure they have the correct set of GIS ID's
        if (DomainElementsAdded.Count > 0)
        {
            foreach (int elementID in DomainElementsAdded)
            {
                StringCollection strings = idLinks.GetGISIDsForElementID(elementID);
                string csv = StringLibrary.ToCsv(strings);
                idLinks.SetGISIDs(elementID, csv);
            }
        }

        // Go through all modified elements to make sure they have the correct set of GIS ID's
        if (DomainElementsModified.Count > 0)
        {
            foreach (int elementID in DomainElementsModified)
            {
                StringCollection strings = idLinks.GetGISIDsForElementID(elementID);
                string csv = StringLibrary.ToCsv(strings);
                idLinks.SetGISIDs(elementID, csv);
            }
        }
    }
}

#endregion

/// <summary>
/// Must run before any node is created or moved, because CreateNodeOfDefaultTypeAtPoint and
/// SynchronizeNodeGeometry use these helpers. SynchronizeModel calls it before fixups.
/// </summary>
protected void InitializeModelHelpers()
{
    m_RealGeometryHelper = new ModelBuilderGeometryHelper(DataSet, ExternalDatabaseLink.SpatialOptions);
    m_DomainFieldCacher = new FieldCacher(DataSet);
    m_ElevationHelper = new ModelBuilderElevationHelper(DataSet);
}
#region Support for getting links of a particular type
/// <summary>
/// Checks the endpoint node map first and then the standalone map. Returns null when neither map
/// knows the label.
/// </summary>
protected ModelingElementCollection GetNodes(string alabel)
{
    ModelingElementCollection amanholeList = m_nodemap[alabel];
    if (amanholeList == null)
    {
        amanholeList = m_standaloneNodeMap[alabel];
    }
	return amanholeList;
}
#endregion

/// <summary>
/// An ID of -1 means "unresolved". Missing IDs are found by reading the start/stop label fields and
/// taking the first node with that label. Example: start "A" resolves to 12 and stop "B" is not
/// found; if creation is allowed, a node is made at the origin, say ID 40, the result is Created,
/// and the pipe gets topology 12→40. When isOneToMany is true, topology is left to the caller.
/// </summary>
protected virtual PipeTopologyStatusType GetPipeTopology(GeometryPolylineDictionary ageomap, IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor,
                                                         IDomainElement apipe, ref int astartid, ref int astopid,
                                                         ref string astartlabel, ref string astoplabel, bool shouldCreateNodes,
                                                         bool isOneToMany)
{
    IDomainElement element;

	DomainElementType pipetype = atablelink.DomainElementTypeID;
	DomainElementType nodetype = GetDefaultNodeElementType(pipetype);
	IDomainElementManager nodemanager = DataSet.DomainElementManager((int)nodetype);
	bool shouldDeleteStartNode = false;
	bool shouldDeleteStopNode = false;

	// Get topology if start and stop IDs not passed in
	if (astartid == -1)
	{
		// Get the start nodeid
		string startfield = atablelink.ElementTypeDefinition.StartField;
		if (IsFieldMapped(startfield))
		{
			// The label is also returned through the ref parameter, so callers get the source
			// label even when no node matches it.
			astartlabel = databaseAccessor.GetFieldValue(startfield).ToString();
			ModelingElementCollection manholes = m_nodemap[astartlabel];
			if (manholes != null && manholes.Count > 0)
			{
				element = (IDomainElement)manholes[0];
				astartid = element.Id;
			}
		}
	}

	if (astopid == -1)
	{
		string stopfield = atablelink.ElementTypeDefinition.StopField;
		if (IsFieldMapped(stopfield))
		{
			astoplabel = databaseAccessor.GetFieldValue(stopfield).ToString();
			ModelingElementCollection manholes = m_nodemap[astoplabel];
			if (manholes != null && manholes.Count > 0)
			{
				element = (IDomainElement)manholes[0];
				astopid = element.Id;
			}
		}
	}

	// A pipe whose two ends resolve to one node is rejected as SameEndpoints.
	if (astartid != -1 && astopid != -1)
	{
		if (astartid == astopid)
		{
			return PipeTopologyStatusType.SameEndpoints;
		}
	}
	else
	{
		// With an end still unresolved, equal raw labels also count as SameEndpoints. The
		// comparison is case-sensitive and uses the invariant culture.
		if (IsFieldMapped(atablelink.ElementTypeDefinition.StartField) && IsFieldMapped(atablelink.ElementTypeDefinition.StopField))
		{
			if (String.Compare(astartlabel, astoplabel, false, CultureInfo.InvariantCulture) == 0)
			{
				return PipeTopologyStatusType.SameEndpoints;
			}
		}
	}

	// Despite its name, shouldDeleteStartNode records that the start node was created in this
	// call. It drives both the rollback below and the "created" status message.
	if (astartid == -1 && ShouldCreateNodeEndpoint(shouldCreateNodes, astartlabel, apipe, true))
	{
		// Create (if necessary) the node
		CreateNodeOfDefaultTypeAtPoint(new ModelBuilderCoordinates(0, 0, 0),
									   nodemanager,
									   ref astartid,
									   ref astartlabel, atablelink.ElementTypeDefinition.MissingNodeFeatureDefinition);
		// The flag is set only when creation returned a positive ID.
		if (astartid > 0)
		{
			shouldDeleteStartNode = true;
		}
	}
	if (astopid == -1)
	{
		if (ShouldCreateNodeEndpoint(shouldCreateNodes, astoplabel, apipe, false))
		{
			// Create (if necessary) the node
			CreateNodeOfDefaultTypeAtPoint(new ModelBuilderCoordinates(0, 0, 0),
										   nodemanager,
										   ref astopid,
										   ref astoplabel, atablelink.ElementTypeDefinition.MissingNodeFeatureDefinition);
			if (astopid > 0)
			{
				shouldDeleteStopNode = true;
			}
		}
		// If we can't create a stop node, then delete the start node we created
		else if (shouldDeleteStartNode)
		{
			// A start node made only for this pipe is deleted when no stop node can be created, so
			// the pipe does not leave a lone placeholder behind.
			nodemanager.Delete(astartid);
			shouldDeleteStartNode = false;
		}
	}

	// Stays False unless both ends ended up with IDs; in that case topology is not written.
	PipeTopologyStatusType ret = PipeTopologyStatusType.False;
	if (astartid != -1 && astopid != -1)
	{
		ret = PipeTopologyStatusType.True;
		if (shouldDeleteStartNode)
		{
			AddStatusResult(SyncResult.SyncCreateDefaultStartNode, atablelink, apipe.Id, SyncElementOperation.SyncOperationNone, apipe.Label, astartlabel);
			ret = PipeTopologyStatusType.Created;
		}

		if (shouldDeleteStopNode)
		{
			AddStatusResult(SyncResult.SyncCreateDefaultStopNode, atablelink, apipe.Id, SyncElementOperation.SyncOperationNone, apipe.Label, astoplabel);
			ret = PipeTopologyStatusType.Created;
		}

		// update the start node and stop node in the model
		if (!isOneToMany)
		{
			bool ok;
			SetTopology(apipe, (int)pipetype, astartid, astopid, out ok);
		}
	}

	return ret;
}

/// <summary>
/// Requires creation to be allowed and a non-empty source label. With GIS IDs as the internal key
/// and a known link, a node is created only when the link's stored start or stop node ID is not an
/// int or does not exist in the data set. A missing label alone is not enough in that case.
/// </summary>
protected virtual bool ShouldCreateNodeEndpoint(bool shouldCreateNodes, String nodeLabelFromDataSource, IDomainElement link, bool isStartNode)
{
    bool shouldCreate = false;
    if (shouldCreateNodes == true && nodeLabelFromDataSource != null && nodeLabelFromDataSource.Length > 0)
    {
        // If we are using GIS ID's as the internal key field, we don't want add nodes here because we don't want to assume that
        // we should add nodes just because we lack a label value. Ideally we should just try and get the ID out of the label field
        // rather than trying to look it up.
        if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs" && link != null)
        {
            object id;
            if (isStartNode)
            {
                id = GetCachedStartNodeIDField(link.DomainElementTypeID).GetValue(link.Id);
            }
            else
            {
                id = GetCachedStopNodeIDField(link.DomainElementTypeID).GetValue(link.Id);
            }

            if (id is int == false || DataSet.Exists((int)id) == false)
            {
                shouldCreate = true;
            }
        }
        else
        {
            shouldCreate = true;
        }
    }

    return shouldCreate;
}


/// <summary>
/// Maps a link type to the node type used for placeholder endpoints. Gravity mains and storm drains
/// fall back to DefaultStructure when the data set type has no manhole type. Unlisted link types
/// use the first point element type.
/// </summary>
protected DomainElementType GetDefaultNodeElementType(DomainElementType pipeType)
{
	DomainElementType nodetype;

	switch (pipeType)
	{
	case DomainElementType.SewerGravityMain:
		nodetype = DomainElementType.GravityMainManhole;
		if (!DataSet.DomainDataSetType().DomainElementTypeExists((int)nodetype))
		{
			nodetype = DomainElementType.DefaultStructure;
		}
		break;
	case DomainElementType.SewerForceMain:
		nodetype = DomainElementType.ForceMainAppurtenance;
		break;
	case DomainElementType.SewerLateral:
		nodetype = DomainElementType.LateralNode;
		break;
	case DomainElementType.StormPressureMain:
		nodetype = DomainElementType.StormPressureMainJunction;
		break;
	case DomainElementType.WaterPressurePipe:
		nodetype = DomainElementType.PressureJunctionElementManager;
		break;
	case DomainElementType.StormStormDrain:
		nodetype = DomainElementType.StormDrainManhole;
		if (!DataSet.DomainDataSetType().DomainElementTypeExists((int)nodetype))
		{
			nodetype = DomainElementType.DefaultStructure;
		}
		break;
	case DomainElementType.WaterService:
		nodetype = DomainElementType.ServicePoint;
		break;
	case DomainElementType.DrainageChannel:
	case DomainElementType.DrainageReachTrapezoidal:
		nodetype = DomainElementType.NodeChannel;
		break;
	case DomainElementType.DrainageBasin:
		nodetype = DomainElementType.SurfaceBasin;
		break;
	case DomainElementType.SewerPump:
		nodetype = DomainElementType.PumpStationElementManager;
		break;
	case DomainElementType.DrainageCulvert:
		nodetype = DomainElementType.CulvertNode;
		break;
	case DomainElementType.DrainageGutter:
		nodetype = DomainElementType.GutterNode;
		break;
	case DomainElementType.DrainageDitch:
		nodetype = DomainElementType.DitchNode;
		break;
	case DomainElementType.DrainageSwale:
		nodetype = DomainElementType.SwaleNode;
		break;
	case DomainElementType.DrainageSpillway:
		nodetype = DomainElementType.SpillwayNode;
		break;
	case DomainElementType.DrainageOutletLink:
		nodetype = DomainElementType.OutletNode;
		break;
	default:
		nodetype = (DomainElementType)GetElementTypesForShapeType(DomainElementShapeType.Point)[0];
		break;
	}

	return nodetype;
}

/// <summary>
/// Uses the element-type label generator when a manager is available. Otherwise it tries template
/// labels built from the counter until GetNodes finds no element. Example: if the labels for
/// indexes 1 and 2 are taken, index 3 is returned and the counter ends at 4. Only the in-memory
/// maps are checked.
/// </summary>
protected string NextUniqueNodeLabel(int elementTypeID)
{
	string newlabel;
	if (ElementLabelGeneratorManager != null)
	{
		ElementLabelGenerator elementLabelGenerator = ElementLabelGeneratorManager[elementTypeID];
		newlabel = elementLabelGenerator.NextElementLabel();
	}
	else
	{
		ModelingElementCollection existingNodes;
		do
		{
			newlabel = TextManager.Current["MBNewDefaultNodeLabelTemplate", m_nextlabelIndex.ToString(CultureInfo.CurrentCulture)];
			m_nextlabelIndex++;
			existingNodes = GetNodes(newlabel);
		} while (existingNodes != null && existingNodes.Count > 0);
	}
	return newlabel;
}

protected virtual void CreateNodeOfDefaultTypeAtPoint(IModelBuilderCoordinates point,
                                                      IDomainElementManager nodeElementManager, ref int nodeId, ref string nodeLabel,
                                                      string nodeFeatureDefinition)
{
    bool gisIDInternalKey = ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs";

    // The node is first created with the label passed in. Under GIS-ID keys it is then relabelled
    // with a generated unique label; the ref nodeLabel is not updated to match.
    IDomainElement element = CreateNode(nodeElementManager, nodeLabel);
	if (gisIDInternalKey)
	{
		element.Label = NextUniqueNodeLabel(nodeElementManager.DomainElementType().Id);
	}

	nodeId = element.Id;

    string sourceFeatureDefinition = nodeFeatureDefinition;

    // FeatureDefinition is written only if the node type has that field and the source value is
    // not the "none" marker.
    IEditField feature_definition = m_DomainFieldCacher.GetField((DomainElementType)nodeElementManager.DomainElementType().Id, "FeatureDefinition");
    if (feature_definition != null && !HmExternalDatabaseLibrary.IsNoneField(sourceFeatureDefinition))
    {
        SyncFieldInBasic(feature_definition, nodeId, sourceFeatureDefinition);
    }
		

    IGeometryPointField geomfield = (IGeometryPointField)nodeElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

    // The unit index is set before SetPoint, so the coordinates are read in the link's spatial
    // coordinate unit.
    geomfield.WorkingUnitIndex = HmUnitConversionLibrary.Current.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);

    geomfield.SetPoint(element.Id, point.ToPoint2D());

	// Registering the node here lets later pipes resolve it by label without another lookup.
	AddNodeToMap(element, nodeElementManager.DomainElementType().Id);

	m_RealGeometryHelper.SetCoordinateToRealGeometry(element.Id, nodeElementManager.DomainElementType().Id, point);

    // Elevation is written only for a non-zero Z. Placeholder nodes created at (0,0,0) therefore
    // keep their default elevation.
    if (point.Z != 0)
    {
        m_ElevationHelper.SetNodeElevation(nodeId, (DomainElementType)nodeElementManager.DomainElementType().Id, point.Z);
    }
}

/// <summary>
/// This and the next two methods are overridable hooks; by default they ask the link for geometry
/// keyed by record key.
/// </summary>
protected virtual GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink tablelink, IDatabaseRecordAccessor databaseAccessor)
{
    return ExternalDatabaseLink.GetNodeGeometryMap(tablelink, databaseAccessor);
}

protected virtual GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
{
    return ExternalDatabaseLink.GetPipeGeometryMap(atablelink, databaseAccessor);
}

protected virtual IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
{
    return ExternalDatabaseLink.GetPolygonGeometryMap(atablelink, databaseAccessor);
}

/// <summary>
/// By default, the key into the node geometry map is the record's key-field value.
/// </summary>
protected virtual object GetNodeGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement anode)
{
	return databaseAccessor.GetFieldValue(atablelink.KeyField);
}

/// <summary>
/// Negative type IDs are ignored. Categories are tried in order: endpoint node, link, polygon, and
/// then the standalone node map for anything else.
/// </summary>
protected void RemoveElementFromMaps(string label, int domainElementTypeID)
{
    if (domainElementTypeID >= 0)
    {
		if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType(domainElementTypeID))
		{
			m_nodemap.RemoveElement((DomainElementType) domainElementTypeID, label);
		}
		else if (HmModelBuilderDomainLibrary.IsLinkDomainType(DataSet, domainElementTypeID))
		{
			m_pipemap.RemoveElement((DomainElementType) domainElementTypeID, label);
		}
		else if (HmModelBuilderDomainLibrary.IsPolygonDomainType(DataSet, domainElementTypeID))
		{
			m_polygonmap.RemoveElement((DomainElementType) domainElementTypeID, label);
		}
		else
		{
			m_standaloneNodeMap.RemoveElement((DomainElementType) domainElementTypeID, label);
		}
    }
}

/// <summary>
/// Returns whether the source has geometry for this record. wasModified is set only when a point is
/// actually written. A new node without geometry still gets an empty point so it exists, and an
/// existing node without source geometry is left as is.
/// </summary>
protected bool SynchronizeNodeGeometry(IExternalTableLink atablelink, GeometryPointDictionary amap, IDatabaseRecordAccessor databaseAccessor, IDomainElement anode, bool newNode, out bool wasModified)
{
    //Key from the data source
    object keydatasourceObj = GetNodeGeometryKey(atablelink, databaseAccessor, anode);

    // ret is computed before the snapshot check, but that early exit returns false regardless.
    bool ret = amap.Contains(keydatasourceObj);

	wasModified = false;

	if (m_SyncingSnapshotDiff && GeometryUnmodifiedInSnapshotDiffRow(databaseAccessor) && !newNode)
	{
		return false;
	}

    ModelBuilderCoordinates newNodeGeometry;

    if (ret)
    {
        newNodeGeometry = TransformPointIfNecessary(amap[keydatasourceObj]);
    }
    else
    {
        if (newNode)
        {
            // Need to still create an element, even if it has an invalid shape
            newNodeGeometry = ModelBuilderCoordinates.Empty;
        }
        else
        {
            return false;
        }
    }

    IGeometryPointField geometryField = GetCachedGeometryNodeField(atablelink.ElementType);
    if (!newNode)
    {
        GeometryPoint currnodeGeometry = geometryField.GetPoint(anode.Id);
        // A comparer result of 0 means the point is unchanged. The method returns true with
        // wasModified still false, and connected pipes are left alone.
        if (ComparerBuilder.GeometryPointFieldDataTypeComparer.StaticCompare(newNodeGeometry.ToPoint2D(), currnodeGeometry) == 0)
        {
            return true;
        }
    }

    // The same point is written to the display geometry field and to the real geometry helper.
    geometryField.SetPoint(anode.Id, newNodeGeometry.ToPoint2D());
    m_RealGeometryHelper.SetGeometryPoint(anode.Id, atablelink, newNodeGeometry);

	wasModified = true;

    // Need to update any downstream links
    if (!newNode)
    {
        if (m_startnodemap[anode.Id] != null)
        {
            try
            {
                foreach (int n in (ArrayList) m_startnodemap[anode.Id])
                {
                    //Get the polyline geometry, update the endpoint and return
                    int pipeType = DataSet.DomainElementTypeID(n);
                    IGeometryPolylineField polylineField = GetCachedGeometryPipeField(pipeType);
                    GeometryPoint[] geopolyline = polylineField.GetPoints(n);

                    // A pipe needs at least two vertices for its end to be moved; shorter pipes
                    // are reported instead.
                    if (geopolyline.Length > 1)
                    {
                        // The old first vertex is saved before it is overwritten with the node's
                        // new X and Y; Z is not copied into the polyline.
                        m_prevPipeGeoStart[n] = new GeometryPoint(geopolyline[0].X, geopolyline[0].Y);
                        geopolyline[0].X = newNodeGeometry.X;
                        geopolyline[0].Y = newNodeGeometry.Y;
                        polylineField.SetPoints(n, geopolyline);
                        m_RealGeometryHelper.AppendStartPointToPolyine(n, pipeType, newNodeGeometry);
                    }
                    else
                    {
                        AddStatusResultForElement(SyncResult.SyncUnableToUpdateDownstreamLinkGeometry, atablelink, anode.Id, SyncElementOperation.SyncOperationNone);
                    }
                }
            }
            catch
            {
                AddStatusResultForElement(SyncResult.SyncUnableToUpdateDownstreamLinkGeometry, atablelink, anode.Id, SyncElementOperation.SyncOperationNone);
            }
        }
    }
    if (!newNode)
    {
        if (m_stopnodemap[anode.Id] != null)
        {
            try
            {
                foreach (int n in (ArrayList) m_stopnodemap[anode.Id])
                {
                    //Get the polyline geometry, update the endpoint and return
                    IGeometryPolylineField polylineField = GetCachedGeometryPipeField(DataSet.DomainElementTypeID(n));
                    GeometryPoint[] geopolyline = polylineField.GetPoints(n);
                    if (geopolyline.Length > 1)
                    {
                        // The old last vertex is saved before being overwritten with the node's
                        // new X and Y.
                        m_prevPipeGeoStop[n] = new GeometryPoint(geopolyline[geopolyline.Length - 1].X,
                                                                 geopolyline[geopolyline.Length - 1].Y);
                        
                        geopolyline[geopolyline.Length - 1].X = newNodeGeometry.X;
                        geopolyline[geopolyline.Length - 1].Y = newNodeGeometry.Y;
                        polylineField.SetPoints(n, geopolyline);
                    }
                    else
                    {
                        AddStatusResultForElement(SyncResult.SyncUnableToUpdateUpstreamLinkGeometry, atablelink, anode.Id, SyncElementOperation.SyncOperationNone);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                AddStatusResultForElement(SyncResult.SyncUnableToUpdateUpstreamLinkGeometry, atablelink, anode.Id, SyncElementOperation.SyncOperationNone);
            }
        }
    }
    return ret;
}
}
}
