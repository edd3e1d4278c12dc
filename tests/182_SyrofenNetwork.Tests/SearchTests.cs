/*
 * Tests graph queries and traces on the Networks fixtures: building and reading back topology,
 * sewer traces that stop at or cross a wet well, water traces with a check valve, a trace driven
 * by signed flow results, weighted and directed shortest paths, nearest-element-of-type search,
 * and depth-first search. One test starts from a node not in the graph. Each search is configured
 * through properties, run, and read back as id collections. Several tests rerun the same object
 * after changing its inputs, relying on each run replacing the earlier results.
 */
using System.Collections;
using Syrofen.Network.Algorithm;
using Syrofen.Support.Support;
using Xunit;
using static Syrofen.Network.Tests.Networks;

namespace Syrofen.Network.Tests
{
	public class SearchTests
	{
		[Fact]
		public void BuiltNetworkAnswersItsConnectivity()
		{
			HmiNetwork network = Sewer();

			// The six edges are 101, 102 and 104 to 107.
			Assert.Equal(7, network.NumberOfVertexes);
			Assert.Equal(6, network.NumberOfEdges);
			Assert.Equal(2, network.GetEdgeStartId(102));
			Assert.Equal(3, network.GetEdgeStopId(102));
			Assert.Equal(new[] { 101, 107 }, Sorted(network.GetInEdgesOfVertex(2)));
			Assert.Equal(new[] { 102 }, Sorted(network.GetOutEdgesOfVertex(2)));
			// Nodes 1, 6 and 7 each touch one edge, and are the only vertices that do.
			Assert.Equal(new[] { 1, 6, 7 }, Sorted(network.GetDeadEndNodes()));

			// Reversing the edge swaps its ends, so 102 now starts at the wet well.
			network.ReverseEdge(102);
			Assert.Equal(3, network.GetEdgeStartId(102));
			network.ReleaseNetworkObjects();
		}

		[Fact]
		public void DownstreamTraceStopsAtTheWetWellAndUpstreamTraceCollectsTheBranches()
		{
			HmiNetwork network = Sewer();

			HmiZendadexDownstreamSearch downstream = new HmiZendadexDownstreamSearch(network);
			downstream.StartNode = 1;
			downstream.Run();
			// Starting from 1, the trace stops at wet well 3 and does not take pressure pipe 104.
			Assert.Equal(new[] { 1, 2, 3 }, Sorted(downstream.DownstreamNodes));
			Assert.Equal(new[] { 101, 102 }, Sorted(downstream.DownstreamPipes));

			HmiZendadexUpstreamSearch upstream = new HmiZendadexUpstreamSearch(network);
			upstream.StartNode = 3;
			upstream.Run();
			Assert.Equal(new[] { 1, 2, 3, 7 }, Sorted(upstream.UpstreamNodes));
			Assert.Equal(new[] { 101, 102, 107 }, Sorted(upstream.UpstreamPipes));

			// Upstream of manhole 5 the trace passes the pump and keeps the wet well, but does not
			// go on behind it.
			upstream.StartNode = 5;
			// Setting a new start node and rerunning must replace the earlier result, not add to
			// it.
			upstream.Run();
			Assert.Equal(new[] { 3, 4, 5 }, Sorted(upstream.UpstreamNodes));
		}

		[Fact]
		public void TraceAcrossSubnetworksGoesThroughThePumpToTheOutfall()
		{
			HmiZendadexDownstreamSearchAcrossSubnetworks downstream = new HmiZendadexDownstreamSearchAcrossSubnetworks(Sewer());
			downstream.StartNode = 7;
			downstream.Run();

			// Starting from 7, the trace crosses the pressure pipes at pump 4 and reaches outfall
			// 6. Pipe 101 is not taken because it only enters 2.
			Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Sorted(downstream.DownstreamNodes));
			Assert.Equal(new[] { 102, 104, 105, 106, 107 }, Sorted(downstream.DownstreamPipes));
		}

