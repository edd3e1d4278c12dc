/*
 * Builds a small sewer model, runs the network parser builder on it and checks the result code,
 * the isolated nodes and edges, the branches with their storage flag, and the single loop. It then
 * deactivates the lone sub-network and expects a correct parse. The helpers turn the parser's
 * pairs of count and getter into id arrays.
 */
using System.Collections.Generic;
using Syrofen.Calculations.Dynamic;
using Syrofen.Domain;
using Xunit;

namespace Syrofen.DWNetworkParserBuilder.Tests
{
    public class DWNetworkParserBuilderTests
    {
        [Fact]
        public void ModelIsParsedIntoBranchesAndASubNetworkWithoutOutfallIsFlagged()
        {
            using (SewerModel model = new SewerModel())
            {
                // 0 -> 1 -> 2 -> outfall with 3 -> 2 and 1 -> 3; 5 -> 6 -> pump -> 1, so 6 becomes
                // the storage node that 5 drains to; 7 -> 8 drains nowhere.
                int m0 = model.AddNode(DomainElementType.ManholeElementManager, 0), m1 = model.AddNode(DomainElementType.ManholeElementManager, 1), m2 = model.AddNode(DomainElementType.ManholeElementManager, 2);
                // Each AddNode returns the id the model assigned; the second argument is only the
                // node's x position.
                int m3 = model.AddNode(DomainElementType.ManholeElementManager, 3), outfall = model.AddNode(DomainElementType.OutfallElementManager, 4);
                int m5 = model.AddNode(DomainElementType.ManholeElementManager, 5), m6 = model.AddNode(DomainElementType.ManholeElementManager, 6);
                int pump = model.AddNode(DomainElementType.PumpElementManager, 7);
                int m7 = model.AddNode(DomainElementType.ManholeElementManager, 8), m8 = model.AddNode(DomainElementType.ManholeElementManager, 9);
                model.AddConduit(m0, m1);
                model.AddConduit(m1, m2);
                model.AddConduit(m2, outfall);
                model.AddConduit(m3, m2);
                // This conduit gives a second path from m1 to m2 through m3, and it is the edge
                // the parser is expected to report as the loop.
                int loopConduit = model.AddConduit(m1, m3);
                model.AddConduit(m5, m6);
                model.AddConduit(m6, pump);
                // The pump's downstream link is the conduit that carries its flow into m1.
                model.SetDownstreamLink(pump, model.AddConduit(pump, m1));
                int c8 = model.AddConduit(m7, m8);

                IHFLDNetworkParser parser;
                Assert.Equal(ParsingResultTypeEnum.NoOutfallForSubnetwork, new ZendadexDWNetworkParserBuilder(model.DataSet).CreateNetworkParser(out parser));
                // Sorted, so the check does not depend on the order in which the parser lists
                // isolated nodes.
                Assert.Equal(new[] { m7, m8 }, Sorted(Ids(parser.NumberOfIsolatedNodes, parser.GetIsolatedNodeId)));
                Assert.Equal(new[] { c8 }, Ids(parser.NumberOfIsolatedEdges, parser.GetIsolatedEdgeId));

                List<string> branches = new List<string>();
                for (int i = 0; i < parser.NumberOfBranches; i++)
                {
                    IHBranch branch = parser.GetBranch(i);
                    branches.Add(string.Join(",", Ids(branch.NumberOfNodes, branch.GetNodeID)) + (branch.IsStorageOutletBranch ? " storage" : ""));
                }
                // Both lists are sorted as strings, so the comparison does not depend on branch
                // order.
                List<string> expected = new List<string> { m0 + "," + m1 + "," + m2 + "," + outfall, m3 + "," + m2, m5 + "," + m6 + " storage" };
                expected.Sort();
                branches.Sort();
                Assert.Equal(expected, branches);
                Assert.Equal(new[] { loopConduit }, Ids(parser.GetLoop(0).NumberOfEdges, parser.GetLoop(0).GetEdgeID));
                Assert.Equal(1, parser.NumberOfLoops);

                // Without the lone sub-network the model parses.
                foreach (int node in new[] { m7, m8 })
                    model.SetActive(DomainElementType.ManholeElementManager, node, false);
                model.SetActive(DomainElementType.ConduitElementManager, c8, false);
                // With m7, m8 and c8 inactive, no active sub-network lacks an outfall.
                Assert.Equal(ParsingResultTypeEnum.CorrectParsing, new ZendadexDWNetworkParserBuilder(model.DataSet).CreateNetworkParser(out parser));
            }
        }

        /// <summary>
        /// Matches the id getters of the parser and of the branch, so they can be passed as method
        /// groups.
        /// </summary>
        private delegate int IdAt(int index);

        /// <summary>
        /// Calls idAt for each index from 0 to count - 1; a count of 0 gives an empty array.
        /// </summary>
        private static int[] Ids(int count, IdAt idAt)
        {
            int[] ids = new int[count];
            for (int i = 0; i < count; i++)
                ids[i] = idAt(i);
            return ids;
        }

        private static int[] Sorted(int[] ids)
        {
            // Sorts in place and returns the same array.
            System.Array.Sort(ids);
            return ids;
        }
    }
}
