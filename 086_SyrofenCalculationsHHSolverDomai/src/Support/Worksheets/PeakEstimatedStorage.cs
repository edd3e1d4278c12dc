/*
 * Stores one peak estimated storage input: a use flag, data header, frequency and target, fixed
 * after construction.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class PeakEstimatedStorage : IPeakEstimatedStorage
	{
		#region Constructor

		public PeakEstimatedStorage(bool use, IDataHeader HYGdata, double frequency, double target)
		{
			Use = use;
			// this. is needed because the parameter shares the property's name.
			this.HYGdata = HYGdata;
			Frequency = frequency;
			Target = target;;
		}

		#endregion

		#region Properties

		public bool Use { get; private set; }
		public IDataHeader HYGdata { get; private set; }
		public double Frequency { get; private set; }
		public double Target { get; private set; }

		#endregion
	}
}
