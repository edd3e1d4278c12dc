/*
 * Shared weir steps. Heads are measured above the invert and rounded to six decimals away from
 * zero, with the tailwater side treated as upstream when flow is reversed. A subclass may set the
 * coefficient and computes the free flow. The result is negated for reverse flow before the
 * submergence reduction.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs
{
    public abstract class WeirCalculator : OutletCalculator
    {
        const double HEAD_THRESHOLD = 0.000001;

        protected override void ComputeImpl()
        {
            double upstreamHead = 0.0;
            double downstreamHead = 0.0;
            if (IsReversedFlow)
            {
                // TAILWATER VALUES FOR REVERSE FLOW!
                upstreamHead = ComputedHead(TailwaterElev);
                downstreamHead = ComputedHead(HeadwaterElev);
            }
            else 
            {
                upstreamHead = ComputedHead(HeadwaterElev);
                downstreamHead = ComputedHead(TailwaterElev);
            }
            DetermineWeirCoefficient(upstreamHead);
            Flow = SolveForFlow(upstreamHead) * (IsReversedFlow ? -1 : 1);
            // The signed Flow is passed in, so a reverse flow keeps its sign after the reduction.
            AdjustForSubmergance(upstreamHead, downstreamHead, Flow);
        }

        double ComputedHead(double upElev)
        {
            return Round(upElev-Invert, MidpointRounding.AwayFromZero);
        }

        protected abstract double SubmerganceExponent { get; }

        protected virtual void DetermineWeirCoefficient(double head) { }

        protected abstract double WeirCoefficient { get; set; }

        protected virtual void AdjustForSubmergance(double upstreamHead, double downstreamHead, double unsubmergedFlow) 
        {
            if (downstreamHead > 0)
            {
                // A near-zero upstream head, or near-equal heads, give zero flow with factor Wki
                // 1.
                if (upstreamHead < HEAD_THRESHOLD || Math.Abs(upstreamHead - downstreamHead) < HEAD_THRESHOLD)
                {
                    Flow = 0;
                    _OutletData.Wki = 1.0;
                }
                else
                {
                    if (!_OutletData.WeirTableS)
                    {
                        // Example with exponent 1.5, upstream 1 and downstream 0.5: 1 - 0.354 =
                        // 0.646, and 0.646^0.385 ≈ 0.845 of the free flow. With WeirTableS set,
                        // the free flow is left unchanged here.
                        Flow = unsubmergedFlow*
                            (Math.Pow((1.0 - (Math.Pow(downstreamHead / upstreamHead, SubmerganceExponent))), 0.385));
                    }
                }
            }
        }

        protected abstract double SolveForFlow(double head);
    }
}
