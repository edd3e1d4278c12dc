/*
 * Footer section reader that also returns a magic number.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFooterFileSectionReader : IFileSectionReader
	{
		int GetMagicNumber();
	}
}
