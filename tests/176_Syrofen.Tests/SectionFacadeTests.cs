using System;
using System.Linq;
using Syrofen.FenleLix.Maps.Bentley2ToMDX;
using Syrofen.Support.Support;
using Syrofen.Support.User;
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

        private static GeometryPoint[] RoundSectionRows(int rows)
        {
            // Depth (ft) against width (ft), widest at mid-depth, closed at invert and crown.
            int middle = rows / 2;
            return Enumerable.Range(0, rows)
                .Select(i => new GeometryPoint(i * 0.2, Math.Round(1.0 - Math.Pow((i - middle) / (double)middle, 2), 6)))
                .ToArray();
        }

        [Fact]
        public void AUserDefinedSectionWithMoreChannelPointsThanTheMdxTablesHoldIsReported()
        {
            MDHydraulicSectionInitializer sections = new MDHydraulicSectionInitializer();

            MDHydraulicSectionFacade small = sections.GetDepthWithPipeHelper(RoundSectionRows(7));
            small.Compute();
            MDHydraulicSectionFacade large = sections.GetDepthWithPipeHelper(RoundSectionRows(13));
            large.Compute();

            // Seven rows: four below the widest, closed at the invert, give seven channel points.
            Assert.Equal(7, small.Channel.Length);
            Assert.Empty(small.MessagesGenerated);
            Assert.Equal(13, large.Channel.Length);
            Assert.Equal(new[] { MessageKeys.MDTooManyDepthWidthsGivenChannel }, large.MessagesGenerated);
            Assert.Equal(2400 * 0.3048, large.RiseInMM, 6);
        }
    }
}
