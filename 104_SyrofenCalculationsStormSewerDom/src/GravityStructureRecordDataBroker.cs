using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using System;

namespace Syrofen.Calculations.StormSewer.Domain
{
    /// <summary>
    /// Serves gravity structure results per node. For "calculated station", it computes the
    /// outfall's station plus the summed lengths of conduits along the downstream path from the
    /// node. Two per-scenario caches back that computation: the conduit start/stop node maps from
    /// the topology alternative, and the stations already computed per node. Close drops both for
    /// the scenario. GetTotalLength walks downstream, pushing each node with its downstream
    /// conduit's length. The walk stops at an outfall, an outlet headwall, a node with no
    /// downstream conduit, or a node already cached. Then it unwinds the stack, accumulating and
    /// caching a station for every visited node.
    /// </summary>
    public class GravityStructureRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        ///////////////////////////////////////////////////////////////////////////////////////////
        #region private members
        IHmIDToObjectDictionary m_connectivityCache = new HmIDToObjectHashtable();
        /// <summary>
        /// This maps scenario id to a table of node id and station. It is filled for every node on
        /// each walked path, so later queries along the same path stop early.
        /// </summary>
        private Dictionary<int, Dictionary<int, double>> m_totalLengthCache = new Dictionary<int, Dictionary<int, double>>();
        #endregion


        #region constructors

        public GravityStructureRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection, "GravityStructureResults")
        {

        }

        #endregion

        /// <summary>
        /// Both caches are dropped for the scenario before the base close, so the next query
        /// rebuilds topology and stations.
        /// </summary>
        public override void Close(int scenarioID)
        {
            if (m_connectivityCache.Contains(scenarioID))
            {
                m_connectivityCache.Remove(scenarioID);
            }

            if (m_totalLengthCache.ContainsKey(scenarioID))
            {
                m_totalLengthCache.Remove(scenarioID);
            }

            base.Close(scenarioID);
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)(StormSewerResultDataConnection.GetOutputReaderFor(scenarioID));
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                // The station is computed from network topology and conduit lengths, not read from
                // the output file; the time step does not affect it.
                if (fieldTypeName == "GravityStructureResults_CalculatedStation")
                {
                    return GetTotalLength(elementID, scenarioID, outputReader);
                }

                return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            return double.NaN;
        }


        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                return outputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            // Unopened readers and invalid nodes fall back to the base implementation instead of
            // returning NaN.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }


        private double GetTotalLength(int elementID, int scenarioID, IGravityOutputReader reader)
        {
            Dictionary<int, double> cacheForScenario;
            // A new scenario table is empty, so the cached-value lookup is needed only in the else
            // branch.
            if (!m_totalLengthCache.TryGetValue(scenarioID, out cacheForScenario))
            {
                cacheForScenario = new Dictionary<int, double>();
                m_totalLengthCache.Add(scenarioID, cacheForScenario);
            }
            else
            {
                double cachedValue;
                if (cacheForScenario.TryGetValue(elementID, out cachedValue))
                {
                    return cachedValue;
                }
            }

            IDomainDataSet dataSet = ResultDataConnection.DomainDataSet;
            IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            int alternativeId = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);

            // The pair holds the start-node map as First and the stop-node map as Second, both
            // keyed by conduit id.
            Pair connectivity = (Pair)(m_connectivityCache[scenarioID]);
            IDictionary upStreamNodes, downStreamNodes;

            if (connectivity == null)
            {
                // Both fields are read from the scenario's own topology alternative, so each
                // scenario caches its own connectivity.
                IField downStreamNodesField = dataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager, alternativeId);
                IField upStreamNodesField = dataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager, alternativeId);

                upStreamNodes = upStreamNodesField.GetValues();
                downStreamNodes = downStreamNodesField.GetValues();

                m_connectivityCache.Add(scenarioID, new Pair(upStreamNodes, downStreamNodes));
            }
            else
            {
                upStreamNodes = (IDictionary)(connectivity.First);
                downStreamNodes = (IDictionary)(connectivity.Second);
            }

            int currentElementID = elementID;

            DomainElementType currentElementType = (DomainElementType)(dataSet.DomainElementTypeID(currentElementID));
            var incompleteStacks = new Stack<KeyValuePair<int, double>>();
            double cachedAccumulatedLength = 0.0;
            bool hasCachedAccumulatedLength = false;

            IUnitizedField conduitLengthField = (IUnitizedField)(((ResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedLinkResults_UnifiedLength", "GravityDerivedEngine", "DerivedLinkResults"))));

            IField headwallTypeField =
                ResultDataConnection.DomainDataSet.DomainElementManager((int) DomainElementType.Headwall).
                    ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

            // A node counts as an end point if it is an outfall, or a headwall whose boundary type
            // is Outlet; a start node that already qualifies skips the loop and returns its own
            // station.
            bool isOutfallNode = currentElementType == DomainElementType.OutfallElementManager ||
                                 ((currentElementType == DomainElementType.Headwall) &&
                                  ((int) headwallTypeField.GetValue(currentElementID) == (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Outlet));

            while (!isOutfallNode)
            {
                // Reaching a node with a cached station ends the walk, and that station becomes
                // the base for the pushed nodes.
                if (cacheForScenario.TryGetValue(currentElementID, out cachedAccumulatedLength))
                {
                    hasCachedAccumulatedLength = true;
                    break;
                }
                int conduitID = ((GravityOutputHeaderReader)(reader.Header)).GetNodeDownstreamConduitId(currentElementID);

                if (conduitID > 0)
                {
                    double length = conduitLengthField.GetDoubleValue(conduitID);

                    KeyValuePair<int, double> keyValuePair = new KeyValuePair<int, double>(currentElementID, length);
                    incompleteStacks.Push(keyValuePair);

                    // The next node is whichever end of the conduit is not the current node, so
                    // the walk follows the conduit even when it is drawn against the flow.
                    int upStreamNodeID = (int)upStreamNodes[conduitID];
                    int downStreamNodeID = (int)downStreamNodes[conduitID];

                    if (upStreamNodeID == currentElementID)
                    {
                        currentElementID = downStreamNodeID;
                    }
                    else
                    {
                        currentElementID = upStreamNodeID;
                    }

                    currentElementType = (DomainElementType)(dataSet.DomainElementTypeID(currentElementID));
                    isOutfallNode = currentElementType == DomainElementType.OutfallElementManager ||
                                    ((currentElementType == DomainElementType.Headwall) &&
                                     ((int) headwallTypeField.GetValue(currentElementID) == (int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Outlet));
                }
                else
                {
                    // A node with no downstream conduit ends the walk, and its Outfall_Station
                    // field value becomes the base.
                    isOutfallNode = true;
                }
            }

            IField outfallStationField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("Outfall_Station", (int)DomainElementType.OutfallElementManager);
            double baseValue;

            if (hasCachedAccumulatedLength)
            {
                baseValue = cachedAccumulatedLength;
            }
            else
            {
                baseValue = (double)(outfallStationField.GetValue(currentElementID));
            }

            double accumulatedLength = baseValue;

            // For example, take node A, then a conduit of length 100, then node B, then a conduit
            // of length 50, then an outfall at station 1000. B is popped first and cached as 1050;
            // A is then cached as 1150, and 1150 is returned.
            while (incompleteStacks.Count > 0)
            {
                KeyValuePair<int, double> keyValuePair = incompleteStacks.Pop();
                accumulatedLength += keyValuePair.Value;
                cacheForScenario[keyValuePair.Key] = accumulatedLength;
            }

            return accumulatedLength;
        }
    }
}
