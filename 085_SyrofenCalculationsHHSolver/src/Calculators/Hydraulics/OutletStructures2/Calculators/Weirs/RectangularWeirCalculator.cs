/*
 * Rectangular weir: flow is C·L·H^1.5 with coefficient WC and submergence exponent 1.5, and the
 * length is reduced for contracted weirs.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs
{
    public class RectangularWeirCalculator : WeirCalculator
    {
        protected override double SubmerganceExponent { get { return 1.5; } }

        protected override double WeirCoefficient
        {
            get { return _OutletData.WC; }
            set { _OutletData.WC = value; }
        }

        protected override double SolveForFlow(double head)
        {
            var Lw = _OutletData.Lw;
            // Contraction shortens the crest by 0.2·head; for example Lw 10 at head 2 becomes 9.6,
            // giving 9.6·2^1.5 ≈ 27.15·WC.
            if (_OutletData.RectWeirType == RectangularWeirType.Contracted) Lw = Lw - 0.2 * head;
            return SolveForFlow(WeirCoefficient, Lw, head);
        }

        protected double SolveForFlow(double weirCoef, double weirLength, double head)
        {
            return weirCoef * weirLength * Math.Pow(head, 1.5);
        }
    }
}
