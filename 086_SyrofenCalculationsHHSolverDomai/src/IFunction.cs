/*
 * Any function that returns y for a given x.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFunction
	{
		double SolveForY(double x);
	}
}
