using System.Globalization;
using System.Threading;
using Syrofen.Domain.StormSewer.Library.SWMMControls;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Domain.StormSewer.Tests
{
    /// <summary>
    /// Storm event intensities and SWMM control lines converted between unit systems.
    /// </summary>
    public class RainfallAndControlsTests
    {
        [Fact]
        public void LogPolynomialIntensityIsConvertedFromItsUnitToInchesPerHourLikeTheCurveEquation()
        {
            // A constant 1 mm/min from both equations is 60 mm/h, 2.3622 in/h.
            double logPolynomial = StormEventGroupLibrary.ComputeIDFLogPolynomialIntensity(10.0, 1.0, 0.0, 0.0, 0.0, Unit.Minutes, Unit.MillimetersPerMinute);
            double curve = StormEventGroupLibrary.ComputeIDFCurveIntensity(10.0, 1.0, 0.0, 0.0, Unit.Minutes, Unit.MillimetersPerMinute);

            Assert.Equal(2.3622, curve, 4);
            Assert.Equal(curve, logPolynomial, 6);
        }

        [Fact]
        public void TwoYearWallingfordGrowthFactorHoldsTheTableEndValueAboveAnM5DOf100()
        {
            // With 48 r = 1.06 the M5D of a one-hour storm is M5-60 itself: 120 mm, where the
            // England and Wales two-year table ends at 0.88.
            double intensity = WallingfordMethodRainfallCalculator.ComputeIntensity(1.0, 2.0, 120.0, 1.06 / 48.0, true);

            Assert.Equal(120.0 * 0.88, intensity, 6);
        }

        [Fact]
        public void ControlThresholdIsReadAndWrittenWithADecimalPointWhateverTheCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ControlsParser parser = new ControlsParser(UnitConversionManager.UnitIndex.CubicFeetPerSecond, UnitConversionManager.UnitIndex.CubicMetersPerSecond);
                parser.ParseTextBlock("RULE R1\nIF NODE J1 DEPTH > 1.5");

                // 1.5 ft is 0.4572 m.
                Assert.Equal("IF NODE J1 DEPTH > 0.457200", parser.ControlLines[1]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
