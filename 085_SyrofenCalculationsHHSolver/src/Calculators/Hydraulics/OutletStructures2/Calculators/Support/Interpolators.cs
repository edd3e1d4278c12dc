/*
 * Returns the value on the straight line through (x1, y1) and (x2, y2) at interpX.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
	[ExcludeFromCodeCoverage]
	public static class Interpolators
	{
		public static double LinearlyInterpolate(double x1, double x2, double y1, double y2, double interpX)
		{
			// For example, x from 0 to 10 and y from 100 to 200 give 125 at interpX 2.5, and
			// values outside the range extrapolate.
			return y1 + (interpX - x1) * ((y2 - y1) / (x2 - x1));
		}
	}
}
