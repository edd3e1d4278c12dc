using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRationalMethodQPeakStorm
	{
		/// <summary>
		/// Adjustment factor applied to C for this storm's rainfall curve.
		/// </summary>
		double CAdjustment { get; }
		IIDFRainfallTimeSeries RainfallCurve { get; }
	}

}
