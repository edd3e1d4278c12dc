/*
 * Orifice flow for an opening with a top elevation, split by whether the upstream surface
 * (tailwater when reversed) lies strictly between the invert and orTop. Fully submerged cases use
 * the orifice equation, with head measured to the higher of the downstream surface and
 * DatumElevation. Partly covered cases interpolate linearly, from zero at the lower edge up to the
 * flow the orifice would carry when just covered. Reverse results written to Flow are negated.
 */
using System;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators
{
    public class PerpendicularOrificeCalculator : OrificeCalculator
    {
        const double NORMAL_TOLERANCE = 0.001;

        double DatumElev { get { return _OutletData.DatumElevation; } }

        protected override void ComputeForwardOutlet()
        { 
            if (IsUnsubmerged) ComputeUnsubmergedForwardOutlet();
            else ComputeSubmergedForwardOutlet();
        }

        void ComputeSubmergedForwardOutlet()
        {                
            Head = CalculateHead(HeadwaterElev,TailwaterElev);
            Flow = SolveForFlow(_OutletData.Area, _OutletData.OC, Head);
        }

        void ComputeUnsubmergedForwardOutlet()
        {
            Flow = ComputeUnsubmerged(HeadwaterElev, TailwaterElev);
        }

        protected override void ComputeReverseOutlet()
        {
            // Head is stored before the branch, so the unsubmerged reverse path also leaves a head
            // in the record even though it does not use it.
            Head = CalculateHead(TailwaterElev,HeadwaterElev);
            if (IsUnsubmerged) ComputeUnsubmergedReverseOutlet();
            else ComputeSubmergedReverseOutlet();
        }

        void ComputeSubmergedReverseOutlet()
        {
            Flow = -SolveForFlow(_OutletData.Area, _OutletData.OC, Head);
        }

        double CalculateHead(double upElev, double downElev)
        {
            return Round(upElev - Math.Max(downElev,DatumElev));
        }

        void ComputeUnsubmergedReverseOutlet()
        {
            var flow = ComputeUnsubmerged(TailwaterElev, HeadwaterElev);
            // Reverse flows of 0.001 or less are not written to Flow; Qreverse is set to 0
            // instead.
            if (Math.Abs(flow) > NORMAL_TOLERANCE) Flow = -flow;
            else _OutletData.Qreverse = 0;
        }

        double ComputeUnsubmerged(double upElev, double downElev)
        {
            // This is the head with water at the orifice top; for example orTop 102, downstream 99
            // and datum 101 give 1. QCovered is the flow at that head.
            var K = CalculateHead(OrificeTop, downElev);
            var QCovered = SolveForFlow(_OutletData.Area, _OutletData.OC, K);
            var dw = Math.Max(Invert, downElev);
            var unsubmergedFlow = 0.0;
            // When the top equals the lower edge, the result stays 0 rather than interpolating
            // over a zero-width range. Example: dw 100, top 102 and upElev 101 give half of
            // QCovered.
            if (OrificeTop - dw != 0)
            {
                unsubmergedFlow = Interpolators.LinearlyInterpolate(dw, OrificeTop, 0, QCovered, upElev);
            }
            return unsubmergedFlow;
        }

        double OrificeTop { get { return _OutletData.orTop; } }

        public bool IsUnsubmerged
        {
            get
            {
                if (IsReversedFlow) return TailwaterElev > Invert && TailwaterElev < OrificeTop;
                return HeadwaterElev > Invert && HeadwaterElev < OrificeTop;
            }            
        }
    }
}
