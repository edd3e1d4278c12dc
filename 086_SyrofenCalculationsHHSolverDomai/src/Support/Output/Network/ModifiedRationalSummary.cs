/*
 * Collects a modified rational summary as ten read-only numbers, from frequency and area through
 * allowable, inflow volume and storage volume, which the constructor copies in and
 * IModifiedRationalSummary exposes.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Network
{
	public class ModifiedRationalSummary : IModifiedRationalSummary
	{
		#region Constructor

		/// <summary>
		/// Arguments come one to a line in the same order as the assignments below; peakflow
		/// becomes PeakFlow, and nothing is validated, so zero or negative values pass through
		/// unchanged.
		/// </summary>
		public ModifiedRationalSummary(
			double frequency,
			double area,
			double tc,
			double adjustedC,
			double duration,
			double intensity,
			double peakflow,
			double allowable,
			double inflowVolume,
			double storageVolume)
		{
			Frequency = frequency;
			Area = area;
			Tc = tc;
			AdjustedC = adjustedC;
			Duration = duration;
			Intensity = intensity;
			PeakFlow = peakflow;
			Allowable = allowable;
			InflowVolume = inflowVolume;
			StorageVolume = storageVolume;
		}

		#endregion

		#region Properties

		public double Frequency { get; private set; }
		public double Area { get; private set; }
		public double Tc { get; private set; }
		public double AdjustedC { get; private set; }
		public double Duration { get; private set; }
		public double Intensity { get; private set; }
		public double PeakFlow { get; private set; }
		public double Allowable { get; private set; }
		public double InflowVolume { get; private set; }
		public double StorageVolume { get; private set; }
		
		#endregion
	}
}
