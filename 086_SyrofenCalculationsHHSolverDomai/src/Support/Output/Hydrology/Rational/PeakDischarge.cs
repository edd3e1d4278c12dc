/*
 * Records a peak discharge result as seven read-only numbers that the constructor copies in once
 * and IPeakDischarge exposes; CFinal is stored as given rather than derived from C and
 * CAdjustment.
 */
using Syrofen.Calculations.HHSolver.Domain;
namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.Rational
{
	public class PeakDischarge : IPeakDischarge
	{
		#region Constructor

		public PeakDischarge(double frequency, double c, double cadj, double cfinal, double intensity, double area, double peak)
		{
			Frequency = frequency;
			C = c;
			CAdjustment = cadj;
			CFinal = cfinal;
			Intensity = intensity;
			Area = area;
			// The peak argument is stored as PeakFlow.
			PeakFlow = peak;
		}

		#endregion

		#region Properties

		public double Frequency { get; private set; }
		public double C { get; private set; }
		public double CAdjustment { get; private set; }
		public double CFinal { get; private set; }
		public double Intensity { get; private set; }
		public double Area { get; private set; }
		public double PeakFlow { get; private set; }

		#endregion
	}
}
