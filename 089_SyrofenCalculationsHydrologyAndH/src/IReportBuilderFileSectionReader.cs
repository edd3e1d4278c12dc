/*
 * Declares a reader that takes no id and returns all report builder sections as a list.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IReportBuilderFileSectionReader : IFileSectionReader
	{
		IList<IReportBuilderSection> ReadReportBuilderSections();
	}
}
