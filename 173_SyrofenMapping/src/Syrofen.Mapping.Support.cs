/*
 * Declares the shared vocabulary of the mapping layer: enums that name drawing queries, symbology
 * edits and link control structures; delegates for callbacks; and interfaces through which the
 * drawing side asks a domain layer to create, reshape, batch-load and annotate network elements.
 * No member holds logic, so the numeric values and the signatures are the whole contract. Batch
 * feature work is bracketed by BeginTransaction, which takes a BatchFeatureTransactionType, and
 * EndTransaction, which takes a project. Most feature calls in between carry a project, a scenario
 * id, an element type id and id arrays. Several interfaces pair a plain overload with one that
 * adds an undo manager, a composite action or an out flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace Syrofen.Mapping
{

    /// <summary>
    /// Each member has an explicit int value, so numbers that are stored or passed keep their
    /// meaning even if members are reordered. Some numbers name nothing, such as 26–28, 45–99,
    /// 118–123, 147–150, 174–199, 226–299, 301–349 and 366–399. Casting one of them gives an
    /// unnamed value, for which Enum.IsDefined returns false.
    /// </summary>
    public enum DrawingQueryType : int
    {
    	/// <summary>
    	/// Unknown is 0, the default of any DrawingQueryType field or array slot that was never
    	/// set, so an unassigned query reads as Unknown.
    	/// </summary>
    	Unknown = 0,
    	NodesInCloseProximity = 1,
    	OrphanedNodes = 2,
    	DeadEndNodes = 3,
    	LinkSplitCandidates = 4,
    	LinksMissingNodes = 5,
    	DuplicateLinks = 6,
    	FindConnected = 7,
    	FindDisconnected = 8,
    	FindShortestPath = 9,
    	TraceUpstream = 10,
    	TraceDownstream = 11,
    	Isolate = 12,
    	FindInitiallyIsolatedElements = 13,
    	DeadEndJunctions = 14,
    	OrphanedIsoValves = 15,
    	CrossingPipes = 16,
    	ControlledElements = 17,
    	ControlledPumps = 18,
    	ControlledValves = 19,
    	ControlledPipes = 20,
    	ControllingElements = 21,
    	FireFlowNodes = 22,
    	ConstituentSourceNodes = 23,
    	PipesWithHyperlinks = 24,
    	NodesWithHyperlinks = 25,
	    /// <summary>
	    /// Numbering jumps from 25 to 29 here, and 26–28 name no query.
	    /// </summary>
	    FailedFireFlowConstraints = 29,
    	FindConnectedNodes = 30,
    	FindConnectedLinks = 31,
    	HasCalcMessages = 32,
    	AllInactiveElements = 33,
    	NonZeroInitialConstituentConcentration = 34,
    	ElementsWithDuplicateLabels = 35,
    	ElementsWithSCADALinks = 36,
    	LinksWithHyperlinksEx = 37,
    	NodesWithHyperlinksEx = 38,
	    PolygonsWithHyperlinksEx = 39,
	    ElementsWithHyperlinksEx = 40,
	    ElementsWithGisIDs = 41,
	    ElementsWithNoGisIDs = 42,
	    FindAdjacentStartNodes = 43,
	    FindAdjacentStopNodes = 44,
	    /// <summary>
	    /// The 100 block starts here. Several suffixed members below sit exactly 100 above their
	    /// plain counterparts.
	    /// </summary>
	    OvertoppingChannels = 100,
    	SurchargedPipes = 101,
    	FloodedNodes = 102,
    	FailsSlopeConstraints = 103,
    	FailsCoverConstraints = 104,
    	FailsVelocityConstraints = 105,
    	FailsInletConstraints = 106,
    	/// <summary>
    	/// These are the plain value plus 100: FindConnected 7 becomes 107, FindDisconnected 8
    	/// becomes 108, FindShortestPath 9 becomes 109, TraceUpstream 10 becomes 110 and
    	/// TraceDownstream 11 becomes 111. PipesWithHyperlinks 24 and NodesWithHyperlinks 25 map to
    	/// 124 and 125 the same way. The _Zendadex members at 138–143 do not follow this offset.
    	/// </summary>
    	FindConnected_Melrevik = 107,
    	FindDisconnected_Melrevik = 108,
    	FindShortestPath_Melrevik = 109,
    	TraceUpstream_Melrevik = 110,
    	TraceDownstream_Melrevik = 111,
    	ExceedsDesignCapacity = 112,
    	ExceedsFullCapacity = 113,
    	InletsWithBypassedFlow = 114,
    	SurchargedPipesEver = 115,
    	ExceedsDesignCapacityEver = 116,
    	ExceedsFullCapacityEver = 117,
    	PipesWithHyperlinks_Melrevik = 124,
    	NodesWithHyperlinks_Melrevik = 125,
    	/// <summary>
    	/// Hyperlink queries come in pipe/node pairs with consecutive values: 126/127, 128/129,
    	/// then 139/140 and 350/351 further down.
    	/// </summary>
    	PipesWithHyperlinks_CSD = 126,
    	NodesWithHyperlinks_CSD = 127,
    	PipesWithHyperlinks_SWRG = 128,
    	NodesWithHyperlinks_SWRG = 129,
    	IsolatedGravityElements = 130,
    	PressureElementsWithoutGravityReceivingNodes = 131,
    	LoopsInNetwork = 132,
    	ConnectedNetworkWithoutOutfall = 133,
    	FindTraceUpstream = 134,
    	FindTraceDownstream = 135,
    	ConnectedElementsInSubnetwork = 136,
    	GravitySubnetworkWithMoreThanOneOutfallOrWetWell = 137,
    	FindShortestPath_Zendadex = 138,
    	PipesWithHyperlinks_Zendadex = 139,
    	NodesWithHyperlinks_Zendadex = 140,
    	AllNodes_Zendadex = 141,
    	AllPressureNodes_Zendadex = 142,
    	FindDisconnected_Zendadex = 143,
    	/// <summary>
    	/// InflowListCount (145) is written before SanitaryLoadsCount (144). Only the value counts,
    	/// so anything that sorts by value, such as Enum.GetValues, lists SanitaryLoadsCount first.
    	/// </summary>
    	InflowListCount = 145,
    	SanitaryLoadsCount = 144,
    	/// <summary>
    	/// NegativePressures is 146 and the next member is 151, so 147–150 are unnamed.
    	/// </summary>
    	NegativePressures = 146,
    	VirtualFlowDepth = 151,
    	NodesWithInflow = 152,
    	Headloss_Absolute = 153,
	    /// <summary>
	    /// The headloss kinds fill 153–156, but Headloss_HEC22ThirdEdition is 167. A range test
	    /// over 153..156 would miss it.
	    /// </summary>
	    Headloss_HEC22 = 154,
	    Headloss_Generic = 155,
	    Headloss_Standard = 156,
	    IsolatedNetworkElements = 157,
	    /// <summary>
	    /// The pump kinds occupy the nine consecutive values 158 through 166.
	    /// </summary>
	    ConstantPowerPump = 158,
	    DesignPointPump = 159,
	    StandardPump = 160,
	    StandardExtendedPump = 161,
	    CustomExtendedPump = 162,
	    MultiplePointPump = 163,
	    VolumeFlowPump = 164,
	    DepthFlowPump = 165,
	    DepthFlowVariableSpeedPump = 166,
	    Headloss_HEC22ThirdEdition = 167,
	    TapsWithoutReferenceLink = 168,
	    InletsInSagWithBypassGutters = 169,
	    InletsOnGradeWithoutBypassGutters = 170,
	    InletsWithoutAttachedCatchment = 171,
	    AllNodesOption = 172,
	    PropertyConnectionsNotConnectedToClosestLink = 173,
	    /// <summary>
	    /// Infiltration kinds resume at 200, after the unnamed 174–199, and run 200–202.
	    /// </summary>
	    ConstantInfiltration = 200,
	    AverageInfiltrationRate = 201,
	    InfiltrationHeadDepth = 202,
	    /// <summary>
	    /// The TcMethodType_ members are the thirteen consecutive values 203 through 215. The
	    /// Get…TcType members at 416–424 form a separate range.
	    /// </summary>
	    TcMethodType_UserDefinedTc = 203,
	    TcMethodType_Carter = 204,
	    TcMethodType_Eagleson = 205,
	    TcMethodType_FAA = 206,
	    TcMethodType_KerbyHathaway = 207,
	    TcMethodType_KirpichTN = 208,
	    TcMethodType_LengthAndVelocity = 209,
	    TcMethodType_ScsLag = 210,
	    TcMethodType_Tr55SheetFlow = 211,
	    TcMethodType_Tr55ShallowConcentratedFlow = 212,
	    TcMethodType_Tr55ChannelFlow = 213,
	    TcMethodType_EspeyWinslow = 214,
	    TcMethodType_KirpichPA = 215,
	    /// <summary>
	    /// Pond, catchment, watershed and junction queries fill 216 through 225 without gaps.
	    /// </summary>
	    PondOutletsWithoutControlStructure = 216,
	    PondEntrancesWithoutUpstreamPond = 217,
	    CatchmentsWithNoOutflowNode = 218,
	    PondPackElementsWithInitialConditions = 219,
	    WatershedsWithReceedingFlow = 220,
	    WatershedsWithRisingFlow = 221,
	    PondsCurrentlyFilling = 222,
	    PondsCurrentlyEmptying = 223,
	    JunctionsAfterPeak = 224,
	    JunctionsBeforePeak = 225,
	    
	    // Elements with available timeseries data
	    TimeSeriesDataElements = 300,
	    /// <summary>
	    /// The gas pair opens at 350, and the explicit run continues without gaps up to 365.
	    /// </summary>
	    PipesWithHyperlinks_Gas = 350,
	    NodesWithHyperlinks_Gas = 351,
	    TerminalNodesWithNoDemand = 352,
	    PathToNearestRegulatingValve = 353,
	    PathToNearestElementOfType = 354,
	    PathToNearestUpstreamElementOfType = 355,
	    PathToNearestDownstreamElementOfType = 356,
	    SelfCleansingPipes = 357,
	    CustomersWithoutAssociation = 358,
	    FindAssociatedCustomers = 359,
	    FindCustomersAssociatedWithInactiveElements = 360,
	    ScadaElementsWithoutTarget = 361,
	    FindAssociatedScadaElements = 362,
	    FindElementsAssociatedWithSelectedCustomerMeters = 363,
	    /// <summary>
	    /// FindReversedLaterals at 365 ends this run. Nothing is named again until 400.
	    /// </summary>
	    IsolatePipeBreak = 364,
	    FindReversedLaterals = 365,
	    // Other names the drawing domain (142) uses: its drawing queries, predefined queries and their product variants (each hyperlink query once by its own name and once by the name its handler's switch gives it); the kinds with no member above run from 400.
	    FindAdjacent = 400, FindAdjacentLinks = 401, FindShortestGraphicalPath = 402, FindShortestWaterGraphicalPath = 403, JunctionRoutingTraceUpstream = 404, WaterTraceDownstream = 405, TraceUpstreamIdsWithoutResults = 406, TraceDownstreamIdsWithoutResults = 407,
	    /// <summary>
	    /// These continue the comma-separated 400 block, taking 408 through 415, and each value is
	    /// written out.
	    /// </summary>
	    GetDarcyWeisbachPipes = 408, GetHazenWilliamsPipes = 409, GetMannings = 410, GetModifiedColebrookWhitePipes = 411, GetModifiedHazenWilliamsPipes = 412, GetScsInfiltrationCatchments = 413, GetScsUHInfiltrationCatchments = 414, GetGreenAmptInfiltrationCatchments = 415,
	    GetManningsEquationTcType = 416, GetNrcsEquationsTcType = 417, GetYenEquationTcType = 418, GetSaintVenantTcType = 419, GetBransbyWilliamsEquationTcType = 420, GetIowaStormDrainEquationTcType = 421, GetTemplesEquationTcType = 422, GetUsbrEquationTcType = 423, GetWilliamsEquationTcType = 424,
	    /// <summary>
	    /// The 400 block ends at 426, so the implicit GetShortestPath that follows is 427.
	    /// Pumps_ConstantSpeed restarts at 20290, and the members after it count up to
	    /// Pumps_Undefined at 20298.
	    /// </summary>
	    FindPathToNearestTank = 425, FindPathToNearestReservoir = 426,
	    // 202's parent form model asks the drawing for the shortest path between two picked elements (the network builder answers it).
	    GetShortestPath,
	    // 202's storm-sewer predefined queries select pumps by their definition's kind (the standard pump is StandardPump above).
	    Pumps_ConstantSpeed = 20290, Pumps_VariableSpeed, Pumps_StandardPump, Pumps_FixedSpeed, Pumps_OnOffSpeed, Pumps_TableData, Pumps_UserCurveFunction, Pumps_VFD, Pumps_Undefined
    }

    /// <summary>
    /// ElementAdded is 0 and ElementRemoved is 1. An unset value therefore reads as ElementAdded.
    /// The trailing comma is legal C#.
    /// </summary>
    public enum ElementSymbologyChangeType : int
    {
    	ElementAdded,
	    ElementRemoved,
    }

    /// <summary>
    /// This enum has no Flags attribute. ColorAndSize is 2, while Color|Size is 0|1 = 1, which
    /// equals Size, so compare with equality rather than bit masks.
    /// </summary>
    public enum ElementSymbologyColorCodingOptions : int
    {
    	Color,
    	Size,
    	ColorAndSize
    }

    /// <summary>
    /// Create is 0 and Modify is 1. The default value is Create.
    /// </summary>
    public enum ElementSymbologyEditType : int
    {
    	Create,
	    Modify
    }

    /// <summary>
    /// Values run 0 (Root) through 6 (ColorCodingDefinition) in declared order, so a node kind left
    /// unset reads as Root.
    /// </summary>
    public enum ElementSymbologyTreeNodeType : int
    {

    	Root,
    	Group,
    	NodeElementType,
    	LinkElementType,
    	PolygonElementType,
    	AnnotationDefinition,
	    ColorCodingDefinition,
    }

    /// <summary>
    /// With Flags, members combine with |. Undefined is 0, and HasFlag(Undefined) is true for every
    /// value, so test for "no structure" with == rather than HasFlag.
    /// </summary>
    [Flags()]
    public enum LinkControlStructureType : int
    {
    	/// <summary>
    	/// Each kind is its own bit: Start 1, Stop 2, FlapGate 4 and Center 8. One link can
    	/// therefore carry several; for example Start|Center is 9.
    	/// </summary>
    	Start			    = 1,
    	Stop			    = 2,
    	FlapGate		    = 4,
    	Center  		    = 8,
    	
    	/// <summary>
    	/// StopFlapGateMask is 2|4 = 6, so (value &amp; StopFlapGateMask) != 0 selects a stop
    	/// structure or a flap gate. For Start|FlapGate = 5, 5 &amp; 6 = 4 matches; for Start
    	/// alone, 1 &amp; 6 = 0 does not.
    	/// </summary>
    	StopFlapGateMask    = Stop | FlapGate,
    	/// <summary>
    	/// StartMask equals Start (1) and CenterMask equals Center (8); they give the single bit a
    	/// mask name for &amp; tests. Both is 1|2 = 3.
    	/// </summary>
    	StartMask		    = Start,
    	CenterMask		    = Center,

    	// Kinds the drawing part (140) uses: no structure, and a structure at both ends.
    	Undefined = 0, Both = Start | Stop
    }

}

namespace Syrofen.Mapping.Adapting
{

    /// <summary>
    /// Callback that returns an array of doubles for a field within the selection set given by its
    /// id. The estimate flag passes from the invoker to the target method unchanged.
    /// </summary>
    public delegate double[] CalculateMinMaxDelegate(
	    Syrofen.Support.Support.IField field, 
	    int selectionSetId, 
	    bool estimate);

    /// <summary>
    /// Describes one tooltip template tied to an element type. Through this interface only IsActive
    /// can be set; ElementTypeID and TemplateText are read-only here.
    /// </summary>
    public interface IWorkspaceTooltipsDefinition : Syrofen.Domain.IModelingElement, Syrofen.Support.Support.IEditLabeled, Syrofen.Support.Support.ILabeled, Syrofen.Support.Storage.IStorageAtom, Syrofen.Support.Support.INamable
    {
    
	    int ElementTypeID
	    {
		    get;
	    }
	    
	    string TemplateText
	    {
		    get;
	    }
	
	    bool IsActive
	    {
		    set;
		    get;
	    }
    }

    /// <summary>
    /// Holds tooltip definitions, adds new ones, looks them up by element type, and renders tooltip
    /// text for a single element.
    /// </summary>
    public interface IWorkspaceTooltipsDefinitionManager : Syrofen.Domain.IModelingElementManager, Syrofen.Support.Support.IListManager, Syrofen.Support.Storage.IStorageAtom, Syrofen.Support.Support.INamable
    {
    
	    /// <summary>
	    /// The three arguments match the ElementTypeID, TemplateText and IsActive of the definition
	    /// interface above. The result is an int.
	    /// </summary>
	    int AddTooltipsDefinition(
		    int elementTypeID, 
		    string templateText, 
		    bool isActive);
        
	    /// <summary>
	    /// Looks up by element type id, the same key that
	    /// IWorkspaceTooltipsDefinition.ElementTypeID exposes.
	    /// </summary>
	    IWorkspaceTooltipsDefinition CustomizationFor(int elementTypeID);
	    
	    void Clear();
	    
	    /// <summary>
	    /// Takes the element id and its type id as separate arguments, plus a scenario id, so the
	    /// returned string can differ between scenarios of the same project.
	    /// </summary>
	    string LoadTooltipValues(
		    int domainElementId, 
		    int domainElementTypeId, 
		    int scenarioId, 
		    Syrofen.Framework.Application.IDomainProject domainProject
		);
    }

    /// <summary>
    /// A workspace node in a tree that owns its own tooltip definition manager. It supports both
    /// ICloneable and ICloneableEx, so callers can copy a workspace through either interface.
    /// </summary>
    public interface IWorkspaceTooltipsElement : Syrofen.Support.Support.IEditLabeled, Syrofen.Support.Support.ILabeled, Syrofen.Support.Support.INamable, Syrofen.Domain.ITreeElement, Syrofen.Domain.IModelingElement, Syrofen.Framework.Manager.ICloneableEx, System.ICloneable, Syrofen.Support.Storage.IStorageAtom
    {
    
	    /// <summary>
	    /// The workspace type is read-only here. It is fixed when the workspace is added through
	    /// the manager's Add overloads.
	    /// </summary>
	    Syrofen.Framework.Manager.WorkspaceType WorkspaceType
	    {
		    get;
	    }
	
	    bool Expanded
	    {
		    set;
		    get;
	    }
	
	    IWorkspaceTooltipsDefinitionManager TooltipsCustomizations
	    {
		    get;
	    }
	    
	    /// <summary>
	    /// PersistState, RestoreState and Commit are declared together with no parameters. Commit
	    /// returns an int.
	    /// </summary>
	    void PersistState();
		void RestoreState();
		int Commit();
    }

    /// <summary>
    /// Keeps workspaces as a tree of IWorkspaceTooltipsElement. It tracks two notions of the active
    /// workspace, each an id paired with a WorkspaceManagerType: one for the project, read-only,
    /// and one local, read-write.
    /// </summary>
    public interface IWorkspaceTooltipsManager : Syrofen.Domain.ITreeElementManager, Syrofen.Domain.IModelingElementManager, Syrofen.Support.Support.IListManager, Syrofen.Support.Storage.IStorageElement, Syrofen.Support.Storage.IStorageAtom, Syrofen.Support.Support.INamable, Syrofen.Support.Support.ILabeled
    {
    
	    Syrofen.Framework.Manager.WorkspaceManagerType WorkspaceManagerType
	    {
		    get;
	    }
	
	    bool Expanded
	    {
		    set;
		    get;
	    }
    
	    
	    /// <summary>
	    /// Three Add forms: a new top-level workspace from a type and label, one under a parent id,
	    /// and an already built element. Each returns an int.
	    /// </summary>
	    int Add(
		    Syrofen.Framework.Manager.WorkspaceType workspaceType, 
		    string label
		);
	    
	    int Add(
		    int parentID, 
		    Syrofen.Framework.Manager.WorkspaceType workspaceType, 
		    string label
		);
	    
	    int Add(IWorkspaceTooltipsElement workspace);
	    
	    /// <summary>
	    /// The project-level active workspace id and its manager type have only getters, unlike the
	    /// local pair below.
	    /// </summary>
	    int ActiveProjectWorkspaceID
	    {
		    get;
	    }
	    
	    Syrofen.Framework.Manager.WorkspaceManagerType ActiveProjectWorkspaceManagerType
	    {
		    get;
	    }
	    
	    /// <summary>
	    /// The local active workspace id and LocalActiveWorkspaceManagerType both have setters, so
	    /// a change of local workspace sets the two properties separately.
	    /// </summary>
	    int LocalActiveWorkspaceID
	    {
		    set;
		    get;
	    }

	    Syrofen.Framework.Manager.WorkspaceManagerType LocalActiveWorkspaceManagerType
		{
		    set;
		    get;
	    }
	
	    void Clear();
	    
	    /// <summary>
	    /// Returns the next id as an int. The interface declares no parameters for it.
	    /// </summary>
	    int GetNextElementID();

	    
	    void UpdateWorkspace(IWorkspaceTooltipsElement workspace);

	    
	    bool IsEditable
	    {
		    get;
	    }

	    
	    /// <summary>
	    /// This is the same manager type that each workspace exposes as TooltipsCustomizations.
	    /// </summary>
	    IWorkspaceTooltipsDefinitionManager ActiveDefinitionManager
	    {
		    get;
	    }
	    
	    /// <summary>
	    /// The collection reference has only a getter. InitializeDomainElementTypeIDs below takes
	    /// the domain data set it is built from.
	    /// </summary>
	    Syrofen.Support.Support.HmIDCollection DomainElementTypeIDs
	    {
		    get;
	    }
	    
	    void InitializeDomainElementTypeIDs(Syrofen.Domain.IDomainDataSet domainDataSet);
	    

    }

    /// <summary>
    /// The target must assign contourIndex before any normal return, as C# requires for out
    /// parameters. The caller can therefore read the index right after the call.
    /// </summary>
    public delegate Syrofen.Support.Support.FieldCollection InitializeFieldsDelegate(Syrofen.Domain.IDomainField contourField, out int contourIndex);


    /// <summary>
    /// Returns the non-generic IList, so items come back typed as object and callers cast them.
    /// </summary>
    public delegate System.Collections.IList InitializeFieldsList();

    /// <summary>
    /// Takes an array of scenario ids, so a single call can refresh a contour definition for
    /// several scenarios.
    /// </summary>
    public delegate void RefreshContourDefinitionDelegate(Syrofen.Mapping.Support.ContourDefinition contourDefinition, int[] scenarioIds);

    /// <summary>
    /// Follows the standard sender/event-args handler shape, so it can back a C# event.
    /// </summary>
    public delegate void UnitDimensionChangedEventHandler(object sender, UnitDimensionChangedEventArgs e);

}

namespace Syrofen.Mapping.Application
{

    public delegate void DrawingNavigatorSetsItemsChangedEventHandler(object sender, DrawingNavigatorSetsItemsChangedEventArgs e);
    
    /// <summary>
    /// Returns an array of the IContourElementType interface declared in the Support namespace
    /// below.
    /// </summary>
    public delegate Syrofen.Mapping.Support.IContourElementType[] GetContourElementTypesDelegate();

    public delegate void RefreshMRUListDelegate();
    
    /// <summary>
    /// Receives only an int count, with no sender or event-args object.
    /// </summary>
    public delegate void ResultingSelectionCountDelegate(int count);
    
}

namespace Syrofen.Mapping.Forms.Components
{

    /// <summary>
    /// The target returns a WinForms DialogResult, which lets the editing component learn how the
    /// contour edit dialog was closed.
    /// </summary>
    public delegate System.Windows.Forms.DialogResult ContourEditedDelegate(
	    Syrofen.Mapping.Application.ContourDefinitionEditorFormModel contourFormModel);
    
    /// <summary>
    /// Unlike the handlers above, this delegate takes only the event args and no sender.
    /// </summary>
    public delegate void RangeUnitsChangedDelegate(RangeUnitsChangedEventArgs e);
    
}

namespace Syrofen.Mapping.Support
{
    
    /// <summary>
    /// Yes is 0, PromptWhenInvalid is 1 and No is 2. An unset AllowMorphResult therefore reads as
    /// Yes.
    /// </summary>
    public enum AllowMorphResult : int
    {
	    Yes,
	    PromptWhenInvalid,
	    No,
    }

    /// <summary>
    /// Passed to IBatchFeatureManager.BeginTransaction. ActiveTopology is written as 3, the same
    /// value it would take implicitly after ScenarioChanged (2).
    /// </summary>
    public enum BatchFeatureTransactionType : int
    {
    	ImportFromDatabase,
	    SynchronizeWithDatabase,
	    ScenarioChanged,
	    // Other names the drawing domain (142) uses: a batch that creates every feature (an import) and one that brings the features in step (a full synchronisation); a change of the active topology is a kind of its own.
	    ActiveTopology = 3
    }

    /// <summary>
    /// Takes only the args, with no sender. IDTMTraceMultiplePick.PointSelected below uses it.
    /// </summary>
    public delegate void DTMPointSelectEventHandler(DTMPointSelectEventArgs e);

    /// <summary>
    /// The data set is resolved each time the delegate is invoked, rather than being held as a
    /// value.
    /// </summary>
    public delegate Syrofen.Domain.IDomainDataSet GetIDomainDataSetDelegate();

    /// <summary>
    /// GeometryPoint is a struct (it appears as GeometryPoint? below), so the target receives a
    /// copy. Changes the target makes to it do not reach the caller.
    /// </summary>
    public delegate void GetWorldLocationDelegate(Syrofen.Support.Support.GeometryPoint location);

    /// <summary>
    /// BatchMode has only a getter, so through this interface it changes only as a result of
    /// BeginBatch and EndBatch.
    /// </summary>
    public interface IBatchDomainManager
    {
    
	    void BeginBatch();
	    void EndBatch();
	    bool BatchMode { get; }
    
    }

    /// <summary>
    /// Bulk feature interface: BeginTransaction and EndTransaction bracket the calls, and the
    /// create, synchronise and update methods in between pass data as arrays rather than element by
    /// element. ProgressIndicator can be swapped by the caller.
    /// </summary>
    public interface IBatchFeatureManager
    {
    
	    void BeginTransaction(BatchFeatureTransactionType type);
	    void EndTransaction(Syrofen.Framework.Application.IDomainProject project);
	
	    /// <summary>
	    /// Nodes take a flat GeometryPoint array with no lengths. Links below add an int lengths
	    /// array to a flat point array, and polygons take jagged rings plus lengths.
	    /// </summary>
	    void CreateNodeFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    Syrofen.Support.Support.GeometryPoint[] geopoints, 
		    bool[] isActives);
	    
	    void CreateLinkFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    int[] lengths, 
		    Syrofen.Support.Support.GeometryPoint[] geopoints, 
		    bool[] isActives, 
		    int[] startIds, 
		    int[] stopIds);
	    
	    void CreatePolygonFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    int[] lengths, 
		    Syrofen.Support.Support.GeometryPoint[][] rings, 
		    bool[] isActives);
	    
	
	    /// <summary>
	    /// The synchronise methods carry no count, but take both ids and filteredIds.
	    /// Implementations must assign the out addedids array before returning normally, so callers
	    /// can read it after every successful call.
	    /// </summary>
	    void SynchronizeNodeFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    int[] filteredIds, 
		    Syrofen.Support.Support.GeometryPoint[] geopoints, 
		    bool[] isActives,
		    out int[] addedids);
	    
	    void SynchronizeLinkFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    int[] filteredIds, 
		    int[] lengths, 
		    Syrofen.Support.Support.GeometryPoint[] geopoints, 
		    bool[] isActives, 
		    int[] startIds, 
		    int[] stopIds,
		    out int[] addedids);
	    
	    void SynchronizePolygonFeatures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    int[] filteredIds, 
		    int[] lengths, 
		    Syrofen.Support.Support.GeometryPoint[][] rings, 
		    bool[] isActives,
		    out int[] addedids);
	    
	
	    /// <summary>
	    /// Like the create methods, this update keeps an explicit count. The other update methods
	    /// below take only arrays.
	    /// </summary>
	    void UpdateFeatureActiveTopologies(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    bool[] isActives);
	    
	    /// <summary>
	    /// The stop side carries an element type id per entry alongside stopIds, while the start
	    /// side is passed as ids only.
	    /// </summary>
	    void UpdateFeatureConnections(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] startIds, 
		    int[] stopElementTypeIds, 
		    int[] stopIds);  
	    
	    /// <summary>
	    /// Each array entry may be a flag combination, for example Both (3) or Start|FlapGate (5),
	    /// not just a single kind.
	    /// </summary>
	    void UpdateLinkFeatureControlStructures(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    LinkControlStructureType[] controlStructureTypes);
	    
	    /// <summary>
	    /// This and the next four methods share one shape: an ids array plus a bool array for one
	    /// attribute, scoped to a scenario and an element type.
	    /// </summary>
	    void UpdateLinkFeatureHasCheckValves(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    bool[] hasCheckValves);
	    
	    void UpdateNodeFeatureIsConstituentSources(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    bool[] isConstituentSources);
	    
	    void UpdateFeatureIsControlledElements(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    bool[] isControlledElements);
	    
	    void UpdateLinkFeatureIsCloseds(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    bool[] isCloseds);
	    
	    void UpdateLinkFeatureIsDiversionLinks(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int scenarioId, 
		    int elementTypeID, 
		    int[] ids, 
		    bool[] isDiversionLinks);
	    

	    /// <summary>
	    /// This is the only method here with no scenario id. Downstream link ids are passed per
	    /// node id.
	    /// </summary>
	    void SetDirectedNodeDownstreamLinkIds(Syrofen.Framework.Application.IDomainProject project, int elementTypeID, int[] ids, int[] downstreamIds);
	    
	    Syrofen.Support.User.IProgressIndicator ProgressIndicator
	    {
		    set;
		    get;	
	    }
	    
    }

    /// <summary>
    /// Describes how one element type feeds contouring: its type id, two kind flags, TIN point
    /// collection from field values, and a min/max range for a field.
    /// </summary>
    public interface IContourElementType
    {
    
	    int ElementTypeID
	    {
		    get;
	    }
    
	    bool IsSpotElevation
	    {
		    get;
	    }
    
	    bool IsIsolationValve
	    {
		    get;
	    }
	    
	    /// <summary>
	    /// tinPoints is passed by ref, so the implementation may append to the caller's list or
	    /// replace it. Any replacement shows up in the caller's variable.
	    /// </summary>
	    void GetTinPoints(
		    Syrofen.Domain.IDomainField domainField, 
		    int scenarioId, 
		    Syrofen.Support.Support.IHmIDToDoubleDictionary fieldValues, 
		    ref System.Collections.IList tinPoints);
	    
	    /// <summary>
	    /// This overload adds a dictionary of selection set element ids, on top of the field
	    /// values, as an extra argument.
	    /// </summary>
	    void GetTinPoints(
		    Syrofen.Domain.IDomainField domainField, 
		    int scenarioId, 
		    Syrofen.Support.Support.IHmIDToDoubleDictionary fieldValues, 
		    Syrofen.Support.Support.IHmIDToObjectDictionary selectionSetElementIds, 
		    ref System.Collections.IList tinPoints);
	    
	    /// <summary>
	    /// As out parameters, min and max must be assigned on every normal return, including when
	    /// the method returns false.
	    /// </summary>
	    bool GetMinAndMax(Syrofen.Domain.IDomainField domainField, out double min, out double max, bool estimate);
	    
	    /// <summary>
	    /// Support data is typed object, so implementations cast it to whatever they expect.
	    /// </summary>
	    void SetSupportData(object supportData); 
    
    }

    /// <summary>
    /// Picking interface with three events. It declares raiser methods for SelectionEnded and
    /// SelectionCancelled, but none for PointSelected.
    /// </summary>
    public interface IDTMTraceMultiplePick
    {
    
	    event System.EventHandler SelectionEnded;
    
	    event System.EventHandler SelectionCancelled;
    
	    event DTMPointSelectEventHandler PointSelected;
    
	    void OnSelectionEnded();
    
	    void OnSelectionCancelled();
	    
	    /// <summary>
	    /// The trace starts from a GeometryPoint, passed by value, rather than from an element
	    /// identifier.
	    /// </summary>
	    void TraceDownstreamFromPoint(Syrofen.Support.Support.GeometryPoint startPoint);
    
    }

    /// <summary>
    /// Edits network topology: creating, splitting, attaching, merging, moving, reconnecting,
    /// reversing and morphing elements. Most calls take an ILabeledElementDomainProject, and most
    /// creating calls return an int.
    /// </summary>
    public interface IDomainManager
    {
    
	    int CreateNode(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint geometry, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    /// <summary>
	    /// Same as the overload above, plus an undo manager.
	    /// </summary>
	    int CreateNode(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint geometry, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoManager);
	    
	    /// <summary>
	    /// Splits a link by placing a new node of the given type at a point. It takes the link and
	    /// both of its end identifiers, and a message handler for questions to the user.
	    /// </summary>
	    int CreateNodeSplit(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier startIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier stopIdentifier, 
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// Takes both a node type and a connecting link type, plus the target link with its start
	    /// and stop identifiers.
	    /// </summary>
	    int SmartConnect(
		    int nodeTypeID, 
		    int connectingLinkTypeID, 
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier targetLinkID, 
		    Syrofen.Support.Support.ElementIdentifier targetLinkStartID, 
		    Syrofen.Support.Support.ElementIdentifier targetLinkStopID, 
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	
	    int CreateNodeAttach(
		    int nodeTypeID, 
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier targetLinkIdentifier, 
		    int connectingLinkTypeID, 
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);  
	    
	    int AttachNodeToLink(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	
	    /// <summary>
	    /// Uses IStoredResponseMessageQuestionHandler, a different handler type from the one the
	    /// node calls use. The second overload adds out didAttach, which reports the attach outcome
	    /// separately from the int result.
	    /// </summary>
	    int CreateIsolationValveAttach(
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.User.IStoredResponseMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);  	
	    
	    int CreateIsolationValveAttach(
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.User.IStoredResponseMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project, 
		    out bool didAttach);  
	    
	    /// <summary>
	    /// Tap attaching is declared only in the form that reports didAttach.
	    /// </summary>
	    int CreateTapAttach(
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.User.IStoredResponseMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    out bool didAttach);
	    
	    int AttachToLink(
		    Syrofen.Support.Support.ElementIdentifier isolationValveIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.User.IStoredResponseMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	
	    /// <summary>
	    /// Three CreateLink forms: this base form, one that adds an undo manager, and one that adds
	    /// a collection named addedIsolationValveIds.
	    /// </summary>
	    int CreateLink(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint[] geometry, 
		    Syrofen.Support.Support.ElementIdentifier startIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier stopIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    int CreateLink(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint[] geometry, 
		    Syrofen.Support.Support.ElementIdentifier startIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier stopIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoManager);
	    
	    int CreateLink(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint[] geometry, 
		    Syrofen.Support.Support.ElementIdentifier startIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier stopIdentifier, 
		    Syrofen.Support.Support.HmIDCollection addedIsolationValveIds, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	
	    /// <summary>
	    /// Polygons can be built from explicit rings or, in the overload below, from a single
	    /// centre point.
	    /// </summary>
	    int CreatePolygonElement(
		    int elementTypeID, 
		    Syrofen.Support.Support.GeometryPoint[][] geometry, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    int CreatePolygonElement(
		    int elementTypeID,
		    Syrofen.Support.Support.GeometryPoint centerPoint,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// Unlike CreateNode and CreateLink, SplitLink and MergeNodes take the undo manager
	    /// directly and have no overload without it.
	    /// </summary>
	    int SplitLink(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier startIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier stopIdentifier,
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoableActionManager);
	    
	    int MergeNodes(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Support.Support.ElementIdentifierCollection nodeIdentifiersToMerge,
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoableActionManager);
	    
	    /// <summary>
	    /// Removal joins a CompositeUndoableAction supplied by the caller, so it can be undone
	    /// together with the caller's other steps.
	    /// </summary>
	    void RemoveElements(
		    Syrofen.Framework.Support.SelectionSetItemCollection ssetItems, 
		    Syrofen.Framework.Support.CompositeUndoableAction compositeAction, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// Node and non-node items are passed in separate collections and shifted by one offset
	    /// point. The overload below adds a composite undoable action.
	    /// </summary>
	    void MoveElements(		
		    Syrofen.Framework.Support.SelectionSetItemCollection nodeItems, 
		    Syrofen.Framework.Support.SelectionSetItemCollection nonNodeItems, 
		    Syrofen.Support.Support.GeometryPoint offset, 
		    System.Collections.IList actionIndices,			
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    void MoveElements(		
		    Syrofen.Framework.Support.SelectionSetItemCollection nodeItems, 
		    Syrofen.Framework.Support.SelectionSetItemCollection nonNodeItems, 
		    Syrofen.Support.Support.GeometryPoint offset, 
		    System.Collections.IList actionIndices,
		    Syrofen.Framework.Support.CompositeUndoableAction undoableAction,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// The geometry shapes match the element kinds: one point for a node, a point array for a
	    /// link, jagged rings for a polygon.
	    /// </summary>
	    void UpdateNodeFeatureGeometry(int elementTypeID, int id, Syrofen.Support.Support.GeometryPoint point, Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    void UpdateLinkFeatureGeometry(int elementTypeID, int id, Syrofen.Support.Support.GeometryPoint[] points, Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    void UpdatePolygonFeatureGeometry(int elementTypeID, int id, Syrofen.Support.Support.GeometryPoint[][] rings, Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    void ReconnectStart(Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStartIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier newStartIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier existingStopIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    /// <summary>
	    /// newPoint and oldPoint are nullable GeometryPoint structs, so callers can pass null for
	    /// either one. The overload above omits them.
	    /// </summary>
	    void ReconnectStart(Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStartIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier newStartIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier existingStopIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Support.Support.GeometryPoint? newPoint,
		    Syrofen.Support.Support.GeometryPoint? oldPoint);
	    
	    void ReconnectStop(Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStopIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier newStopIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier existingStartIdentifier,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    /// <summary>
	    /// This mirrors the ReconnectStart overload above for the stop end, with the same optional
	    /// new and old points.
	    /// </summary>
	    void ReconnectStop(Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStopIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier newStopIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier existingStartIdentifier,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Support.Support.GeometryPoint? newPoint,
		    Syrofen.Support.Support.GeometryPoint? oldPoint);

	    /// <summary>
	    /// Returns a bool rather than an id, unlike the creating calls.
	    /// </summary>
	    bool ReverseStartStopNodes(
		    Syrofen.Support.Support.ElementIdentifier linkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStartIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier oldStopIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// The overload below takes only the node. This one also names the upstream and downstream
	    /// links.
	    /// </summary>
	    void ReverseDirectedNode(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier upstreamLinkIdentifier, 
		    Syrofen.Support.Support.ElementIdentifier downstreamLinkIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    void ReverseDirectedNode(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// The downstream link is given as a plain int id, not as an ElementIdentifier.
	    /// </summary>
	    void SetDownstreamLink(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    int downstreamLinkId,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    bool CanReverseDirectedNode(
		    Syrofen.Support.Support.ElementIdentifier nodeIdentifier, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
	    
	    /// <summary>
	    /// Turning elements off and on are passed as two collections in a single call.
	    /// </summary>
	    void UpdateFeaturesIsActive(
		    Syrofen.Framework.Support.SelectionSetItemCollection elementsToTurnOff, 
		    Syrofen.Framework.Support.SelectionSetItemCollection elementsToTurnOn, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    
	    Syrofen.Framework.Application.ILabeledElementDomainProject CurrentProject
	    {
		    get;
	    }

	    int MorphNode(
		    int nodeElementTypeID, 
		    Syrofen.Support.Support.ElementIdentifier previousNodeIdentifier, 
		    Syrofen.Support.Support.GeometryPoint point,  
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    /// <summary>
	    /// Adds an undo manager and a batchMode flag to the base MorphNode form.
	    /// </summary>
	    int MorphNode(
		    int nodeElementTypeID, 
		    Syrofen.Support.Support.ElementIdentifier previousNodeIdentifier,
		    Syrofen.Support.Support.GeometryPoint point, 
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler, 
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoableActionManager,
		    bool batchMode);

	    int MorphLink(
		    int linkElementTypeID,
		    Syrofen.Support.Support.ElementIdentifier previousLinkIdentifier,
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);

	    /// <summary>
	    /// Adds an undo manager to the base MorphLink form. There is no batch flag here, unlike
	    /// MorphNode.
	    /// </summary>
	    int MorphLink(
		    int linkElementTypeID,
		    Syrofen.Support.Support.ElementIdentifier previousLinkIdentifier,
		    Syrofen.Support.User.IMessageQuestionHandler messageHandler,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project,
		    Syrofen.Framework.Support.IUndoableActionManager undoableActionManager);

    }

    /// <summary>
    /// CanMorph takes the previous node's type and id as plain ints, not as an ElementIdentifier.
    /// </summary>
    public interface IDomainManagerInteractive
    {
    
	    bool CanMorph(
		    int newNodeElementTypeID,
		    int previousNodeType,
		    int previousNodeId,
		    Syrofen.Framework.Application.ILabeledElementDomainProject project);
    }

    public interface IFactoryModel
    {
    
	    INetworkFactory NetworkFactory
	    {
		    get;
	    }
	
	    IPredefinedQueries PredefinedQueryWrapper
	    {
		    get;
	    }

    }

    /// <summary>
    /// Adds annotation calls on top of IFeatureManager and the selection, platform-feature and
    /// transaction interfaces it extends.
    /// </summary>
    public interface IFeatureAnnotationManager : IFeatureManager, Syrofen.Framework.Support.ISelectedElementsProvider, Syrofen.Framework.Support.IFeaturesSupportedByPlatform, Syrofen.Framework.Application.ISelectionInteraction, Syrofen.Framework.Support.IFeatureTransactionManager
    {
    
	    /// <summary>
	    /// Label text arrives as a byte buffer with an int lengths array and a count, not as
	    /// strings. This overload adds isBoxed and useMultiLine to the form below.
	    /// </summary>
	    void AddAnnotation(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int annotationDefinitionID, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    int[] lengths, 
		    byte[]  strbuffer, 
		    Syrofen.Support.Support.GeometryPoint initialOffset, 
		    double scaleFactor,
		    bool isBoxed,
		    bool useMultiLine);
	
	
	    void AddAnnotation(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int annotationDefinitionID, 
		    int elementTypeID, 
		    int count, 
		    int[] ids, 
		    int[] lengths, 
		    byte[]  strbuffer, 
		    Syrofen.Support.Support.GeometryPoint initialOffset, 
		    double scaleFactor);
	
	    void RemoveAnnotation(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int annotationDefinitionID, 
		    int elementTypeID);
	
	    /// <summary>
	    /// Visibility is set per symbology definition, annotation definition and element type.
	    /// </summary>
	    void ShowAnnotation(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int symbologyDefinitionId, 
		    int annotationDefinitionID, 
		    int elementTypeID, 
		    bool visible);
	
	    /// <summary>
	    /// Uses the same buffer and lengths shape as AddAnnotation, plus a scenario id, but takes
	    /// no offset or scale.
	    /// </summary>
	    void RefreshAnnotation(Syrofen.Framework.Application.IDomainProject project, int scenarioId, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer);
	
	    /// <summary>
	    /// The two UpdateAnnotation overloads change either the initial offset or the scale factor
	    /// of an existing annotation definition.
	    /// </summary>
	    void UpdateAnnotation(Syrofen.Framework.Application.IDomainProject project, int annotationDefinitionID, int elementTypeID, Syrofen.Support.Support.GeometryPoint initialOffset);
	
	    void UpdateAnnotation(Syrofen.Framework.Application.IDomainProject project, int annotationDefinitionID, int elementTypeID, double scaleFactor);

	    /// <summary>
	    /// Returns two out arrays: annotation definition ids and their visibility flags. Both must
	    /// be assigned before any normal return.
	    /// </summary>
	    void GetAnnotationDefinitionData(
		    Syrofen.Framework.Application.IDomainProject project, 
		    int symbologyDefinitionId,
		    int elementTypeID, 
		    out int[] annotationDefinitionIDs,
		    out bool[] isVisibles);
    
    }
    
}
