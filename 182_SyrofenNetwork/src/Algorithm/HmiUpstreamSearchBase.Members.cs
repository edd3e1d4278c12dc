using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	abstract public partial class HmiUpstreamSearchBase
	{
		/// <summary>
		/// Traces against the direction of the links from the start node. A node at which the
		/// matching downstream search ends the network is kept but not passed, so the trace stays
		/// within the network that drains to the start node. Without
		/// includeNonDomainElementsInResults the elements that stand for no model element (id 0 or
		/// less) are left out.
		/// </summary>
		virtual public unsafe void Run(bool includeNonDomainElementsInResults)
		{
			upstreamNodes.Clear();
			upstreamPipes.Clear();
			HmiDownstreamSearchBase downstream = NewDownstreamSearch(hmiNetwork);
			TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, true);
			trace.Walk.StopAt = delegate(GraphVertex vertex) { return downstream.EndsNetwork(vertex.Type, vertex.Id); };
			trace.StartVertex = startId;
			trace.Run(CHmiGraph.Of(nativeGraph));

			foreach (int nodeId in trace.Vertexes)
				if (includeNonDomainElementsInResults || nodeId > 0)
					upstreamNodes.Add(nodeId);
			foreach (int pipeId in trace.Edges)
				if (includeNonDomainElementsInResults || pipeId > 0)
					upstreamPipes.Add(pipeId);
		}
	}
}
