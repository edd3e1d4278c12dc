using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
	public partial class HmiZendadexSubNetworkConnectedElementSearch
	{
		/// <summary>
		/// Finds the elements of the subnetwork the start node belongs to: the nodes and links
		/// joined to it, directions ignored, by links of its own kind, pressure pipes for a node
		/// of a pressure subnetwork and gravity links for any other.
		/// </summary>
		public unsafe void Run()
		{
			connectedNodes.Clear();
			connectedPipes.Clear();
			NetworkGraph graph = CHmiGraph.Of(g);
			GraphVertex start = graph.VisibleVertex(startId);
			if (start == null)
				return;

			bool pressure = ZendadexSubNetworkFinder.IsPressureVertex(start.Type);
			System.Collections.Generic.List<int> links = new System.Collections.Generic.List<int>();
			foreach (int nodeId in ZendadexSubNetworkFinder.Component(graph, startId, pressure, links))
				connectedNodes.Add(nodeId);
			foreach (int linkId in links)
				connectedPipes.Add(linkId);
		}
	}
}
