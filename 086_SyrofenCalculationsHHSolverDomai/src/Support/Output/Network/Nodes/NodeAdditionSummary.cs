/*
 * Records one upstream connection of a node as an upstream link ID and an upstream node ID, both
 * set by the constructor and read-only afterward.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network.Nodes
{
	public class NodeAdditionSummary : INodeAdditionSummary
	{
		#region Constructor

		public NodeAdditionSummary(int upstreamLinkId, int upstreamNodeId)
		{
			UpstreamLinkId = upstreamLinkId;
			UpstreamNodeId = upstreamNodeId;
		}

		#endregion

		#region Properties

		public int UpstreamLinkId { get; private set; }
		public int UpstreamNodeId { get; private set; }

		#endregion
	}
}
