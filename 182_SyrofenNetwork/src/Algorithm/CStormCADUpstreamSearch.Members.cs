using Syrofen.Network.Native;

namespace Syrofen.Network.Algorithm
{
    public partial class CStormCADUpstreamSearch
    {
        /// <summary>
        /// Traces against the direction of the links from the starting node: every node and
        /// link that drains to it, the starting node included.
        /// </summary>
        public unsafe void Run()
        {
            upstreamNodes.Clear();
            upstreamPipes.Clear();
            TraceSearch trace = new TraceSearch(WalkRule.EdgeDirection, true);
            trace.StartVertex = startId;
            trace.Run(CHmiGraph.Of(g));
            upstreamNodes.AddRange(trace.Vertexes.ToArray());
            upstreamPipes.AddRange(trace.Edges.ToArray());
            areThereMultipleOutfalls = false;
        }
    }
}
