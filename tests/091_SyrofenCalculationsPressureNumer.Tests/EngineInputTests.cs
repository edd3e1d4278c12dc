using System;
using Xunit;

namespace Syrofen.Calculations.Pressure.NumericalEngine.Tests
{
    public class EngineInputTests
    {
        // A predefined valve curve relates the discharge coefficient to the relative closure by the
        // valve type's power: a gate valve as (1 - y)^1.85, a circular gate as 1 - y^1.35.
        [Fact]
        public void PredefinedValveCurvesFollowTheirValveType()
        {
            var gate = new ValveCharacteristicsCurve(HammerValveType.HammerValveType_Gate, 2.0);
            var circularGate = new ValveCharacteristicsCurve(HammerValveType.HammerValveType_CircularGate, 2.0);

            Assert.Equal(21, gate.Count);
            Assert.Equal(0.5, gate.YSortedByY(10), 9);
            Assert.Equal(Math.Pow(0.5, 1.85) * 2.0, gate.XSortedByY(10), 9);
            Assert.Equal((1 - Math.Pow(0.5, 1.35)) * 2.0, circularGate.XSortedByY(10), 9);
        }

        // The headloss coefficient of a valve at a relative closure is the one whose closure lookup
        // gives that closure back.
        [Fact]
        public void AValvesHeadlossCoefficientGivesBackItsRelativeClosure()
        {
            var gate = new ValveCharacteristicsCurve(HammerValveType.HammerValveType_Gate, 2.0);

            Assert.Equal(0.5, gate.GetRelativeClosureFor(24.0, gate.GetHeadlossCoefficientFor(24.0, 0.5)), 4);
        }

        // A constant report step must divide its own range: 3600 s to 4000 s is no whole number of
        // 900 s steps.
        [Fact]
        public void AConstantReportStepThatDoesNotDivideItsRangeIsRefused()
        {
            var steps = new ReportingTimeSteps();
            steps.AddReportingTimeStep(new ReportingTimeStep(0, 0, 0));
            steps.AddReportingTimeStep(new ReportingTimeStep(1, 3600, 900));
            steps.AddReportingTimeStep(new ReportingTimeStep(0, 4000, 0));

            Assert.False(steps.ValidateConstantStepsFactorIntoConstantDuration());

            // The same for the first range, which starts at 0.
            var fromStart = new ReportingTimeSteps();
            fromStart.AddReportingTimeStep(new ReportingTimeStep(1, 0, 900));
            fromStart.AddReportingTimeStep(new ReportingTimeStep(0, 4000, 0));

            Assert.False(fromStart.ValidateConstantStepsFactorIntoConstantDuration());
        }

        // The gas-law hydropneumatic tank holds its initial liquid volume at its initial level, and
        // more liquid (less gas, at a higher absolute head) above it.
        [Fact]
        public void GasLawTankVolumeFollowsBoylesLaw()
        {
            var tank = new GasLawModelHydropneumaticTank(100.0, 40.0, 10.0, 15.0, 34.0);

            Assert.True(tank.ValidateAllInput());
            Assert.Equal(40.0, tank.GetVolumeForElevation(15.0), 9);
            Assert.Equal(100.0 - 60.0 * 39.0 / 44.0, tank.GetVolumeForElevation(20.0), 9);
        }
    }
}
