using System.Linq;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.HHSolver.Domain.Tests
{
    public class IDFRainfallTimeSeriesTests
    {
        /// <summary>
        /// A stored duration-intensity table storm group (IdfTable, whose points 100's rainfall reader fills) gives the
        /// intensity interpolated in its table at the duration asked, as a table-equation curve does (it gave 0).
        /// </summary>
        [Fact]
        public void AnIdfTableGroupInterpolatesItsTable()
        {
            IDFRainfallTimeSeries curve = IdfTable();
            Assert.Equal(5.0, curve.ComputeIntensity(15.0), 6);
        }

        /// <summary>
        /// An IDF table whose units are changed after a lookup gives the same intensity in its new units (the
        /// lookup kept reading the points in the old units).
        /// </summary>
        [Fact]
        public void AnIdfTableGivesTheSameIntensityAfterItsUnitsChange()
        {
            IDFRainfallTimeSeries curve = IdfTable();
            Assert.Equal(5.0, curve.ComputeIntensity(15.0), 6);

            curve.ChangeUnits(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.InchesPerHour);
            Assert.Equal(5.0, curve.ComputeIntensity(15.0), 6);
        }

        /// <summary>
        /// A Wallingford storm group takes the duration asked in minutes whatever the time unit of its curve (a
        /// curve in hours took 60 minutes for 60 hours).
        /// </summary>
        [Fact]
        public void AWallingfordGroupTakesTheDurationInMinutes()
        {
            double[] intensities = new[] { UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.Hours }
                .Select(timeUnit =>
                {
                    var curve = new IDFRainfallTimeSeries(timeUnit, UnitConversionManager.UnitIndex.InchesPerHour);
                    curve.StormEventGroupType = StormEventGroupTypeEnum.WallingfordMethod;
                    curve.ReturnPeriod = 5;
                    curve.Coefficients.M560 = Unit.Feet.ConvertFrom(20, Unit.Millimeters);
                    curve.Coefficients.R = 0.4;
                    return curve.ComputeIntensity(60.0);
                })
                .ToArray();

            Assert.True(intensities[0] > 0);
            Assert.Equal(intensities[0], intensities[1], 9);
        }

        private static IDFRainfallTimeSeries IdfTable()
        {
            var curve = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
            curve.StormEventGroupType = StormEventGroupTypeEnum.IdfTable;
            curve.Add(10, 6.0);
            curve.Add(20, 4.0);
            return curve;
        }
    }
}
