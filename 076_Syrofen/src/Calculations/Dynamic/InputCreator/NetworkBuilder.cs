/*
 * Builds a node-and-link network from the active elements of the domain data set and parses it.
 * CreateNetworkParser runs the steps in a fixed order. First it groups pumps whose connecting
 * links are virtual into pump stations and marks those links. Then BuildNodes adds nodes and fills
 * two redirect tables: custom-boundary outfalls or headwalls to a boundary element id, and outlet
 * structures to their pond. BuildLinks then adds conduit and channel edges, rewriting their end
 * ids through those tables, after which pump links are added. After parsing, pump suction nodes
 * that the parser turned into outfalls raise errors; validation messages collect in one shared
 * notification list.
 */
namespace Syrofen.Calculations.Dynamic.InputCreator
{
	#region Using Directives

	using System;
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;
	using Syrofen.Support.Units;

	#endregion

	/// <summary>
	/// Holds the state of one network build. The counters, redirect tables, pump station list and
	/// virtual-link map are only ever added to, never reset. Hashtable.Add throws on a key that is
	/// already present, so use a fresh instance for each CreateNetworkParser call.
	/// </summary>
	public class NetworkBuilder
	{
		#region Private Fields

		/// <summary>
		/// Set by CreateNetworkParser from its argument; AddTask, IncrementTaskStep and EndTask
		/// dereference it, so it must be non-null before any build step runs.
		/// </summary>
		private IProgressIndicator progressindicator;
		private StatusManager statusmanager;
		/// <summary>
		/// The network under construction. CreateNetworkParser creates it before BuildNodes and
		/// hands it to the caller after parsing, then sets this field back to null; every AddNode,
		/// AddEdge and AddPumpLink call here needs it set.
		/// </summary>
		protected IHFLDNetwork fldNet;
		private DomainNetworkElementInput networkinput;
		/// <summary>
		/// Source of element existence, active state, element type, inverts, diameters and pump
		/// suction data, and owner of the conduit/channel-to-composite-outlet table that BuildLinks
		/// fills.
		/// </summary>
		private InputData inputData;
		//Key is outfall id.  Value is pond id or other node id
		protected Hashtable outfallIdToPondIdOrOtherNodeIdTable;
		//Key is outlet structure id.  Value is pond id.
		protected Hashtable outletStructureNodeIdToPondIdTable;
		/// <summary>
		/// Pump suction or station upstream nodes that are neither ponds nor wet wells and were
		/// forced to storage type; after parsing,
		/// CheckPumpUpstreamNoneStorageNodeConvertedToOutfall reports any of them the parser turned
		/// into an outfall.
		/// </summary>
		private IList pumpUpstreamNoneStorageNodeList;
		/// <summary>
		/// Active scenario id captured in the constructor; every notification created here is
		/// tagged with it, so it does not follow a scenario change made later.
		/// </summary>
		protected int scenarioId;
		/// <summary>
		/// Counts non-custom outfalls and free-outfall headwalls; CreateNetworkParser compares it
		/// with the link and pond counts to reject a network before parsing.
		/// </summary>
		private int numOfOutfalls = 0;
		/// <summary>
		/// Counts each conduit and channel edge added, including looped ones that only raise a
		/// notification.
		/// </summary>
		protected int numOfLinks = 0;
		/// <summary>
		/// Counts storage nodes: ponds (outside longest-branch mode) and wet wells.
		/// </summary>
		private int numOfPonds = 0;
		private IUserNotificationManager userNotificationMan = null;
		private IDictionary numericFormatterMap = null;
		/// <summary>
		/// Shared sink for validation notifications from this class and the validation helpers;
		/// several places cast it to ArrayList, so it must stay that type.
		/// </summary>
		protected IList userNotificationList = null;
		private object m_objectOwnerWindow = null;
		private IList m_pumpStationList = null;
		/// <summary>
		/// Keys are link ids, values are the marker 1; BuildConduitLinks skips any conduit found
		/// here, because a pump station link stands in for it.
		/// </summary>
		private IDictionary m_pumpsInPumpStationListMap = null; //IDictionary
		private IDictionary m_linksVirtualOrChangedToVirtualMap = null; //IDictionary
		/// <summary>
		/// Changes the invert and channel diameter lookups, and decides whether a missing pump
		/// suction node throws or is skipped.
		/// </summary>
		protected bool forDWEngineCalculation = true;
		//Adding the code to support the longest branch search logic.
		protected bool forLongestBranchSearch = false;
		/// <summary>
		/// Filled only in longest-branch mode, keyed by link id; both link builders unbox a double
		/// from it for every edge, so each active link needs an entry.
		/// </summary>
		protected IDictionary m_linkLengthMap = null;
		/// <summary>
		/// Tolerance on the invert difference for a flat pipe: inverts 10.0005 and 10.0 differ by
		/// 0.0005, which is below 0.001, so the pipe counts as flat.
		/// </summary>
		private double SmallValue = 0.001;
		/// <summary>
		/// Length limit for a flat pond pipe, in meters, because
		/// CheckIfConduitIsPondDownstreamFlatPipe switches the length field's working unit to
		/// meters before comparing.
		/// </summary>
		private double ShortPipeLength = 5.0;

		#endregion

		/// <summary>
		/// Base constructor. It reads the active scenario id through networkinput at once, so
		/// networkinput and its data set must already be available; the engine flag keeps its
		/// default of true.
		/// </summary>
		public NetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow)
		{
			this.m_objectOwnerWindow = aobjectOwnerWindow;
			this.networkinput = networkinput;
			this.inputData = inputData;
			outfallIdToPondIdOrOtherNodeIdTable = new Hashtable();
			outletStructureNodeIdToPondIdTable = new Hashtable();
			this.userNotificationMan = userNotificationMan;
			this.numericFormatterMap = numericFormatterMap;
			userNotificationList = new ArrayList();
			scenarioId = networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID;
			pumpUpstreamNoneStorageNodeList = new ArrayList();
		}

