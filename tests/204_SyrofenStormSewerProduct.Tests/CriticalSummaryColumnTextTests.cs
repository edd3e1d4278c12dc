using System.Linq;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product's string table (204's SyrofenStrings.resx, found by 059's TextManager): the critical storm summary
    // table's columns, as OpenCriticalStormSummaryTableAction lays them out, are headed by their texts, not their keys.
    public class CriticalSummaryColumnTextTests
    {
        [Fact]
        public void TheSummaryColumnsAreHeadedByTheirTexts()
        {
            CriticalSummaryElementManager summary = new CriticalSummaryElementManager(RENDATIAAnalysisType.MaxRENDATIA, FlowAnalysisType.MaxFlow);
            FlexTableManager manager = new CriticalSummaryNodeFlexTableManager(null, new FlexTableManagerCache(), summary);
            manager.Add();
            FlexTableColumnDefinitionCollection columns = ((FlexTableManagerElement)manager.ElementAt(0)).GetSelectedFields();

            Assert.Equal("Flooded volume", columns.Cast<FlexTableColumnDefinition>().Single(c => c.Field.Name == "FloodedVolume").Label);
            Assert.Equal("First surcharged storm event", summary.Field("FirstSurchargedStormEvent").Label);
        }
    }
}
