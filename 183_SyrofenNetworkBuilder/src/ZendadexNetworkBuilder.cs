/*
 * Builds a sewer network whose vertices are the active nodes, directed nodes and ponds. Its edges
 * are links whose start and stop nodes come from the active scenario's topology alternative. While
 * building vertices it skips outfalls with a BoundaryElement condition and pond outlet structures,
 * including headwalls classified that way, and records which element each one stands for.
 * GetRealNodeId later redirects link ends through those maps and through tap node references, so
 * BuildVertexes must run before BuildEdges. Links that cannot be placed go into the base problem
 * collections or PressurePipesConnectedToBoundaryElementTypeOutfall.
 */
namespace Syrofen.NetworkBuilder
{
    using System;
    using System.Collections;
    using Syrofen.Support.Support;
    using Syrofen.Domain;
    using Syrofen.NetworkBuilder.Zendadex;
    using Syrofen.Domain.ModelingObjects;
    
    public class ZendadexNetworkBuilder : StormSewerNetworkBuilderBase
    {
        protected IDomainElementManager conduitMan;
        
        protected IDomainElementManager pressurePipeMan;
        
        protected IDictionary isDiversionDic;
        
        /// <summary>
        /// Outfall or headwall ID mapped to the element named by its BoundaryElementType_ElementID
        /// field. It is filled only for BoundaryElement outfalls, which get no vertex of their own.
        /// </summary>
        IDictionary outfallIdToPondOrOtherNodeIdDic;
        
        /// <summary>
        /// Pond outlet structure or pond-outlet headwall ID mapped to its upstream pond ID. These
        /// elements get no vertex of their own.
        /// </summary>
        IDictionary pondOutletStructureToPondIdDic;
        
        /// <summary>
        /// Tap node ID mapped to the referenced link or node ID, which may be null. Loaded once by
        /// TapNodeReferencedElementDic.
        /// </summary>
        IDictionary tapNodeReferencedElementDic;
        
        /// <summary>
        /// Pressure pipes with an end on a BoundaryElement outfall. Null until the first one is
        /// found.
        /// </summary>
        HmIDCollection pressurePipesConnectedToBoundaryElementTypeOutfall;
        
