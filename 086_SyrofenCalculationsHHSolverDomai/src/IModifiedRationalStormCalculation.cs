namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IModifiedRationalStormCalculation
	{
		/// <summary>
		/// One trial duration of a modified rational run; IsMaximumStorage marks the duration with
		/// the largest storage.
		/// </summary>
		double WeightedC { get; }
		double AdjustedC { get; }
		double Duration { get; }
		double Intensity { get; }
		double Area { get; }
		double PeakFlow { get; }
		double InflowVolume { get; }
		double StorageVolume { get; }
		bool IsMaximumStorage { get; }
	}
}
