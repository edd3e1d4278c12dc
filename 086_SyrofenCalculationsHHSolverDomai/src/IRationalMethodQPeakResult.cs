namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRationalMethodQPeakResult
	{
		/// <summary>
		/// One row for each return frequency: C times the adjustment factor gives the final C.
		/// </summary>
		double Frequency { get; }
		double CCoefficient { get; }
		double CAdjustmentFactor { get; }
		double CCoefficientFinal { get; }
		double Intensity { get; }
		double Area { get; }
		double PeakFlow { get; }
	}
}
