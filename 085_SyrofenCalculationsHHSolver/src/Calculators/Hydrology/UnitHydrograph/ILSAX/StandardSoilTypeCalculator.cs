using System;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
    /// <summary>
    /// The ILSAX soil types 1 to 4 (Horton fo and fc in millimeters per hour, K 2 per hour) and
    /// the antecedent rainfall of moisture conditions 1 to 4; a soil type or moisture condition
    /// between two whole numbers interpolates between them.
    /// </summary>
    public class StandardSoilTypeCalculator : SoilTypeCalculatorBase
    {
        private static readonly double[] InitialRates = { 250.0, 200.0, 125.0, 75.0 };
        private static readonly double[] FinalRates = { 25.0, 13.0, 6.0, 3.0 };
        private static readonly double[] AntecedentDepths = { 0.0, 12.5, 25.0, 37.5 };
        private const double DecayPerHour = 2.0;

        public override ILSAXHortonLossResults Compute(ILSAXInfiltrationComputeArguments arguments)
        {
            double soil = Clamp(arguments.SoilType, Constants.MINIMUM_SOILTYPE, Constants.MAXIMUM_SOILTYPE);
            double amc = Clamp(arguments.MoistureCondition, Constants.MINIMUM_AMC, Constants.MAXIMUM_AMC);
            return ComputeHortonInfiltration(Interpolate(AntecedentDepths, amc), Interpolate(InitialRates, soil),
                Interpolate(FinalRates, soil), DecayPerHour);
        }

        private static double Clamp(double value, double minimum, double maximum)
        {
            return Math.Max(minimum, Math.Min(maximum, value));
        }

        private static double Interpolate(double[] values, double position)
        {
            int i = Math.Min((int)Math.Floor(position), values.Length - 1);
            double fraction = position - i;
            return fraction <= 0 ? values[i - 1] : values[i - 1] + fraction * (values[i] - values[i - 1]);
        }
    }
}
