using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.TapNode;
using Syrofen.Support.NumericalMethods;
using Xunit;

namespace Syrofen.Domain.StormSewer.Tests
{
    /// <summary>
    /// Tap connection elevations and conduit cover along a 50 m conduit from invert 100 to 99 with
    /// a 0.6 m rise and 0.05 m walls, against made ground elevations.
    /// </summary>
    public class TapAndCoverTests
    {
        private static LinkData Conduit()
        {
            return new LinkData { ID = 7, StartInvert = 100.0, StopInvert = 99.0, StartRise = 0.6, StopRise = 0.6, ScaledLength = 50.0 };
        }

        /// <summary>The ground along conduit 7, as a terrain model gives it: distance, elevation.</summary>
        private sealed class MadeGround : IDTMSurfaceReader
        {
            public IList<Point> ReadLinkSurfaceElevations(int linkId)
            {
                return linkId == 7 ? new List<Point> { new Point(0, 103.0), new Point(25, 101.9), new Point(50, 101.8) } : null;
            }

            public bool HasValidDTMData { get; set; }
            public IList<int> LinkIDs { get { return new List<int> { 7 }; } }
            public string TerrainModelLabel { get { return "Made ground"; } }
        }

        [Fact]
        public void TapConnectsAtTheInvertCentreOrCrownOfItsConduitAtItsDistance()
        {
            // 20 m down the conduit the invert is 99.6.
            TapData tap = new TapData(1) { ReferenceLinkData = Conduit(), LengthFromStartNode = 20.0, ConnectionDelta = 0.05, TapConnectionType = TapConnectionTypeEnum.Crown };
            tap.ComputeElevation();
            Assert.Equal(100.25, tap.Elevation, 6);

            tap.TapConnectionType = TapConnectionTypeEnum.Center;
            tap.ComputeElevation();
            Assert.Equal(99.95, tap.Elevation, 6);

            // A user-defined length stretches the drawn distance: 22 m of 55 m.
            LinkData stretched = Conduit();
            stretched.IsUserDefinedLength = true;
            stretched.UserDefinedLength = 55.0;
            Assert.Equal(99.6, TapNodeElevationComputater.ComputeLinkInvertAtTapLocation(new TapData(2) { ReferenceLinkData = stretched, LengthFromStartNode = 20.0 }), 6);

            Assert.True(double.IsNaN(TapNodeElevationComputater.ComputeElevationFromTap(new TapData(3))));
        }

        [Fact]
        public void CoverIsMeasuredFromTheCrownOrThePipeTopAlongTheGround()
        {
            ConduitCoverCalculator calculator = new ConduitCoverCalculator(new MadeGround());

            // Cover to the crown: 2.4 at the start, 1.8 at 25 m, 2.2 at the end.
            ConduitCoverData crown = calculator.GetConduitCoverData(7, 100.0, 99.0, 0.6, 0.05, MeasureCoverType.PipeSoffit);
            Assert.Equal(1.8, crown.MinimumCover, 6);
            Assert.Equal(25.0, crown.MinimumCoverDistanceFromStart, 6);
            Assert.Equal(2.05, crown.AverageCover, 6);

            ConduitCoverData top = calculator.GetConduitCoverData(7, 100.0, 99.0, 0.6, 0.05, MeasureCoverType.PipeTop);
            Assert.Equal(1.75, top.MinimumCover, 6);

            Assert.Null(calculator.GetConduitCoverData(8, 100.0, 99.0, 0.6, 0.05, MeasureCoverType.PipeSoffit));
        }

        /// <summary>A terrain model that covers conduit 7 but samples no ground along it.</summary>
        private sealed class NoGroundSampled : IDTMSurfaceReader
        {
            public IList<Point> ReadLinkSurfaceElevations(int linkId)
            {
                return new List<Point>();
            }

            public bool HasValidDTMData { get; set; }
            public IList<int> LinkIDs { get { return new List<int> { 7 }; } }
            public string TerrainModelLabel { get { return "No ground"; } }
        }

        [Fact]
        public void ConduitWithNoGroundPointsHasNoCover()
        {
            ConduitCoverCalculator calculator = new ConduitCoverCalculator(new NoGroundSampled());

            Assert.Null(calculator.GetConduitCoverData(7, 100.0, 99.0, 0.6, 0.05, MeasureCoverType.PipeSoffit));
        }
    }
}
