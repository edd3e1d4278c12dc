/*
 * Turns orifice flow into a per-structure result: a subclass computes one opening's flow for the
 * current direction, and ComputeImpl then scales it by the hole count.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators
{
    public abstract class OrificeCalculator : OutletCalculator
    {
        protected abstract void ComputeReverseOutlet();

        protected abstract void ComputeForwardOutlet();

        protected override void ComputeImpl()
        {
            if (IsReversedFlow) ComputeReverseOutlet();
            else ComputeForwardOutlet();

            // Example: 2.5 per opening with Holes = 3 gives 7.5; Holes = 0 gives 0.
            Flow = Flow * NumberOfOpenings;
        }
        private double NumberOfOpenings { get { return _OutletData.Holes; } }
        protected double SolveForFlow(double area, double coeff, double head)
        {
            // Q = C·A·√(2·32.174·h); with C = 0.6, A = 1 and h = 1 this is 0.6·8.022 ≈ 4.81.
            return coeff * area * Math.Sqrt(2.0 * 32.174 * head);
        }
    }
}
