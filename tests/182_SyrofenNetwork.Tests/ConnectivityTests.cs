/*
 * Tests sub-network, bridge, isolation and valve-segmentation searches on the Water and Sewer
 * networks built by Networks. Each test builds a fresh network, changes it by deleting,
 * deactivating, retyping or closing elements or by adding valve data, then runs one search object.
 * The results are compared as sorted id arrays so the order of the collections does not matter.
 * AddValve gives a pipe edge data with one valve. FindSegmentWithNode picks a segment by a member
 * node, so assertions do not depend on segment order.
 */
using System.Collections;
using Syrofen.Network.Algorithm;
using Syrofen.Network.Segmentation;
using Syrofen.Support.Support;
using Xunit;
using static Syrofen.Network.Tests.Networks;

namespace Syrofen.Network.Tests
{
	public class ConnectivityTests
	{
		[Fact]
		public void RemovingALinkSplitsTheNetworkInTwoSubNetworks()
		{
			HmiNetwork network = Water();
			// Coordinates are given only for nodes 14 and 15, so the tail's bounding box is
			// exactly x 5 to 7 and y down to −2.
			Hashtable coordinates = new Hashtable();
			coordinates[14] = new GeometryPoint(5.0, 1.0);
			coordinates[15] = new GeometryPoint(7.0, -2.0);

			HmiDisconnectedSubNetworkSearch whole = new HmiDisconnectedSubNetworkSearch(network);
			whole.CreateSubNetworks();
			// Before any change, every element is reachable, so there is one sub-network.
			Assert.Equal(1, whole.NumberOfSubNetworks);

			// Pipe 205 is the only link between 12 and {14, 15}, so deleting it splits off that
			// branch.
			network.DeleteEdge(205);
			HmiDisconnectedSubNetworkSearch split = new HmiDisconnectedSubNetworkSearch(network);
			// The coordinates are set before CreateSubNetworks so the extents can be computed from
			// them.
			split.SetNodeCoordinate(coordinates);
			split.CreateSubNetworks();

			Assert.Equal(2, split.NumberOfSubNetworks);
			// Sub-network 0 is the reservoir side: 10, the loop 11–13 and tank 16 through pipe
			// 207.
			Assert.Equal(new[] { 10, 11, 12, 13, 16 }, Sorted(split.GetDisconnectedSubNetwork(0).SubNetworkNodes));
			HmiDisconnectedSubNetwork tail = split.GetDisconnectedSubNetwork(1);
			Assert.Equal(new[] { 14, 15 }, Sorted(tail.SubNetworkNodes));
			Assert.Equal(new[] { 206 }, Sorted(tail.SubNetworkEdges));
			Assert.Equal(5.0, tail.MinX);
			Assert.Equal(7.0, tail.MaxX);
			Assert.Equal(-2.0, tail.MinY);
			// The two sub-networks must get different colour indices.
			Assert.NotEqual(split.GetDisconnectedSubNetwork(0).ColorIndex, tail.ColorIndex);
		}

		[Fact]
		public void AnInactiveLinkBoundsTheSubNetworksItJoined()
		{
			HmiNetwork network = Water();
			// Deactivating 205, unlike deleting it, still splits the network, and also reports 205
			// as a boundary edge of the tail sub-network.
			network.DeactivateEdge(205);
			HmiDisconnectedSubNetworkSearch search = new HmiDisconnectedSubNetworkSearch(network);
			search.CreateSubNetworks();

			Assert.Equal(2, search.NumberOfSubNetworks);
			Assert.Equal(new[] { 205 }, Sorted(search.GetDisconnectedSubNetwork(1).SubNetworkBoundaryEdges));
		}

		[Fact]
		public void LinkLoopSearchTellsBridgesFromLoopPipes()
		{
			HmiLinkLoopSearch search = new HmiLinkLoopSearch(Water());

			// Removing 201 cuts {10, 16} off the loop and the tank branch, so it disconnects. Pipe
			// 202 lies on the loop 11–12–13, so it does not.
			Assert.True(search.IsEdgeDisconnecting(201));
			Assert.False(search.IsEdgeDisconnecting(202));
			// The other way round the loop takes two pipes.
			Assert.True(search.IsEdgeDisconnecting(202, 1));
		}

