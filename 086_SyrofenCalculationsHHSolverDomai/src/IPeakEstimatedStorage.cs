using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPeakEstimatedStorage
	{
		/// <summary>
		/// Only entries with Use set take part in the storage estimate.
		/// </summary>
		bool Use{ get; }

		IDataHeader HYGdata { get; }

		double Frequency { get; }

		double Target { get; }
	}

}
