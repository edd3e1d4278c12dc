using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Xunit;

namespace Syrofen.Hydraulics.Tests
{
    public class SectionDischargeAndInletTests
    {
        [Fact]
        public void ArchSectionAreasMatchTheirGeometry()
        {
            // Catenary arch, rise R = 3 ft: half width x = √((R − y)·R/6.25), so the area to depth y
            // is 0.8·(2/3)·√R·(R^1.5 − (R − y)^1.5): 4.8 ft² full (0.5333·R²) and 3.87624 ft² at y = 2.
            Assert.Equal(4.8, CatenaryArchSection.CalculateFlowArea(3.0, 3.0), 4);
            Assert.Equal(3.87624, CatenaryArchSection.CalculateFlowArea(3.0, 2.0), 4);

            // Equilateral gothic arch, rise 3 ft: arc radius r = 3/sin 60° = 3.46410 ft, full area
            // r²·(π/3 + sin 60°/2 − sin 60°) = 12·0.614185 = 7.37022 ft².
            Assert.Equal(7.37022, new GothicArchSection().CalculateFlowArea(3.0, 3.0), 4);
        }

        [Fact]
        public void EggNormalDischargeUsesTheChannelSlope()
        {
            // Manning at the bed slope with the egg's own area and perimeter at half depth; the
            // critical slope is left unset.
            var egg = new EggSection(3.0);
            egg.Roughness = 0.013;
            egg.ChannelSlope = 0.01;
            egg.FrictionMethod = Mannings.Instance;
            egg.FlowDepth = 1.5;
            double area = EggSection.CalculateFlowArea(3.0, 1.5);
            double radius = area / EggSection.CalculateWettedPerimeter(3.0, 1.5);
            double expected = 1.485919 / 0.013 * Math.Pow(radius, 2.0 / 3.0) * Math.Sqrt(0.01) * area;
            Assert.Equal(expected, egg.ComputeNormalDischargeGivenDepth(), 6);
        }

        [Fact]
        public void DepressedCurbInletInSagTakesTheSmallerWeirFlow()
        {
            // HEC-22 curb opening in sag, L = 10 ft, h = 0.5 ft, local depression a = 0.1 ft over
            // W = 2 ft, d = 0.2 ft (weir range). Undepressed Q = 3.0·L·(d + a)^1.5 = 4.92950 cfs;
            // depressed Q = 2.3·(L + 1.8W)·d^1.5 = 2.3·13.6·0.0894427 = 2.79777 cfs, which governs.
            var curb = new CurbInletInSag();
            Assert.Equal(2.79777, curb.CalculateDischarge(0.2, 0.5, 0.1, 10.0, 0.02, 0.02, 0.0, 0.0, 2.0, 90.0), 4);
        }
    }
}
