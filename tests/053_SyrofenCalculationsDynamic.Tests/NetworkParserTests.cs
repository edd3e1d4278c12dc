/*
 * Builds small drainage networks node by node and edge by edge, then checks how the parser splits
 * them into branches. It covers isolated parts, loops, pump links, storage units turned into
 * outfalls, and reversed pipes. Branch numbers in the results start at 1, and 0 means no
 * downstream branch. Ids turns the parser's count-and-index accessors into arrays for comparison.
 */
using System.Collections.Generic;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    public class NetworkParserTests
    {
        /// <summary>
        /// Pipe shares the value 0 with Manhole because it is a link type, not a node type.
        /// </summary>
        private const short Manhole = 0, Outfall = 1, StorageUnit = 2, Pipe = 0;

        [Fact]
        public void NetworkWithALoopAPumpLinkAndASubNetworkWithoutOutfallIsSplitIntoBranches()
        {
            // 1 -> 2 -> outfall 9 with 3 -> 2 and 1 -> 3 (a loop); 5 -> wet well 6, which pumps
            // into 1 and has no outfall; 7 -> 8 drains nowhere.
            DWNetworkParser parser = new DWNetworkParser();
            foreach (int id in new[] { 1, 2, 3, 5, 7, 8 })
                parser.AddNode(id, id, 0, Manhole);
            parser.AddNode(9, 9, 0, Outfall);
            parser.AddNode(6, 6, 0, StorageUnit);
            parser.AddEdge(101, 1, 0, 2, 0, 1, Pipe);
            parser.AddEdge(102, 2, 0, 9, 0, 1, Pipe);
            parser.AddEdge(103, 3, 0, 2, 0, 1, Pipe);
            parser.AddEdge(104, 1, 0, 3, 0, 1, Pipe);
            parser.AddEdge(105, 5, 0, 6, 0, 1, Pipe);
            parser.AddEdge(107, 7, 0, 8, 0, 1, Pipe);
            parser.AddPumpLink(60, 6, 1);

            // ParseNetwork returns false for this network, which has a part draining nowhere; it
            // returns true for the next test's network.
            Assert.False(parser.ParseNetwork());
            Assert.Equal(new[] { 7, 8 }, Ids(parser.NumberOfIsolatedNodes, parser.GetIsolatedNodeId));
            Assert.Equal(new[] { 107 }, Ids(parser.NumberOfIsolatedEdges, parser.GetIsolatedEdgeId));

            // Three branches: the main run 1-2-9, the tributary 3-2, and the storage outlet 5-6.
            // The loop edge 1-3 is numbered after them, as branch 4.
            Assert.Equal(3, parser.NumberOfBranches);
            IHBranch main = parser.GetBranch(0);
            Assert.Equal(new[] { 1, 2, 9 }, Ids(main.NumberOfNodes, main.GetNodeID));
            Assert.Equal(new[] { 101, 102 }, Ids(main.NumberOfEdges, main.GetEdgeID));
            Assert.Equal(0, main.DownStreamBranchNumber);
            // Three nodes and two edges on the main branch make five sections.
            Assert.Equal(5, main.NumberOfSections);

            IHBranch tributary = parser.GetBranch(1);
            Assert.Equal(new[] { 3, 2 }, Ids(tributary.NumberOfNodes, tributary.GetNodeID));
            Assert.Equal(1, tributary.DownStreamBranchNumber);
            // The tributary joins the main branch at section 3, the section of node 2.
            Assert.Equal(3, tributary.DownStreamUpSectionNumber);
            // Node 2 lies on both the main branch and the tributary, and it is reported on the
            // main branch.
            Assert.Equal(1, parser.GetBranchNumberOfNode(2));

            IHBranch storageOutlet = parser.GetBranch(2);
            Assert.Equal(new[] { 5, 6 }, Ids(storageOutlet.NumberOfNodes, storageOutlet.GetNodeID));
            Assert.True(storageOutlet.IsStorageOutletBranch);
            // The wet well 6 becomes an outfall because its sub-network has no outfall of its own.
            Assert.True(parser.GetNodeIsConvertedToOutfall(6));
            Assert.False(parser.GetNodeIsConvertedToOutfall(9));

            Assert.True(parser.ContainsLoop);
            IHBranch loop = parser.GetLoop(0);
            Assert.Equal(4, loop.BranchNumber);
            Assert.Equal(new[] { 1, 3 }, Ids(loop.NumberOfNodes, loop.GetNodeID));
            Assert.Equal(new[] { 104 }, Ids(loop.NumberOfEdges, loop.GetEdgeID));
            Assert.Equal(1, loop.UpStreamBranchNumber);
            Assert.Equal(2, loop.DownStreamBranchNumber);

            IHPumpLink pump = parser.GetPumpLink(0);
            // The pump leaves section 3 of the storage outlet branch, which is node 6, and enters
            // section 1 of the main branch, which is node 1.
            Assert.Equal(3, pump.UpStreamBranchNumber);
            Assert.Equal(3, pump.UpStreamNodeUpSectionNumber);
            Assert.Equal(1, pump.DownStreamBranchNumber);
            Assert.Equal(1, pump.DownStreamNodeUpSectionNumber);
        }

        [Fact]
        public void LongestBranchFollowsLengthsAndPipesDrawnAgainstTheFlowAreReversed()
        {
            // outfall 9 <- 2 <- 1 (lengths 10, 10) and 2 <- 3 drawn from 2 to 3 (length 50); the
            // outfall 8 has no link.
            DWNetworkParser parser = new DWNetworkParser();
            foreach (int id in new[] { 1, 2, 3 })
                parser.AddNode(id, 0, 0, Manhole);
            parser.AddNode(9, 0, 0, Outfall);
            parser.AddNode(8, 0, 0, Outfall);
            parser.AddEdge(101, 1, 0, 2, 0, 1, Pipe, 10);
            parser.AddEdge(102, 2, 0, 9, 0, 1, Pipe, 10);
            parser.AddEdge(103, 2, 0, 3, 0, 1, Pipe, 50);

            // With lengths, the route 3-2-9 (50 + 10 = 60) is longer than 1-2-9 (10 + 10 = 20), so
            // it becomes the main branch.
            Assert.True(parser.ParseNetwork(true));
            IHBranch main = parser.GetBranch(0);
            Assert.Equal(new[] { 3, 2, 9 }, Ids(main.NumberOfNodes, main.GetNodeID));
            // Edge 103 was drawn from 2 to 3, against the flow, so the parser reverses it.
            Assert.False(parser.GetParserDirectionSameAsUI(103));
            Assert.True(parser.GetParserDirectionSameAsUI(102));
            // Edge 102 starts 50 along the main branch, after edge 103 of length 50.
            Assert.Equal(50.0, parser.GetFirstSectionPosition(102));
            Assert.Equal(new[] { 1, 2 }, Ids(parser.GetBranch(1).NumberOfNodes, parser.GetBranch(1).GetNodeID));
            // Outfall 8 has no link, so it is taken out of the network.
            Assert.Equal(new[] { 8 }, Ids(parser.NumberOfRemovedOutfalls, parser.GetRemovedOutfallID));

            // Counted in edges, the branch through 1 comes first.
            Assert.True(parser.ParseNetwork(false));
            Assert.Equal(new[] { 1, 2, 9 }, Ids(parser.GetBranch(0).NumberOfNodes, parser.GetBranch(0).GetNodeID));
        }

        private delegate int IdAt(int index);

        /// <summary>
        /// Calls idAt for each index from 0 to count - 1, in order.
        /// </summary>
        private static int[] Ids(int count, IdAt idAt)
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < count; i++)
                ids.Add(idAt(i));
            return ids.ToArray();
        }
    }
}
