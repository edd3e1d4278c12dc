/*
 * Builds the storm-sewer connectivity graph for the active scenario. Nodes, directed nodes and
 * ponds become vertices, and active links other than gutters become edges between their topology
 * start and stop nodes. Pond, outlet-structure, headwall and boundary-element connections are then
 * added as internal edges with negative ids. BuildEdges only accepts an edge when both end nodes
 * are in existingNodeDic, which only BuildVertexes fills, so vertices have to be built first.
 * CreateNetworkForProfiling also turns inactive elements into vertices and keeps gutter and
 * lateral links out of the edges for that build.
 */
using System;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Network.Algorithm;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer;
using Syrofen.Network;
using Syrofen.NetworkBuilder;

namespace Syrofen.StormSewerProduct.Support.Network
{
    /// <summary>
    /// Internal edge ids count down from -1 and are reset at the start of each BuildEdges. Their
    /// lengths are kept in InternalEdgeIdToLengthDictionary.
    /// </summary>
    public class StormNetworkBuilder : StormSewerNetworkBuilderBase
    {
        //**************************************************************
        //* Begin member variables
        //**************************************************************
        IDictionary m_internalEdgeIdToLengthDictionary = new Hashtable();
        /// <summary>
        /// Cached on first read through ConduitManager and never reloaded afterwards.
        /// </summary>
        IDomainElementManager m_conduitManager;
        IDomainElementManager m_pressurePipeManager;
        IDomainElementManager m_pumpManager;
        /// <summary>
        /// Pond id to topology active flag, loaded on first use by PondIdIsActiveDictionary. Both
        /// the vertex pass and the pond edge passes read it.
        /// </summary>
        IHmIDToObjectDictionary m_pondIdIsActiveDictionary;
        /// <summary>
        /// Tap node id to its referenced link id, loaded on first use by
        /// TapNodeReferencedElementMap.
        /// </summary>
        IDictionary m_tapNodeReferencedElementMap;
        /// <summary>
        /// Next negative id for an internal edge. Reset sets it to -1 at the start of BuildEdges.
        /// </summary>
        int m_nextInternalEdgeId;
        /// <summary>
        /// Ids of links that BuildEdges skips. It is non-null only while CreateNetworkForProfiling
        /// is running.
        /// </summary>
        IHmIDToObjectDictionary m_linksToExcludeFromNetwork;
        /// <summary>
        /// When true, inactive elements are still added as vertices. Only CreateNetworkForProfiling
        /// sets it, and nothing in this class clears it.
        /// </summary>
        bool m_networkForProfiling;

        //**************************************************************
        //* Begin Constructor region
        //**************************************************************
        public StormNetworkBuilder(IDomainDataSet dataSet)
            : base(dataSet)
        {
        }

        /// <summary>
        /// Gathers the ids of every gutter and lateral link into an exclusion dictionary, then runs
        /// the normal CreateNetwork, so BuildEdges leaves those links out of the profiling network.
        /// </summary>
        public override HmiNetwork CreateNetworkForProfiling()
        {
            m_networkForProfiling = true;

            IDomainElementManager gutterManager = dataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager);
            // The ElementID field values give a dictionary keyed by gutter id, which BuildEdges
            // tests with Contains.
            m_linksToExcludeFromNetwork = (IHmIDToObjectDictionary)gutterManager.DomainElementField("ElementID").GetValues();

            HmIDCollection lateralIds = dataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).ElementIDs();
            foreach (int lateralId in lateralIds)
            {
                // Only the key matters, since the skip test in BuildEdges checks membership. Add
                // throws if a lateral id is already present as a key.
                m_linksToExcludeFromNetwork.Add(lateralId, lateralId);
            }

