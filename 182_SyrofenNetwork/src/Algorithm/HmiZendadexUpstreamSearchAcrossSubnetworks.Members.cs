using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiZendadexUpstreamSearchAcrossSubnetworks
	{
		/// <summary>
		/// Traces against the direction of the links from the start node through every subnetwork
		/// that drains to it, pressure subnetworks and the gravity subnetworks behind their pumps
		/// included.
		/// </summary>
		virtual public unsafe void Run(bool includeNonDomainElementsInResults)
		{
			m_upstreamNodes.Clear();
			m_upstreamPipes.Clear();
			TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, true);
			trace.StartVertex = m_startId;
			trace.Run(CHmiGraph.Of(m_g));

			foreach (int nodeId in trace.Vertexes)
				if (includeNonDomainElementsInResults || nodeId > 0)
					m_upstreamNodes.Add(nodeId);
			foreach (int pipeId in trace.Edges)
				if (includeNonDomainElementsInResults || pipeId > 0)
					m_upstreamPipes.Add(pipeId);
		}
	}
}
