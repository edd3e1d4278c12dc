using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	/// <summary>
	/// Gives the rational method catchment results, the C times area data and the peak discharges.
	/// </summary>
	public interface IRationalMethodCatchmentFileSectionReader : ITcResultsFileSectionReader
	{
		// Intentionally a different data type than the other sections referred to as 'Area'.
		ICAreaDataCollection GetCAreaCollection(int id);

		IList<IPeakDischarge> GetPeakDischargeCollection(int id);
	}
}
