using System.Collections;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiFlowResultsDownstreamSearch
	{
		/// <summary>
		/// The calculated flow of each pipe (pipe id to flow); a positive flow goes from the
		/// pipe's start node to its stop node, and a pipe without flow is not passed.
		/// </summary>
		public unsafe void SetPipeFlowData(IDictionary pipeFlows)
		{
			dfsSearch->Target.Walk.Flows = pipeFlows;
		}
	}

	public partial class HmiFlowResultsUpstreamSearch
	{
		/// <summary>
		/// The calculated flow of each pipe (pipe id to flow).
		/// </summary>
		public unsafe void SetPipeFlowData(IDictionary pipeFlows)
		{
			dfsSearch->Target.Walk.Flows = pipeFlows;
		}
	}
}
