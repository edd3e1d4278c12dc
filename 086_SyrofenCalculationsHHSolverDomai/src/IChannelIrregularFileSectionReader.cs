/*
 * File section reader giving, per channel ID, its lowest elevation, ground elevation table,
 * subsections, and other-n subsection entries.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelIrregularFileSectionReader : IFileSectionReader
	{
		double ReadLowestElevationFor(int id);
		IGroundElevationTable ReadGroundElevationTableFor(int id);
		IList<IChannelSubsection> ReadSubsectionsFor(int id);
		IList<IChannelOtherSubsection> ReadOthernFor(int id);
	}
}
