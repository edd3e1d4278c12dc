/*
 * Header section writer that also accepts file section definitions.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHeaderFileSectionWriter : IFileSectionWriter
	{
		void AddSectionDefinition(IFileSectionDefinition definition);
	}
}