        public ZendadexNetworkBuilder(IDomainDataSet dataSet) : 
                base(dataSet)
        {
            // Both maps are filled with Hashtable.Add and never cleared, so BuildVertexes can run
            // only once per builder, because a second run throws on the repeated keys. The
            // capacity is the element count of each manager.
            this.outfallIdToPondOrOtherNodeIdDic = new Hashtable(this.dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).Count);
            this.pondOutletStructureToPondIdDic = new Hashtable(this.dataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager).Count);
        }
        
        public HmIDCollection PressurePipesConnectedToBoundaryElementTypeOutfall
        {
            get
            {
                return this.pressurePipesConnectedToBoundaryElementTypeOutfall;
            }
        }
        
        public override void BuildVertexes()
        {
            // Sized from the node count only. Entries for directed nodes and ponds grow the table.
            int numNodes = this.NodeIdIsActiveDic.Count;
            this.existingNodeDic = new Hashtable(numNodes);
            // Order is nodes, directed nodes, then ponds. An element present in more than one
            // dictionary would hit existingNodeDic.Add twice and throw.
            this.BuildFromElementActiveDictionary(this.NodeIdIsActiveDic);
            this.BuildFromElementActiveDictionary(this.DirectedNodeIdIsActiveDic);
            this.BuildFromElementActiveDictionary(this.PondIdIsActiveDic);
            return ;
        }
        
        public override void BuildEdges()
        {
            IScenario activeScenario = ((IScenario)(this.dataSet.ScenarioManager.Element(this.dataSet.ScenarioManager.ActiveScenarioID)));
            IAlternativeManager alternativeManager = this.dataSet.AlternativeManager("HMIDataSetTopology");
            IAlternative topologyAlt = ((IAlternative)(alternativeManager.Element(activeScenario.AlternativeID(alternativeManager.AlternativeType().Id))));
            IAlternativeRecord alternativeRecord = topologyAlt.AlternativeRecord((int)DomainElementType.ConduitElementManager);
            IAlternativeRecordDataReader reader = alternativeRecord.GetDataReader(new string[] {
                        "HMITopologyStartNodeID",
                        "HMITopologyStopNodeID"});
            // Read from the conduit element type's alternative record and indexed by link ID for
            // each link in LinkIdIsActiveDic. GetRealNodeId also uses both maps to follow tap node
            // references.
            IDictionary startIdDic = reader.GetValues("HMITopologyStartNodeID");
            IDictionary stopIdDic = reader.GetValues("HMITopologyStopNodeID");
            IDictionaryEnumerator IdIsActiveEnumerator = LinkIdIsActiveDic.GetEnumerator();
            while (IdIsActiveEnumerator.MoveNext())
            {
                int linkId = (int)IdIsActiveEnumerator.Key;
                bool isActive = (bool)IdIsActiveEnumerator.Value;
                bool startOrStopNulll = false;
                int startNodeId = 0;
                int stopNodeId = 0;
                // The raw end IDs are kept because redirection can replace an outfall with another
                // element, and the pressure pipe check below needs the original outfall.
                int directStartNodeId = 0;
                int directStopNodeId = 0;
                object startNodeIdObj = startIdDic[linkId];
                if (startNodeIdObj != null) {
                    startNodeId = (int)startIdDic[linkId];
                    directStartNodeId = startNodeId;
                    // Example: a conduit starting at pond outlet structure 8, whose upstream pond
                    // is 4, gets start node 4.
                    startNodeId = GetRealNodeId(startNodeId, startIdDic, stopIdDic);
                } else {
                    startOrStopNulll = true;
                }
                
                object endNodeIdObj = stopIdDic[linkId];
                if (endNodeIdObj != null) {
                    stopNodeId = (int)stopIdDic[linkId];
                    directStopNodeId = stopNodeId;
                    stopNodeId = GetRealNodeId(stopNodeId, startIdDic, stopIdDic);
                } else {
                    startOrStopNulll = true;
                }
                
                // A missing end sends the link to edgesWithoutEndNode, and so does an end that is
                // not a vertex: inactive, redirected to a non-vertex, or returned as 0 by
                // GetRealNodeId. A 0 fails this test unless an element with ID 0 was added as a
                // vertex.
                if ((startOrStopNulll ||
                            (!existingNodeDic.Contains(startNodeId) ||
                            !existingNodeDic.Contains(stopNodeId)))) {
                    if (edgesWithoutEndNode == null) {
                        edgesWithoutEndNode = new HmIDCollection();
                    }
                    edgesWithoutEndNode.Add(linkId);
                    continue;
                }
                // Pressure pipes with an outfall carrying a BoundaryElement condition at either
                // raw end are recorded, but unlike the cases above they still become edges.
                // Example: pipe 10 runs from wet well 5 to such an outfall 7, which references
                // manhole 3, so it is added from 5 to 3 and also listed.
                if ((((DomainElementType)(this.ElementIdElementTypeDic[linkId])) == DomainElementType.PressurePipeElementManager)) {
                    bool isOutfallTypeBoundaryElement = false;
                    if ((((DomainElementType)(this.ElementIdElementTypeDic[directStartNodeId])) == DomainElementType.OutfallElementManager)) {
                        isOutfallTypeBoundaryElement = this.CheckIfOutfallIsBoundaryElementType(directStartNodeId);
                    }
                    
                    // The stop end is checked only if the start end did not already qualify.
                    if (!isOutfallTypeBoundaryElement && (((DomainElementType)(this.ElementIdElementTypeDic[directStopNodeId])) == DomainElementType.OutfallElementManager)) {
                        isOutfallTypeBoundaryElement = this.CheckIfOutfallIsBoundaryElementType(directStopNodeId);
                    }
                    
                    if (isOutfallTypeBoundaryElement) {
                        if (pressurePipesConnectedToBoundaryElementTypeOutfall == null) {
                            pressurePipesConnectedToBoundaryElementTypeOutfall = new HmIDCollection();
                        }
                        pressurePipesConnectedToBoundaryElementTypeOutfall.Add(linkId);
                    }
                }
                
                // GetEdgeType throws for link types it does not list, which stops the whole build.
                ZendadexEdgeTypes type = this.GetEdgeType(linkId);
                // Gutter links are skipped without being recorded.
                if ((type != ZendadexEdgeTypes.Gutter)) {
                    // After redirection the two ends can coincide. Example: a conduit from pond
                    // outlet structure 8 into its own pond 4 has both ends at 4, so it is listed
                    // in edgesWithSameStartStopNode and not added. Only active links are tested,
                    // so an inactive self-loop is still added.
                    if (((startNodeId == stopNodeId) && (bool)IdIsActiveEnumerator.Value)) {
                        if (edgesWithSameStartStopNode == null) {
                            edgesWithSameStartStopNode = new HmIDCollection();
                        }
                        edgesWithSameStartStopNode.Add(linkId);
                        continue;
                    }
                    // network is non-null here. A link gets this far only if both ends are in
                    // existingNodeDic, and every entry there was added together with a vertex
                    // through the Network property.
                    this.network.AddEdge(linkId, startNodeId, stopNodeId, ((short)(type)), isActive);
                }
            }
        }
        
        /// <summary>
        /// Covers types whose enum value lies from ManholeElementManager through Transition, except
        /// channel, catchment, regulator, pond outlet structure, pond and gutter link, plus five
        /// types listed outside that test. The test depends on the numeric order of
        /// DomainElementType.
        /// </summary>
        public override bool CanSearchStartAtNode(int domainElementTypeId)
        {
            DomainElementType id = ((DomainElementType)(domainElementTypeId));
            if (((((int)(id)) >= ((int)(DomainElementType.ManholeElementManager))) 
                        && (((int)(id)) <= ((int)(DomainElementType.Transition))) 
                        && (((int)(id)) != ((int)(DomainElementType.ChannelElementManager))) 
                        && (((int)(id)) != ((int)(DomainElementType.CatchmentElementManager))) 
                        && (((int)(id)) != ((int)(DomainElementType.Regulator))) 
                        && (((int)(id)) != ((int)(DomainElementType.PondOutletStructureElementManager))) 
                        && (((int)(id)) != ((int)(DomainElementType.PondElementManager))) 
                        && (((int)(id)) != ((int)(DomainElementType.GutterLinkElementManager)))) 
                    || (((int)(id)) == ((int)(DomainElementType.ManholeTank))) 
                    || (((int)(id)) == ((int)(DomainElementType.PumpElementManager))) 
                    || (((int)(id)) == ((int)(DomainElementType.VariableSpeedPumpBatteryElementManager))) 
                    || (((int)(id)) == ((int)(DomainElementType.AirValveElementManager))) 
                    || (((int)(id)) == ((int)(DomainElementType.SosManhole)))) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Adds a vertex for each active element of the dictionary unless the element is
        /// redirected. Inactive elements are skipped entirely, so links to them later fail the
        /// existingNodeDic test.
        /// </summary>
        void BuildFromElementActiveDictionary(IDictionary elementActiveDic)
        {
            IDictionaryEnumerator enumerator = elementActiveDic.GetEnumerator();
            while (enumerator.MoveNext()) {
                int elementId = ((int)(enumerator.Key));
                bool isActive = ((bool)(enumerator.Value));
                if (isActive) {
                    int elementType = this.DomainDataSet.DomainElementTypeID(elementId);
                    // Computed before the redirect checks, so an unsupported element type throws
                    // even when the element would not become a vertex.
                    ZendadexVertexTypes nodeType = this.GetVertexType(elementId);
                    bool isOutfall = false;
                    bool isPondOutletStructure = false;
                    // A headwall's stored HeadwallBoundaryType result decides how it is treated.
                    // PondInlet and Outlet behave as outfalls, PondOutlet as a pond outlet
                    // structure, and any other value as an ordinary vertex.
                    if ((elementType == ((int)(DomainElementType.Headwall)))) {
                        IField field = this.DomainDataSet.DomainElementManager(elementType).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                        int value = ((int)(field.GetValue(elementId)));
                        switch (((HeadwallNetworkConnectionType)(value))) {
                            case HeadwallNetworkConnectionType.PondInlet:
                            case HeadwallNetworkConnectionType.Outlet:
                                isOutfall = true;
                                break;
                            case HeadwallNetworkConnectionType.PondOutlet:
                                isPondOutletStructure = true;
                                break;
                        }
                    }
                    
                    // Only a BoundaryElement condition redirects. An outfall-like element with any
                    // other condition falls through and becomes a vertex of type Outfall.
                    if ((isOutfall || (elementType == ((int)(DomainElementType.OutfallElementManager))))) {
                        IField boundaryConditionTypeField = this.DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", ((int)(DomainElementType.OutfallElementManager)), elementType);
                        if ((((int)(boundaryConditionTypeField.GetValue(elementId))) == ((int)(DomainElementBoundaryConditionTypes.BoundaryElement)))) {
                            ReferenceField boundaryElementField = new ReferenceField(this.DomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", ((int)(DomainElementType.OutfallElementManager)), elementType) as IEditField);
                            int referencedElementId = ((int)(boundaryElementField.GetValue(elementId)));
                            // Example: outfall 7 referencing manhole 3 stores 7 to 3, and every
                            // link end at 7 is later moved to 3.
                            this.outfallIdToPondOrOtherNodeIdDic.Add(elementId, referencedElementId);
                            continue;
                        }
                    }
                    
                    // Pond outlet structures are always redirected to their upstream pond,
                    // whatever their boundary condition.
                    if ((isPondOutletStructure || (elementType == ((int)(DomainElementType.PondOutletStructureElementManager))))) {
                        DomainReferenceField pondField = new DomainReferenceField(this.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", ((int)(AlternativeType.PhysicalAlternative)), elementType) as IEditField);
                        int pondId = ((int)pondField.GetValue(elementId));
                        this.pondOutletStructureToPondIdDic.Add(elementId, pondId);
                        continue;
                    }
                    
                    this.Network.AddVertex(elementId, ((short)(nodeType)), isActive);
                    this.existingNodeDic.Add(elementId, true);
                }
            }
        }
        
        /// <summary>
        /// Conduits are DiversionLink when IsDiversionDic flags them and GravityPipe otherwise, as
        /// are channels and culverts. Any type not listed throws ApplicationException.
        /// </summary>
        ZendadexEdgeTypes GetEdgeType(int id)
        {
            DomainElementType elementType = ((DomainElementType)(this.ElementIdElementTypeDic[id]));
            switch (elementType) {
                case DomainElementType.PressurePipeElementManager:
                    return ZendadexEdgeTypes.PressurePipe;
                case DomainElementType.ChannelElementManager:
                    return ZendadexEdgeTypes.GravityPipe;
                case DomainElementType.ConduitElementManager:
                    if (((bool)(this.IsDiversionDic[id]))) {
                        return ZendadexEdgeTypes.DiversionLink;
                    }
                    return ZendadexEdgeTypes.GravityPipe;
                case DomainElementType.Culvert:
                    return ZendadexEdgeTypes.GravityPipe;
                case DomainElementType.GutterLinkElementManager:
                    return ZendadexEdgeTypes.Gutter;
                default:
                    throw new System.ApplicationException("Wrong edge type.");
            }
        }
        
        /// <summary>
        /// Several node kinds, including ponds, regulators and Idaho junctions, share Manhole. For
        /// headwalls the stored HeadwallBoundaryType picks Outfall, PondOutletStructure or, for any
        /// other value, Transition. Unlisted types throw.
        /// </summary>
        ZendadexVertexTypes GetVertexType(int id)
        {
            DomainElementType elementType = ((DomainElementType)(this.ElementIdElementTypeDic[id]));
            switch (elementType) {
                case DomainElementType.Headwall:
                    IField field = this.DomainDataSet.DomainElementManager(((int)(elementType))).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    int value = ((int)(field.GetValue(id)));
                    switch (((HeadwallNetworkConnectionType)(value))) {
                        case HeadwallNetworkConnectionType.PondInlet:
                        case HeadwallNetworkConnectionType.Outlet:
                            return ZendadexVertexTypes.Outfall;
                        case HeadwallNetworkConnectionType.PondOutlet:
                            return ZendadexVertexTypes.PondOutletStructure;
                        default:
                            return ZendadexVertexTypes.Transition;
                    }
                case DomainElementType.ManholeElementManager:
                    return ZendadexVertexTypes.Manhole;
                case DomainElementType.Transition:
                    return ZendadexVertexTypes.Transition;
                case DomainElementType.WetWellElementManager:
                    return ZendadexVertexTypes.WetWell;
                case DomainElementType.PumpElementManager:
                    return ZendadexVertexTypes.Pump;
                case DomainElementType.OutfallElementManager:
                    return ZendadexVertexTypes.Outfall;
                case DomainElementType.PressureJunctionElementManager:
                    return ZendadexVertexTypes.PressureJunction;
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    return ZendadexVertexTypes.PumpBattery;
                case DomainElementType.AirValveElementManager:
                    return ZendadexVertexTypes.AirValve;
                case DomainElementType.IdahoJunctionElementManager:
                    return ZendadexVertexTypes.Manhole;
                case DomainElementType.PondElementManager:
                    return ZendadexVertexTypes.Manhole;
                case DomainElementType.Regulator:
                    return ZendadexVertexTypes.Manhole;
                case DomainElementType.PondOutletStructureElementManager:
                    return ZendadexVertexTypes.PondOutletStructure;
                case DomainElementType.SosManhole:
                    return ZendadexVertexTypes.Manhole;
                default:
                    throw new System.ApplicationException("Not supported node type");
            }
        }
        
        /// <summary>
        /// Resolves a link end in one step, trying the outfall map, then the pond outlet map, then
        /// tap node references. The result is not fed back through the maps, so an outfall that
        /// references a pond outlet structure ends at that structure. Returns 0 for a tap node that
        /// cannot be resolved, and the ID unchanged when no rule applies.
        /// </summary>
        int GetRealNodeId(int nodeId, IDictionary startIdDic, IDictionary stopIdDic)
        {
            if (this.outfallIdToPondOrOtherNodeIdDic.Contains(nodeId)) {
                return ((int)(this.outfallIdToPondOrOtherNodeIdDic[nodeId]));
            }
            
            if (this.pondOutletStructureToPondIdDic.Contains(nodeId)) {
                return ((int)(this.pondOutletStructureToPondIdDic[nodeId]));
            }
            
            if (this.TapNodeReferencedElementDic.Contains(nodeId)) {
                object refElementId = this.TapNodeReferencedElementDic[nodeId];
                // A tap node with no reference is recorded through the property, which creates the
                // collection on demand.
                if (refElementId == null) {
                    this.TapNodeWithoutReferencedElement.Add(nodeId);
                    return 0;
                }
                int refElementId_Int = ((int)(refElementId));
                int refElementTypeId = this.DomainDataSet.DomainElementTypeID(refElementId_Int);
                // For a conduit or channel, the tap node takes that link's start node, or its stop
                // node when the start is a pond outlet structure or outfall. Example: tap 30
                // referencing conduit 12, which runs from outfall 7 to manhole 9, resolves to 9.
                // The node returned is a raw ID and is not redirected again.
                if (refElementTypeId == ((int)(DomainElementType.ConduitElementManager))
                            || refElementTypeId == ((int)(DomainElementType.ChannelElementManager))) {
                    object startNodeId = startIdDic[refElementId_Int];
                    if (startNodeId == null) {
                        return 0;
                    }
                    int startNodeId_Int = ((int)(startNodeId));
                    int startNodeTypeId = this.DomainDataSet.DomainElementTypeID(startNodeId_Int);
                    if (startNodeTypeId == ((int)(DomainElementType.PondOutletStructureElementManager))
                                || startNodeTypeId == ((int)(DomainElementType.OutfallElementManager))) {
                        object stopNodeId = stopIdDic[refElementId_Int];
                        if (stopNodeId == null) {
                            return 0;
                        }
                        return ((int)(stopNodeId));
                    }
                    return startNodeId_Int;
                }
                // Tap nodes on pressure pipes are not connected: they are listed and get 0.
                if (refElementTypeId == ((int)(DomainElementType.PressurePipeElementManager))) {
                    if (this.tapNodesReferencePressurePipe == null) {
                        this.tapNodesReferencePressurePipe = new HmIDCollection();
                    }
                    this.tapNodesReferencePressurePipe.Add(nodeId);
                    return 0;
                }
                // Any other referenced element, such as a node, is used directly as the link end.
                return refElementId_Int;
            }
            return nodeId;
        }
        
        /// <summary>
        /// True when the outfall's BoundaryConditionType is BoundaryElement. The field is fetched
        /// again on each call.
        /// </summary>
        bool CheckIfOutfallIsBoundaryElementType(int outfallId)
        {
            IField boundaryTypeField = this.DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", ((int)(DomainElementType.OutfallElementManager)), ((int)(DomainElementType.OutfallElementManager)));
            return (((int)(boundaryTypeField.GetValue(outfallId))) == ((int)(DomainElementBoundaryConditionTypes.BoundaryElement)));
        }
        
        /// <summary>
        /// Fetched from the data set on first access and cached in conduitMan, as
        /// PressurePipeManager does for pressurePipeMan.
        /// </summary>
        IDomainElementManager ConduitManager
        {
            get
            {
                if ((this.conduitMan == null)) {
                    this.conduitMan = this.dataSet.DomainElementManager(((int)(DomainElementType.ConduitElementManager)));
                }
                return this.conduitMan;
            }
        }
        
        IDomainElementManager PressurePipeManager
        {
            get
            {
                if ((this.pressurePipeMan == null)) {
                    this.pressurePipeMan = this.dataSet.DomainElementManager(((int)(DomainElementType.PressurePipeElementManager)));
                }
                return this.pressurePipeMan;
            }
        }
        
        /// <summary>
        /// Loaded once from the Physical_IsDivertedLink field of the physical alternative for
        /// conduits. GetEdgeType reads it for conduits only.
        /// </summary>
        IDictionary IsDiversionDic
        {
            get
            {
                if ((this.isDiversionDic == null)) {
                    IField @field = this.GetAlternativeField("Physical_IsDivertedLink", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
                    this.isDiversionDic = @field.GetValues();
                }
                return this.isDiversionDic;
            }
        }
        
        /// <summary>
        /// Loaded once from the tap node HMITopologyReferenceNodeLinkID field. GetRealNodeId checks
        /// its keys for link ends not found in the two redirect maps.
        /// </summary>
        IDictionary TapNodeReferencedElementDic
        {
            get
            {
                if ((this.tapNodeReferencedElementDic == null)) {
                    IField refElementField = this.GetAlternativeField("HMITopologyReferenceNodeLinkID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.TapNodeElementManager);
                    this.tapNodeReferencedElementDic = refElementField.GetValues();
                }
                return this.tapNodeReferencedElementDic;
            }
        }
    }
}
