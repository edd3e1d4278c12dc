/*
 * Gathers, for one node, the upstream link and node pairs that join it and the inflows it
 * receives. Each call appends a row to one of two lists in call order, and the result is reported
 * in the Nodes output section.
 */
namespace Syrofen.Calculations.HHSolver.Output.Network.Nodes
{
    using System.Collections.Generic;
    using Syrofen.Calculations.HHSolver.Domain;
    using Syrofen.Calculations.HHSolver.Domain.Support;
    using Syrofen.Calculations.HHSolver.Domain.Support.Output.Network.Nodes;
    using Syrofen.Support.Support;

    public class NodeAdditionSummaryOutput : HHOutputElementBase, INodeAdditionSummaryOutput
    {
        public NodeAdditionSummaryOutput(DataType fType, object uid, int modelingElementType, int elementTypeId, int ownerId, int id)
            : base(fType, uid, modelingElementType, elementTypeId, ownerId, id)
        {
            // Both lists start empty rather than null, so a node with no upstream links or inflows
            // still reports two empty lists.
            NodeAdditionSummary = new List<INodeAdditionSummary>();
            NodeFlowSummary = new List<INodeFlowSummary>();
        }

        public void AddLink(int upstreamLinkId, int upstreamNodeId)
        {
            INodeAdditionSummary summary = new NodeAdditionSummary(upstreamLinkId, upstreamNodeId);
            NodeAdditionSummary.Add(summary);
        }

        /// <summary>
        /// Stores one inflow row with its type, source element ID and the Vh, Tp and Qp values
        /// exactly as passed; no totals are kept.
        /// </summary>
        public void AddInflow(InflowType inflowType, int elementId, double Vh, double Tp, double Qp)
        {
            INodeFlowSummary summary = new NodeFlowSummary(inflowType, elementId, Vh, Tp, Qp);
            NodeFlowSummary.Add(summary);
        }

        public override OutputSectionType SectionType
        {
            get
            {
                return OutputSectionType.Nodes;
            }
        }

        public IList<INodeAdditionSummary> NodeAdditionSummary { get; private set; }

        public IList<INodeFlowSummary> NodeFlowSummary { get; private set; }
    }
}