		[Fact]
		public void WaterTracePassesACheckValvePipeOnlyFromItsStart()
		{
			HmiIdahoNetwork network = Water();
			HmiIdahoEdgeData checkValvePipe = new HmiIdahoEdgeData();
			checkValvePipe.HasCheckValve = true;
			// Pipe 205 runs 12→14 and carries the check valve.
			network.SetEdgeData(205, checkValvePipe);

			HmiWaterDownstreamSearch fromTank = new HmiWaterDownstreamSearch(network);
			fromTank.StartNode = 15;
			fromTank.Run();
			// From tank 15 the trace reaches 14 but cannot cross 205 from its stop end.
			Assert.Equal(new[] { 14, 15 }, Sorted(fromTank.DownstreamNodes));

			HmiWaterUpstreamSearch toTank = new HmiWaterUpstreamSearch(network);
			toTank.StartNode = 15;
			toTank.Run();
			// Upstream of 15, pipe 205 is crossed in its own direction, so the whole network is
			// reached, including tank 16 through reservoir 10.
			Assert.Equal(new[] { 10, 11, 12, 13, 14, 15, 16 }, Sorted(toTank.UpstreamNodes));
			Assert.Contains(205, toTank.UpstreamPipes.ToArray());
		}

		[Fact]
		public void FlowResultsTraceFollowsTheSignOfTheFlow()
		{
			HmiNetwork network = Water();
			Hashtable flows = new Hashtable();
			flows[201] = 3.0;   // 10 -> 11
			flows[203] = 2.0;   // 11 -> 13
			flows[204] = -2.0;  // 12 -> 13, against the pipe's direction
			flows[202] = 1.0;   // 11 -> 12
			flows[205] = 0.0;   // no flow: not passed

			HmiFlowResultsDownstreamSearch downstream = new HmiFlowResultsDownstreamSearch(network);
			downstream.SetPipeFlowData(flows);
			downstream.StartNode = 12;
			downstream.Run();

			// From 12, only 204 carries flow away from 12, because of its negative sign. Pipe 202
			// flows into 12 and 205 has zero flow, and at 13 pipe 203 also flows in, so the trace
			// ends there.
			Assert.Equal(new[] { 12, 13 }, Sorted(downstream.DownstreamNodes));
			Assert.Equal(new[] { 204 }, Sorted(downstream.DownstreamPipes));
		}

		[Fact]
		public void ShortestPathTakesTheCheaperWayRoundTheLoop()
		{
			HmiDijkstraSearch search = new HmiDijkstraSearch(Water());
			search.SetWeight(WaterLengths());
			search.SourceVertex = 10;
			search.TargetVertex = 12;
			// Using the lengths, the route through 202 costs 1+5=6 and the route through 203 and
			// 204 costs 1+1+1=3.
			search.Run(false);

			Assert.True(search.PathFound());
			// The vertices are listed from source to target.
			Assert.Equal(new[] { 10, 11, 13, 12 }, search.GetVertexesInPath().ToArray());
			Assert.Equal(new[] { 201, 203, 204 }, search.GetEdgesInPath(false).ToArray());
		}

		[Fact]
		public void DirectedPathFollowsTheLinksAndHiddenLinksAreAvoided()
		{
			HmiNetwork network = Water();

			HmiShortestDirectedPathSearch directed = new HmiShortestDirectedPathSearch(network);
			directed.SourceVertex = 12;
			directed.TargetVertex = 10;
			directed.Run(true);
			// Every pipe points away from 10, so no directed path leads back to it.
			Assert.False(directed.PathFound());

			directed.SourceVertex = 10;
			directed.TargetVertex = 12;
			directed.Run(true);
			Assert.True(directed.PathFound());
			// Without weights, the two-pipe route through 202 beats the three-pipe route through
			// 203 and 204.
			Assert.Equal(new[] { 201, 202 }, directed.GetEdgesInPath().ToArray());

			network.HideEdge(202);
			directed.Run(true);
			// With 202 hidden, rerunning the same search takes the longer loop side.
			Assert.Equal(new[] { 201, 203, 204 }, directed.GetEdgesInPath().ToArray());
		}

