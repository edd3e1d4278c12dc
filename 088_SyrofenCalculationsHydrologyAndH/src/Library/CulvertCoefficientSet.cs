/*
 * Holds one culvert inlet coefficient set as plain settable values, plus two integer selectors for
 * equation form and barrel shape, which the loader fills.
 */
using System;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Library
{
	public class CulvertCoefficientSet
	{
		#region Autoproperties

		public Double K { get; set; }
		public Double C { get; set; }
		public Double M { get; set; }
		public Double Y { get; set; }
		public Double Kr { get; set; }
		public Double Ke { get; set; }
		public Double SlopeCorrection { get; set; }
		public Int32 EquationForm { get; set; }
		public Int32 BarrelShape { get; set; }

		#endregion Autoproperties
	}
}
