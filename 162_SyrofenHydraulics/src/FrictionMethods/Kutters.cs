/*
 * Computes flow velocity and friction slope from a resistance factor that itself depends on slope,
 * roughness and hydraulic radius. Velocity comes directly as the factor times the square root of
 * radius times slope. Friction slope has no closed form, so SolveForFrictionSlope brackets it near
 * the slope that the Mannings power law gives and runs a Brent root finder on
 * KuttersVelocityFunction, which calls back into the static SolveForResistanceFactor. One shared
 * instance is exposed through Instance, and the class holds no mutable state.
 */
using System;
using Syrofen.Support;
using Syrofen.Support.Support;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.RootFinding;


namespace Syrofen.Hydraulics.FrictionMethods
{
    public class Kutters : FrictionMethodBase
    {
        /// <summary>
        /// Used only by SolveForRoughnessCoefficient; the other formulas use 1.485919 inline.
        /// </summary>
        const double UNIT_CONVERSION_FACTOR = 1.49;

        private Kutters()
        { }

		public static Kutters Instance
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

            double dblKC = 0.0;
            // The factor divides by slope and would be NaN at zero, so a zero slope is evaluated
            // as if it were 1, here and in the velocity below.
            if (Math.Abs(frictionSlope) > 0.0)
            {
                dblKC = SolveForResistanceFactor(roughnessCoefficient,
                                                 hydraulicRadius,
                                                 Math.Abs(frictionSlope));
            }
            else
            {
                dblKC = SolveForResistanceFactor(roughnessCoefficient,
                                                 hydraulicRadius,
                                                 Math.Abs(1));
            }

            double dblVelocity = 0.0;
            if (Math.Abs(frictionSlope) > 0.0)
            {
                // For example, n 0.013, R 1 and S 0.001 give a factor of about 116.5 and a
                // velocity of about 3.68.
                dblVelocity = dblKC * Math.Sqrt(Math.Abs(hydraulicRadius * frictionSlope));
            }
            else
            {
                dblVelocity = dblKC * Math.Sqrt(Math.Abs(hydraulicRadius));
            }
            //if slope is negative, negate the velocity
            if (frictionSlope < 0.0)
            {
                dblVelocity = -dblVelocity;
            }

            // A NaN factor, from zero radius or roughness or from a negative radius under the
            // root, is reported as zero velocity.
            if (double.IsNaN(dblVelocity))
            {
                dblVelocity = 0.0;
            }

            return dblVelocity;
        }


        public override double SolveForRoughnessCoefficient(double frictionSlope, double velocity, double hydraulicRadius, double frictionFactor, double kinematicViscosity)
        {
            // Ignores frictionFactor and kinematicViscosity. A zero velocity makes the division
            // give infinity or NaN.
            return Math.Abs(UNIT_CONVERSION_FACTOR * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Sqrt(Math.Abs(frictionSlope)) / velocity);
        }


        public override double SolveForFrictionSlope(double velocity, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
        {
            if (!IsValidRoughness(roughnessCoefficient))
            {
                throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
            }

            try
            {
                // The roughness is passed twice, so the bracket and the velocity function both use
                // the same coefficient.
                ZeroBracket zb = BracketFrictionSlope(roughnessCoefficient, hydraulicRadius, velocity, roughnessCoefficient);
                IRootFind kutterBrent = RootFindBrent.Instance;
                // The bracket is built from a squared, non-negative value, so the search runs on
                // positive slopes with tolerance 0.001 and the sign of velocity is reapplied
                // afterwards.
                double dblSlope = kutterBrent.Solve(zb, 0.001);

                if (velocity < 0.0)
                {
                    return -dblSlope;
                }
                else
                {
                    return dblSlope;
                }


            }
            catch (Exception)
            {
                // Any failure in bracketing or solving is reported as NaN instead of an exception.
                return double.NaN;
            }
        }


        public static double SolveForResistanceFactor(double roughnessCoefficient,
                                                      double hydraulicRadius,
                                                      double frictionSlope)
        {
            // Slope, radius and roughness all appear as divisors, so a zero in any of them returns
            // NaN.
            if (frictionSlope == 0 || hydraulicRadius == 0 || roughnessCoefficient == 0)
            {
                return double.NaN;
            }

            // For example, n 0.013, R 1 and S 0.001 give a numerator of 41.65 + 2.81 + 139.31 =
            // 183.77 and a denominator of 1 + 44.46 × 0.013 = 1.578, so the factor is ≈ 116.46.
            return (41.65 + (0.00281 / frictionSlope) + (1.811 / roughnessCoefficient)) / 
                   (1.0 + (41.65 + (0.00281 / frictionSlope)) * roughnessCoefficient / Math.Sqrt(hydraulicRadius));
        }


        private ZeroBracket BracketFrictionSlope(double roughness, double hydraulicRadius, double velocity, double manningsCoefficient)
        {
            double A;
            double dblInitialRoughness = roughness;
            IOneDimensionalFunction f = new KuttersVelocityFunction(manningsCoefficient, hydraulicRadius, velocity);
            ZeroBracket zb = new ZeroBracket(f);

            // A is the slope the Mannings formula gives for this velocity; V 3.6145, n 0.013 and R
            // 1 give 0.001. The search window is A to A plus one percent.
            A = Math.Pow((velocity * manningsCoefficient) /
                         (1.485919 * Math.Pow(hydraulicRadius, 2.0 / 3.0)), 2);

            double dblLowerBound = A;
            double dblUpperBound = A + A / 100.0;
			zb.AssignMinMax(dblLowerBound, dblUpperBound);

            return zb;
        }


        /// <summary>
        /// Created once when the type initializes, and shared by every caller of Instance.
        /// </summary>
        static readonly Kutters m_instance = new Kutters();
    }
}
