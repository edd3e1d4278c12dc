/*
 * Base for outlet calculators. ComputeOutlet stores the outlet record and checks the water
 * surfaces. When both are at or below the invert it sets zero flow with Qflg = -1; otherwise it
 * runs the subclass ComputeImpl. The properties below read and write that stored record, so every
 * subclass works through _OutletData, and that record is what ComputeOutlet returns.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators
{
    [ExcludeFromCodeCoverage]
    public abstract class OutletCalculator
    {
        const double HEAD_TOLERANCE = 0.00001;

        protected abstract void ComputeImpl();

        protected CalcOutletType _OutletData;

        public CalcOutletType ComputeOutlet(ref CalcOutletType outletData)
        {
            // outletData itself is never reassigned here, so callers read results from the return
            // value or from Flow.
            _OutletData = outletData;
            if (WaterSurfaceBelowOutlet)
            {
                Flow = 0;
                _OutletData.Qflg = -1;
            }
            else ComputeImpl();

            return _OutletData;
        }

        protected bool IsReversedFlow { get { return _OutletData.HasReverseFlow; } }

        protected double Round(double val, MidpointRounding midpointRounding = MidpointRounding.ToEven)
        {
            return Math.Round(val, 6, midpointRounding);
        }

        protected bool WaterSurfaceBelowOutlet
        {
            get
            {
                return (HeadwaterElev <= Invert && TailwaterElev <= Invert);
            }
        }

        public double HeadwaterElev { get { return _OutletData.Elev; } }

        public double Head
        {
            get { return _OutletData.Head; }
            set
            {
                // Values under 0.00001, negatives included, are stored as 0; for example -0.3
                // becomes 0.
                if (value < HEAD_TOLERANCE) _OutletData.Head = 0;
                else _OutletData.Head = value;
            }
        }

        public double TailwaterElev { get { return _OutletData.TW; } }

        public double Flow
        {
            get { return _OutletData.Q; }
            set { _OutletData.Q = value; }
        }

        public double Invert { get { return _OutletData.InvertElevation; } }
    }
}
