using System;
using Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The three-point (design point) pump curve that the pump definition editor draws: the curve
    /// H = a - b Q^c fitted through shutoff, design and maximum operating points, and the refusal
    /// of a definition whose design flow is left empty (zero).
    /// </summary>
    public class PumpDefinitionLibraryTests
    {
        [Fact]
        public void ThreePointCurvePassesThroughItsPoints()
        {
            PumpDefinitionLibrary.Initialize(100.0, 50.0, 80.0, 40.0, 100.0, false);

            Assert.True(PumpDefinitionLibrary.IsInitialized);
            Assert.Equal(100.0, PumpDefinitionLibrary.a, 6);
            Assert.Equal(50.0, PumpDefinitionLibrary.ComputeQatH(80.0), 6);
            Assert.Equal(100.0, PumpDefinitionLibrary.ComputeQatH(40.0), 6);
        }

        [Fact]
        public void EmptyDesignFlowLeavesTheCurveUndefined()
        {
            PumpDefinitionLibrary.Initialize(100.0, 0.0, 80.0, 40.0, 100.0, false);

            Assert.False(PumpDefinitionLibrary.IsInitialized);
            Assert.Throws<InvalidOperationException>(() => PumpDefinitionLibrary.ComputeQatH(80.0));
        }
    }
}
