using System;

namespace Syrofen.Hydraulics.InletElements
{
	/// <summary>
	/// This base is for inlets on a longitudinal grade, where the inflow is split into an
	/// intercepted part and a bypass part.
	/// </summary>
	public abstract class InletOnGradeBase : ComboInletBase
	{
		public InletOnGradeBase() : base() {}

		/// <summary>
		/// Determines the infow that will bypass the inlet
		/// </summary>
		/// <param name="discharge">Current flow in m^3/sec.</param>
		/// <param name="interceptedFlow">Intercepted flow in m^3/sec.</param>
		/// <returns>m^3/sec</returns>
		public double CalculateBypassFlow(double discharge, double interceptedFlow)
		{
			// The result is negative if the intercepted flow is greater than the discharge.
			// Nothing clamps it.
			return discharge - interceptedFlow;
		}

		/// <summary>
		/// Determines the flow intercepted by the inlet
		/// </summary>
		/// <param name="efficiency">Ratio of the flow intercepted by the inlet to total flow.</param>
		/// <param name="discharge">Current flow in m^3/s.</param>
		/// <returns>m^3/sec</returns>
		public double CalculateInterceptedFlow(double efficiency, double discharge)
		{
			// Efficiency is expected as a ratio from 0 to 1, not as a percentage.
			return (efficiency * discharge);
		}

		/// <summary>
		/// Calculates the ratio of the flow that goes through the grate caclulated from the 
		/// parabolic gutter section
		/// </summary>
		/// <param name="grateWidth">Grate width in m</param>
		/// <param name="spread">Spread in m</param>
		/// <returns>Unitless</returns>
		public double CalculateParabolicGutterFlowRatioAtGrate(double grateWidth, double spread)
		{
			double flowRatio = 1.0;

			// When the spread is no wider than the grate, all of the gutter flow reaches the
			// grate, so the ratio stays 1.
			if (spread > grateWidth)
			{
				// The exponent is 8/3. For example, grate width 0.6 and spread 2.4 give 1 -
				// 0.75^2.667, which is about 0.54.
				flowRatio = 1 - Math.Pow((1 - grateWidth / spread), 2.66666666666666666666666666666666667);
			}

			return flowRatio;
		}

		protected double CalculateAreaRatioBetweenWidths(double width, double gutterWidth, double gutterCrossSlope, double depth)
		{
			double m = gutterCrossSlope;
			double d = depth;

			// This is the width at which the water surface meets the cross slope. A zero slope
			// gives infinity, or NaN when the depth is also 0.
			double y2 = d / m;

			double yGutterDepth = Math.Min(gutterWidth, y2);

			// A zero wetted width would otherwise make the ratio 0/0.
			if (yGutterDepth == 0)
			{
				return 1.0;
			}

			//this represents total area
			double x1 = d - yGutterDepth * m;
			// This is the trapezoid area over the wetted gutter width, from depth d at the kerb to
			// x1.
			double a1 = 0.5 * (x1 + d) * yGutterDepth;

			// area at grate, for the grate type of inlet
			double x2 = d - width * m;
			// If the width is greater than the wetted width, x2 goes negative and the ratio can go
			// above 1.
			double a2 = 0.5 * (x2 + d) * width;
			double Area = a2 / a1;

			return Area;
		}
	}
}
