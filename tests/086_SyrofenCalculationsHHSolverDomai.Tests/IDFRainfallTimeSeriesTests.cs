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
            var curve = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
            curve.StormEventGroupType = StormEventGroupTypeEnum.IdfTable;
            curve.Add(10, 6.0);
            curve.Add(20, 4.0);
            Assert.Equal(5.0, curve.ComputeIntensity(15.0), 6);
        }
    }
}
