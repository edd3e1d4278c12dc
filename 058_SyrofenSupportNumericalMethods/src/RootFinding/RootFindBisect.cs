/*
 * Finds a root inside a ZeroBracket by repeated halving, through a shared singleton instance.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public sealed class RootFindBisect:IRootFind
	{
		#region grouped declarations
		#region declarations
		private const int MAX_ITERATIONS = 100; 
		private static readonly RootFindBisect m_instance = 
		       new RootFindBisect();
		#endregion

		#region properties

		public static RootFindBisect Instance
		{ get { return m_instance; } }

		#endregion

		#region methods
        public double Solve(ZeroBracket zeroBracket, double accuracy)
        {
            return Solve(zeroBracket, accuracy, MAX_ITERATIONS);
        }

        public double Solve(ZeroBracket zeroBracket, double accuracy, int internalIterations)
        {
            double dx, xMid = 0.0, retVal = 0.0;
            double fMid = 0.0, fLow, fHigh;
            fLow = zeroBracket.Function.FGivenX(zeroBracket.Minimum);
            fHigh = zeroBracket.Function.FGivenX(zeroBracket.Maximum);
            zeroBracket.Iterations = 1;

            // Rejects ends whose values share a sign; a zero at either end passes.
            if(fLow * fHigh > 0)
                throw new ArgumentOutOfRangeException("zeroBracket", "ZeroBracket limits don't bracket the solution");

            // retVal starts at the end where f < 0 and dx points toward the other end, so every
            // accepted midpoint keeps f(retVal) ≤ 0.
            if (fLow < 0.0)	// orient the search so that f (lowerLimit) < 0
            {
                dx = zeroBracket.Maximum - zeroBracket.Minimum;
                retVal = zeroBracket.Minimum;
		    }
            else
            {
                // Here fLow ≥ 0, so an exact zero at either end is returned before bisecting from
                // the maximum.
                if(zeroBracket.Function.FGivenX(zeroBracket.Minimum) == 0)
                    return  zeroBracket.Minimum;

                if(zeroBracket.Function.FGivenX(zeroBracket.Maximum) == 0)
                    return zeroBracket.Maximum;

                dx = zeroBracket.Minimum - zeroBracket.Maximum;
                retVal = zeroBracket.Maximum;
            }

            for (int i = 0; i < internalIterations; i++) 
            {
                // bisection loop
                fMid = zeroBracket.Function.FGivenX( xMid = retVal + (dx *= 0.5) );
                // Example with f(x) = x − 1 on [0, 4]: retVal is 0 and dx is 4. The first pass
                // tests 2 (f = 1, not taken); the second tests 1 (f = 0), takes it and returns 1.
                if (fMid <= 0.0)
                    retVal = xMid;
                if (Math.Abs(dx) < accuracy || fMid == 0.0)
                {
                    // Iterations holds the zero-based pass index here; running out of passes
                    // returns NaN.
                    zeroBracket.Iterations = i;
                    return retVal;
                }
            }

            zeroBracket.Iterations = internalIterations;
            return double.NaN;
		}
		#endregion

		#endregion
	}
}
