using System;
using System.Collections.Generic;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Thinning a series of values (such as time steps in seconds) to those that are whole
	/// multiples of a factor.
	/// </summary>
	public sealed partial class MathLibrary
	{
		/// <summary>
		/// Keeps the values that are whole multiples of the factor, each rounded to a whole number
		/// as GetFactors does, and gives the index of each kept value in the input.
		/// </summary>
		public static void GetFilteredByFactor(double[] adoubleValues, double adoubleFactor, out double[] adoubleFiltered, out int[] aintIndices)
		{
			long factor = (long)Math.Round(Math.Abs(adoubleFactor));
			List<double> filtered = new List<double>(adoubleValues.Length);
			List<int> indices = new List<int>(adoubleValues.Length);
			for (int i = 0; i < adoubleValues.Length; i++)
			{
				long whole = (long)Math.Round(Math.Abs(adoubleValues[i]));
				if (factor == 0 || whole % factor == 0)
				{
					filtered.Add(adoubleValues[i]);
					indices.Add(i);
				}
			}
			adoubleFiltered = filtered.ToArray();
			aintIndices = indices.ToArray();
		}
	}
}
