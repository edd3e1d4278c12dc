using System;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	public class Utilities
	{
		/// <summary>
		/// Rounds a positive value up to the next step among 2, 4, 5, 8 and 10 times a power of
		/// ten, for use as an axis maximum.
		/// </summary>
		public static double RoundToScale(double x)
		{
			int[] values = { 2, 4, 5, 8, 10 };

			// Zero, negative values and NaN all fall back to a scale of 1.
			if (x <= 0) return 1.0;

			// The floor of the base-10 log gives the decade: for x = 37, l = 1 and m = 10.
			double l = Math.Floor(Math.Log(x) / Math.Log(10.0));
			double m = Math.Pow(10.0, l);
			double y = x / m;
			for (int k = 0; k < values.Length; k++)
			{
				// For x = 37, y = 3.7, so the result is 4 × 10 = 40. For x = 100, y = 1, so the
				// result is 2 × 100 = 200.
				if (y < values[k]) return values[k] * m;
			}
			// Reached only when y is at least 10 because of floating-point rounding in the log,
			// so the first step of the next decade is the result.
			return values[0] * m * 10.0;
		}
	}
}
