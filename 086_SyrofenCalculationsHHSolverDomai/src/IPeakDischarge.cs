namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPeakDischarge
	{
		/// <summary>
		/// A rational method result: the adjusted C is multiplied by intensity and area to give the
		/// peak flow.
		/// </summary>
		double Frequency { get; }
		double C { get; }
		double CAdjustment { get; }
		double CFinal { get; }
		double Intensity { get; }
		double Area { get; }
		double PeakFlow { get; }
	}
}
