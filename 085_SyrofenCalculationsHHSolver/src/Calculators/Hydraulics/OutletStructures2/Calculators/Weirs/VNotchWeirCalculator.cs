/*
 * V-notch weir with coefficient VC: flow is C·(8/15)·√(2·32.174)·tan(θ/2)·H^2.5, with θ taken from
 * ANGD in degrees, and the submergence exponent is 2.5.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs
{
    using System;
    using Syrofen.Support.Units;

    public class VNotchWeirCalculator : WeirCalculator
    {
        protected override double WeirCoefficient
        {
            get { return _OutletData.VC; }
            set { _OutletData.VC = value; }
        }

        protected override double SolveForFlow(double head)
        {
            var angleRadians = Unit.AngleRadians.ConvertFrom(_OutletData.ANGD, Unit.AngleDegrees);
            // With θ = 90° the tangent is 1, so at H = 1 the flow is about 4.278·VC.
            return (WeirCoefficient * (8.0 / 15.0) * Math.Sqrt(2.0 * 32.174) * Math.Tan(angleRadians / 2.0)) *
                   Math.Pow(head, 2.5);
        }

        protected override double SubmerganceExponent { get { return 2.5; } }
    }
}
