/*
 * Relates velocity, roughness, hydraulic radius and friction slope by one closed-form power law,
 * solved directly for whichever value is unknown. Velocity grows with radius to the two-thirds
 * power and with the square root of slope, and falls as roughness rises. A single shared instance
 * is exposed, and the signs of slope and velocity carry through.
 */
using System;
using Syrofen.Support;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.FrictionMethods
{
	public sealed class Mannings : FrictionMethodBase
	{
        private const double UNIT_CONVERSION_FACTOR = 4.66;
        private const double TWO_THIRDS = 2.0 / 3.0;

		Mannings()
        { }


		public static Mannings Instance
		{
			get
			{
				return m_instance;
			}
		}


		public override double SolveForVelocity(double frictionSlope, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
            if (!IsValidRoughness(roughnessCoefficient))
            {
                throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
            }

            double dblVelocity = 0;
            if (Math.Abs(frictionSlope) > 0.0)
            {
                // For example, n 0.013, R 1 and S 0.001 give 114.30 × 1 × 0.031623 ≈ 3.6145.
                dblVelocity = (1.485919 / (roughnessCoefficient)) * Math.Pow(Math.Abs(hydraulicRadius), TWO_THIRDS) * Math.Sqrt(Math.Abs(frictionSlope));
            }
            else
            {
                // Unlike Kutters, a zero slope gives zero velocity rather than an evaluation at
                // slope 1.
                dblVelocity = 0;
            }
            //If Slope is negative, Velocity variable is negative
            if (frictionSlope < 0.0)
            {
                dblVelocity = -dblVelocity;
            }

            // A NaN input ends up here and is reported as zero velocity.
            if (double.IsNaN(dblVelocity))
            {
                dblVelocity = 0;
            }

            return dblVelocity;
        }


		public override double SolveForRoughnessCoefficient(double frictionSlope, double velocity, double hydraulicRadius, double frictionFactor, double kinematicViscosity)
		{
            // Inverse of the velocity formula. frictionFactor and kinematicViscosity are ignored,
            // and a zero velocity gives infinity or NaN.
            return 1.485919 * Math.Pow(hydraulicRadius, TWO_THIRDS) * Math.Sqrt(Math.Abs(frictionSlope)) / Math.Abs(velocity);
        }


		public override double SolveForFrictionSlope(double velocity, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
            if (!IsValidRoughness(roughnessCoefficient))
            {
                throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
            }

            // Squaring drops the sign of velocity, so the sign is restored below. For example, V
            // 3.6145, n 0.013 and R 1 give (0.04699 / 1.485919)² ≈ 0.001, matching the velocity
            // example.
            double dblFrictionSlope = Math.Pow(velocity * roughnessCoefficient / (Math.Pow(hydraulicRadius, TWO_THIRDS) * 1.485919), 2);

            if (velocity < 0.0)
            {
                return -dblFrictionSlope;
            }
            return dblFrictionSlope;
        }

		static readonly Mannings m_instance = new Mannings();

    }
}
