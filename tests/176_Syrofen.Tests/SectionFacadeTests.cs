using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Hydraulics.UniformFlowSections;
using Xunit;

namespace Syrofen.FenleLix.Tests
{
    /// <summary>
    /// The MDX export's cross sections: a conduit's section turned into the channel (station-elevation)
    /// points and the rise and span that the MDX file's user-defined sections take.
    /// </summary>
    public class SectionFacadeTests
    {
        [Fact]
        public void ATrapezoidalChannelRunsFromItsTopLeftDownAcrossItsBottomAndUpToItsTopRight()
        {
            // 2 ft bottom, 2:1 side slopes, 1 ft rise: a 6 ft top.
            TrapezoidalSectionFacade facade = new TrapezoidalSectionFacade(new TrapezoidalSection(2, 2, 2, 1));

            facade.Compute();

            Assert.Equal(304.8, facade.RiseInMM, 6);
            Assert.Equal(1828.8, facade.SpanInMM, 6);
            // In metres: the widest row first, then the bottom (flat, so both its ends).
            double[] stations = { 0, 0.6096, 1.2192, 1.8288 };
            double[] elevations = { 0.3048, 0, 0, 0.3048 };
            Assert.Equal(4, facade.Channel.Length);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(stations[i], facade.Channel[i].X, 6);
                Assert.Equal(elevations[i], facade.Channel[i].Y, 6);
            }
        }
    }
}
