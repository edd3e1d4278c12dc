/*
 * Returns the largest value in the elevation array given at construction. GetResults ignores the
 * element and scenario ids, so every call gives the same result.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.Support
{
	public class CalculatedPondMaxElevationResult : GarvivikResultBase
	{
		System.Array m_ElevationArray = null;

		public CalculatedPondMaxElevationResult(System.Array elevations)
		{
			m_ElevationArray = elevations;
		}

		public override object GetResults(int elementID, int scenarioID)
		{
			return Solve();
		}

		protected override object Solve()
		{
			// Element 0 is read first, so an empty array throws. Every element must be a boxed
			// double for the casts to work. If element 0 is NaN, the result stays NaN, because
			// comparisons with NaN are false.
			double max = (double)ElevationArray.GetValue(0); 
			for (int i = 1; i < ElevationArray.Length; i++)
			{
				double current = (double)ElevationArray.GetValue(i);
				if (current > max) max = current;
			}

			return max;
		}

		protected override void InitializeFields()
		{
		}

		protected override void InitializeValues()
		{
		}

		private System.Array ElevationArray
		{
			get
			{
				return m_ElevationArray;
			}
		}
	}
}
