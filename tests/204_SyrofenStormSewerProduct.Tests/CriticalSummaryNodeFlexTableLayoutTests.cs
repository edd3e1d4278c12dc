/*
 * Builds a node flex-table manager over a MaxRENDATIA/MaxFlow summary and a fresh cache, adds one
 * layout and checks its 22 columns from first to last. It then builds a second manager on the same
 * cache. That manager finds that layout again without any Add. The shared cache instance is the
 * only thing carrying the layout from the first manager to the second.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The critical storm summary table's node layout, as OpenCriticalStormSummaryTableAction builds it: a new
    // layout gets the summary's columns, and the layout kept in the settings cache loads again by field name.
    public class CriticalSummaryNodeFlexTableLayoutTests
    {
        [Fact]
        public void NewLayoutGetsTheSummaryColumnsAndLoadsAgainFromTheCache()
        {
            CriticalSummaryElementManager summary = new CriticalSummaryElementManager(RENDATIAAnalysisType.MaxRENDATIA, FlowAnalysisType.MaxFlow);
            FlexTableManagerCache cache = new FlexTableManagerCache();

            FlexTableManager manager = new CriticalSummaryNodeFlexTableManager(null, cache, summary);
            // Add creates the new layout, which takes the summary's columns.
            manager.Add();
            FlexTableColumnDefinitionCollection columns = ((FlexTableManagerElement)manager.ElementAt(0)).GetSelectedFields();
            Assert.Equal(22, columns.Count);
            Assert.Equal("StatusColor", columns[0].Field.Name);
            Assert.Equal(5, columns[0].ColumnWidth);
            Assert.Equal("PipeFlow", columns[21].Field.Name);

            // No Add here: the one element counted next can only come from the cache filled above.
            FlexTableManager reloaded = new CriticalSummaryNodeFlexTableManager(null, cache, summary);
            Assert.Equal(1, reloaded.Count);
            FlexTableManagerElement element = (FlexTableManagerElement)reloaded.ElementAt(0);
            Assert.Equal((int)StormSewerProductTools.CriticalSummaryNodeTable, element.GetTableType());
            FlexTableColumnDefinitionCollection again = element.GetSelectedFields();
            Assert.Equal(22, again.Count);
            // Assert.Same requires the reloaded column to hold the summary's own field object,
            // resolved by name, not just a field of the same name.
            Assert.Same(summary.Field("FloodedVolume"), again[17].Field);
        }
    }
}
