/*
 * Exposes a table's row and column counts and a copy of its contents into a caller-supplied
 * three-dimensional array, filled alongside per-table constant, minimum and maximum arrays.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ITxyTable
	{
		void ToArray(double[, ,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal);
		int nRows { get; }
		int nCols { get; }
	}
}
