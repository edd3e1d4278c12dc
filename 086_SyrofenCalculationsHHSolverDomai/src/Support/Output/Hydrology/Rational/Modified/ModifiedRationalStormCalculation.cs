/*
 * Holds one storm's modified rational results as read-only values. The constructor copies its nine
 * arguments into properties with private setters, so an instance cannot change after it is built
 * and only exposes the numbers through IModifiedRationalStormCalculation.
 */
using Syrofen.Calculations.HHSolver.Domain;
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational.Modified
{
	public class ModifiedRationalStormCalculation : IModifiedRationalStormCalculation
	{
		#region Constructor

		public ModifiedRationalStormCalculation(
			double weightedC,
			double adjustedC,
			double duration,
			double intensity,
			double area,
			double peak,
			double inflowVolume,
			double storageVolume,
			bool isMaxStorage)
		{
			WeightedC = weightedC;
			AdjustedC = adjustedC;
			Duration = duration;
			Intensity = intensity;
			Area = area;
			PeakFlow = peak;
			InflowVolume = inflowVolume;
			StorageVolume = storageVolume;
			// The argument names differ from the property names here: peak is stored as PeakFlow
			// and isMaxStorage as IsMaximumStorage.
			IsMaximumStorage = isMaxStorage;
		}

		#endregion

		#region Properties

		public double WeightedC { get; private set; }
		public double AdjustedC { get; private set; }
		public double Duration { get; private set; }
		public double Intensity { get; private set; }
		public double Area { get; private set; }
		public double PeakFlow { get; private set; }
		public double InflowVolume { get; private set; }
		public double StorageVolume { get; private set; }
		public bool IsMaximumStorage { get; private set; }

		#endregion
	}
}
