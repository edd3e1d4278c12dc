/*
 * Read-only point of a channel cross section: a station and a Y value.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICrossSectionPoint
	{
		double Station { get; }
		double Y { get; }
	}
}
