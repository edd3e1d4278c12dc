using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiZendadexDownstreamSearchAcrossSubnetworks
	{
		/// <summary>
		/// Traces along the direction of the links from the start node through every subnetwork
		/// it drains to: from a gravity subnetwork through its wet well and pump into the pressure
		/// subnetwork, and on into the gravity subnetwork that receives it.
		/// </summary>
		virtual public unsafe void Run(bool removeNonDomainElementsFromResults)
		{
			m_downstreamNodes.Clear();
			m_downstreamPipes.Clear();
			TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, false);
			trace.StartVertex = m_startId;
			trace.Run(CHmiGraph.Of(m_g));

			foreach (int nodeId in trace.Vertexes)
				if (!removeNonDomainElementsFromResults || nodeId > 0)
					m_downstreamNodes.Add(nodeId);
			foreach (int pipeId in trace.Edges)
				if (!removeNonDomainElementsFromResults || pipeId > 0)
					m_downstreamPipes.Add(pipeId);
		}
	}
}
