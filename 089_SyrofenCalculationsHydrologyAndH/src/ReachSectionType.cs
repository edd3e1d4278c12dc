/*
 * Lists the routing types a reach section can have, plus Unassigned.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public enum ReachSectionType
	{
		Muskingum,
		ModifiedPuls,
		Translation,
		Unassigned
	}
}