            try
            {
                return CreateNetwork();
            }
            finally
            {
                // Clearing in finally means later CreateNetwork calls on this builder include
                // those links again, even when building threw.
                m_linksToExcludeFromNetwork = null;
            }
        }

        #region Build Network

        /// <summary>
        /// Vertex order is nodes, then directed nodes, then ponds. existingNodeDic is replaced on
        /// every call, so it only reflects the current build.
        /// </summary>
        public override void BuildVertexes()
        {
            int count = NodeIdIsActiveDic.Count;
            // The capacity covers only the plain nodes. The table grows as directed nodes and
            // ponds are added.
            existingNodeDic = new Hashtable(count);
            BuildFromElementActiveDictionary(NodeIdIsActiveDic);
            BuildFromElementActiveDictionary(DirectedNodeIdIsActiveDic);
            // An id present in more than one of these dictionaries makes existingNodeDic.Add throw
            // on the second insert.
            BuildFromElementActiveDictionary(PondIdIsActiveDictionary);
        }

        public override void BuildEdges()
        {
            // Restarts the internal edge counter so the pond connections added at the end get ids
            // -1, -2, and so on.
            Reset();
            // Start and stop node ids come from the topology alternative that the active scenario
            // points to, not from the links' own fields.
            IScenario activeScenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            IAlternativeManager topolgyAltMgr = dataSet.AlternativeManager("HMIDataSetTopology");
            IAlternative topologyAlt = (IAlternative)topolgyAltMgr.Element(activeScenario.AlternativeID(topolgyAltMgr.AlternativeType().Id));
            IAlternativeRecord topologyRecord = topologyAlt.AlternativeRecord((int)DomainElementType.BaseLinkElementManager);
            IAlternativeRecordDataReader topologyReader = topologyRecord.GetDataReader(new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" });
            IDictionary startNodeDic = topologyReader.GetValues("HMITopologyStartNodeID");
            IDictionary stopNodeDic = topologyReader.GetValues("HMITopologyStopNodeID");

            IDictionaryEnumerator dicEnumerator = LinkIdIsActiveDic.GetEnumerator();
            while (dicEnumerator.MoveNext())
            {
                int linkId = (int)dicEnumerator.Key;
                // Inactive links and gutters never become edges in this pass, even when building
                // for profiling.
                if ((bool)dicEnumerator.Value && dataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
                {
                    // This holds the gutters and laterals gathered by CreateNetworkForProfiling.
                    if (m_linksToExcludeFromNetwork != null && m_linksToExcludeFromNetwork.Contains(linkId))
                        continue;

                    // Set when either the start or the stop node id is null. That link is then
                    // diverted to edgesWithoutEndNode below.
                    bool hasNullStartNode = false;
                    int startNode = 0;
                    int stopNode = 0;
                    //link without start node, add to list
                    object tempNode = startNodeDic[linkId];
                    // A missing entry leaves the id at 0 and only raises the flag.
                    if (tempNode != null)
                        startNode = (int)startNodeDic[linkId];
                    else
                        hasNullStartNode = true;

                    //link without stop node, add to list
                    tempNode = stopNodeDic[linkId];
                    if (tempNode != null)
                        stopNode = (int)stopNodeDic[linkId];
                    else
                        hasNullStartNode = true;

                    // A lateral attached to a tap node is reconnected to the node that
                    // NetworkConnectionHelper resolves from the tap's referenced element. The
                    // start end is examined only when the stop end is not a tap node.
                    if ((DomainElementType)DomainDataSet.DomainElementTypeID(linkId) == DomainElementType.LateralLinkElementManager)
                    {
                        if ((DomainElementType)DomainDataSet.DomainElementTypeID(stopNode) == DomainElementType.TapNodeElementManager)
                        {
                            // A null reference leaves the tap node itself as the end point.
                            object referencedElement = TapNodeReferencedElementMap[stopNode];
                            if (referencedElement != null)
                                stopNode = NetworkConnectionHelper.GetTapNodeReferencedNode(DomainDataSet, (int)referencedElement, startNodeDic, stopNodeDic);
                        }
                        else if ((DomainElementType)DomainDataSet.DomainElementTypeID(startNode) == DomainElementType.TapNodeElementManager)
                        {
                            object referencedElement = TapNodeReferencedElementMap[startNode];
                            if (referencedElement != null)
                                startNode = NetworkConnectionHelper.GetTapNodeReferencedNode(DomainDataSet, (int)referencedElement, startNodeDic, stopNodeDic);
                        }
                    }

                    // For example, if link 50 runs from node 10 to node 20 and node 20 was
                    // inactive, no vertex 20 exists in a normal build. Link 50 is then listed in
                    // edgesWithoutEndNode instead of being added to the network.
                    if (hasNullStartNode || !existingNodeDic.Contains(startNode) || !existingNodeDic.Contains(stopNode))
                    {
                        // The collection is created only when the first such link appears, so it
                        // stays null if every link has both ends present.
                        if (edgesWithoutEndNode == null)
                            edgesWithoutEndNode = new HmIDCollection();
                        edgesWithoutEndNode.Add(linkId);
                        continue;
                    }

                    // Link types not mapped in GetEdgeType give CalculationNotSupported rather
                    // than an error.
                    GarvivikEdgeTypes edgeType = GetEdgeType(linkId);
                    network.AddEdge(linkId, startNode, stopNode, (short)edgeType, (bool)dicEnumerator.Value);
                }
            }

            // Runs after all real links, so the internal edges draw their negative ids from the
            // counter reset above.
            AddPondEdgeConnections();
        }

        /// <summary>
        /// A search may start from any node type except a tap node.
        /// </summary>
        public override bool CanSearchStartAtNode(int domainElementTypeId)
        {
            if (domainElementTypeId == (int)DomainElementType.TapNodeElementManager)
                return false;
            return true;
        }

        /// <summary>
        /// Takes the base list of terminating elements and removes those that are inactive in the
        /// active topology. It also removes those whose boundary condition is BoundaryElementType,
        /// since those elements get an internal edge from their boundary element.
        /// </summary>
        public override HmIDCollection GetNetworkTerminatingElements()
        {
            IDomainElementManager outfallManager = base.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            IField outfallBoundaryTypeField = outfallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            IHmIDToObjectDictionary outfallBoundaryType = (IHmIDToObjectDictionary)outfallBoundaryTypeField.GetValues();

            IDomainElementManager headwallManager = base.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            IField headwallBoundaryTypeField = headwallManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");
            IHmIDToObjectDictionary headwallBoundaryType = (IHmIDToObjectDictionary)headwallBoundaryTypeField.GetValues();

            HmIDCollection terminatingElements = base.GetNetworkTerminatingElements();

            // Removal happens in place. After RemoveAt(2), hmidCount goes back to 1 and the loop
            // increment returns it to 2, so the element that shifted into slot 2 is still checked.
            for (int hmidCount = 0; hmidCount < terminatingElements.Count; hmidCount++)
            {
                int terminatingElementId = terminatingElements[hmidCount];
                int terminatingElementType = dataSet.DomainElementTypeID(terminatingElementId);
                IField parentPresentAltActiveField;

                //Remove terminating elements that aren't active
                if (dataSet.DomainElementTypeID(terminatingElementId) == (int)DomainElementType.PondElementManager)
                {
                    // Ponds read their active flag from the pond-typed field. All other elements
                    // use the field declared for the Scenario type.
                    parentPresentAltActiveField = dataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.PondElementManager);
                }
                else
                {
                    parentPresentAltActiveField = dataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.Scenario);
                }
                // The cast to bool throws if the field returns null for this id.
                if ((bool)parentPresentAltActiveField.GetValue(terminatingElementId) == false)
                {
                    terminatingElements.RemoveAt(hmidCount);
                    hmidCount--;
                    continue;
                }

                // This is true only for headwalls. Every other type, ponds included, is checked
                // against the outfall boundary types below.
                if (terminatingElementType != (int)DomainElementType.OutfallElementManager
                    && terminatingElementType == (int)DomainElementType.Headwall)
                {
                    if (headwallBoundaryType.Contains(terminatingElementId)
                        && (BoundaryConditionTypeEnum)headwallBoundaryType[terminatingElementId] == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        terminatingElements.RemoveAt(hmidCount);
                        hmidCount--;
                        continue;
                    }
                }
                else
                {
                    // An id with no outfall boundary entry, such as a pond, is kept.
                    if (outfallBoundaryType.Contains(terminatingElementId)
                        && (BoundaryConditionTypeEnum)outfallBoundaryType[terminatingElementId] == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        terminatingElements.RemoveAt(hmidCount);
                        hmidCount--;
                    }
                }
            }

            return terminatingElements;
        }

        /// <summary>
        /// Lengths of the internal pond and boundary edges, keyed by their negative ids.
        /// </summary>
        public IDictionary InternalEdgeIdToLengthDictionary
        {
            get { return m_internalEdgeIdToLengthDictionary; }
        }

        protected override DomainElementType BaseDirectedNodeType
        {
            get { return DomainElementType.BaseDirectedNodeElementManager; }
        }

        /// <summary>
        /// Ponds count as terminating elements in addition to the base types, which lets the base
        /// GetNetworkTerminatingElements return them.
        /// </summary>
        protected override HmIDCollection NetworkTerminatingElementTypes
        {
            get
            {
                HmIDCollection terminatingTypes = base.NetworkTerminatingElementTypes;
                terminatingTypes.Add((int)DomainElementType.PondElementManager);
                return terminatingTypes;
            }
        }

        //**************************************************************
        //* Begin private method region
        //**************************************************************
        void BuildFromElementActiveDictionary(IDictionary elementActiveDic)
        {

            // Adds one vertex per element in the dictionary. Outside profiling, only active
            // elements are added. Every added id is also recorded in existingNodeDic for the edge
            // pass.
            IDictionaryEnumerator dicEnumerator = elementActiveDic.GetEnumerator();
            // Built at most once per call, and only if a vertex of type
            // JunctionWithNoDownstreamTopologyLink turns up.
            IDictionary edgeIdMap = null;

            while (dicEnumerator.MoveNext())
            {
                int elementId = (int)dicEnumerator.Key;
                bool isActive = (bool)dicEnumerator.Value;
                //Need to add all elements to the network if building a train of links/nodes for profiling.
                //This will allow for profiling of links/nodes that are not currently active.
                if (!isActive && !m_networkForProfiling)
                    continue;

                GarvivikVertexTypes vertexType = GetVertexType(elementId);

                // The active flag is passed through, so a profiling network can tell which of its
                // vertices are inactive.
                Network.AddVertex(elementId, (short)vertexType, isActive);
                // A Hashtable throws on a duplicate key, so an id repeated across the vertex
                // dictionaries stops the build here.
                existingNodeDic.Add(elementId, true);
                // Every vertex gets vertex data, but OutgoingEdge is filled only for the junction
                // type below.
                HmiGarvivikVertexData vertexData = new HmiGarvivikVertexData();
                //Only store the outgoing link for junctions with no associated downstream topological link.
                if (vertexType == GarvivikVertexTypes.JunctionWithNoDownstreamTopologyLink)
                {
                    if (edgeIdMap == null)
                    {
                        // A storm model's pump is a point node (137, 139), which holds no HMITopologyDownstreamLinkID:
                        // its outgoing link is the link it starts, read from the links' start nodes.
                        edgeIdMap = new Hashtable();
                        // Inverts the links' start nodes into a start node to link map. If several
                        // links start at one node, the one enumerated last wins.
                        foreach (DictionaryEntry link in GetAlternativeField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager).GetValues())
                            if (link.Value != null) edgeIdMap[link.Value] = link.Key;
                    }

                    object downstreamLinkId = edgeIdMap[elementId];
                    // For example, if link 300 starts at node 40, then edgeIdMap[40] is 300 and
                    // OutgoingEdge becomes 300. A node that starts no link gets 0.
                    vertexData.OutgoingEdge = (downstreamLinkId == null) ? 0 : (int)downstreamLinkId;
                }
                Network.SetVertexData(elementId, vertexData);
            }
        }

        GarvivikEdgeTypes GetEdgeType(int id)
        {
            // The cast throws if the id has no entry in ElementIdElementTypeDic.
            DomainElementType elementType = (DomainElementType)ElementIdElementTypeDic[id];

            // Conduits, culverts, channels and laterals become gravity pipes and pressure pipes
            // become pressure pipes. Any other link type is marked CalculationNotSupported.
            switch (elementType)
            {
                case DomainElementType.ConduitElementManager:
                case DomainElementType.Culvert:
                    return GarvivikEdgeTypes.GravityPipe;

                case DomainElementType.PressurePipeElementManager:
                    return GarvivikEdgeTypes.PressurePipe;

                case DomainElementType.ChannelElementManager:
                    return GarvivikEdgeTypes.GravityPipe;

                case DomainElementType.LateralLinkElementManager:
                    return GarvivikEdgeTypes.GravityPipe;

                default:
                    return GarvivikEdgeTypes.CalculationNotSupported;
            }
        }

        /// <summary>
        /// Maps an element's domain type to a vertex type. An unmapped type throws, which aborts
        /// the whole vertex pass.
        /// </summary>
        GarvivikVertexTypes GetVertexType(int id)
        {

            DomainElementType elementType = (DomainElementType)ElementIdElementTypeDic[id];
            switch (elementType)
            {
                case DomainElementType.HmHydraulicNode:
                    return GarvivikVertexTypes.Free;

                case DomainElementType.ManholeElementManager:
                case DomainElementType.Outlet:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.CrossSectionNodeElementManager:
                    return GarvivikVertexTypes.Free;

                case DomainElementType.StageStorageCurve:
                    return GarvivikVertexTypes.Pond;

                case DomainElementType.PumpElementManager:
                    return GarvivikVertexTypes.JunctionWithNoDownstreamTopologyLink;

                case DomainElementType.OutfallElementManager:
                    return GarvivikVertexTypes.Outfall;

                case DomainElementType.Junction:
                    return GarvivikVertexTypes.Junction;

                case DomainElementType.Diversion:
                    return GarvivikVertexTypes.DiversionSplitter;

                case DomainElementType.Headwall:
                    // A headwall's role comes from its derived boundary type result: Outlet makes
                    // it an outfall, any other value makes it free. The cast needs a non-null
                    // result for the id.
                    IField boundaryTypeField = DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    int boundaryCondition = (int)boundaryTypeField.GetValue(id);
                    if (boundaryCondition == (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Outlet)
                        return GarvivikVertexTypes.Outfall;
                    return GarvivikVertexTypes.Free;

                case DomainElementType.PondElementManager:
                    return GarvivikVertexTypes.Pond;

                case DomainElementType.OperationalNode:
                    return GarvivikVertexTypes.JunctionWithNoDownstreamTopologyLink;

                case DomainElementType.PressurePipeDiversion:
                    return GarvivikVertexTypes.DiversionSplitter;

                default:
                    throw new System.ApplicationException("Not supported node type");
            }

        }

        /// <summary>
        /// All three passes draw ids from the same counter, so this call order fixes which negative
        /// ids each kind of connection receives.
        /// </summary>
        private void AddPondEdgeConnections()
        {
            //Add the connection from the outlet structure connectivity.
            AddEdgesFromPondToOutletStructure();

            //Add the connection from the Boundary Element connectivity.
            AddEdgesFromBoundaryElementConnections();

            //Add the connection from the Pond to Headwall connectivity.
            AddEdgesFromPondToHeadwall();
        }

        /// <summary>
        /// Each outlet structure is keyed by its own id and holds an upstream pond id. An edge from
        /// the pond to the structure is added only when both the structure and the pond are present
        /// and active.
        /// </summary>
        private void AddEdgesFromPondToOutletStructure()
        {
            IDomainElementManager outletStructureManager = dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
            IField physicalUpstreamPondIdField = outletStructureManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            IHmIDToObjectDictionary outletStructureToUpstreamPondIdDictionary = (IHmIDToObjectDictionary)physicalUpstreamPondIdField.GetValues();

            IHmIDToObjectDictionaryEnumerator outletEnumerator = outletStructureToUpstreamPondIdDictionary.GetEnumerator();
            while (outletEnumerator.MoveNext())
            {
                // Structures with no upstream pond, or with a pond id that no longer exists in the
                // data set, are skipped.
                if (outletEnumerator.Value == null)
                    continue;
                if (!DomainDataSet.Exists((int)outletEnumerator.Value))
                    continue;

                int storageNodeId = outletEnumerator.Int32Key;
                int pondId = (int)outletEnumerator.Value;
                //Add the pond links between the storage node and the pond if they are present.
                if (NodeIdIsActiveDic.Contains(storageNodeId) && (bool)NodeIdIsActiveDic[storageNodeId]
                    && PondIdIsActiveDictionary.Contains(pondId) && (bool)PondIdIsActiveDictionary[pondId])
                {
                    AddInternalEdge(pondId, storageNodeId, GarvivikEdgeTypes.CalculationNotSupported, (bool)PondIdIsActiveDictionary[pondId]);
                }
            }
        }

        private void AddEdgesFromBoundaryElementConnections()
        {
            AddEdgesFromBoundaryElementConnectionType((int)DomainElementType.OutfallElementManager);
            AddEdgesFromBoundaryElementConnectionType((int)DomainElementType.Headwall);
        }

        /// <summary>
        /// Adds an edge from a headwall's upstream pond to the headwall, under the same rule as
        /// outlet structures: both must be present and active.
        /// </summary>
        private void AddEdgesFromPondToHeadwall()
        {
            IDomainElementManager headwallManager = dataSet.DomainElementManager((int)DomainElementType.Headwall);
            IDomainElementManager pondManager = dataSet.DomainElementManager((int)DomainElementType.PondElementManager);
            IField headwallIsPhysicalUpstreamPondIdField = headwallManager.DomainElementField("Physical_UpstreamPondID", "Physical");
            IHmIDToObjectDictionary headwallToUpstreamPondIdDictionary = (IHmIDToObjectDictionary)headwallIsPhysicalUpstreamPondIdField.GetValues();

            IHmIDToObjectDictionaryEnumerator headwallId = headwallToUpstreamPondIdDictionary.GetEnumerator();
            while (headwallId.MoveNext())
            {
                if (headwallId.Value == null)
                    continue;
                // Here the pond must exist in the pond manager, not merely somewhere in the data
                // set.
                if (!pondManager.Exists((int)headwallId.Value))
                    continue;

                int storageNodeId = headwallId.Int32Key;
                int pondId = (int)headwallId.Value;
                //Add the pond links between the pond and the headwall if the storage node and pond are present.
                if (NodeIdIsActiveDic.Contains(storageNodeId) && (bool)NodeIdIsActiveDic[storageNodeId]
                    && PondIdIsActiveDictionary.Contains(pondId) && (bool)PondIdIsActiveDictionary[pondId])
                {
                    AddInternalEdge(pondId, storageNodeId, GarvivikEdgeTypes.CalculationNotSupported, (bool)PondIdIsActiveDictionary[pondId]);
                }
            }
        }

        /// <summary>
        /// For every element of the given type whose boundary condition is BoundaryElementType,
        /// adds an edge from its boundary element to it. The terminating element must be an active
        /// node, and the boundary element may be either an active node or an active pond.
        /// </summary>
        private void AddEdgesFromBoundaryElementConnectionType(int domainElementTypeId)
        {
            IField boundaryConditionTypeField = dataSet.FieldManager.DomainElementField("BoundaryConditionType", (int)AlternativeType.BoundaryConditionAlternative, domainElementTypeId);
            IField boundaryElementIdField = dataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", (int)AlternativeType.BoundaryConditionAlternative, domainElementTypeId);

            IHmIDToObjectDictionary boundaryConditionTypeDictionary = (IHmIDToObjectDictionary)boundaryConditionTypeField.GetValues();
            IHmIDToObjectDictionary boundaryElementIdDictionary = (IHmIDToObjectDictionary)boundaryElementIdField.GetValues();

            IHmIDToObjectDictionaryEnumerator elementId = boundaryConditionTypeDictionary.GetEnumerator();
            while (elementId.MoveNext())
            {
                int terminatingElementId = elementId.Int32Key;
                // The enum cast throws if the boundary condition value is null.
                BoundaryConditionTypeEnum terminatingElementsBoundaryCondition = (BoundaryConditionTypeEnum)elementId.Value;
                if (terminatingElementsBoundaryCondition != BoundaryConditionTypeEnum.BoundaryElementType)
                    continue;

                if (boundaryElementIdDictionary[terminatingElementId] == null)
                    continue;
                //This must be initialized after the null check above
                if (!dataSet.Exists((int)boundaryElementIdDictionary[terminatingElementId]))
                    continue;

                // The id is read only after the checks above, so the cast never meets a null
                // value.
                int upstreamPondElementId = (int)boundaryElementIdDictionary[terminatingElementId];

                if (NodeIdIsActiveDic.Contains(terminatingElementId) && (bool)NodeIdIsActiveDic[terminatingElementId])
                {
                    if ((NodeIdIsActiveDic.Contains(upstreamPondElementId) &&
                         (bool)NodeIdIsActiveDic[upstreamPondElementId]) ||
                        (PondIdIsActiveDictionary.Contains(upstreamPondElementId) &&
                         (bool)PondIdIsActiveDictionary[upstreamPondElementId]))
                    {
                        // The edge's active flag comes from IsElementActive, which checks the pond
                        // flag first. An id marked active as a node but inactive as a pond
                        // therefore produces an inactive edge.
                        AddInternalEdge(upstreamPondElementId, terminatingElementId,
                                        GarvivikEdgeTypes.CalculationNotSupported, IsElementActive(upstreamPondElementId));
                    }
                }
            }
        }

        /// <summary>
        /// Lookup order is ponds, plain nodes, then directed nodes, and the first dictionary
        /// containing the id decides. An id in none of them counts as inactive.
        /// </summary>
        private bool IsElementActive(int elementId)
        {
            if (PondIdIsActiveDictionary.Contains(elementId))
                return (bool)PondIdIsActiveDictionary[elementId];
            if (NodeIdIsActiveDic.Contains(elementId))
                return (bool)NodeIdIsActiveDic[elementId];
            if (DirectedNodeIdIsActiveDic.Contains(elementId))
                return (bool)DirectedNodeIdIsActiveDic[elementId];

            return false;
        }

        /// <summary>
        /// Post-decrement returns the current value and then lowers it. After Reset, successive
        /// calls give -1, -2, -3.
        /// </summary>
        private int GetNextInternalEdgeId()
        {
            return m_nextInternalEdgeId--;
        }

        private void Reset()
        {
            m_nextInternalEdgeId = -1;
        }

        private void AddInternalEdge(int startNodeId, int stopNodeId, GarvivikEdgeTypes edgeType, bool isActive)
        {
            //Since these edges have no correspond element id, assign the element as a negative value.
            int edgeId = GetNextInternalEdgeId();
            network.AddEdge(edgeId, startNodeId, stopNodeId, (short)edgeType, isActive);
            // The length is stored beside the edge, because internal edges have no element to read
            // one from.
            m_internalEdgeIdToLengthDictionary[edgeId] = CalculateInternalEdgeLength(startNodeId, stopNodeId);
        }

        /// <summary>
        /// Returns 0 for any pair, so every internal edge is recorded with zero length.
        /// </summary>
        private double CalculateInternalEdgeLength(int startNodeId, int stopNodeId)
        {
            return 0;
        }

        IDomainElementManager ConduitManager
        {
            get
            {
                if (m_conduitManager == null)
                {
                    m_conduitManager = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                }
                return m_conduitManager;
            }
        }

        IDomainElementManager PressurePipeManager
        {
            get
            {
                if (m_pressurePipeManager == null)
                {
                    m_pressurePipeManager = dataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);
                }
                return m_pressurePipeManager;
            }
        }

        IDomainElementManager PumpManager
        {
            get
            {
                if (m_pumpManager == null)
                {
                    m_pumpManager = dataSet.DomainElementManager((int)DomainElementType.PumpElementManager);
                }
                return m_pumpManager;
            }
        }

        /// <summary>
        /// Loaded once per builder and never reset here, so later builds reuse the pond flags read
        /// the first time.
        /// </summary>
        IHmIDToObjectDictionary PondIdIsActiveDictionary
        {
            get
            {
                if (m_pondIdIsActiveDictionary == null)
                {
                    IField pondTopologyIsActiveField = GetAlternativeField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative, DomainElementType.PondElementManager);
                    m_pondIdIsActiveDictionary = (IHmIDToObjectDictionary)pondTopologyIsActiveField.GetValues();
                }
                return m_pondIdIsActiveDictionary;
            }
        }

        /// <summary>
        /// Read once from the topology alternative and kept for the life of the builder.
        /// </summary>
        private IDictionary TapNodeReferencedElementMap
        {
            get
            {
                if (m_tapNodeReferencedElementMap == null)
                {
                    IField tapNodeReferencedLinkID = GetAlternativeField("HMITopologyReferenceNodeLinkID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.TapNodeElementManager);
                    m_tapNodeReferencedElementMap = tapNodeReferencedLinkID.GetValues();
                }
                return m_tapNodeReferencedElementMap;
            }
        }

        #endregion
    }
}
