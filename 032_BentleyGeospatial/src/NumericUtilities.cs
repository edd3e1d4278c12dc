using System;
using System.Globalization;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Numbers as text (culture-independent, so that a value written on one machine reads back on
	/// any other) and comparison within a tolerance.
	/// </summary>
	public static class NumericUtilities
	{
		public static string FormatDouble(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static double ParseDouble(string text)
		{
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public static bool AreEqualWithinTolerance(double first, double second, double tolerance)
		{
			return Math.Abs(first - second) <= tolerance;
		}
	}
}
