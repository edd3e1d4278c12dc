/*
 * Builds a pipe network for tracing from the topology data set. Each node in the base node
 * manager's active topology field becomes a vertex, and each pipe of the Idaho pipe element type
 * becomes an edge between its start and stop nodes. BuildVertexes creates a fresh HmiIdahoNetwork
 * and fills existingNodeDic, and BuildEdges reads that map to reject pipes whose ends are not
 * vertices, so vertices must be built first. Pipes with a missing or unknown end are collected in
 * edgesWithoutEndNode. Pipes flagged as diverted conduits are left out without being recorded.
 */
namespace Syrofen.NetworkBuilder
{
    using System;
    using System.Collections;
    using Syrofen.NetworkBuilder.Water;
    using Syrofen.Network;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    
    public class MelrevikNetworkBuilder : StormSewerNetworkBuilderBase
    {
        
        IDomainElementManager pipeMan;
        
        /// <summary>
        /// Pipe ID to active flag, loaded in BuildEdges. Its keys decide which pipes are considered
        /// at all.
        /// </summary>
        IDictionary pipeActiveDic;
        
        /// <summary>
        /// Conduit ID to diverted flag, loaded once by IsDiversionDic and reused by every later
        /// BuildEdges call on this builder.
        /// </summary>
        protected IDictionary isDiversionDic;
        
        public MelrevikNetworkBuilder(IDomainDataSet dataSet) : 
                base(dataSet)
        {
        }
        
        /// <summary>
        /// Vertices must come before edges, because edges are checked against existingNodeDic. The
        /// cast holds because BuildVertexes assigns an HmiIdahoNetwork to network.
        /// </summary>
        public HmiIdahoNetwork CreateTracingNetwork()
        {
            this.BuildVertexes();
            this.BuildEdges();
            return ((HmiIdahoNetwork)(this.network));
        }
        
        public override void BuildVertexes()
        {
            // A new network on each call, so a repeated build starts empty instead of adding to
            // the previous graph.
            this.network = new HmiIdahoNetwork();
            // Must run before BuildNodes, which iterates nodeIdIsActiveDic and looks up types in
            // idElementTypeDic.
            this.CreateNodeIsActiveAndElementIdTypeDictionary();
            int numNodes = this.nodeIdIsActiveDic.Count;
            this.existingNodeDic = new Hashtable(numNodes);
            this.BuildNodes();
        }
        
        /// <summary>
        /// Loads two maps that BuildNodes and GetVertexType read: node ID to active flag from the
        /// HMIActiveTopology field of the base node manager, and the data set's element ID to type
        /// map.
        /// </summary>
        void CreateNodeIsActiveAndElementIdTypeDictionary()
        {
            IField nodeActiveField = this.DomainDataSet.DomainElementManager(((int)(DomainElementType.BaseNodeElementManager))).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            this.nodeIdIsActiveDic = nodeActiveField.GetValues();
            this.idElementTypeDic = this.dataSet.DomainElementTypeIDs();
        }
        
        /// <summary>
        /// Adds each node as a vertex, inactive ones included with their flag, and records it in
        /// existingNodeDic so BuildEdges can test pipe ends.
        /// </summary>
        void BuildNodes()
        {
            IDictionaryEnumerator IdIsActiveEnumerator = this.nodeIdIsActiveDic.GetEnumerator();
            while (IdIsActiveEnumerator.MoveNext()) {
                int elemtId = ((int)(IdIsActiveEnumerator.Key));
                bool isActive = ((bool)(IdIsActiveEnumerator.Value));
                IdahoVertexTypes type = this.GetVertexType(elemtId);
                this.network.AddVertex(elemtId, ((short)(type)), isActive);
                this.existingNodeDic.Add(elemtId, true);
                // Junction and Hydrant vertices get no vertex data, and any other type gets an
                // empty HmiIdahoVertexData. With GetVertexType as written, only outfalls, mapped
                // to Reservoir, reach the default branch.
                switch (type) {
                    case IdahoVertexTypes.Junction:
                        continue;
                    case IdahoVertexTypes.Hydrant:
                        continue;
                    default:
                        HmiIdahoVertexData data = new HmiIdahoVertexData();
                        this.network.SetVertexData(elemtId, data);
                        continue;
                }
            }
        }
        
        /// <summary>
        /// True when a search may start at an element of the given type. That covers types whose
        /// enum value lies from ManholeElementManager through Transition, except channel,
        /// catchment, regulator, pond outlet structure and gutter link, plus five types listed
        /// outside that test. The range test depends on the numeric order of DomainElementType, so
        /// reordering that enum changes the result.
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
        
