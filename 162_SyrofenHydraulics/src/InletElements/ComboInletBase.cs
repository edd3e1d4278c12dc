/*
 * Holds the gutter-flow arithmetic shared by combination inlets. It adds local and gutter
 * depressions, and finds what fraction of the gutter flow lies within a given width, once for a
 * composite cross slope and once for a uniform one.
 */
using System;
using Syrofen.Support.Units;


namespace Syrofen.Hydraulics.InletElements
{
	/// <summary>
	/// Abstract base class for all combination inlets used to calculate the curb inlet
	/// capacity of said combination inlet.
	/// </summary>
	public abstract class ComboInletBase : IInletElement
	{
		public ComboInletBase()
		{
			// no-op
		}
		#region IInletElement Members
		public double CalculateTotalDepression(double aLocalDepression, double aGutterDepression)
		{
			return aLocalDepression + aGutterDepression;
		}
		#endregion

		#region CalculateFlowRatio
		public double CalculateFlowRatio(double width, double roadCrossSlope, double spread, double gutterCrossSlope)
		{
			if (spread <= width)
			{
				return 1.0;
			}

			// The composite ratio is built from R = width/spread and the gutter-to-road slope
			// ratio in nested steps: first 1/R − 1, then (ratio/that + 1)^2.6667 − 1, then the
			// reciprocal of ratio/that + 1.
			double tempR = width / spread;
			double tempSx = gutterCrossSlope / roadCrossSlope;
			double tempExpo = 1.0 / tempR - 1.0;
			tempExpo = Math.Pow((tempSx / tempExpo + 1.0), 2.6667) - 1.0;
			tempExpo = tempSx / tempExpo + 1.0;
			return 1.0 / tempExpo;
		}
		#endregion
		#region CalculateUniformFlowRatio
		public double CalculateUniformFlowRatio(double width, double spread)
		{
			if (spread <= width)
			{
				return 1.0;
			}
			double tempR = width / spread;
			// Example: width 2 and spread 8 give R = 0.25, so the result is 1 − 0.75^2.67 ≈ 1 −
			// 0.464 = 0.536.
			return 1.0 - Math.Pow(1.0 - tempR, 2.67);
		}
		#endregion
	}
}
