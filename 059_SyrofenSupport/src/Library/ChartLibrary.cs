using System;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Helpers for chart axes.
	/// </summary>
	public static class ChartLibrary
	{
		/// <summary>
		/// Widens the range to whole multiples of a round increment (1, 2 or 5 times a power of
		/// ten) that splits it into about ten steps. For example 0.3 to 9.2 gives 0 to 10 by 1.
		/// </summary>
		public static void CalculateRangeAndIncrementForAxis(double minimum, double maximum, out double newMinimum, out double newMaximum, out double increment)
		{
			if (maximum < minimum)
			{
				double swap = minimum;
				minimum = maximum;
				maximum = swap;
			}

			double span = maximum - minimum;
			if (span == 0)
				span = minimum == 0 ? 1 : Math.Abs(minimum);

			double rough = span / 10;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(rough)));
			double fraction = rough / magnitude;
			increment = (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;

			newMinimum = Math.Floor(minimum / increment) * increment;
			newMaximum = Math.Ceiling(maximum / increment) * increment;
			if (newMaximum == newMinimum)
				newMaximum = newMinimum + increment;
		}
	}
}
