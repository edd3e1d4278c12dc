/*
 * Riser crest weir built on the rectangular weir. The stored WC is kept as is and the full Lw is
 * always used. Reverse flow yields 0, and the submergence reduction applies only to forward flow
 * with RiserUseSubmergedWeirEquation set.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs
{
    public class RiserWeirCalculator : RectangularWeirCalculator
    {
        protected override void DetermineWeirCoefficient(double head) { }

        protected override void AdjustForSubmergance(double upstreamHead, double downstreamHead, double unsubmergedFlow)
        {
            if (!IsReversedFlow && _OutletData.RiserUseSubmergedWeirEquation) base.AdjustForSubmergance(upstreamHead, downstreamHead, unsubmergedFlow);
        }

        protected override double SolveForFlow(double head)
        {
            if (IsReversedFlow) return 0;
            return SolveForFlow(WeirCoefficient, _OutletData.Lw, head);
        }
    }
}
