/*
 * Serves node addition summary results as table collections. GetValue opens the Nodes section of
 * the scenario's results file and, for either of two collection fields, builds a table of rows for
 * one node. Each builder gets an empty table-backed collection manager from the base class, finds
 * its columns by the record's constant names, and copies the reader's rows into it in bulk-load
 * mode. Any other field name, a missing reader, or an element absent from the header gives NaN.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	public class NodeAdditionSummaryResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
		public NodeAdditionSummaryResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, NodeAdditionSummaryResultsRecord.NodeAdditionSummaryResultsRecordType)
        {
        }

        /// <summary>
        /// Overrides the GetValue method to return the specified field value for the specified element id, snapshot id and result field type
        /// </summary>
        /// <param name="elementID">the element id for the specified element result</param>
        /// <param name="scenarioID">The scenario id</param>
        /// <param name="fieldTypeName">the result field type for the specified result</param>
        /// <param name="timeStep">the specified snapshot id for the specified result</param>
        /// <returns>The result value as an object</returns>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is the fallback for a missing reader, an element the header does not list, or an
            // unmatched field name.
            object elementResult = double.NaN;
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                INodesFileSectionReader nodesFileSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Nodes) as INodesFileSectionReader;

                // Both fields return an ICollectionFieldListManager, not a number.
                switch (fieldTypeName)
                {
                    case NodeAdditionSummaryResultsRecord.NodeAdditionSummary:
                        elementResult = GetNodeAdditionSummary(nodesFileSection, elementID);
                        break;

                    case NodeAdditionSummaryResultsRecord.NodeFlowSummary:
                        elementResult = GetNodeFlowSummary(nodesFileSection, elementID);
                        break;
                }
            }

            return elementResult;
        }

        /// <summary>
        /// Fills one row per upstream connection that the Nodes section reports for the node,
        /// holding the upstream link ID and upstream node ID.
        /// </summary>
        private object GetNodeAdditionSummary(INodesFileSectionReader fileSection, int elementID)
        {
            DataTable resultTable;
            // The field type comes from the record type and field constants. The table's columns
            // come from that field type.
            IResultFieldType rft = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(NodeAdditionSummaryResultsRecord.NodeAdditionSummaryResultsRecordType).FieldType(NodeAdditionSummaryResultsRecord.NodeAdditionSummary);

            ICollectionFieldListManager clfm = NewEmptyCollectionFieldListManager(rft, CollectionFieldListManagerBase.NullFilterID, out resultTable);
            DataColumn dcUpstreamLinkID = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeAdditionSummary_UpstreamLinkID];
            DataColumn dcUpstreamNodeID = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeAdditionSummary_UpstreamNodeID];

            // Loading happens between BeginLoadData and EndLoadData so constraints and
            // notifications are deferred during the bulk add.
            resultTable.BeginLoadData();

            try
            {
                // The read happens inside the try block, so EndLoadData still runs if reading or
                // adding rows throws.
                IList<INodeAdditionSummary> tableRows = fileSection.ReadNodeAdditionSummary(elementID);

                for (int i = 0; i < tableRows.Count; i++)
                {
                    DataRow dataRow = resultTable.NewRow();
                    dataRow[dcUpstreamLinkID] = tableRows[i].UpstreamLinkId;
                    dataRow[dcUpstreamNodeID] = tableRows[i].UpstreamNodeId;
                    resultTable.Rows.Add(dataRow);
                }
            }
            finally
            {
                resultTable.EndLoadData();
            }

            return clfm;
        }

        /// <summary>
        /// Fills one row per flow entry that the Nodes section reports for the node: inflow type,
        /// element ID, volume, time to peak and peak flow.
        /// </summary>
        private object GetNodeFlowSummary(INodesFileSectionReader fileSection, int elementID)
        {
            DataTable resultTable;
            IResultFieldType rft = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(NodeAdditionSummaryResultsRecord.NodeAdditionSummaryResultsRecordType).FieldType(NodeAdditionSummaryResultsRecord.NodeFlowSummary);

            ICollectionFieldListManager clfm = NewEmptyCollectionFieldListManager(rft, CollectionFieldListManagerBase.NullFilterID, out resultTable);
            DataColumn dcInflowType = resultTable.Columns[NodeAdditionSummaryResultsRecord.InflowType];
            DataColumn dcNodeFlowSummaryElementID = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeFlowSummaryElementID];
            DataColumn dcNodeFlowSummaryVolume = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeFlowSummaryVolume];
            DataColumn dcNodeFlowSummaryTimeToPeak = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeFlowSummaryTimeToPeak];
            DataColumn dcNodeFlowSummaryPeakFlow = resultTable.Columns[NodeAdditionSummaryResultsRecord.NodeFlowSummaryPeakFlow];

            resultTable.BeginLoadData();

            try
            {
                IList<INodeFlowSummary> tableRows = fileSection.ReadNodeFlowSummary(elementID);

                for (int i = 0; i < tableRows.Count; i++)
                {
                    DataRow dataRow = resultTable.NewRow();
                    // InflowType is stored as its integer value, so the column holds the enum's
                    // numeric code.
                    dataRow[dcInflowType] = (int)tableRows[i].InflowType;
                    dataRow[dcNodeFlowSummaryElementID] = tableRows[i].ElementId;
                    dataRow[dcNodeFlowSummaryVolume] = tableRows[i].Volume;
                    dataRow[dcNodeFlowSummaryTimeToPeak] = tableRows[i].PeakTime;
                    dataRow[dcNodeFlowSummaryPeakFlow] = tableRows[i].PeakFlow;
                    resultTable.Rows.Add(dataRow);
                }
            }
            finally
            {
                // Runs even when the read fails, so the table is never left in load mode.
                resultTable.EndLoadData();
            }

            return clfm;
        }
    }
}
