using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Network
{
    public abstract class NetworkClusterCalculatorBase
    {
        public NetworkClusterCalculatorBase()
        {
        }

        /// <summary>
        /// This only forwards to HydrographLibrary. Q2 and its start, step and point count are both
        /// input and output, because each call adds hydrograph 1 into the running total held in
        /// hydrograph 2.
        /// </summary>
        protected void SumHYG1intoHYG2(double t1Start, double t1Step, int t1Pts, double t1TpH, double[] Q1,// Input Hyg-1 arrays
                                       ref int t2Pts, ref double t2Start, ref double t2Step, ref double[] Q2, ref int FlagLeft, ref int FlagPeak, ref int FlagRight, ref int Truncate  // OUTPUT INPUT array for cumulative SUM Hyg2
        )            // System HYGs are added to current system HYG
        {
            HydrographLibrary.SumHYG1intoHYG2(t1Start, t1Step, t1Pts, t1TpH, Q1,// Input Hyg-1 arrays
                ref t2Pts, ref t2Start, ref t2Step, ref Q2, ref FlagLeft, ref FlagPeak, ref FlagRight, ref Truncate  // OUTPUT INPUT array for cumulative SUM Hyg2
            );
        }
    }
}
