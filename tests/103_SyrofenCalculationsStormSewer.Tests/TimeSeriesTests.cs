using System.Collections.Generic;

using Syrofen.Calculations.StormSewer.Support;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Hydraulics.Volume;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Tests
{
    /// <summary>
    /// The storm-sewer engines' helpers that put a curve onto the run's clock: a pattern shifted to
    /// the simulation start, a hydrograph merged onto the time steps, and a pond's volume table.
    /// </summary>
    public class TimeSeriesTests
    {
        [Fact]
        public void APatternShiftedToAStartBeforeItsFirstPointStartsAtTheWrappedValue()
        {
            // A 24 h pattern from midnight with its first point at 02:00; the run starts at 01:00.
            List<double> times = new List<double> { 2, 12, 24 };
            List<double> multipliers = new List<double> { 3, 2, 1 };
            PatternAdjuster.AdjustPattern(ref times, ref multipliers, 0, 1, false);

            // Halfway from the value at midnight (the last, 1) to the first point's (3).
            Assert.Equal(new[] { 0.0, 1, 11, 23, 24 }, times);
            Assert.Equal(new[] { 2.0, 3, 2, 1, 2 }, multipliers);

            // Stepwise, the value at midnight holds until the first point.
            times = new List<double> { 2, 12, 24 };
            multipliers = new List<double> { 3, 2, 1 };
            PatternAdjuster.AdjustPattern(ref times, ref multipliers, 0, 1, true);
            Assert.Equal(new[] { 1.0, 3, 2, 1, 1 }, multipliers);
        }

        [Fact]
        public void AHydrographInHoursGoesToTheNearestTimeSteps()
        {
            // Quarter-hour steps; the hydrograph's points fall a little after each of them, the
            // last 36 s after the last step, well within the default window (480 s here).
            double[] steps = { 0, 900, 1800, 2700, 3600 };
            double[] hours = { 0, 0.26, 0.51, 0.76, 1.01 };
            double[] flows = { 0, 4, 8, 4, 2 };

            Assert.Equal(new[] { 0.0, 4, 8, 4, 2 }, DrainageMasterLibrary.GetTotalOutflowOverTime(hours, flows, steps));
            // With a window of one second no point matches a step, and each goes to the nearest.
            hours[4] = 1.0;
            Assert.Equal(new[] { 0.0, 4, 8, 4, 2 }, DrainageMasterLibrary.GetTotalOutflowOverTime(hours, flows, steps, 1.0));
        }

        [Fact]
        public void APondWithAnEmptyElevationVolumeTableGivesEmptyCurves()
        {
            double[] elevations, areas;
            new PondElevationVolumeTranslator(VolumeTypeEnum.ElevationVolumeType, 7, 1).Calculate(new double[0], new double[0], new double[0], out elevations, out areas);

            Assert.Empty(elevations);
            Assert.Empty(areas);
        }
    }
}
