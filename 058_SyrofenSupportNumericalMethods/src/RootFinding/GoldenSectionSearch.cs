/*
 * Narrows a MaximumBracket toward a local maximum by golden-section steps and returns the final
 * estimate as an x,y pair.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public class GoldenSectionSearch
	{
		#region constructors
		public GoldenSectionSearch()
		{}
		#endregion

		#region methods
        
        public static Point Solve(MaximumBracket maximumBracket, double tolerance) 
        {
           
            double factor = maximumBracket.FACTOR;

            double x1, yOne, yTwo, x2;
            double a = maximumBracket.Minimum;
            double b = maximumBracket.Maximum;
            do
            {
                // With a = 0 and b = 1 the probes are about 0.382 and 0.618. If f(0.382) ≤
                // f(0.618) the part below 0.382 is dropped, otherwise the part above 0.618. Both
                // probes are re-evaluated every pass.
                x1 = b - factor * (b - a);
                x2 = a + factor * (b - a);
                yOne = maximumBracket.Function.FGivenX(x1);
                yTwo = maximumBracket.Function.FGivenX(x2);
                if (yOne <= yTwo)
                    a = x1;
                else if (yOne > yTwo)
                    b = x2;

            }

            while (Math.Abs(x1 - x2) > tolerance);

            // Returns the midpoint of the last probes and the mean of their values, not a fresh
            // evaluation.
            return new Point((x1 + x2) / 2.0, (yOne + yTwo) / 2.0);
        
        }
		#endregion
	}
}