		[Fact]
		public void DirectedPathSearchRunUndirectedGoesAgainstTheLinks()
		{
			HmiShortestDirectedPathSearch directed = new HmiShortestDirectedPathSearch(Water());
			directed.SourceVertex = 12;
			directed.TargetVertex = 10;
			directed.Run(false);

			Assert.True(directed.PathFound());
			// Run with false, the same search walks 202 and 201 against their direction, and the
			// edges are listed from the source.
			Assert.Equal(new[] { 202, 201 }, directed.GetEdgesInPath().ToArray());
		}

		[Fact]
		public void PathToNearestElementOfTypeFindsTheCloserTank()
		{
			HmiPathToNearestElementOfTypeSearch search = new HmiPathToNearestElementOfTypeSearch(Water());
			search.StartVertex = 11;
			search.SearchNodeType = Tank;
			search.SetWeight(WaterLengths());
			search.Run();

			Assert.True(search.PathFound);
			// Tank 15 costs 1+1+1+1=4 along this route, against 5+1+1=7 through 202. Tank 16 costs
			// 1+10=11.
			Assert.Equal(new[] { 11, 13, 12, 14, 15 }, search.GetVertexesInPath().ToArray());
			Assert.Equal(new[] { 203, 204, 205, 206 }, search.GetEdgesInPath().ToArray());
		}

		[Fact]
		public void PathToNearestElementUsesOnlyWeightedPipes()
		{
			IDictionary lengths = WaterLengths();
			lengths.Remove(206);
			HmiPathToNearestElementOfTypeSearch search = new HmiPathToNearestElementOfTypeSearch(Water());
			search.StartVertex = 11;
			search.SearchNodeType = Tank;
			search.SetWeight(lengths);
			search.Run();

			// With 206 unweighted, tank 15 cannot be reached, so the search settles for tank 16 at
			// cost 11.
			Assert.Equal(new[] { 11, 10, 16 }, search.GetVertexesInPath().ToArray());
		}

		[Fact]
		public void SearchesFromANodeNotInTheGraphFindNothing()
		{
			HmiNetwork network = Water();

			HmiDfsSearch dfs = new HmiDfsSearch(network);
			dfs.StartVertex = 999;
			// With ScanWholeGraph false, an absent start means nothing is visited, leaving all
			// seven vertices and seven edges unsearched.
			dfs.ScanWholeGraph = false;
			dfs.StoreNonTreeEdges = true;
			dfs.Run();
			Assert.Empty(dfs.GetSearchedVertexes());
			Assert.Equal(7, dfs.GetUnsearchedVertexes().Count);
			Assert.Equal(7, dfs.GetUnsearchedEdges().Count);

			HmiDijkstraSearch path = new HmiDijkstraSearch(network);
			path.SourceVertex = 999;
			path.TargetVertex = 12;
			// CheckData rejects the absent source, and the later Run must then find no path and
			// return an empty path.
			Assert.False(path.CheckData());
			path.Run(true);
			Assert.False(path.PathFound());
			Assert.Empty(path.GetVertexesInPath());

			HmiZendadexDownstreamSearch downstream = new HmiZendadexDownstreamSearch(network);
			downstream.StartNode = 999;
			downstream.Run();
			Assert.Empty(downstream.DownstreamNodes);
		}

		[Fact]
		public void DepthFirstSearchKeepsTheLoopClosingPipeApart()
		{
			HmiDfsSearch dfs = new HmiDfsSearch(Water());
			dfs.StartVertex = 10;
			dfs.StoreNonTreeEdges = true;
			dfs.Run();

			// All seven vertices are reached from 10 along six tree edges. The seventh edge closes
			// the 11–12–13 loop and is kept as the single non-tree edge.
			Assert.Equal(7, dfs.GetSearchedVertexes().Count);
			Assert.Equal(6, dfs.GetSearchedEdges().Count);
			Assert.Single(dfs.GetSearchedNonTreeEdges());
			Assert.True(dfs.ReachedVertex(15));
		}
	}
}
