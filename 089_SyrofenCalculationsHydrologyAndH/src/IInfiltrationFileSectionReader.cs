/*
 * Declares an infiltration section reader keyed by element id. It returns the method as an int,
 * scalar rates including Kexp, and two result tables, average and head-depth, each with its own
 * count getter.
 */
using Syrofen.Calculations.HHSolver.Domain;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IInfiltrationFileSectionReader : IFileSectionReader
	{
		int GetInfiltrationMethod(int id);
		double GetConstantFlowRate(int id);
		double GetAverageFlowRate(int id);
		double GetInfiltrationRate(int id);
		double GetKexp(int id);
		IList<IInfiltrationResultsRow> GetAverageInfiltrationTable(int id);
		int GetAverageInfiltrationTableCount(int id);
		IList<IInfiltrationHeadDepthResultsRow> GetHeadDepthInfiltrationTable(int id);
		int GetHeadDepthInfiltrationTableCount(int id);
	}
}
