/*
 * Holds the solver's shared numeric constants: plain numbers, epsilon values from 1e-4 down to
 * 1e-13, a maximum depth ratio, the coefficients Ke, Kc, Cs and Cn, and conversion factors.
 */
using System;

namespace Syrofen.Calculations.GVFSolver
{
    public class GVFEngine
    {

        #region Constant Variables

        public const double Zero = 0.0;
        public const double One = 1.0;
        public const double Two = 2.0;
        public const double Four = 4.0;
        public const double Half = 0.5;
        public const double Quarter = 0.25;
        public const double Twelve = 12.0;
        public const double Sixty = 60.0;
        public const double Hundred = 100.0;
        public const double Epsilon = 0.00001;
        public const double FlowEpsilon = 0.0001;
        /// <summary>
        /// Minimum flow depth for a pipe to count in the headloss searches, and the offset above
        /// the invert for normal-type boundaries; it has the same value as FlowEpsilon.
        /// </summary>
        public const double Epsilon4 = 0.0001;
        public const double Epsilon6 = 0.000001;
        public const double Epsilon7 = 0.0000001;
        public const double Epsilon8 = 0.00000001;
        public const double Epsilon9 = 0.000000001;
        public const double EpsilonX = 0.0000000001;
        public const double EpsilonXI = 0.00000000001;
        public const double EpsilonXIII = 0.0000000000001;

        public const double MaxDepthRatio = 0.999;

        public const double Ke = 0.35;
        public const double Kc = 0.25;
        public const double Cs = 0.5;
        public const double Cn = 1.3;

        public const double USAcreToSqFt = 43560.0;
        public const double ModifiedFactor = 1.008;
        #endregion
    }
}
