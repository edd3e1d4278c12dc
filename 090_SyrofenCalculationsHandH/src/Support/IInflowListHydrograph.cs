using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Support
{
	/// <summary>
	/// public interface for inflow list hydrographs. 
	/// </summary>
	public interface IInflowListHydrograph: IHydrographManager
	{
		/// <summary>
		/// Returns whether loading succeeded.
		/// </summary>
		bool Load();

		/// <summary>
		/// The output increment is expected to apply only when this flag is set.
		/// </summary>
		bool OverrideOutputIncrement { get; set; }

		double OutputIncrement { get; set; }
	}
}
