/*
 * Checks how the critical summary's SelectElementIDs sorts and filters its node rows. The Summary
 * helper adds three nodes labelled MH-10, MH-2 and MH-1, which the tests address as ids 0, 1 and 2
 * in the order they were added. One test sorts by label under an id filter. The other adds a
 * fourth node and filters on its negative rim elevation.
 */
using Syrofen.Domain;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The critical storm summary table's rows (one per node, as the critical storm analyzer adds them):
    // the table sorts and filters them through the summary's own filter and sort library.
    public class CriticalSummaryTableTests
    {
        private static CriticalSummaryElementManager Summary()
        {
            CriticalSummaryElementManager summary = new CriticalSummaryElementManager(RENDATIAAnalysisType.MaxRENDATIA, FlowAnalysisType.MaxFlow);
            string[] labels = { "MH-10", "MH-2", "MH-1" };
            // MH-2 has no rim elevation (NaN), so the equality filter in the second test has a row
            // it must not match.
            double[] rims = { 101.5, double.NaN, 99.0 };
            for (int i = 0; i < labels.Length; i++)
            {
                CriticalSummaryElement node = (CriticalSummaryElement)summary.Add(100 + i);
                node.NodeLabel = labels[i];
                node.RimElevation = rims[i];
            }
            return summary;
        }

        [Fact]
        public void NodeLabelsSortByTheirNumbersAndIdsBelowZeroAreDropped()
        {
            CriticalSummaryElementManager summary = Summary();
            SortContextCollection sorts = new SortContextCollection();
            sorts.Add(summary.Field("NodeLabel"), SortOrder.Ascending);
            FilterContextCollection filters = new FilterContextCollection();
            // The filter lists 0, -1, 1 and 2. Only three ids come back, so -1 is dropped rather
            // than matched to a row.
            filters.IdsToFilter = new HmIDCollection(new[] { 0, -1, 1, 2 });

            IHmIDDelayedCollection ids = summary.SelectElementIDs(sorts, filters);

            // MH-1, MH-2, MH-10: the labels' numbers are compared as numbers, not as text.
            Assert.Equal(new[] { 2, 1, 0 }, new[] { ids[0], ids[1], ids[2] });
            // Three ids rather than four: -1 gave no row.
            Assert.Equal(3, ids.Count);
        }

        [Fact]
        public void AnEqualFilterMatchesANegativeElevation()
        {
            CriticalSummaryElementManager summary = Summary();
            // The summary is called with 103 yet the row comes back as id 3, the fourth in order
            // added, as the final assertion shows.
            CriticalSummaryElement node = (CriticalSummaryElement)summary.Add(103);
            node.NodeLabel = "MH-3";
            node.RimElevation = -2.5;
            FilterContextCollection filters = new FilterContextCollection();
            filters.Add(summary.Field("RimElevation"), ComparisonOperator.EqualTo, -2.5);

            IHmIDDelayedCollection ids = summary.SelectElementIDs(new SortContextCollection(), filters);

            Assert.Equal(1, ids.Count);
            Assert.Equal(3, ids[0]);
        }
    }
}
