using System.Collections.Generic;
using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiAllPathFromWaterSourcesSearch
	{
		/// <summary>
		/// Finds the nodes and pipes that lie both downstream of a water source (reservoir or
		/// tank) and upstream of the downstream node, so on the ways water can take to it.
		/// </summary>
		public unsafe void Run()
		{
			nodeIds.Clear();
			pipeIds.Clear();
			NetworkGraph graph = CHmiUnmanagedNetwork.Of(network.GetNetworkObject());

			HashSet<int> fedNodes = new HashSet<int>();
			HashSet<int> fedPipes = new HashSet<int>();
			foreach (GraphVertex vertex in graph.Vertices)
			{
				if (vertex.Type != CWaterIsolatedElementSearch.Reservoir && vertex.Type != CWaterIsolatedElementSearch.Tank)
					continue;
				TraceSearch fromSource = new TraceSearch(WalkRule.WaterFlow, false);
				fromSource.StartVertex = vertex.Id;
				fromSource.Run(graph);
				fedNodes.UnionWith(fromSource.Vertexes);
				fedPipes.UnionWith(fromSource.Edges);
			}

			TraceSearch upstream = new TraceSearch(WalkRule.WaterFlow, true);
			upstream.StartVertex = downstreamNodeId;
			upstream.Run(graph);
			foreach (int nodeId in upstream.Vertexes)
				if (fedNodes.Contains(nodeId))
					nodeIds.Add(nodeId);
			foreach (int pipeId in upstream.Edges)
				if (fedPipes.Contains(pipeId))
					pipeIds.Add(pipeId);
		}
	}
}