        public override void BuildEdges()
        {
            // Start and stop node IDs come from the topology alternative that the active scenario
            // uses, read for the Idaho pipe element type.
            IScenario activeScenario = ((IScenario)(this.dataSet.ScenarioManager.Element(this.dataSet.ScenarioManager.ActiveScenarioID)));
            IAlternativeManager alternativeManager = this.dataSet.AlternativeManager("HMIDataSetTopology");
            IAlternative topologyAlt = ((IAlternative)(alternativeManager.Element(activeScenario.AlternativeID(alternativeManager.AlternativeType().Id))));
            IAlternativeRecord alternativeRecord = topologyAlt.AlternativeRecord(((int)(DomainElementType.IdahoPipeElementManager)));
            IAlternativeRecordDataReader reader = alternativeRecord.GetDataReader(new string[] {
                        "HMITopologyStartNodeID",
                        "HMITopologyStopNodeID"});
            IDictionary startIdDic = reader.GetValues("HMITopologyStartNodeID");
            IDictionary stopIdDic = reader.GetValues("HMITopologyStopNodeID");
            // Only pipes with an entry in this active field become edges, and the entry's value
            // becomes the edge's active flag.
            IField pipeActiveField = this.PipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            this.pipeActiveDic = pipeActiveField.GetValues();
            IDictionaryEnumerator pipeIsActiveEnumerator = this.pipeActiveDic.GetEnumerator();
            while (pipeIsActiveEnumerator.MoveNext()) {
                int pipeId = ((int)(pipeIsActiveEnumerator.Key));
                bool startOrStopNull = false;
                int startNodeId = 0;
                int stopNodeId = 0;
                // A null start or stop value leaves that ID at 0 and marks the pipe as
                // unconnected.
                object startNodeIdObj = startIdDic[pipeId];
                if ((startNodeIdObj != null)) {
                    startNodeId = ((int)(startIdDic[pipeId]));
                }
                else {
                    startOrStopNull = true;
                }
                object endNodeIdObj = stopIdDic[pipeId];
                if ((endNodeIdObj != null)) {
                    stopNodeId = ((int)(stopIdDic[pipeId]));
                }
                else {
                    startOrStopNull = true;
                }
                // Example: pipe 12 runs from node 4 to node 9, and 9 was never built as a vertex,
                // so 12 is added to edgesWithoutEndNode and skipped. The collection is created
                // only when the first such pipe appears, so it stays null when every pipe is
                // connected.
                if ((startOrStopNull 
                            || (!this.existingNodeDic.Contains(startNodeId) 
                            || !this.existingNodeDic.Contains(stopNodeId)))) {
                    if ((this.edgesWithoutEndNode == null)) {
                        this.edgesWithoutEndNode = new HmIDCollection();
                    }
                    this.edgesWithoutEndNode.Add(pipeId);
                    continue;
                }
                // Diverted pipes are dropped without being recorded. Pipes absent from the conduit
                // diversion map are kept.
                if ((this.IsDiversionDic.Contains(pipeId) 
                            && ((bool)(this.IsDiversionDic[pipeId])))) {
                    continue;
                }
                // Edge type is the fixed value 1 for every pipe. No test for equal start and stop
                // nodes is made here.
                this.network.AddEdge(pipeId, startNodeId, stopNodeId, 1, ((bool)(pipeIsActiveEnumerator.Value)));
            }
        }
        
        /// <summary>
        /// Maps outfalls to Reservoir and every other element type to Junction.
        /// </summary>
        IdahoVertexTypes GetVertexType(int id)
        {
            DomainElementType type = ((DomainElementType)(this.idElementTypeDic[id]));
            switch (type) {
                case DomainElementType.OutfallElementManager:
                    return IdahoVertexTypes.Reservoir;
                default:
                    return IdahoVertexTypes.Junction;
            }
        }
        
        /// <summary>
        /// Pipe element manager, fetched from the data set on first access and cached in pipeMan.
        /// </summary>
        IDomainElementManager PipeManager
        {
            get
            {
                if ((this.pipeMan == null)) {
                    this.pipeMan = this.dataSet.DomainElementManager(((int)(DomainElementType.IdahoPipeElementManager)));
                }
                return this.pipeMan;
            }
        }
        
        /// <summary>
        /// Reads the Physical_IsDivertedLink field of the conduit manager once and caches the ID to
        /// flag map in isDiversionDic.
        /// </summary>
        IDictionary IsDiversionDic
        {
            get
            {
                if ((this.isDiversionDic == null)) {
                    IDomainElementManager conduitMan = this.dataSet.DomainElementManager(((int)(DomainElementType.ConduitElementManager)));
                    IField isDiversionField = conduitMan.DomainElementField("Physical_IsDivertedLink", "Physical");
                    this.isDiversionDic = isDiversionField.GetValues();
                }
                return this.isDiversionDic;
            }
        }
    }
}