		public NetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow, bool forDynamicEngineCalculation)
			: this(networkinput, inputData, userNotificationMan, numericFormatterMap, aobjectOwnerWindow)
		{
			// Applied after the chained constructor has set up the tables and lists.
			this.forDWEngineCalculation = forDynamicEngineCalculation;
		}

		public NetworkBuilder(DomainNetworkElementInput networkinput, InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, object aobjectOwnerWindow, bool forDynamicEngineCalculation, bool forLongestBranchSearch)
			: this(networkinput, inputData, userNotificationMan, numericFormatterMap, aobjectOwnerWindow, forDynamicEngineCalculation)
		{
			this.forLongestBranchSearch = forLongestBranchSearch;
			// In longest-branch mode, the unified link lengths are loaded once here from the
			// derived link results, so that BuildLinks can pass a length with each edge.
			if (this.forLongestBranchSearch)
			{
				//Get link length values for longest branch search
				IField unifiedLinkLengthField = networkinput.DomainDataSet.FieldManager.ResultField(
					"DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults");
				m_linkLengthMap = unifiedLinkLengthField.GetValues();
			}
		}

		#region Node Methods

		/// <summary>
		/// Adds one node for each active element, type by type. Some elements become no node at all
		/// and are only redirected: custom-boundary outfalls, custom or pond-type headwalls, and
		/// outlet structures. Links that end at them are rerouted in BuildLinks. The boundary
		/// element or pond they redirect to must also be built here as a node. The order of element
		/// types does not change the node set, but the tables filled here must be complete before
		/// BuildLinks runs.
		/// </summary>
		protected virtual void BuildNodes()
		{
			// Build Manhole nodes
			HmIDCollection ids = NetworkInput.DomainDataSet.ManholeElementManager.ElementIDs();
			for (int i = 0; i < ids.Count; i++)
			{
				if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(ids[i]))
				{
					fldNet.AddNode(ids[i], NetworkInput.ManholeElementInput().X(ids[i]), NetworkInput.ManholeElementInput().Y(ids[i]),
						(short)NodeTypeEnum.Node_Manhole);
				}
			}
			// Build CatchBasin nodes
			HmIDCollection catSetIds = NetworkInput.DomainDataSet.CatchBasinElementManager.ElementIDs();
			// Catch basins get the manhole node type as well; the parser does not tell them apart
			// from manholes.
			for (int i = 0; i < catSetIds.Count; i++)
			{
				if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(catSetIds[i]))
				{
					fldNet.AddNode(catSetIds[i], NetworkInput.CatchBasinElementInput().X(catSetIds[i]), NetworkInput.CatchBasinElementInput().Y(catSetIds[i]),
						(short)NodeTypeEnum.Node_Manhole);
				}
			}
			//Build Cross Section Nodes
			HmIDCollection csIDs = NetworkInput.DomainDataSet.CrossSectionNodeElementManager.ElementIDs();
			// Cross-section nodes are the only plain nodes here that get the cross-section type,
			// apart from headwalls that have a cross section.
			for (int i = 0; i < csIDs.Count; i++)
			{
				if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(csIDs[i]))
				{
					fldNet.AddNode(csIDs[i], NetworkInput.CrossSectionNodeElementInput().X(csIDs[i]), NetworkInput.CrossSectionNodeElementInput().Y(csIDs[i]),
					(short)NodeTypeEnum.Node_CrossSection);
				}
			}
			//Build Custom Nodes
			IDomainElementManager customNodeManager = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.NetCustomNodeObject);
			// Custom nodes are first filtered by a field query on the active flag, then checked
			// again per node below; when there are none, the whole field and geometry lookup is
			// skipped.
			if (customNodeManager.Count > 0)
			{
				IField activeTopologyIsActiveField = customNodeManager.DomainElementField("HMIActiveTopologyIsActive",
					"HMIActiveTopology");

				FilterContextCollection activeTopologyIsActiveFilter = new FilterContextCollection();
				activeTopologyIsActiveFilter.Add(activeTopologyIsActiveField, ComparisonOperator.EqualTo, true);

				HmIDCollection customNodeIDs = (HmIDCollection)customNodeManager.SelectElementIDs(new SortContextCollection(), activeTopologyIsActiveFilter);

				IScenario scenario = (IScenario)NetworkInput.DomainDataSet.ScenarioManager.Element(NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID);
				int alternativeId = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
				// Geometry comes from the geometry alternative of the active scenario, so custom
				// node positions follow the scenario's alternative, not a base record.
				IField geometryField = NetworkInput.DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, (int)DomainElementType.NetCustomNodeObject, alternativeId);
				IHmIDToObjectDictionary geometryValues = (IHmIDToObjectDictionary)geometryField.GetValues();

				for (int i = 0; i < customNodeIDs.Count; i++)
				{
					// The geometry is read and cast before the active check, so every selected id
					// must have a GeometryPoint value.
					GeometryPoint geometry = (GeometryPoint)geometryValues[customNodeIDs[i]];

					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(customNodeIDs[i]))
					{
						fldNet.AddNode(customNodeIDs[i], geometry.X, geometry.Y, (short)NodeTypeEnum.Node_Manhole);
					}
				}
				customNodeIDs = null;
				geometryValues = null;
			}

			// Build Pond nodes
			HmIDCollection pondIds = NetworkInput.DomainDataSet.PondElementManager.ElementIDs();
			for (int i = 0; i < pondIds.Count; i++)
			{
				// Ponds use the pond input's own active check, not the base node input that the
				// other node types use.
				if (!networkinput.PondElementInput().HMIActiveTopologyIsActive(pondIds[i])) continue;

				PondElement pond = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(pondIds[i]);
				Syrofen.Support.Support.GeometryPoint[][] geometryArray = pond.Geometry;
				// Only the first ring of the pond geometry is used. The node position is the plain
				// mean of its vertices: for the ring (0,0), (10,0), (10,10), (0,10) this gives
				// (5,5). An empty ring gives 0/0, which is NaN for doubles.
				Syrofen.Support.Support.GeometryPoint[] pondGeomPoints = geometryArray[0];
				double sumx = 0.0;
				double sumy = 0.0;
				for (int index = 0; index < pondGeomPoints.Length; index++)
				{
					Syrofen.Support.Support.GeometryPoint singlePoint = pondGeomPoints[index];
					sumx += singlePoint.X;
					sumy += singlePoint.Y;
				}
				double px = sumx / pondGeomPoints.Length;
				double py = sumy / pondGeomPoints.Length;

				// In longest-branch mode a pond becomes an ordinary manhole; it is not marked as a
				// pond and not counted, so that search treats it like any other junction.
				NodeTypeEnum nodeType = NodeTypeEnum.Node_StorageUnit;
				if (forLongestBranchSearch)
					nodeType = NodeTypeEnum.Node_Manhole;

				fldNet.AddNode(pondIds[i], px, py, (short)nodeType);
				if (!forLongestBranchSearch)
				{
					fldNet.SetNodeIsPondType(pondIds[i], true);
					numOfPonds++;
				}
			}
			// Build Wet Well nodes
			HmIDCollection wetWellIDs = NetworkInput.DomainDataSet.WetWellElementManager.ElementIDs();
			for (int i = 0; i < wetWellIDs.Count; i++)
			{
				if (NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(wetWellIDs[i]))
				{
					
					// Wet wells are storage nodes explicitly marked as not pond type, but they
					// still count toward numOfPonds for the size checks in CreateNetworkParser.
					fldNet.AddNode(wetWellIDs[i], NetworkInput.WetWellElementInput().X(wetWellIDs[i]), NetworkInput.WetWellElementInput().Y(wetWellIDs[i]),
								   (short)NodeTypeEnum.Node_StorageUnit);
					fldNet.SetNodeIsPondType(wetWellIDs[i], false);
					numOfPonds++;
				}
			}
			// Build Outfall nodes and outfall custom curve end ids
			HmIDCollection outfallIds = NetworkInput.DomainDataSet.OutfallElementManager.ElementIDs();
			for (int i = 0; i < outfallIds.Count; i++)
			{
				if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(outfallIds[i])) continue;

				OutfallElement outfall = (OutfallElement)
										  NetworkInput.DomainDataSet.OutfallElementManager.Element(outfallIds[i]);
				// A non-custom outfall becomes an outfall node. A custom outfall gets no node; its
				// id is mapped to its boundary element, so links to it attach to that element
				// instead.
				if (outfall.BoundaryConditionType != BoundaryConditionTypeEnum.Custom)
				{
					fldNet.AddNode(outfallIds[i], NetworkInput.OutfallElementInput().X(outfallIds[i]), NetworkInput.OutfallElementInput().Y(outfallIds[i]),
											   (short)NodeTypeEnum.Node_Outfall);
					numOfOutfalls++;
				}
				else if (outfall.BoundaryConditionType == BoundaryConditionTypeEnum.Custom)
				{
					BoundaryConditionTypeObject_BoundaryElementType outfallBoundary =
						(BoundaryConditionTypeObject_BoundaryElementType)outfall.BoundaryConditionTypeObject();
					// The cast fails unless a custom outfall's boundary object is of this
					// element-type kind; the element id read from it is what links are later
					// redirected to.
					int outfallCurveElementId = outfallBoundary.BoundaryElementType_ElementID;

					Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(
						scenarioId, outfallIds[i], outfallCurveElementId, networkinput,
						inputData, userNotificationList, this.InputData.IsRunningCalculation);

					// Hashtable.Add throws if this id is already a key, so an outfall id may enter
					// this table once only.
					outfallIdToPondIdOrOtherNodeIdTable.Add(outfallIds[i], outfallCurveElementId);
				}
			}
			//Add Custom Curve Outfall Nodes to the FLD with the corresponding node type
			IDomainElementManager headwallElementManager = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
			HmIDCollection customCurveHeadwallIds = headwallElementManager.ElementIDs();
			IField elementTypeField = headwallElementManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
			IField upstreamPondIDField = headwallElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
			IField geometryField1 = headwallElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			IField headwallBoundaryTypeField = headwallElementManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

			IHmIDToObjectDictionary elementTypeValues = (IHmIDToObjectDictionary)elementTypeField.GetValues();
			IHmIDToObjectDictionary headwallBoundaryTypeValues = (IHmIDToObjectDictionary)headwallBoundaryTypeField.GetValues();
			IHmIDToObjectDictionary geometryValues1 = (IHmIDToObjectDictionary)geometryField1.GetValues();
			
			for (int i = 0; i < customCurveHeadwallIds.Count; i++)
			{
				if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(customCurveHeadwallIds[i])) continue;
				Object elementTypeObj = elementTypeValues[customCurveHeadwallIds[i]];
				GeometryPoint geometry = (GeometryPoint)geometryValues1[customCurveHeadwallIds[i]];
				
				// Stays 0 when the boundary element value is missing or not an int, and 0 is then
				// what gets validated and stored for a custom headwall.
				int elementTypeId = 0; ;
				if (elementTypeObj != null && elementTypeObj is Int32)
				{
					elementTypeId = (Int32)elementTypeObj;
				}

				HeadwallNetworkBoundaryType headwallBoundaryType = (HeadwallNetworkBoundaryType)headwallBoundaryTypeValues[customCurveHeadwallIds[i]];
				// Boundary types without a case here add neither a node nor a table entry.
				switch (headwallBoundaryType)
				{
					// Treated like a custom outfall: no node, and the headwall id is redirected to
					// its boundary element.
					case HeadwallNetworkBoundaryType.Custom:
						Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(
							scenarioId, customCurveHeadwallIds[i], elementTypeId, networkinput, inputData,
							userNotificationList, this.InputData.IsRunningCalculation);
						outfallIdToPondIdOrOtherNodeIdTable.Add(customCurveHeadwallIds[i], elementTypeId);
						break;
					// The only headwall case that adds an outfall node and counts toward
					// numOfOutfalls.
					case HeadwallNetworkBoundaryType.FreeOutfall:
						fldNet.AddNode(customCurveHeadwallIds[i], geometry.X, geometry.Y, (Int16)NodeTypeEnum.Node_Outfall);
						numOfOutfalls++;
						break;
					// A pond-type headwall acts as an outlet structure. It gets no node; when its
					// upstream pond id is an int, the headwall id is mapped to that pond. When it
					// is not, no mapping is made, and links to the headwall keep its own id.
					case HeadwallNetworkBoundaryType.Pond:
						if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(customCurveHeadwallIds[i])) continue;
						
						Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(
							scenarioId, networkinput, customCurveHeadwallIds[i],
							 userNotificationList, this.InputData.IsRunningCalculation);

						Object upPondIDObject = upstreamPondIDField.GetValue(customCurveHeadwallIds[i]);
						if (upPondIDObject != null && upPondIDObject is Int32)
						{
							Int32 physicalUpstreamPondId = (Int32)upPondIDObject;
							outletStructureNodeIdToPondIdTable.Add(customCurveHeadwallIds[i], physicalUpstreamPondId);
						}
						break;
					// These headwalls become internal nodes, not outfalls: cross-section type when
					// the headwall has a cross section, manhole type otherwise. They do not count
					// toward numOfOutfalls.
					case HeadwallNetworkBoundaryType.FixedTailwater:
					case HeadwallNetworkBoundaryType.ParabolicHeadwater:
						if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(customCurveHeadwallIds[i]))
						{
							IField hasCrossSectionField = networkinput.DomainDataSet.
										DomainElementManager((int)DomainElementType.Headwall).DomainElementField(
											"Physical_HeadwallHasCrossSection", "Physical");
							// Unboxing to Boolean requires the field to return a boxed bool for
							// each such headwall.
							Boolean hasCrossSection = (Boolean)hasCrossSectionField.GetValue(customCurveHeadwallIds[i]);
							if (hasCrossSection)
								fldNet.AddNode(customCurveHeadwallIds[i], geometry.X, geometry.Y, (Int16)NodeTypeEnum.Node_CrossSection);
							else
								fldNet.AddNode(customCurveHeadwallIds[i], geometry.X, geometry.Y, (Int16)NodeTypeEnum.Node_Manhole);
						}
						break;
				}
			}
			//Build Pump Nodes
			HmIDCollection pumpIds = NetworkInput.DomainDataSet.StandardPumpElementManager.ElementIDs();
			// Standard pumps become pump nodes unless
			// CombineParallelPumpsWithVirtualLinksIntoPumpStation put them into a station, which
			// is represented only by a station pump link between its end nodes.
			for (int i = 0; i < pumpIds.Count; i++)
			{
				int pumpId = pumpIds[i];

				if (!networkinput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId)) continue;

				if (!CheckIfPumpInPumpStations(pumpId))
					fldNet.AddNode(pumpIds[i], NetworkInput.StandardPumpElementInput().X(pumpIds[i]),
							NetworkInput.StandardPumpElementInput().Y(pumpIds[i]), (short)NodeTypeEnum.Node_PumpSection);

			}
			// A storm model's pumps are pump nodes as well.
			foreach (int pumpId in ActiveStormPumpIds())
			{
				// The geometry field is looked up again for each pump; the cast needs a
				// GeometryPoint value for every active storm pump.
				GeometryPoint point = (GeometryPoint)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager)
					.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(pumpId);
				fldNet.AddNode(pumpId, point.X, point.Y, (short)NodeTypeEnum.Node_PumpSection);
			}

			//Build Complex Pump Station Nodes.
			IDomainElementManager complexPumpStationManager =
				networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.PumpStationElementManager);
			IField isActiveField = complexPumpStationManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			IField xCoordinateField = complexPumpStationManager.DomainElementField("HMIGeometryXCoordinate", "HmiDataSetGeometry");
			IField yCoordinateField = complexPumpStationManager.DomainElementField("HMIGeometryYCoordinate", "HmiDataSetGeometry");
			HmIDCollection complexPumpStationIds = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.PumpStationElementManager).ElementIDs();
			// Complex pump stations use their own active field and X/Y coordinate fields; the
			// values are unboxed, so they must be bool and double.
			for (int i = 0; i < complexPumpStationIds.Count; i++)
			{
				int pumpId = complexPumpStationIds[i];
				if ((bool)isActiveField.GetValue(pumpId))
				{
					fldNet.AddNode(pumpId, (double)xCoordinateField.GetValue(pumpId), (double)yCoordinateField.GetValue(pumpId), (short)NodeTypeEnum.Node_PumpSection);
				}
			}

			//Build Outlet Structure Nodes
			HmIDCollection pumpOutletStructureIDs = NetworkInput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();
			// Outlet structures add no node. Each active one is validated against its upstream
			// pond and mapped to it, so links touching it attach to the pond.
			for (int i = 0; i < pumpOutletStructureIDs.Count; i++)
			{
				if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(pumpOutletStructureIDs[i])) continue;

				Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(
					scenarioId, networkinput, pumpOutletStructureIDs[i],
					 userNotificationList, this.InputData.IsRunningCalculation);

				// Read without a type check; this id becomes the node that BuildLinks puts in
				// place of the outlet structure.
				int physicalUpstreamPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(pumpOutletStructureIDs[i]);
				//Adding a composite outlet to the outlet structure node id to pond id table
				outletStructureNodeIdToPondIdTable.Add(pumpOutletStructureIDs[i], physicalUpstreamPondId);
			}
		}
		#endregion

		#region Link Methods

		/// <summary>
		/// Conduits first, then channels. Both read the redirect tables, so BuildNodes must have
		/// run first, and the conduits also read the virtual-link map.
		/// </summary>
		protected virtual void BuildLinks()
		{
			BuildConduitLinks();
			BuildChannelLinks();
		}

		/// <summary>
		/// Adds one edge for each active conduit that is not consumed by a pump station. For each
		/// one it works out which end faces a pond, picks the link type, may flip the direction,
		/// and redirects outlet structure and custom-boundary ends. It then reports looped links
		/// and orients pump suction pipes before adding the edge.
		/// </summary>
		private void BuildConduitLinks()
		{
			HmIDCollection conduitIds = NetworkInput.DomainDataSet.ConduitElementManager.ElementIDs();
			
			for (int i = 0; i < conduitIds.Count; i++)
			{
				int linkId = conduitIds[i];

				if (!NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(linkId))
				{
					continue;
				}
				// Virtual links around grouped pumps are left out, because the station pump link
				// added later replaces them.
				if (LinksVirtualOrChangedToVirtualMap.Contains(linkId))
				{
					continue;
				}

				int startId = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(linkId);
				int stopId = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(linkId);

				// A missing or inactive end node only raises a notification; the link is still
				// processed and added.
				if (!this.InputData.CheckIfElementExists(startId) || !this.InputData.IsNodeLinkActive(startId))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, linkId, userNotificationList, true);

				if (!this.InputData.CheckIfElementExists(stopId) || !this.InputData.IsNodeLinkActive(stopId))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, linkId, userNotificationList, true);

				Syrofen.Garvivik.Validation.LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(NetworkInput,
					linkId, startId, stopId, userNotificationList, scenarioId, true);

				// Inverts are read at the original topology ends, before any flip or redirect;
				// later swaps move them along with the ids.
				double invertStart = inputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(linkId, startId, forDWEngineCalculation);
				double invertStop = inputData.ConduitControlStructureData.GetConduitInvertAtNodeForParsing(linkId, stopId, forDWEngineCalculation);

				bool isUpstreamPond = false;
				bool isDownstreamPond = false;
				bool isCompositeOutletStructure = false;
				bool isCompOrHeadwallOut = false;
				bool isSymmetricalCompOutStructure = false;
				bool isConduitFlatPipeAtPond = false;
				IDomainElementManager headwallNodeManager = this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
				IField upstreamPondIDField = headwallNodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");

				// An end faces a pond when it is an outlet structure, or a headwall whose upstream
				// pond id is an int.
				isUpstreamPond = (this.InputData.GetDomainElementType(startId) == (DomainElementType.PondOutletStructureElementManager));
				if (!isUpstreamPond)
				{
					if (this.InputData.GetDomainElementType(startId) == DomainElementType.Headwall)
					{
						Object upStreamObj = upstreamPondIDField.GetValue(startId);
						if (upStreamObj != null && upStreamObj is Int32)
							isUpstreamPond = true;
					}
				}

				isDownstreamPond = (this.InputData.GetDomainElementType(stopId) == (DomainElementType.PondOutletStructureElementManager));
				if (!isDownstreamPond)
				{
					if (this.InputData.GetDomainElementType(stopId) == DomainElementType.Headwall)
					{
						Object downstreamObj = upstreamPondIDField.GetValue(stopId);
						if (downstreamObj != null && downstreamObj is Int32)
							isDownstreamPond = true;
					}
				}

				// Upstream pond side. A headwall start keeps the default OutletStructure type, so
				// only an outlet structure of the composite kind sets isCompositeOutletStructure
				// here. A culvert otherwise becomes a symmetrical composite outlet.
				if (isUpstreamPond)
				{
					global::PondOutletDataTypeEnum outletStructType = global::PondOutletDataTypeEnum.OutletStructure;
					if (this.InputData.GetDomainElementType(startId) == (DomainElementType.PondOutletStructureElementManager))
						outletStructType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(startId);

					if (outletStructType == global::PondOutletDataTypeEnum.PondCompositeOutletType)
					{
						isCompositeOutletStructure = true;
					}
					else
					{
						if (NetworkInput.ConduitElementInput().isCulvert(linkId))
						{//For culvert, treat it as composite outlet structure
							isSymmetricalCompOutStructure = true;
						}
						else
						{
							// check to see if it's rectangular conduit, if yes we use Composite Outlet otherwise it's circular conduit
							ConduitShapeEnum conduitShape = NetworkInput.ConduitElementInput().ConduitShape(linkId);
							if (conduitShape == ConduitShapeEnum.Rectangular250 || conduitShape == ConduitShapeEnum.Rectangular300)
								isCompOrHeadwallOut = false;
						}
					}
					// Flat test: the inverts differ by less than SmallValue and the derived length
					// is under 5 m. Only links on a pond side are tested.
					if (Math.Abs(invertStart - invertStop) < SmallValue)
					{
						isConduitFlatPipeAtPond = CheckIfConduitIsPondDownstreamFlatPipe(linkId);
					}
				}
				else if (isDownstreamPond)
				{
					global::PondOutletDataTypeEnum outletStructType = global::PondOutletDataTypeEnum.OutletStructure;
					if (this.InputData.GetDomainElementType(stopId) == (DomainElementType.PondOutletStructureElementManager))
						outletStructType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(stopId);
					bool needToFlip = false;
					if (outletStructType == global::PondOutletDataTypeEnum.PondCompositeOutletType)
					{
						isCompositeOutletStructure = true;
						needToFlip = true;
					}
					else
					{
						if (NetworkInput.ConduitElementInput().isCulvert(linkId))
						{//For culvert, treat it as composite outlet structure
							isSymmetricalCompOutStructure = true;
							needToFlip = true;
						}
						// check to see if it's rectangular conduit, if yes we use Composite Outlet otherwise it's circular conduit
						ConduitShapeEnum conduitShape = NetworkInput.ConduitElementInput().ConduitShape(linkId);
						// A rectangular shape clears needToFlip even for a culvert, while the
						// culvert's symmetrical flag stays set; such a link keeps its drawn
						// direction.
						if (conduitShape == ConduitShapeEnum.Rectangular250 || conduitShape == ConduitShapeEnum.Rectangular300)
						{
							isCompOrHeadwallOut = false;
							needToFlip = false;
						}
					}
					if (needToFlip)
					{
						int swapId = startId;
						double swapInv = invertStart;
						startId = stopId;
						stopId = swapId;
						invertStart = invertStop;
						invertStop = swapInv;
					}
					if (Math.Abs(invertStart - invertStop) < SmallValue)
					{
						isConduitFlatPipeAtPond = CheckIfConduitIsPondDownstreamFlatPipe(linkId);
					}
				}
				LinkTypeEnum linkType;
				// Composite outlet links get the composite edge type, or plain pipe in
				// longest-branch mode. They are also recorded against the outlet structure id,
				// which is the start after any flip and before the pond redirect. Add throws on a
				// repeated link id.
				if (isCompositeOutletStructure)
				{
					if (!forLongestBranchSearch)
						linkType = LinkTypeEnum.Edge_OrificeSideWeirCompositeOutlet;
					else
						linkType = LinkTypeEnum.Edge_Pipe;
					this.InputData.ConduitChannelIdCompositeOutletStructureIdTable.Add(linkId, startId);
				}
				else
				{
					if ((isCompOrHeadwallOut || isSymmetricalCompOutStructure) && !forLongestBranchSearch)
						linkType = LinkTypeEnum.Edge_OrificeSideWeirCompositeOutlet;
					else
						linkType = LinkTypeEnum.Edge_Pipe;
				}
				// The short flat pond pipe type overrides whichever type was chosen above.
				if (isConduitFlatPipeAtPond)
					linkType = LinkTypeEnum.Edge_PondDownstreamShortFlatPipeOrChannel;

				double linkDiameter = inputData.GetConduitDiameter(linkId);

				// Only one end is redirected to its pond, and the start is checked first; the pond
				// must exist as a node for the edge to connect.
				if (outletStructureNodeIdToPondIdTable.Contains(startId))
				{
					Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(
						scenarioId, networkinput, startId,
					 userNotificationList, this.InputData.IsRunningCalculation);

					startId = (int)outletStructureNodeIdToPondIdTable[startId];
				}
				else if (outletStructureNodeIdToPondIdTable.Contains(stopId))
				{
					Syrofen.Garvivik.Validation.OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(
						scenarioId, networkinput, stopId,
					 userNotificationList, this.InputData.IsRunningCalculation);

					stopId = (int)outletStructureNodeIdToPondIdTable[stopId];
				}
				// The stop end is checked first, so a link with both ends in the outfall table has
				// only its stop end redirected.
				if (outfallIdToPondIdOrOtherNodeIdTable.Contains(stopId))
				{
					int inputStopId = stopId;
					stopId = (int)outfallIdToPondIdOrOtherNodeIdTable[stopId];
					Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(
						scenarioId, inputStopId, stopId, networkinput, inputData,
						userNotificationList, this.InputData.IsRunningCalculation);
				}
				else if (outfallIdToPondIdOrOtherNodeIdTable.Contains(startId))
				{
					int inputStartId = startId;
					startId = (int)outfallIdToPondIdOrOtherNodeIdTable[startId];
					Syrofen.Garvivik.Validation.OutfallValidation.ValidateBoundaryElementExistAndActive(
						scenarioId, inputStartId, startId, networkinput, inputData,
						userNotificationList, this.InputData.IsRunningCalculation);
				}

                // The check runs after the redirects. For example, a link between two outlet
                // structures of the same pond ends with both ids equal to the pond's. The message
                // uses the original topology ends, and the edge is still added.
                if (startId == stopId)
				{
					String startNodeIdID = String.Empty;
					String stopNodeIdID = String.Empty;
					Syrofen.Garvivik.Validation.LinkValidation.GetLoopedLinkStartAndStopNodeInfoString(networkinput, 
						inputData, linkId, networkinput.ConduitElementInput().HMITopologyStartNodeID(linkId),
						networkinput.ConduitElementInput().HMITopologyStopNodeID(linkId),
						ref startNodeIdID, ref stopNodeIdID);
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(
						scenarioId, linkId, startNodeIdID, stopNodeIdID, userNotificationList, true);
				}
				// When this is a pump's suction pipe, the type becomes pump suction and the ids
				// and inverts may be reversed so the pump lies downstream.
				if (CheckIfLinkIsPumpSuctionPipeAndReverseDirection(linkId, ref startId, ref stopId, ref invertStart, ref invertStop))
					linkType = LinkTypeEnum.Edge_PumpSunctionPipe;

				// The length map entry is unboxed as a double, so in this mode every active
				// conduit needs a length value.
				if (forLongestBranchSearch)
					fldNet.AddEdge(linkId, startId, invertStart, stopId, invertStop, linkDiameter, (short)linkType, (double)m_linkLengthMap[linkId]);
				else
					fldNet.AddEdge(linkId, startId, invertStart, stopId, invertStop, linkDiameter, (short)linkType);
				
				numOfLinks++;
			}
		}

		/// <summary>
		/// Switches the unified length result field's working unit to meters, then returns true
		/// when the length is strictly below ShortPipeLength: 4.2 m gives true, 5.0 m gives false.
		/// </summary>
		private bool CheckIfConduitIsPondDownstreamFlatPipe(int pipeId)
		{
			IDomainElementManager linkManager = this.networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.DerivedLinkResultObject);
			IField derivedLinkLengthField = linkManager.ResultField(
				"DerivedLinkResults_UnifiedLength", "DerivedLinkResults");
			((IUnitizedField)derivedLinkLengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
			Double linkLength = (Double)derivedLinkLengthField.GetValue(pipeId);
			if (linkLength < ShortPipeLength)
				return true;
			return false;
		}

		/// <summary>
		/// Returns true when the link is the suction link of the pump at one of its ends. A pump
		/// start is checked first: when the link is that pump's suction link, the ends and inverts
		/// are swapped, so link 7 from pump 3 to wet well 9 becomes 9 to 3. When it is not, false
		/// is returned without looking at the stop end. A pump at the stop end is already oriented,
		/// so true is returned with nothing swapped. On false, the ref values are left untouched.
		/// </summary>
		protected bool CheckIfLinkIsPumpSuctionPipeAndReverseDirection(int linkId, ref int upStreamNodeId, ref int downStreamNodeId, ref double upStreamInvert, ref double downStreamInvert)
		{
			bool needToReverseDirection = false;
			DomainElementType upStreamNodeType = inputData.GetDomainElementType(upStreamNodeId);
			DomainElementType downNodeType = inputData.GetDomainElementType(downStreamNodeId);
			if (upStreamNodeType == DomainElementType.StandardPumpElementManager || upStreamNodeType == DomainElementType.PumpElementManager)
			{
				int pumpSuctionLinkId = this.InputData.PumpData.GetPumpSuctionLinkId(upStreamNodeId);
				if (pumpSuctionLinkId == linkId)
				{
					needToReverseDirection = true;
				}
				else
					return false;
			}
			else if (downNodeType == DomainElementType.StandardPumpElementManager || downNodeType == DomainElementType.PumpElementManager)
			{
				int pumpSuctionLinkId = this.InputData.PumpData.GetPumpSuctionLinkId(downStreamNodeId);
				if (pumpSuctionLinkId != linkId)
					return false;
			}
			else
				return false;
			if (needToReverseDirection)
			{
				int swapNodeID = upStreamNodeId;
				upStreamNodeId = downStreamNodeId;
				downStreamNodeId = swapNodeID;

				double swapInvert = upStreamInvert;
				upStreamInvert = downStreamInvert;
				downStreamInvert = swapInvert;
			}
			return true;
		}

		/// <summary>
		/// Adds one edge for each active channel. Unlike conduits, channels are not checked against
		/// the virtual-link map, the flat-pipe test or the pump suction test. A channel touching a
		/// pond on its downstream side is always flipped, composite or not.
		/// </summary>
		private void BuildChannelLinks()
		{
			HmIDCollection channelIds = NetworkInput.DomainDataSet.ChannelElementManager.ElementIDs();
			for (int i = 0; i < channelIds.Count; i++)
			{
				int linkId = channelIds[i];
				if (!NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(linkId)) continue;

				int startId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(linkId);
				int stopId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(linkId);

				if (!this.InputData.CheckIfElementExists(startId) || !this.InputData.IsNodeLinkActive(startId))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, linkId, userNotificationList, true);

				if (!this.InputData.CheckIfElementExists(stopId) || !this.InputData.IsNodeLinkActive(stopId))
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, linkId, userNotificationList, true);

				Syrofen.Garvivik.Validation.LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(NetworkInput,
					linkId, startId, stopId, userNotificationList, scenarioId, true);

				bool isUpstreamPond = false;
				bool isDownstreamPond = false;
				bool isCompositeOutletStructure = false;
				IDomainElementManager headwallNodeManager = this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
				IField upstreamPondIDField = headwallNodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");

				isUpstreamPond = (this.InputData.GetDomainElementType(startId) == (DomainElementType.PondOutletStructureElementManager));
				if (!isUpstreamPond)
				{
					if (this.InputData.GetDomainElementType(startId) == DomainElementType.Headwall)
					{
						Object upStreamObj = upstreamPondIDField.GetValue(startId);
						if (upStreamObj != null && upStreamObj is Int32)
							isUpstreamPond = true;
					}
				}

				isDownstreamPond = (this.InputData.GetDomainElementType(stopId) == (DomainElementType.PondOutletStructureElementManager));
				if (!isDownstreamPond)
				{
					if (this.InputData.GetDomainElementType(stopId) == DomainElementType.Headwall)
					{
						Object upStreamObj = upstreamPondIDField.GetValue(stopId);
						if (upStreamObj != null && upStreamObj is Int32)
							isDownstreamPond = true;
					}
				}
				if (isUpstreamPond)
				{
					global::PondOutletDataTypeEnum outletStructType = global::PondOutletDataTypeEnum.OutletStructure;
					if (this.InputData.GetDomainElementType(startId) == (DomainElementType.PondOutletStructureElementManager))
						outletStructType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(startId);
					if (outletStructType == global::PondOutletDataTypeEnum.PondCompositeOutletType)
						isCompositeOutletStructure = true;
				}
				else if (isDownstreamPond)
				{
					global::PondOutletDataTypeEnum outletStructType = global::PondOutletDataTypeEnum.OutletStructure;
					if (this.InputData.GetDomainElementType(stopId) == (DomainElementType.PondOutletStructureElementManager))
						outletStructType = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(stopId);
					if (outletStructType == global::PondOutletDataTypeEnum.PondCompositeOutletType)
						isCompositeOutletStructure = true;
					// Only the ids are swapped; the inverts are looked up later, from the ids as
					// they stand then, so they follow the flip.
					int swapId = startId;
					startId = stopId;
					stopId = swapId;
				}
				LinkTypeEnum linkType;
				if (isCompositeOutletStructure)
				{
					linkType = LinkTypeEnum.Edge_PondDownstreamNaturalChannel;
					if (isCompositeOutletStructure)
						this.InputData.ConduitChannelIdCompositeOutletStructureIdTable.Add(linkId, startId);

					// A composite start is replaced by its pond here, before the invert lookup, so
					// the start invert is requested at the pond id. The table must hold the outlet
					// structure, or unboxing the missing entry fails.
					startId = (int)outletStructureNodeIdToPondIdTable[startId];
				}
				else
				{
					linkType = LinkTypeEnum.Edge_NaturalChannel;
				}
				double linkInvertStart = inputData.ChannelControlStructureData.GetChannelInvertAtNodeForParsing(linkId, startId);

				double linkInvertStop = inputData.ChannelControlStructureData.GetChannelInvertAtNodeForParsing(linkId, stopId);
				double channelDiameter = inputData.GetChannelDiameter(linkId, forDWEngineCalculation);

				// Outfall redirection checks the stop end first, then the start. After that, any
				// outlet structure end still left is mapped to its pond, which covers the channels
				// that are not composite.
				if (outfallIdToPondIdOrOtherNodeIdTable.Contains(stopId))
					stopId = (int)outfallIdToPondIdOrOtherNodeIdTable[stopId];
				else if (outfallIdToPondIdOrOtherNodeIdTable.Contains(startId))
					startId = (int)outfallIdToPondIdOrOtherNodeIdTable[startId];
				if (outletStructureNodeIdToPondIdTable.Contains(startId))
					startId = (int)outletStructureNodeIdToPondIdTable[startId];
				else if (outletStructureNodeIdToPondIdTable.Contains(stopId))
					stopId = (int)outletStructureNodeIdToPondIdTable[stopId];

				// As for conduits: the looped check runs on the redirected ids, reports the
				// original topology ends, and the edge is still added.
				if (startId == stopId)
				{
					String startNodeIdID = String.Empty;
					String stopNodeIdID = String.Empty;
					Syrofen.Garvivik.Validation.LinkValidation.GetLoopedLinkStartAndStopNodeInfoString(networkinput,
						inputData, linkId, networkinput.ChannelElementInput().HMITopologyStartNodeID(linkId),
						networkinput.ChannelElementInput().HMITopologyStopNodeID(linkId),
						ref startNodeIdID, ref stopNodeIdID);
					Syrofen.Garvivik.Validation.LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(
						scenarioId, linkId, startNodeIdID, stopNodeIdID, userNotificationList, true);
				}
				// The length map entry is unboxed for every active channel in longest-branch mode.
				if (forLongestBranchSearch)
					fldNet.AddEdge(linkId, startId, linkInvertStart, stopId, linkInvertStop, channelDiameter, (short)linkType, (double)m_linkLengthMap[linkId]);
				else
					fldNet.AddEdge(linkId, startId, linkInvertStart, stopId, linkInvertStop, channelDiameter, (short)linkType);

				numOfLinks++;

			}
		}

		#endregion
			  // end BUILD LINKS
		#region Network Building Methods
		public DWNetworkParserBuilder.ParsingResultTypeEnum CreateNetworkParser(IProgressIndicator aprogressindicator, out IHFLDNetworkParser networkParser)
		{
			// Entry point. It runs the steps in order and returns a result code; networkParser is
			// set only when parsing was reached, and stays null on the early returns.
			bool error = false;
			progressindicator = aprogressindicator;
			try
			{
				networkParser = null;
				// A fresh network object for each call; the build methods below all add to it.
				fldNet = new DWExtendedStateNetworkParser();
				AddTask(TextManager.Current["hcdi.NetworkBuilderAddTaskBuildNodes"]);
				// Must run before BuildNodes and BuildLinks, which read the pump stations and the
				// virtual-link map it fills.
				bool linkPumpsSucceed = CombineParallelPumpsWithVirtualLinksIntoPumpStation();
				if (!linkPumpsSucceed)
					return DWNetworkParserBuilder.ParsingResultTypeEnum.NetworkBuildFailed;

				BuildNodes();
				IncrementTaskStep();
				EndTask();

				AddTask(TextManager.Current["hcdi.NetworkBuilderAddTaskBuildLinks"]);
				BuildLinks();
				IncrementTaskStep();
				EndTask();
				// Runs after the links, because pump links join nodes that must already exist and
				// may change a suction node's storage type.
				AddPumpLinkAndSetPumpUpstreamNodeStorageType();

				// Rejects the network before parsing. For example, 2 outfalls with 0 links and 0
				// ponds gives TooFewOutfalls, and 0 outfalls with 0 ponds gives TooFewNodes
				// whatever the link count.
				if (numOfOutfalls != 0 && numOfLinks == 0 && numOfPonds == 0)
					return DWNetworkParserBuilder.ParsingResultTypeEnum.TooFewOutfalls;
				else if (numOfOutfalls == 0 && numOfPonds == 0)
					return DWNetworkParserBuilder.ParsingResultTypeEnum.TooFewNodes;
				
				
					AddTask(TextManager.Current["hcdi.NetworkBuilderAddTaskParseNetwork"]);
				IHFLDNetworkParser localNetworkParser = (IHFLDNetworkParser)fldNet;
				bool result;
				if (forLongestBranchSearch)
					result = localNetworkParser.ParseNetwork(true);
				else
					result = localNetworkParser.ParseNetwork();
				IncrementTaskStep();
				EndTask();
				// May throw ValidationException after parsing; the catch below then forwards the
				// collected notifications.
				CheckPumpUpstreamNoneStorageNodeConvertedToOutfall(localNetworkParser);

				// The parser object now belongs to the caller; clearing fldNet keeps this builder
				// from adding to it later.
				networkParser = localNetworkParser;
				fldNet = null;
				localNetworkParser = null;
				if (result)
					return DWNetworkParserBuilder.ParsingResultTypeEnum.CorrectParsing;
				return DWNetworkParserBuilder.ParsingResultTypeEnum.NetworkParseFailed;
			}
			catch (ValidationException)
			{
				if (InputData.UserNotificationsList != null)
					((ArrayList)userNotificationList).AddRange(InputData.UserNotificationsList);
				if (userNotificationMan != null && userNotificationList.Count > 0)
					userNotificationMan.AddRange(userNotificationList);
				error = true;
				throw;
			}
			finally
			{
                // On every path that does not end in a ValidationException, the input data's
                // notifications are appended but not passed to the manager. This includes early
                // returns and other exceptions; the caller reads them through
                // UserNotificationList.
                if (!error && InputData.UserNotificationsList != null)
                {
                    ((ArrayList)userNotificationList).AddRange(InputData.UserNotificationsList);
                }
					
				}
		}

		/// <summary>
		/// For each active standard pump it finds the downstream link, the other active link as
		/// upstream, and the node at the far end of each; an upstream outlet structure or pond-type
		/// headwall is replaced by its pond. If both links are virtual, the pump joins the station
		/// for that exact upstream/downstream node pair, or starts a new one, and both links are
		/// marked. Returns true in all shown paths.
		/// </summary>
		protected virtual bool CombineParallelPumpsWithVirtualLinksIntoPumpStation()
		{
			HmIDCollection pumpIds = NetworkInput.DomainDataSet.StandardPumpElementManager.ElementIDs();
			for (int i = 0; i < pumpIds.Count; i++)
			{
				int pumpId = pumpIds[i];
				if (NetworkInput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId))
				{
					IDomainDataSetSearch dss = NetworkInput.DomainDataSet;
					HmIDCollection inLinks = dss.GetIncomingLinkIDsToNode(pumpId);
					HmIDCollection outLinks = dss.GetOutcomingLinkIDsFromNode(pumpId);
					int pumpDownstreamLinkId =
						NetworkInput.StandardPumpElementInput().HMITopologyDownstreamLinkID(pumpId);
					int pumpUpstreamLinkId = GetPumpUpstreamLinkId(inLinks, outLinks, pumpDownstreamLinkId);
					int pumpUpstreamNodeId, pumpDownstreamNodeId;
					GetPumpUpstreamDownstreamNode(pumpId, pumpUpstreamLinkId, pumpDownstreamLinkId, out pumpUpstreamNodeId, out pumpDownstreamNodeId);
					if (this.NetworkInput.DomainDataSet.DomainElementTypeID(pumpUpstreamNodeId) ==
						(Int32)DomainElementType.PondOutletStructureElementManager)
						pumpUpstreamNodeId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(pumpUpstreamNodeId);
					else if (this.NetworkInput.DomainDataSet.DomainElementTypeID(pumpUpstreamNodeId) ==
							 (Int32)DomainElementType.Headwall)
					{
						IDomainElementManager headwallNodeManager = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
						IField upstreamPondIDField = headwallNodeManager.DomainElementField("Physical_UpstreamPondID",
							"Physical");
						Object upPondIDObject = upstreamPondIDField.GetValue(pumpUpstreamNodeId);
						if (upPondIDObject != null && upPondIDObject is Int32)
						{
							Int32 physicalUpstreamPondId = (Int32)upPondIDObject;
							pumpUpstreamNodeId = physicalUpstreamPondId;
						}
					}

					// When the downstream link is virtual but the upstream one is not, a warning
					// is raised for the upstream link and both are then treated as virtual. When
					// only the upstream link is virtual, only that link is marked.
					bool isPumpUpstreamLinkVirtual = CheckIfConduitIsVirtual(pumpDownstreamLinkId);
					bool isPumpDownstreamLinkVirtual = CheckIfConduitIsVirtual(pumpUpstreamLinkId);
					if (isPumpUpstreamLinkVirtual && !isPumpDownstreamLinkVirtual)
					{
						CreatePumpUpstreamLinkNotVirtualUserNotification(pumpUpstreamLinkId);
						//from parser standpoint, we can treat it as always virtual
						isPumpDownstreamLinkVirtual = true;
					}
					if ((isPumpUpstreamLinkVirtual) && (isPumpDownstreamLinkVirtual))
					{
						PumpStation pumpStation = GetPumpStation(pumpUpstreamNodeId, pumpDownstreamNodeId); // only from the list we can verify sink or source
						if (pumpStation != null)
						{
							pumpStation.PumpIds.Add(pumpId);
						}
						else
						{
							pumpStation = new PumpStation();
							pumpStation.PumpUpstreamNodeId = pumpUpstreamNodeId;
							pumpStation.PumpDownstreamNodeId = pumpDownstreamNodeId;
							pumpStation.PumpIds.Add(pumpId);
							PumpStationList.Add(pumpStation);
						}
						// Hashtable.Add throws if a link is already marked, so no link may border
						// two grouped pumps.
						LinksVirtualOrChangedToVirtualMap.Add(pumpUpstreamLinkId, 1);
						LinksVirtualOrChangedToVirtualMap.Add(pumpDownstreamLinkId, 1);
					}
					else if (isPumpDownstreamLinkVirtual)
						LinksVirtualOrChangedToVirtualMap.Add(pumpUpstreamLinkId, 1);
				}
			}
			return true;
		}

		public bool CheckIfConduitIsVirtual(int conduitId)
		{
			if (NetworkInput.ConduitElementInput().ConduitType(conduitId) == ConduitTypeEnum.Virtual)
				return false;
			if (NetworkInput.ConduitElementInput().ConduitShape(conduitId) == ConduitShapeEnum.Virtual)
				return true;
			return false;
		}

		/// <summary>
		/// Adds a warning naming the upstream link; the message key depends on whether the link is
		/// a channel or a conduit. The message string is the enum key's name.
		/// </summary>
		public void CreatePumpUpstreamLinkNotVirtualUserNotification(int linkId)
		{
			int domainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(linkId);
			String message;
			if (domainElementTypeId == (Int32)DomainElementType.ChannelElementManager)
				message = Syrofen.Support.User.MessageKeys.PumpUpstreamChannelLinkIsNotVirtual.ToString();
			else
				message = Syrofen.Support.User.MessageKeys.PumpUpstreamConduitLinkIsNotVirtual.ToString();

			IUserNotification userNotification = new CalculationUserNotification(0,
				   NotificationLevel.Warning, message, "HydraulicsValidationSource",
				   linkId, String.Empty, scenarioId);
			((ArrayList)userNotificationList).Add(userNotification);
		}

		/// <summary>
		/// A linear scan of all stations and their pumps; BuildNodes and
		/// AddPumpLinkAndSetPumpUpstreamNodeStorageType call it once per pump.
		/// </summary>
		private bool CheckIfPumpInPumpStations(int pumpId)
		{
			for (int i = 0; i < PumpStationList.Count; i++)
			{
				PumpStation pumpStation = (PumpStation)PumpStationList[i];
				for (int j = 0; j < pumpStation.PumpIds.Count; j++)
				{
					int pumpIdInList = (Int32)pumpStation.PumpIds[j];
					if (pumpIdInList == pumpId)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Takes the far end of each link as seen from the pump. For example, downstream link 5
		/// from pump 3 to node 8 gives node 8, and upstream link 4 from node 2 to pump 3 gives node
		/// 2. If the pump is at neither end of a link, the link's start or end is still returned.
		/// </summary>
		public virtual void GetPumpUpstreamDownstreamNode(int pumpId, int upstreamLinkId,
			int downstreamLinkId, out int upstreamNodeId, out int downstreamNodeId)
		{

			int downstreamLinkStart = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(downstreamLinkId);
			int downstreamLinkEnd = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(downstreamLinkId);
			if (pumpId == downstreamLinkStart)
				downstreamNodeId = downstreamLinkEnd;
			else
				downstreamNodeId = downstreamLinkStart;
			int upstreamLinkStart = NetworkInput.ConduitElementInput().HMITopologyStartNodeID(upstreamLinkId);
			int upstreamLinkEnd = NetworkInput.ConduitElementInput().HMITopologyStopNodeID(upstreamLinkId);
			if (pumpId == upstreamLinkEnd)
				upstreamNodeId = upstreamLinkStart;
			else
				upstreamNodeId = upstreamLinkEnd;
		}

		/// <summary>
		/// Matches stations by the exact ordered node pair and ignores those flagged with a
		/// non-virtual upstream pipe; null when none match.
		/// </summary>
		public PumpStation GetPumpStation(int pumpUpstreamNodeId, int pumpDownstreamNodeId)
		{
			for (int i = 0; i < PumpStationList.Count; i++)
			{
				PumpStation pumpStation = (PumpStation)PumpStationList[i];
				if (!pumpStation.IsPumpUpstreamPipeNonVirtual && pumpUpstreamNodeId == pumpStation.PumpUpstreamNodeId && pumpDownstreamNodeId == pumpStation.PumpDownstreamNodeId)
					return pumpStation;
			}
			return null;
		}

		/// <summary>
		/// Outgoing links are searched before incoming ones, and the first active link other than
		/// the downstream link wins; 0 when there is none.
		/// </summary>
		public int GetPumpUpstreamLinkId(HmIDCollection inLinks, HmIDCollection outLinks, int downstreamLinkId)
		{
			foreach (int outLinkId in outLinks)
			{
				if (outLinkId != downstreamLinkId && this.InputData.IsNodeLinkActive(outLinkId))
					return outLinkId;
			}
			foreach (int inLinkId in inLinks)
			{
				if (inLinkId != downstreamLinkId && this.InputData.IsNodeLinkActive(inLinkId))
					return inLinkId;
			}
			return 0;
		}

		/// <summary>
		/// Adds pump links. Each active pump not in a station gets a link from its suction node to
		/// its own pump node, using the pump id. Each station gets one link between its upstream
		/// and downstream nodes. A suction or upstream node that is neither a pond nor a wet well
		/// is forced to storage type and recorded for the check after parsing.
		/// </summary>
		private void AddPumpLinkAndSetPumpUpstreamNodeStorageType()
		{
			// A copy of the standard pump ids, so that adding the storm pump ids below does not
			// change the element manager's own collection.
			HmIDCollection pumpIds = new HmIDCollection(networkinput.DomainDataSet.StandardPumpElementManager.ElementIDs());
			// A storm model's active pumps follow (the standard pump reader holds none of them, so it counts them active).
			foreach (int stormPumpId in ActiveStormPumpIds())
				pumpIds.Add(stormPumpId);
			for (int i = 0; i < pumpIds.Count; i++)
			{
				int pumpId = pumpIds[i];
				if (networkinput.StandardPumpElementInput().HMIActiveTopologyIsActive(pumpId) && !CheckIfPumpInPumpStations(pumpId))
				{
					int pumpSuctionNodeId = inputData.PumpData.GetPumpSuctionNodeId(pumpId);

					// A missing suction node stops the build in engine mode with an
					// ApplicationException, which the ValidationException catch in
					// CreateNetworkParser does not handle. Otherwise the pump is skipped.
					if (!inputData.CheckIfElementExists(pumpSuctionNodeId))
					{
						if (forDWEngineCalculation)
						{
							String message = TextManager.Current["hcdi.error.NetworkBuilderPumpIdSuctionNodeDoesntExist", pumpId.ToString(System.Globalization.CultureInfo.InvariantCulture)];
							throw new ApplicationException(message);
						}
						//when it's not valid, we don't want to set the suction node to none storage
						continue;
					}
					else
					{
						// An inactive suction node skips the pump silently; no link and no storage
						// change.
						if (!inputData.IsNodeLinkActive(pumpSuctionNodeId))
						{
							continue;
						}
					}
					fldNet.AddPumpLink(pumpId, pumpSuctionNodeId, pumpId);
					if (inputData.GetDomainElementType(pumpSuctionNodeId) != DomainElementType.PondElementManager &&
						inputData.GetDomainElementType(pumpSuctionNodeId) != DomainElementType.WetWellElementManager)
					{
						pumpUpstreamNoneStorageNodeList.Add(pumpSuctionNodeId);
						fldNet.SetNodeStorageType(pumpSuctionNodeId);
					}
				}
			}
			for (int i = 0; i < PumpStationList.Count; i++)
			{
				PumpStation pumpStation = (PumpStation)PumpStationList[i];
				int pumpUpstreamNodeId = pumpStation.PumpUpstreamNodeId;
				int pumpDownstreamNodeId = pumpStation.PumpDownstreamNodeId;
				// The station link uses the negated id of the first pump, so station 41, 42 gets
				// link -41, an id that differs from pump 41's own id.
				fldNet.AddPumpLink(-(Int32)pumpStation.PumpIds[0], pumpUpstreamNodeId, pumpDownstreamNodeId);
				if (inputData.GetDomainElementType(pumpUpstreamNodeId) != DomainElementType.PondElementManager && inputData.GetDomainElementType(pumpUpstreamNodeId) != DomainElementType.WetWellElementManager)
				{
					pumpUpstreamNoneStorageNodeList.Add(pumpUpstreamNodeId);
					fldNet.SetNodeStorageType(pumpUpstreamNodeId);
				}
			}
		}

		/// <summary>
		/// The active pumps of a storm model (137's and 139's Pump, a point node that the standard pump reader does not
		/// read; a pump's downstream link is the link it starts, see PumpData); none where the data set has no such type.
		/// </summary>
		private HmIDCollection ActiveStormPumpIds()
		{
			// A fresh collection on each call, so BuildNodes and the pump-link step each query the
			// data set again; it is empty when the data set type has no such pump element type.
			HmIDCollection ids = new HmIDCollection();
			if (networkinput.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.PumpElementManager))
				foreach (int pumpId in networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs())
					if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(pumpId))
						ids.Add(pumpId);
			return ids;
		}

		/// <summary>
		/// Runs after parsing. It adds an error notification for each recorded node the parser
		/// converted to an outfall, so all such nodes are reported before one ValidationException
		/// is thrown.
		/// </summary>
		private void CheckPumpUpstreamNoneStorageNodeConvertedToOutfall(IHFLDNetworkParser fldNetParser)
		{
			if (pumpUpstreamNoneStorageNodeList.Count > 0)
			{
				bool showError = false;
				for (int i = 0; i < pumpUpstreamNoneStorageNodeList.Count; i++)
				{
					int nodeId = (Int32)pumpUpstreamNoneStorageNodeList[i];
					if (fldNetParser.GetNodeIsConvertedToOutfall(nodeId))
					{
						IUserNotification userNotification = new CalculationUserNotification(0,
							NotificationLevel.Error, Syrofen.Support.User.MessageKeys.NodeIsUnreachableFromPump.ToString(), "HydraulicsValidationSource",
							nodeId, String.Empty, scenarioId);
						((ArrayList)userNotificationList).Add(userNotification);
						showError = true;
					}
				}
				if (showError)
					throw new ValidationException("NetworkError");
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Subclasses may replace the input through the setter, but scenarioId and the link length
		/// map stay as read in the constructor.
		/// </summary>
		protected DomainNetworkElementInput NetworkInput
		{
			get { return networkinput; }
			set { networkinput = value; }
		}
		protected InputData InputData
		{
			get { return inputData; }
		}

		#endregion

		#region User Interface Methods

		#region Status Methods

		/// <summary>
		/// A null indicator is used under unit tests, so no form is created; otherwise a progress
		/// form owned by OwnerWindow.
		/// </summary>
		private void CreateStatusForm(String filename)
		{
			if ( TestUnitPermission.IsTestUnitRunning() )
				progressindicator = new NullProgressIndicator();
			else
				progressindicator = new ProgressIndicatorForm(false, OwnerWindow);

			statusmanager = new StatusManager(filename, String.Empty, progressindicator);
		}

		/// <summary>
		/// Only a form-based indicator is shown; the null indicator has nothing to display.
		/// </summary>
		private void ShowStatus()
		{
			if ( ProgressIndicator is System.Windows.Forms.Form )
				FormLibrary.Show(ProgressIndicatorForm, OwnerWindow);
		}

		/// <summary>
		/// Clears the indicator after closing, so AddTask or EndTask would then dereference null
		/// until a new one is set.
		/// </summary>
		private void CloseStatus()
		{
			if ( ProgressIndicator is System.Windows.Forms.Form )
				ProgressIndicatorForm.Close();

			progressindicator = null;
		}

		private IProgressIndicator ProgressIndicator
		{
			get { return progressindicator; }
		}

		private System.Windows.Forms.Form ProgressIndicatorForm
		{
			// The as-cast gives null for any indicator that is not the progress form, which is how
			// AddTask decides whether to refresh.
			get { return ProgressIndicator as Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm; }
		}

		private StatusManager StatusManager
		{
			get { return statusmanager; }
		}

		private void AddTask(String stask)
		{
			AddTask(stask, 1);
		}

		/// <summary>
		/// Registers the task, advances the task counter, then begins it with the given step count;
		/// the form, if any, is repainted at once.
		/// </summary>
		private void AddTask(String stask, int steps)
		{
			ProgressIndicator.AddTask(stask);
			ProgressIndicator.IncrementTask();
			ProgressIndicator.BeginTask(steps);
			if ( ProgressIndicatorForm != null )
				ProgressIndicatorForm.Refresh();
		}

		private void IncrementTaskStep()
		{
			// Only advances for multi-step tasks; the single-step tasks that CreateNetworkParser
			// starts are finished by EndTask alone.
			if ( ProgressIndicator.Task.Steps > 1 )
				ProgressIndicator.IncrementStep();
		}

		private void EndTask()
		{
			ProgressIndicator.EndTask();
		}

		private void IncrementTask()
		{
			ProgressIndicator.IncrementTask();
		}

		private void RefreshForm()
		{
			if ( ProgressIndicator is System.Windows.Forms.Form )
				ProgressIndicatorForm.Refresh();
		}
		#endregion

		private object OwnerWindow
		{
			get { return m_objectOwnerWindow; }
		}
		#endregion

		#region Collections

		/// <summary>
		/// Created on first access and then kept for the builder's lifetime, so stations from an
		/// earlier build stay in the list.
		/// </summary>
		public IList PumpStationList
		{
			get
			{
				if (m_pumpStationList == null)
					m_pumpStationList = new ArrayList();
				return m_pumpStationList;
			}
		}

		public IDictionary PumpsInPumpStationListMap
		{
			get
			{
				if (m_pumpsInPumpStationListMap == null)
					m_pumpsInPumpStationListMap = new Hashtable();
				return m_pumpsInPumpStationListMap;
			}
		}

		/// <summary>
		/// Created on first access; filled by CombineParallelPumpsWithVirtualLinksIntoPumpStation
		/// and read by BuildConduitLinks.
		/// </summary>
		public IDictionary LinksVirtualOrChangedToVirtualMap
		{
			get
			{
				if (m_linksVirtualOrChangedToVirtualMap == null)
					m_linksVirtualOrChangedToVirtualMap = new Hashtable();
				return m_linksVirtualOrChangedToVirtualMap;
			}
		}

		/// <summary>
		/// Exposes the collected notifications; after a normal return it also holds the input
		/// data's notifications appended in the finally block.
		/// </summary>
		public IList UserNotificationList
		{
			get { return userNotificationList; }
		}

		#endregion

		#region Enums

		/// <summary>
		/// Cast to short for AddEdge, so it is the numeric values, not the names, that reach the
		/// network object.
		/// </summary>
		protected enum LinkTypeEnum : int
		{
			Edge_Pipe = 0,
			Edge_Pump = 1,
			Edge_Weir = 2,
			Edge_OrificeSideWeirCompositeOutlet = 3,
			Edge_NaturalChannel = 4,
			Edge_PondDownstreamNaturalChannel = 5,
			Edge_PumpSunctionPipe = 6,
			Edge_PressurePipe = 7,
			Edge_PondDownstreamShortFlatPipeOrChannel = 8,
		}

		/// <summary>
		/// Cast to short for AddNode; as with link types, only the numbers reach the network
		/// object.
		/// </summary>
		protected enum NodeTypeEnum : int
		{
			Node_Manhole = 0,
			Node_Outfall = 1,
			Node_StorageUnit = 2,
			Node_CrossSection = 3,
			Node_PumpSection = 4,
			Node_PressureJunction = 5,
		}

		#endregion
	}
}
