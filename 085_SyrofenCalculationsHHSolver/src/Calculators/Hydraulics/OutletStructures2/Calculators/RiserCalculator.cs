/*
 * Chooses the flow through a riser among three regimes and records which one controlled in
 * ControlType. Inside the transition band, flow is interpolated between the stored Q1 and Q2.
 * Otherwise a ParallelOrificeCalculator and a RiserWeirCalculator each compute a flow from this
 * calculator's outlet record. Reverse flow keeps the orifice result; forward flow keeps the
 * smaller of the two, with the weir winning a tie.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support;
using Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators
{
    [ExcludeFromCodeCoverage]
    public class RiserCalculator : OutletCalculator
    {
        public RiserFlowControlType ControlType { get; private set; }
        
        protected override void ComputeImpl()
        {
            if (InTransitionZone)
            {
                // Example: a band from 100 to 102 with Q1 10, Q2 20 and HW 101 gives 15.
                Flow = Interpolators.LinearlyInterpolate(TransitionBottom, TransitionTop, _OutletData.Q1, _OutletData.Q2, HeadwaterElev);
                ControlType = RiserFlowControlType.Transition;
            }
            else
            {
                // The orifice is computed first because reverse flow uses only it and never
                // evaluates the weir.
                var orificeFlow = GetOrificeFlow();
                if (IsReversedFlow)
                {
                    Flow = orificeFlow;
                    ControlType = RiserFlowControlType.Orifice;
                    return;
                }
                var weirFlow = GetWeirFlow();
                // For example, weir 8 against orifice 12 keeps 8 under weir control.
                if (weirFlow <= orificeFlow)
                {
                    Flow = weirFlow;
                    ControlType = RiserFlowControlType.Weir;
                }
                else
                {
                    Flow = orificeFlow;
                    ControlType = RiserFlowControlType.Orifice;
                }
            }
        }

        bool InTransitionZone
        {
            get
            {
                // A constant tailwater must sit at or below the invert; a varying tailwater always
                // passes this test.
                if ((Invert >= TailwaterElev && _OutletData.TailwaterIsConstant) || !_OutletData.TailwaterIsConstant)
                {
                    // Headwater must lie inside the band, ends included, with forward flow. A zero
                    // TransitionHeight returns false, so the interpolation never spans a
                    // zero-width band.
                    if (_OutletData.WeirControlsAtFirstTransition && HeadwaterElev >= TransitionBottom && HeadwaterElev <= TransitionTop && !IsReversedFlow)
                        return _OutletData.TransitionHeight != 0;
                }
                return false;
            }
        }

        double GetOrificeFlow()
        {
            var calculator = new ParallelOrificeCalculator();
            calculator.ComputeOutlet(ref _OutletData);
            return calculator.Flow;
        }

        double GetWeirFlow()
        {
            var calculator = new RiserWeirCalculator();
            calculator.ComputeOutlet(ref _OutletData);
            return calculator.Flow;
        }

        double TransitionBottom { get { return _OutletData.TransitionElevation; } }

        double TransitionTop { get { return _OutletData.TransitionElevation + _OutletData.TransitionHeight; } }
    }
}
