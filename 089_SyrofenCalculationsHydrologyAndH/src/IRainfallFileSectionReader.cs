/*
 * Declares a rainfall section reader. For an id it returns int and Guid identifiers, storm event
 * group and depth types as ints, start, step and end values, x and y unit indexes, and the
 * IRainfallCurve.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IRainfallFileSectionReader : IFileSectionReader
	{
		int GetRainfallID(int id);
		Guid GetRainfallGuid(int id);
		int GetStormEventGroupType(int id);
		int GetStormEventDepthType(int id);

		double GetRainfallStart(int id);
		double GetRainfallStep(int id);
		double GetRainfallEnd(int id);
		int GetRainfallXUnitIndex(int id);
		int GetRainfallYUnitIndex(int id);

		IRainfallCurve GetRainfallCurve(int id);
	}
}