		[Fact]
		public void IsolatedElementsAreThoseNoSourceFeeds()
		{
			HmiIdahoNetwork network = Water();
			// Junction 20 is added with no edges, so nothing can feed it.
			network.AddVertex(20, Junction, true);
			// Deleting tank 16 and closing 205 leaves reservoir 10 feeding the loop and tank 15
			// feeding 14.
			network.DeleteVertex(16);
			HmiIdahoEdgeData closed = new HmiIdahoEdgeData();
			closed.IsInitialOpen = false;
			network.SetEdgeData(205, closed);

			HmiWaterIsolatedElementSearch search = new HmiWaterIsolatedElementSearch(network);
			search.Run();

			// Only the new junction is isolated, and every pipe is still fed.
			Assert.Equal(new[] { 20 }, Sorted(search.IsolatedNodes));
			Assert.Equal(new int[0], Sorted(search.IsolatedPipes));

			// Without its reservoir pipe the loop is fed by nothing: the tank stands behind the
			// closed pipe.
			network.DeleteEdge(201);
			// The same search object is run again after the deletion, and its results reflect only
			// the new network state.
			search.Run();
			// Reservoir 10 stays fed as a source, and 14 and 15 stay fed by the tank.
			Assert.Equal(new[] { 11, 12, 13, 20 }, Sorted(search.IsolatedNodes));
		}

		[Fact]
		public void SewerSplitsIntoGravityAndPressureSubNetworks()
		{
			HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(Sewer());
			subNetworks.CreateSubNetworks();

			Assert.False(subNetworks.NoElementsInNetwork);
			Assert.False(subNetworks.HasConnectedNetworkWithoutOutfall);
			Assert.False(subNetworks.HasIsolatedGravityElements);
			Assert.False(subNetworks.HasPressureSubNetworkWithoutReceivingNodes);
			// The three parts are: the gravity part above wet well 3, the pressure part 3–4, and
			// the gravity part 5–6.
			Assert.Equal(3, subNetworks.NumberOfSubNetworks);

			HmiZendadexGravitySubNetwork upper = (HmiZendadexGravitySubNetwork)subNetworks.GetSubNetwork(0);
			Assert.Equal(new[] { 1, 2, 3, 7 }, Sorted(upper.SubNetworkNodes));
			// The wet well serves as the outfall of the upper gravity part.
			Assert.Equal(new[] { 3 }, Sorted(upper.OutfallNodeList));
			// In the order they drain (098 solves them so): the pressure part before the gravity part it discharges into.
			HmiZendadexPressureSubNetwork pressure = (HmiZendadexPressureSubNetwork)subNetworks.GetSubNetwork(1);
			Assert.Equal(HmiZendadexSubNetworkTypes.PressureSubNetwork, pressure.SubNetworkType);
			// The wet well feeding the part (3) is among its nodes (098 loads it as a tank), not among its receiving gravity nodes.
			Assert.Equal(new[] { 3, 4 }, Sorted(pressure.SubNetworkNodes));
			Assert.Equal(new[] { 5 }, Sorted(pressure.ConnectedGravityNodes));
			Assert.Equal(new[] { 5, 6 }, Sorted(((HmiZendadexGravitySubNetwork)subNetworks.GetSubNetwork(2)).SubNetworkNodes));
		}

		[Fact]
		public void SewerFaultsAreReported()
		{
			HmiNetwork network = Sewer();
			// Deleting outfall 6 leaves the 5 side draining nowhere.
			network.DeleteVertex(6);
			HmiZendadexSubNetworks noOutfall = new HmiZendadexSubNetworks(network);
			noOutfall.CreateSubNetworks();
			Assert.True(noOutfall.HasConnectedNetworkWithoutOutfall);
			// When this fault is found, no sub-networks are reported at all.
			Assert.Equal(0, noOutfall.NumberOfSubNetworks);

			network = Sewer();
			// Pipe 108 from 2 back to 1 closes the cycle 1→2→1 with pipe 101.
			network.AddEdge(108, 2, 1, GravityPipe);
			HmiZendadexSubNetworks loop = new HmiZendadexSubNetworks(network);
			// This uses the gravity-and-loop entry point rather than CreateSubNetworks, and the
			// loop results are read from it.
			loop.CreateGravitySubNetworksAndFindGravityLoops();
			Assert.True(loop.HasLoopsInGravityNetwork);
			Assert.Equal(new[] { 1, 2 }, Sorted(loop.GravityNodesInLoops));
			Assert.Equal(new[] { 101, 108 }, Sorted(loop.GravityLinksInLoops));
		}

