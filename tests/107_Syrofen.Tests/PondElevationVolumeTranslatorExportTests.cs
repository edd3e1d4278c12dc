using Syrofen.Hydraulics.Volume;
using Xunit;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// The translator that the wet-well export (WetWellSwmmInputAdapter) uses to turn a pond's
    /// elevation-volume table into SWMM's stage-area curve.
    /// </summary>
    public class PondElevationVolumeTranslatorExportTests
    {
        [Fact]
        public void ElevationVolumeRowsBecomeStepAreasReducedByTheVoidSpace()
        {
            var translator = new PondElevationVolumeTranslator(VolumeTypeEnum.ElevationVolumeType, 7, 1);
            double[] elevations, areas;
            // 43,560 ft3 over 1 ft is one acre; the second interval is a quarter open (void space 0.25).
            translator.Calculate(new[] { 100.0, 101.0, 103.0 }, new[] { 0.0, 43560.0, 130680.0 }, new[] { 1.0, 1.0, 0.25 }, out elevations, out areas);

            Assert.Equal(new[] { 100.0, 101.0 - 0.00001, 101.0, 103.0 }, elevations);
            Assert.Equal(4, areas.Length);
            Assert.Equal(1.0, areas[0], 9);
            Assert.Equal(1.0, areas[1], 9);
            Assert.Equal(0.25, areas[2], 9);  // 87,120 ft3 x 0.25 over 2 ft
            Assert.Equal(0.25, areas[3], 9);
        }
    }
}
