/*
 * Serves peak statistics, the maximum of RENDATIA and the time it occurs, from the scenario's SW2
 * result reader for mapped nodes and links. GetValue needs both the SWMM output and the SW2 reader
 * open, and it checks for a node mapping before a link mapping. Links have no statistic of their
 * own. Their start and stop node IDs are read from the topology alternative, the maximum is the
 * larger of the two end values, and the time is taken from the end with the larger maximum. Time
 * series are not offered and always come back as a NaN array.
 */
using System;
using System.Linq;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class StandardSwmmStatisticsResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public StandardSwmmStatisticsResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection): base(resultDataConnection, "StandardStatistics")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            bool isNodeMapped = SWMMResultDataConnection.IsMappedNode(elementID, scenarioID);
            bool isLinkMapped = SWMMResultDataConnection.IsMappedLink(elementID, scenarioID);
            ISW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (outputReader.IsOpen() && sw2Reader.IsOpen() && (isNodeMapped || isLinkMapped))
            {
                // An element mapped as both a node and a link is treated as a node.
                if (isNodeMapped)
                {
                    return GetNodeValue(elementID, scenarioID, fieldTypeName, sw2Reader);
                }
                else if (isLinkMapped)
                {
                    return GetLinkValue(elementID, scenarioID, fieldTypeName, sw2Reader);
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Both fields are cached after the first InitializeFields call, so the alternative of the
        /// first scenario seen is reused for later scenarios.
        /// </summary>
        private IAlternativeField _StartNodeField;
        private IAlternativeField _StopNodeField;
        private void InitializeFields(int scenarioID)
        {
            // Rebuilds both fields only when either one is still null.
            if (_StartNodeField == null || _StopNodeField == null)
            {
                IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
                int defaultAlternativeID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);
                _StartNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, defaultAlternativeID);
                _StopNodeField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager, defaultAlternativeID);
            }
        }

        private double GetNodeValue(int elementID, int scenarioID, string fieldTypeName, ISW2ResultReader sw2Reader)
		{
			// If the element has an element code and that code maps to a node, the code's node
			// index is used; otherwise the index of the element ID itself is used.
			int elementCode = elementID;
			if (SWMMResultDataConnection.HasElementCode(elementID, scenarioID))
			{
				elementCode = SWMMResultDataConnection.ElementCode(elementID, scenarioID);
			}
			int nodeIndex = SWMMResultDataConnection.IsMappedNode(elementCode, scenarioID) ? SWMMResultDataConnection.NodeIndex(elementCode, scenarioID) : SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
            switch (fieldTypeName)
            {
                case "StandardStatistics_MaximumRENDATIA":
                    // Both cases read the same node statistics table, choosing the column by
                    // statistic.
                    return sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxRENDATIA, nodeIndex);
                case "StandardStatistics_TimeToMaximumRENDATIA":
                    return sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxRENDATIATime, nodeIndex);
                default:
                    return double.NaN;
            }
        }

        private double GetLinkValue(int elementID, int scenarioID, string fieldTypeName, ISW2ResultReader sw2Reader)
        {
            InitializeFields(scenarioID);
            // The topology field values are cast to int node IDs and then passed to GetNodeValue
            // as element IDs.
            int startNodeID = (int)_StartNodeField.GetValue(elementID);
            int stopNodeID = (int)_StopNodeField.GetValue(elementID);

            // The maxima at both ends are always read, even when only the time field is requested.
            double upstreamValue = GetNodeValue(startNodeID, scenarioID, "StandardStatistics_MaximumRENDATIA", sw2Reader);
            double downstreamValue = GetNodeValue(stopNodeID, scenarioID, "StandardStatistics_MaximumRENDATIA", sw2Reader);

            switch (fieldTypeName)
            {
                case "StandardStatistics_MaximumRENDATIA":
                    return Math.Max(upstreamValue, downstreamValue);
                case "StandardStatistics_TimeToMaximumRENDATIA":
                    // Ties go to the stop node. For example, 2.0 upstream and 2.0 downstream give
                    // the stop node's time, while 2.5 upstream and 2.0 downstream give the start
                    // node's time.
                    if (upstreamValue > downstreamValue)
                    {
                        return GetNodeValue(startNodeID, scenarioID, "StandardStatistics_TimeToMaximumRENDATIA", sw2Reader);
                    }
                    else
                    {
                        return GetNodeValue(stopNodeID, scenarioID, "StandardStatistics_TimeToMaximumRENDATIA", sw2Reader);
            }
                default:
                    // Unknown field names give NaN, but only after both end nodes have been read.
                    return double.NaN;
            }
        }

        /// <summary>
        /// These statistics are single values per element, so no time series is built.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }
    }
}
