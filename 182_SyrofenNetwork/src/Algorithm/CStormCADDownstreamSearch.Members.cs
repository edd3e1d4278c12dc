using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
    public partial class CStormCADDownstreamSearch
    {
        /// <summary>
        /// Traces along the direction of the links from the starting node. More than one node
        /// without a way on (an outfall) among the nodes reached sets the multiple outfall flag.
        /// </summary>
        public unsafe void Run()
        {
            downstreamNodes.Clear();
            downstreamPipes.Clear();
            NetworkGraph graph = CHmiGraph.Of(g);
            TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, false);
            trace.StartVertex = startId;
            trace.Run(graph);
            downstreamNodes.AddRange(trace.Vertexes.ToArray());
            downstreamPipes.AddRange(trace.Edges.ToArray());

            int outfalls = 0;
            foreach (int nodeId in trace.Vertexes)
            {
                bool hasWayOn = false;
                foreach (GraphEdge edge in graph.EdgesOf(nodeId))
                    if (edge.IsActive && Traversal.CarriesFlow(graph, edge, nodeId, edge.Other(nodeId), WalkRule.EdgeDirection, null))
                        hasWayOn = true;
                if (!hasWayOn)
                    outfalls++;
            }
            areThereMultipleOutfalls = outfalls > 1;
        }
    }
}
