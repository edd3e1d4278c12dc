/*
 * Declares the shared routing reader. GetReachSection returns an int per id. Every inflow, outflow
 * and Vh getter takes a section argument before the id.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IRoutingFileSectionReader : IFileSectionReader
	{
		int GetReachSection(int id);

		/// <summary>
		/// Inflow and outflow each expose start, increment and end times plus Tp and Qp for the
		/// given section.
		/// </summary>
		double GetInflowStartTime(int section, int id);
		double GetInflowIncrementTime(int section, int id);
		double GetInflowEndTime(int section, int id);
		double GetInflowTp(int section, int id);
		double GetInflowQp(int section, int id);

		double GetOutflowStartTime(int section, int id);
		double GetOutflowIncrement(int section, int id);
		double GetOutflowEndTime(int section, int id);
		double GetOutflowTp(int section, int id);
		double GetOutflowQp(int section, int id);

		// HYG volume
		double GetInflowVh(int section, int id);
		/// <summary>
		/// These Vh getters, together with GetInflowVh above, give the unrouted, base flow,
		/// infiltration and outflow terms.
		/// </summary>
		double GetUnroutedVh(int section, int id);
		double GetBaseFlowVh(int section, int id);
		double GetInfiltrationVh(int section, int id);
		double GetOutflowVh(int section, int id);
	}
}