		[Fact]
		public void ValvesAlongAPipeCutTheNetworkIntoSegmentsWithOutageSets()
		{
			HmiIdahoNetwork network = Water();
			// Tank 16 is deleted so that the middle segment's outage set depends only on tank 15.
			network.DeleteVertex(16);
			// Valve 901 on pipe 201 from the reservoir, valve 902 on pipe 205 to the tank's branch.
			AddValve(network, 201, 901, 0.5);
			AddValve(network, 205, 902, 0.5);

			HmiSegmentation segmentation = new HmiSegmentation(network);
			HmiSegmentList segments = segmentation.CreateAllSegments(true, true);

			// The two valves cut the network into three segments: {10}, the loop 11–13, and the
			// tank branch 14–15.
			Assert.Equal(3, segments.Count);
			HmiNetworkSegment middle = FindSegmentWithNode(segments, 12);
			Assert.Equal(new[] { 11, 12, 13 }, Sorted(middle.SegmentNodes));
			Assert.Equal(new[] { 202, 203, 204 }, Sorted(middle.SegmentPipes));
			Assert.Equal(new[] { 901, 902 }, Sorted(middle.IsolationValves));
			// The two partial pipes are the valved pipes 201 and 205, which are shared across
			// segment borders.
			Assert.Equal(2, middle.PartialPipes.Count);
			// Isolating the middle segment cuts the tank's branch off the reservoir, but the tank
			// still feeds it.
			Assert.Empty(middle.OutageSetNodes);
			// Two segment-graph links, one for each valve, join the three segments in a chain, and
			// the asserts expect two colours for it.
			Assert.Equal(2, segmentation.GetSegmentGraphLinks().Count);
			Assert.Equal(2, segmentation.NumberOfSegmentColors);

			// A single-node segment from 14 spreads to 15 and stops at valve 902.
			HmiSegmentList one = segmentation.CreateSegmentForOneNode(14, false);
			Assert.Equal(new[] { 14, 15 }, Sorted(one.GetSegment(0).SegmentNodes));
		}

		[Fact]
		public void OutageSetHoldsWhatOnlyTheIsolatedSegmentFed()
		{
			HmiIdahoNetwork network = Water();
			network.DeleteVertex(16);
			// With 15 retyped as a plain junction, nothing but the middle segment feeds the branch
			// behind valve 902.
			network.SetVertexType(15, Junction);
			AddValve(network, 201, 901, 0.5);
			AddValve(network, 205, 902, 0.5);

			HmiSegmentList segments = new HmiSegmentation(network).CreateAllSegments(true, false);

			HmiNetworkSegment middle = FindSegmentWithNode(segments, 12);
			// Branch 14–15 and its pipe 206 now fall into the middle segment's outage set.
			Assert.Equal(new[] { 14, 15 }, Sorted(middle.OutageSetNodes));
			Assert.Equal(new[] { 206 }, Sorted(middle.OutageSetPipes));
		}

		[Fact]
		public void CancelledClosablePipeSegmentationLeavesTheValvesConsidered()
		{
			HmiIdahoNetwork network = Water();
			network.DeleteVertex(16);
			AddValve(network, 201, 901, 0.5);
			AddValve(network, 205, 902, 0.5);
			HmiSegmentation segmentation = new HmiSegmentation(network);
			bool cancel = true;
			// The anonymous method captures the local variable, so each time the event is raised
			// it reads the current value of cancel.
			segmentation.SegmentationOutageSetProcess += delegate(object sender, System.EventArgs e) { ((PercentProgressCancelEventArgs)e).Cancel = cancel; };

			// A cancelled closable-pipe run returns no segments.
			Assert.Equal(0, segmentation.CreateAllClosablePipeSegments(true, false).Count);
			cancel = false;

			// After cancel is cleared, the same segmentation object still finds all three
			// segments.
			Assert.Equal(3, segmentation.CreateAllSegments(false, false).Count);
		}

		/// <summary>
		/// Each call gives the pipe a fresh edge-data object carrying only this valve and its
		/// distance, and marks the pipe divisible.
		/// </summary>
		private static void AddValve(HmiIdahoNetwork network, int pipeId, int valveId, double distance)
		{
			HmiIdahoEdgeData pipe = new HmiIdahoEdgeData();
			pipe.AddValveId(valveId);
			pipe.AddValveDistance(distance);
			pipe.IsDivisible = true;
			network.SetEdgeData(pipeId, pipe);
		}

		/// <summary>
		/// This is a linear scan that returns the first segment containing the node, or null when
		/// there is none.
		/// </summary>
		private static HmiNetworkSegment FindSegmentWithNode(HmiSegmentList segments, int nodeId)
		{
			for (int i = 0; i < segments.Count; i++)
				if (segments.GetSegment(i).SegmentNodes.Contains(nodeId))
					return segments.GetSegment(i);
			return null;
		}
	}
}
