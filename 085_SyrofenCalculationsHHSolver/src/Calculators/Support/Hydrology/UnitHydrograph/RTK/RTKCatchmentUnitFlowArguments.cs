/*
 * Carries the peak flow, T, K and hour for one RTK unit-flow computation. The scenario ID is 0,
 * and start and duration are NaN.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Support.Hydrology.UnitHydrograph.RTK
{
    public class RTKCatchmentUnitFlowArguments : CatchmentArgumentsBase
    {
        public RTKCatchmentUnitFlowArguments(double timeStep, double peakFlow, double t, double k, double hour)
            : base(0, Double.NaN, timeStep, Double.NaN)
        {
            PeakFlow = peakFlow;
            T = t;
            K = k;
            Hour = hour;
        }

        /// <summary>
        /// Has no storage of its own: the constructor's timeStep is stored as the base
        /// OutputIncrement and read back here.
        /// </summary>
        public double TimeStep { get { return OutputIncrement; } }

        public double PeakFlow { get; private set; }

        public double Hour { get; private set; }

        public double T { get; private set; }

        public double K { get; private set; }
    }
  
}
