/*
 * Carries RTK catchment inputs in one of two groups. The first is scenario timing with optional
 * adjusted time and depth arrays; the second is a single precipitation, area and R, T, K set. Each
 * constructor fills only its own group and leaves the other members at NaN, null or 0.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK
{
    public class RTKCatchmentArguments : CatchmentArgumentsBase
    {
        /// <summary>
        /// Scenario only: start, increment and duration are NaN, and both arrays are null.
        /// </summary>
        public RTKCatchmentArguments(int scenarioID)
            : base(scenarioID, Double.NaN, Double.NaN, Double.NaN)
        {
            
        }

        /// <summary>
        /// Chains to the full constructor with null time and depth arrays.
        /// </summary>
        public RTKCatchmentArguments(int scenarioID, double startTime, double outputIncrement, double simulationDuration)
            : this(scenarioID, startTime, outputIncrement, simulationDuration, null, null)
        {
        }

        public RTKCatchmentArguments(int scenarioID, double startTime, double outputIncrement, double simulationDuration, double[] adjustedTimes, double[] adjustedDepths)
            : base(scenarioID, startTime, outputIncrement, simulationDuration)
        {
            AdjustedTimes = adjustedTimes;
            AdjustedDepths = adjustedDepths;
        }

        /// <summary>
        /// The scenario ID is fixed at 0 and all timing is NaN; only precipitation, area and R, T,
        /// K are set.
        /// </summary>
        public RTKCatchmentArguments(double precipitation, double area, double r, double t, double k)
            : base(0, Double.NaN, Double.NaN, Double.NaN)
        {
            Precipitation = precipitation;
            Area = area;
            R = r;
            T = t;
            K = k;
        }

        public double[] AdjustedTimes { get; private set; }

        public double[] AdjustedDepths { get; private set; }

        public double Precipitation { get; private set; }

        public double Area { get; private set; }

        public double R { get; private set; }

        public double T { get; private set; }

        public double K { get; private set; }
    }
}
