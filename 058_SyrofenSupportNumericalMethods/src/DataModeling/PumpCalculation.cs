using System;

namespace Syrofen.Support.NumericalMethods.DataModeling
{
	/// <summary>
	/// Utility class to do pump calculations.
	/// All methods should be static.
	/// </summary>
	public class PumpCalculation
	{
		private PumpCalculation() {}

        /// <summary>
        /// Solves the head for the impeller diameter.
        /// </summary>
        /// <param name="sourceimpellerdiameter">The source impeller diameter.</param>
        /// <param name="targetimpellerdiameter">The target impeller diameter.</param>
        /// <param name="sourcehead">The source head.</param>
        /// <returns></returns>
        public static double SolveHeadForImpellerDiameter(double sourceimpellerdiameter, double targetimpellerdiameter, double sourcehead)
        {
            // Head scales with the square of the diameter ratio. Trimming 250 to 225 gives a ratio
            // of 0.9, so 10 m becomes 8.1 m.
            return sourcehead * Math.Pow(targetimpellerdiameter / sourceimpellerdiameter, 2);
        }

        /// <summary>
        /// Solves the discharge for the impeller diameter.
        /// </summary>
        /// <param name="sourceimpellerdiameter">The source impeller diameter.</param>
        /// <param name="targetimpellerdiameter">The target impeller diameter.</param>
        /// <param name="sourcedischarge">The source discharge.</param>
        /// <returns></returns>
        public static double SolveDischargeForImpellerDiameter(double sourceimpellerdiameter, double targetimpellerdiameter, double sourcedischarge)
        {
            // Discharge scales linearly with the diameter ratio.
            return sourcedischarge * targetimpellerdiameter / sourceimpellerdiameter;
        }

        /// <summary>
        /// Solves the power for the impeller diameter.
        /// </summary>
        /// <param name="sourceimpellerdiameter">The source impeller diameter.</param>
        /// <param name="targetimpellerdiameter">The target impeller diameter.</param>
        /// <param name="sourcepower">The source power.</param>
        /// <returns></returns>
        public static double SolvePowerForImpellerDiameter(double sourceimpellerdiameter, double targetimpellerdiameter, double sourcepower)
        {
            // Power scales with the cube of the ratio. A ratio of 0.9 gives 0.729 of the source
            // power.
            return sourcepower * Math.Pow(targetimpellerdiameter / sourceimpellerdiameter, 3);
        }

        /// <summary>
        /// Solves the head for speed.
        /// </summary>
        /// <param name="sourcespeed">The source speed.</param>
        /// <param name="targetspeed">The target speed.</param>
        /// <param name="sourcehead">The source head.</param>
        /// <returns></returns>
        public static double SolveHeadForSpeed(double sourcespeed, double targetspeed, double sourcehead)
        {
            // Doubling the speed, 1450 to 2900, multiplies head by 4.
            return sourcehead * Math.Pow(targetspeed / sourcespeed, 2);
        }

        /// <summary>
        /// Solves the discharge for speed.
        /// </summary>
        /// <param name="sourcespeed">The source speed.</param>
        /// <param name="targetspeed">The target speed.</param>
        /// <param name="sourcedischarge">The source discharge.</param>
        /// <returns></returns>
        public static double SolveDischargeForSpeed(double sourcespeed, double targetspeed, double sourcedischarge)
        {
            // Discharge scales linearly with the speed ratio.
            return sourcedischarge * targetspeed / sourcespeed;
        }

        /// <summary>
        /// Solves the power for speed.
        /// </summary>
        /// <param name="sourcespeed">The source speed.</param>
        /// <param name="targetspeed">The target speed.</param>
        /// <param name="sourcepower">The source power.</param>
        /// <returns></returns>
        public static double SolvePowerForSpeed(double sourcespeed, double targetspeed, double sourcepower)
        {
            // Doubling the speed multiplies power by 8.
            return sourcepower * Math.Pow(targetspeed / sourcespeed, 3);
        }

        /// <summary>
        /// Solves the speed for head.
        /// </summary>
        /// <param name="sourcehead">The sourcehead.</param>
        /// <param name="targethead">The targethead.</param>
        /// <param name="sourcespeed">The sourcespeed.</param>
        /// <returns></returns>
        public static double SolveSpeedForHead(double sourcehead, double targethead, double sourcespeed)
        {
            // Inverse of the head law. Going from 40 m to 10 m halves the speed. Opposite signs of
            // the two heads give NaN.
            return sourcespeed * Math.Pow(targethead / sourcehead, 0.5);
        }

		/// <summary>
		/// Solves the Y-values for given coefficients.
		/// </summary>
        /// <param name="coefficients"> coefficients in order of X^0, X^1, X^2,...</param>
		/// <param name="xvalues">The list of X-values.</param>
		/// <returns>An array of Y-values for the specified coefficients</returns>
		public static double[] SolveYValuesForCoefficients(double [] coefficients, double[] xvalues)
		{
			int length = xvalues.Length;
			double[] ydata = new double[length];

			// Solve for y for each x value
			for(int i = 0; i < length; ++i)
			{
				ydata[i] = SolveFor(coefficients, xvalues[i]);
			}

			return ydata;
		}

        /// <summary>
        /// Solves for.
        /// </summary>
        /// <param name="coefficients">The coefficients.</param>
        /// <param name="xvalue">The xvalue.</param>
        /// <returns></returns>
        public static double SolveFor(double [] coefficients, double xvalue)
		{
			// Coefficients are in ascending powers. An empty array gives 0. Math.Pow(0,0) is 1, so
			// the constant term is kept at x=0.
			double sum = 0;
			int n = 0;
			foreach(double val in coefficients)
			{
				sum += val * Math.Pow(xvalue, n++);
			}

			return sum;
		}

        /// <summary>
        /// Calculates the trimmed impeller diameter.
        /// </summary>
        /// <param name="headcoefficients">The head coefficients.</param>
        /// <param name="initialdiameter">The initial diameter.</param>
        /// <param name="designflow">The design flow.</param>
        /// <param name="designhead">The design head.</param>
        /// <returns></returns>
        public static double CalculateTrimmedImpellerDiameter(double[] headcoefficients, double initialdiameter, double designflow, double designhead)
        {
            // Scales the diameter by the square root of design head over curve head at the design
            // flow. A curve head of 50 m, a design head of 40 m and 300 mm give 300*sqrt(0.8) ≈
            // 268.3. A zero curve head gives infinity.
            return initialdiameter * Math.Pow(designhead / SolveFor(headcoefficients, designflow), 0.5);
        }
	}
}
