/*
 * A Kirpich variant with coefficient 0.00013 and slope exponent -0.385, giving hours. The shared
 * inputs, persistence and validation come from KirpichTcMethodBase.
 */
using System;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class KirpichTNTcMethod : KirpichTcMethodBase
    {
        #region Constructors

        public KirpichTNTcMethod() : base(TcMethodTypeEnum.KirpichTN)
        {
        }

        #endregion
        
        #region Algorithm

        protected override double ComputeImpl()
        {
            // Example: L 1000, S 0.01 and multiplier 1 give 0.00013 × 204.2 × 5.888 ≈ 0.156 h,
            // about 9.4 min.
            return 0.00013 * Math.Pow(this.HydraulicLength, 0.77) * Math.Pow(this.Slope, -0.385) * this.TcMultiplier;
        }

        protected override double ComputeVelocity()
        {
            // Length over the time in seconds; 1000 over about 563 s is about 1.8.
            return this.HydraulicLength / this.TcSegmentInSeconds;
        }

        protected override ITcMethod CloneImpl()
        {
            var clone = new KirpichTNTcMethod();
            clone.HydraulicLength = this.HydraulicLength;
            clone.Slope = this.Slope;
            clone.TcMultiplier = this.TcMultiplier;

            return clone;
        }
        
        #endregion
    }
}
