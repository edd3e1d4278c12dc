using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public abstract partial class HmiDownstreamSearchBase
	{
		/// <summary>
		/// Traces along the direction of the links from the start node. A node at the end of the
		/// network is kept but not passed. With removeNonDomainElementsFromResults the elements
		/// that stand for no model element (id 0 or less) are left out.
		/// </summary>
		virtual public unsafe void Run(bool removeNonDomainElementsFromResults)
		{
			downstreamNodes.Clear();
			downstreamPipes.Clear();
			TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, false);
			trace.Walk.StopAt = delegate(GraphVertex vertex) { return EndsNetwork(vertex.Type, vertex.Id); };
			trace.StartVertex = startId;
			trace.Run(CHmiGraph.Of(g));

			foreach (int nodeId in trace.Vertexes)
				if (!removeNonDomainElementsFromResults || nodeId > 0)
					downstreamNodes.Add(nodeId);
			foreach (int pipeId in trace.Edges)
				if (!removeNonDomainElementsFromResults || pipeId > 0)
					downstreamPipes.Add(pipeId);
		}

		/// <summary>
		/// Whether a trace stops at a vertex of this type.
		/// </summary>
		internal bool EndsNetwork(int networkVertexType, int elementId)
		{
			return IsNodeAtEndOfNetwork(networkVertexType, elementId);
		}
	}
}
