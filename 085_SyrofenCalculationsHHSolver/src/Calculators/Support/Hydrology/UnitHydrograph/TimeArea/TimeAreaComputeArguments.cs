/*
 * Holds the inputs for a time-area computation: a fixed-step intensity curve and per-segment area
 * and coefficient arrays. The scenario ID is always 0.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.TimeArea
{
    public class TimeAreaComputeArguments : ArgumentsBase
    {
        public TimeAreaComputeArguments(IFixedStepRainfallCurve intensityCurve, double[] segmentAreas, double[] segmentCoefficients)
            : base(0)
        {
            IntensityCurve = intensityCurve;
            SegmentAreas = segmentAreas;
            SegmentCoefficients = segmentCoefficients;
        }

        public IFixedStepRainfallCurve IntensityCurve { get; private set; }

        public double[] SegmentAreas { get; private set; }

        public double[] SegmentCoefficients { get; private set; }
    }
}
