using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// The statistics graphs' axis step (Utilities.RoundToScale, as the histogram graph model sizes
    /// its bins): a value is rounded up to the next of 2, 4, 5, 8 and 10 times its decade.
    /// </summary>
    public class StatisticsAxisScaleTests
    {
        [Fact]
        public void AnExactPowerOfTenIsRoundedUpNotDownADecade()
        {
            Assert.Equal(40.0, Utilities.RoundToScale(37.0));
            Assert.Equal(200.0, Utilities.RoundToScale(100.0));
            // The base-10 log of 1000 comes out just below 3, so the value lands past the last step
            // of the decade below.
            Assert.Equal(2000.0, Utilities.RoundToScale(1000.0));
        }
    }
}
