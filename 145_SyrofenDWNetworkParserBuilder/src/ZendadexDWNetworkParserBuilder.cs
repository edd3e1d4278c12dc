/*
 * Builds the dynamic-wave network from a data set's active topology. BuildVertexes adds each
 * active, non-pump node with its geometry point and records every node id it sees; BuildEdges then
 * adds each active link whose two end nodes were recorded. Links with a missing or unknown end go
 * to EdgesWithoutEndNodes, and diverted conduits are left out. Links touching a pump node are
 * never added, but they may mark the pump's upstream node as storage.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.DWNetworkParserBuilder
{
    public class ZendadexDWNetworkParserBuilder : DWNetworkParserBuilderBase
    {
        public ZendadexDWNetworkParserBuilder(IDomainDataSet domainDataSet) :
            base(domainDataSet)
        {

        }

        public override void BuildVertexes()
        {
            int idsCount = NodeIdIsActiveDic.Count;
            BuildFromElementActiveDictionary(NodeIdIsActiveDic);
        }

        public override void BuildEdges()
        {
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
            IAlternativeManager alternativeManager = DomainDataSet.AlternativeManager("HMIDataSetTopology");
            // Start and stop node ids come from the conduit record of the topology alternative the
            // active scenario uses; a link with no entry gets null from these dictionaries.
            IAlternativeRecordDataReader dataReader = ((IAlternative)alternativeManager.Element(scenario.AlternativeID(alternativeManager.AlternativeType().Id))).AlternativeRecord((int)DomainElementType.ConduitElementManager).GetDataReader(new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" });
            IDictionary startVertextDic = dataReader.GetValues("HMITopologyStartNodeID");
            IDictionary endVertextDic = dataReader.GetValues("HMITopologyStopNodeID");

            foreach (DictionaryEntry linkIsActiveEntry in LinkIdIsActiveDic)
            {
                if ((bool)linkIsActiveEntry.Value == false)
                    continue;

                int linkId = (int)linkIsActiveEntry.Key;
                bool isMissingEndVertex = false;
                // Zero is only a placeholder: when either id is absent, the flag, not the zero,
                // decides that the link is skipped.
                int startVertexId = 0, endVertextId = 0;
                if (startVertextDic[linkId] != null)
                    startVertexId = (int)startVertextDic[linkId];
                else
                    isMissingEndVertex = true;

                if (endVertextDic[linkId] != null)
                    endVertextId = (int)endVertextDic[linkId];
                else
                    isMissingEndVertex = true;

                // ExistingNodeDic holds every node id seen in BuildVertexes, whether active or
                // not, so this check rejects only ids absent from the node dictionary. Example: a
                // link from node 12 to node 99, where 99 has no node entry, goes to
                // EdgesWithoutEndNodes and gets no edge.
                if (isMissingEndVertex || !ExistingNodeDic.Contains(startVertexId) || !ExistingNodeDic.Contains(endVertextId))
                {
                    EdgesWithoutEndNodes.Add(linkId);
                    continue;
                }

                // Returns true for any link with a pump node at either end, so such links never
                // become edges.
                if (CheckIfLinkIsConnectedToPumpOrPumpBatteryAndSetPumpUpstreamNodeToStorageNode(linkId, startVertexId, endVertextId))
                    continue;

                // Diverted links are left out of the graph; a link with no value in IsDiversionDic
                // counts as not diverted.
                if (!(IsDiversionDic[linkId] != null && ((bool)IsDiversionDic[linkId])))
                {
                    LinkTypeEnum linkType = GetEdgeType(linkId);
                    // Both offsets are 0 and every edge gets weight 1.
                    FldNetwork.AddEdge(linkId, startVertexId, 0, endVertextId, 0, 1 /*link weight*/, (short)linkType);
                }
            }
        }

        /// <summary>
        /// When exactly one end is a pump and that pump's recorded downstream link is a different
        /// link, this link counts as the pump's inflow and its non-pump end is marked as storage.
        /// Example: link 5 from wet well 3 into pump 8, whose downstream link is 6, marks node 3.
        /// Link 6 itself marks nothing.
        /// </summary>
        private bool CheckIfLinkIsConnectedToPumpOrPumpBatteryAndSetPumpUpstreamNodeToStorageNode(int linkId, int startId, int stopId)
        {
            NodeTypeEnum nodeType1 = GetVertexType(startId);
            NodeTypeEnum nodeType2 = GetVertexType(stopId);
            if (nodeType1 != NodeTypeEnum.Node_PumpSection &&
                nodeType2 != NodeTypeEnum.Node_PumpSection)
                return false;

            // Stays -1 when both ends are pumps or the downstream link matches this one, so the
            // check below leaves storage types unchanged; the method still returns true.
            int storageId = -1;
            if (nodeType1 == NodeTypeEnum.Node_PumpSection && nodeType2 != NodeTypeEnum.Node_PumpSection)
            {
                object downstreamLink = DirectedNodeDownstreamLinkDic[startId];
                if (downstreamLink != null && ((int)downstreamLink != linkId))
                    storageId = stopId;
            }
            else if (nodeType2 == NodeTypeEnum.Node_PumpSection && nodeType1 != NodeTypeEnum.Node_PumpSection)
            {
                object downstreamLink = DirectedNodeDownstreamLinkDic[stopId];
                if (downstreamLink != null && ((int)downstreamLink != linkId))
                    storageId = startId;
            }

            if (storageId > 0)
                FldNetwork.SetNodeStorageType(storageId);
            return true;
        }

        private void BuildFromElementActiveDictionary(IDictionary elementActiveDic)
        {
            // GetVertexType runs for every entry, including inactive ones, so an unsupported node
            // type throws even when its node is inactive.
            IDictionaryEnumerator enumerator = elementActiveDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int id = (int)enumerator.Key;
                bool isActive = (bool)enumerator.Value;
                NodeTypeEnum vertexType = GetVertexType(id);
                if (isActive && vertexType != NodeTypeEnum.Node_PumpSection)
                {
                    // An active node with no geometry entry ends in a NullReferenceException here.
                    GeometryPoint point = (GeometryPoint)NodeGeometryPointDic[id];
                    FldNetwork.AddNode(id, point.X, point.Y, (short)vertexType);
                }
                // Recorded for every id, whether active, inactive or pump, so BuildEdges accepts
                // all of them as existing end nodes.
                ExistingNodeDic.Add(id, true);
            }
        }

        /// <summary>
        /// Conduits map to Edge_DiversionLink when flagged as diverted and to Edge_Pipe otherwise.
        /// BuildEdges skips diverted links before calling this, so calls from there give Edge_Pipe.
        /// Channels also give Edge_Pipe, and any other type throws.
        /// </summary>
        private LinkTypeEnum GetEdgeType(int id)
        {
            switch ((DomainElementType)ElementIdElementTypeDic[id])
            {
                case DomainElementType.ConduitElementManager:
                    {
                        if (IsDiversionDic[id] != null && (bool)IsDiversionDic[id])
                            return LinkTypeEnum.Edge_DiversionLink;
                        else
                            return LinkTypeEnum.Edge_Pipe;
                    }
                case DomainElementType.ChannelElementManager:
                    {
                        return LinkTypeEnum.Edge_Pipe;
                    }
            }
            throw new ApplicationException("Wrong edge type.");
        }

        /// <summary>
        /// Three element types map to Node_Manhole and two map to Node_PumpSection. Any other type
        /// throws, and an id missing from the type map fails when null is unboxed.
        /// </summary>
        private NodeTypeEnum GetVertexType(int id)
        {
            switch ((DomainElementType)ElementIdElementTypeDic[id])
            {
                case DomainElementType.SosManhole:
                    {
                        return NodeTypeEnum.Node_Manhole;
                    }
                case DomainElementType.ManholeElementManager:
                    {
                        return NodeTypeEnum.Node_Manhole;
                    }
                case DomainElementType.WetWellElementManager:
                    {
                        return NodeTypeEnum.Node_StorageUnit;
                    }
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    {
                        return NodeTypeEnum.Node_PumpSection;
                    }
                case DomainElementType.OutfallElementManager:
                    {
                        return NodeTypeEnum.Node_Outfall;
                    }
                case DomainElementType.PressureJunctionElementManager:
                    {
                        return NodeTypeEnum.Node_PressureJunction;
                    }
                case DomainElementType.PumpElementManager:
                    {
                        return NodeTypeEnum.Node_PumpSection;
                    }
                case DomainElementType.Regulator:
                    {
                        return NodeTypeEnum.Node_Manhole;
                    }
            }

            throw new ApplicationException("Not supported node type");
        }

        private System.Collections.IDictionary IsDiversionDic
        {
            get
            {
                if (m_isDiversionDic == null)
                {
                    IField isDiversionField = GetAlternativeField("Physical_IsDivertedLink", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
                    m_isDiversionDic = isDiversionField.GetValues();
                }
                return m_isDiversionDic;
            }
        }

        /// <summary>
        /// Maps each directed node to its downstream link id in the topology alternative; the pump
        /// check uses it to tell a pump's outflow link from its inflow.
        /// </summary>
        private System.Collections.IDictionary DirectedNodeDownstreamLinkDic
        {
            get
            {
                if (m_directedNodeDownstreamLinkDic == null)
                {
                    IField @field = GetAlternativeField("HMITopologyDownstreamLinkID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseDirectedNodeElementManager);
                    m_directedNodeDownstreamLinkDic = @field.GetValues();
                }
                return m_directedNodeDownstreamLinkDic;
            }
        }

        private System.Collections.IDictionary NodeGeometryPointDic
        {
            get
            {
                if (m_nodeGeometryPointDic == null)
                {
                    IField @field = GetAlternativeField("HMIGeometry", "HmiDataSetGeometry", "BaseNode");
                    m_nodeGeometryPointDic = @field.GetValues();
                }
                return m_nodeGeometryPointDic;
            }
        }

        /// <summary>
        /// Only BuildFromElementActiveDictionary fills this dictionary. If BuildEdges ran before
        /// BuildVertexes, the dictionary would be empty and every active link with both end ids
        /// would be listed as lacking end nodes.
        /// </summary>
        private IDictionary ExistingNodeDic
        {
            get
            {
                if (m_existingNodeDic == null)
                    m_existingNodeDic = new Hashtable();

                return m_existingNodeDic;
            }
        }

        private IDictionary m_isDiversionDic;
        private IDictionary m_directedNodeDownstreamLinkDic;
        private IDictionary m_nodeGeometryPointDic;
        private IDictionary m_existingNodeDic;
    }
}
