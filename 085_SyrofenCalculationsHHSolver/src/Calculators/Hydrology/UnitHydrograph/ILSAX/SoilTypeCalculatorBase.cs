using System;
using Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.ILSAX;
using Syrofen.Calculations.HHSolver.Output.Hydrology.ILSAX;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.UnitHydrograph.ILSAX
{
    /// <summary>
    /// Horton loss of an ILSAX pervious area: a soil gives its initial and final rates (fo, fc,
    /// millimeters per hour) and decay K (per hour); the antecedent rainfall of its moisture
    /// condition is taken as already infiltrated on the Horton curve, and the part of that depth
    /// above the final rate is where the storm's infiltration continues from.
    /// </summary>
    public abstract class SoilTypeCalculatorBase
    {
        public abstract ILSAXHortonLossResults Compute(ILSAXInfiltrationComputeArguments arguments);

        protected ILSAXHortonLossResults ComputeHortonInfiltration(double antecedentDepthMillimeters, double fo, double fc, double K)
        {
            // Cumulative infiltration on the Horton curve is fc t + (fo - fc)(1 - e^-Kt) / K; the
            // time at which it reaches the antecedent depth is found by bisection.
            double low = 0.0, high = 1.0;
            while (Infiltrated(high, fo, fc, K) < antecedentDepthMillimeters && high < 1.0e6)
                high *= 2.0;
            for (int i = 0; i < 100 && antecedentDepthMillimeters > 0; i++)
            {
                double mid = (low + high) / 2.0;
                if (Infiltrated(mid, fo, fc, K) < antecedentDepthMillimeters)
                    low = mid;
                else
                    high = mid;
            }
            double time = antecedentDepthMillimeters > 0 ? (low + high) / 2.0 : 0.0;
            double diminishing = K > 0 ? (fo - fc) * (1.0 - Math.Exp(-K * time)) / K : 0.0;
            return new ILSAXHortonLossResults(fo, fc, K, diminishing);
        }

        private static double Infiltrated(double hours, double fo, double fc, double K)
        {
            return fc * hours + (K > 0 ? (fo - fc) * (1.0 - Math.Exp(-K * hours)) / K : (fo - fc) * hours);
        }
    }
}
