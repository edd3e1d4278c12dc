using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIDFRainfallTimeSeries: IRainfallCurve, IIntensityRainfallCurve
	{
		/// <summary>
		/// The curve equation coefficients that ComputeIntensity uses.
		/// </summary>
		IIDFCurveCoefficients Coefficients { get; }
		/// <summary>
		/// Controls whether intensities may be computed for durations outside the range the curve
		/// was defined for.
		/// </summary>
		bool SupportsExtrapolation { get; set; }
	}
}
