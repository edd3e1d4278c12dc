/*
 * Orifice flow with head measured from the invert or from the water surfaces. Forward flow uses
 * the orifice coefficient OC; reverse flow uses a loss-based coefficient.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators
{
    public class ParallelOrificeCalculator : OrificeCalculator
    {
        protected override void ComputeForwardOutlet()
        {
            // Example with HW 105, Invert 100 and TW 102: head is 5 when
            // RiserUseOrificeDepthToCrest is set, else 3.
            Head = Round(HeadwaterElev - (_OutletData.RiserUseOrificeDepthToCrest ? Invert : System.Math.Max(Invert, TailwaterElev)));
            Flow = SolveForFlow(_OutletData.Area, _OutletData.OC, Head);
        }

        protected override void ComputeReverseOutlet()
        {
            Head = TailwaterElev - System.Math.Max(Invert, HeadwaterElev);
            var totalLossCoeff = _OutletData.VheadC + (_OutletData.Kb * _OutletData.CulvertLength);
            // The coefficient is √(1/(VheadC + Kb·CulvertLength)); for example 1 + 0.01·100 = 2
            // gives 0.707. The flow below is negated to mark reverse flow.
            var hydraulicRadius = System.Math.Pow(1 / totalLossCoeff, 0.5);
            Flow = -SolveForFlow(_OutletData.Area, hydraulicRadius, Head);
        }
    }
}
