/*
 * Builds a small sewer model in a SQLite file through SewerModel, converts its data set into a
 * graph with ZendadexNetworkBuilder, and checks both the graph's size and a downstream trace over
 * it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.NetworkBuilder.Tests
{
    public class NetworkBuilderTests
    {
        [Fact]
        public void SewerGraphBuiltFromTheModelIsTracedDownstreamToTheOutfall()
        {
            // The using block disposes the model, which closes and deletes its database file.
            using (SewerModel model = new SewerModel())
            {
                // 1 -c1-> 2 -c2-> outfall, 3 -c3-> 2; manhole 4 is inactive, so its conduit has
                // no end node in the graph.
                int m1 = model.AddNode(DomainElementType.ManholeElementManager, true);
                int m2 = model.AddNode(DomainElementType.ManholeElementManager, true);
                int m3 = model.AddNode(DomainElementType.ManholeElementManager, true);
                // Manhole 4 is added inactive, so five nodes are added but only four become
                // vertices.
                int m4 = model.AddNode(DomainElementType.ManholeElementManager, false);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, true);
                int c1 = model.AddConduit(m1, m2);
                int c2 = model.AddConduit(m2, outfall);
                int c3 = model.AddConduit(m3, m2);
                // Conduit c4 starts at the inactive manhole, so it is left out of the three edges
                // and reported in EdgesWithoutEndNode.
                int c4 = model.AddConduit(m4, m2);

                ZendadexNetworkBuilder builder = new ZendadexNetworkBuilder(model.DataSet);
                HmiNetwork network = builder.CreateNetwork();

                Assert.Equal(4, network.NumberOfVertexes);
                Assert.Equal(3, network.NumberOfEdges);
                Assert.Equal(new[] { c4 }, builder.EdgesWithoutEndNode.ToArray());

                HmiZendadexDownstreamSearch downstream = new HmiZendadexDownstreamSearch(network);
                downstream.StartNode = m1;
                downstream.Run();
                // The ids are assigned by the model's element managers, so the comparison is made
                // on sorted arrays rather than fixed numbers.
                Assert.Equal(Sorted(m1, m2, outfall), Sorted(downstream.DownstreamNodes.ToArray()));
                Assert.Equal(Sorted(c1, c2), Sorted(downstream.DownstreamPipes.ToArray()));
                // The network's objects are released before the model is disposed at the end of
                // the using block.
                network.ReleaseNetworkObjects();
            }
        }

        /// <summary>
        /// The params array is sorted in place and returned as the same array.
        /// </summary>
        private static int[] Sorted(params int[] ids)
        {
            Array.Sort(ids);
            return ids;
        }
    }
}
