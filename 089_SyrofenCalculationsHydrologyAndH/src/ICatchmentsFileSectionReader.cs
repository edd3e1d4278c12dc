/*
 * Declares a section reader that gives the DataType stored for an element id.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface ICatchmentsFileSectionReader : IFileSectionReader
	{
		DataType GetDataTypeFor(int id);
	}
}
