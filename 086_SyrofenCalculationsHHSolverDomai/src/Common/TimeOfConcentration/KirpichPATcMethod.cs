/*
 * A Kirpich variant whose coefficient 2.167E-5 and slope exponent -0.5 give the segment time in
 * hours. The shared inputs, persistence and validation come from KirpichTcMethodBase.
 */
using System;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class KirpichPATcMethod : KirpichTcMethodBase
    {
        #region Constructors

        public KirpichPATcMethod() : base(TcMethodTypeEnum.KirpichPA)
        {
        }

        #endregion

        #region Algorithm

        protected override double ComputeImpl()
        {
            // Example: L 1000, S 0.01 and multiplier 1 give 2.167E-5 × 204.2 × 10 ≈ 0.0443 h.
            return 2.167E-5 * Math.Pow(this.HydraulicLength, 0.77) * Math.Pow(this.Slope, -0.5) * this.TcMultiplier;
        }

        protected override double ComputeVelocity()
        {
            // Length over the time in seconds; in that example 1000 over about 159 s is about 6.3.
            return this.HydraulicLength / this.TcSegmentInSeconds;
        }
        
        protected override ITcMethod CloneImpl()
        {
            var clone = new KirpichPATcMethod();
            clone.HydraulicLength = this.HydraulicLength;
            clone.Slope = this.Slope;
            clone.TcMultiplier = this.TcMultiplier;

            return clone;
        }


        #endregion
    }
}
