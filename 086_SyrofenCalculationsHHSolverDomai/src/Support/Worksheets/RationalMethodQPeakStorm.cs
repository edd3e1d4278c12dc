/*
 * Pairs an IDF rainfall curve with a C adjustment for one rational method storm; both are fixed
 * once built.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class RationalMethodQPeakStorm : IRationalMethodQPeakStorm
	{
		#region Constructor

		public RationalMethodQPeakStorm(IIDFRainfallTimeSeries rainfall, double adjustment)
		{
			RainfallCurve = rainfall;
			CAdjustment = adjustment;
		}

		#endregion

		#region Properties

		public IIDFRainfallTimeSeries RainfallCurve { get; private set; }
		public double CAdjustment { get; private set; }

		#endregion
	}
}
