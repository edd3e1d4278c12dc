/*
 * Loader that collects hydrographs by header and number, optionally with a LID number, then
 * Calculates a TReturnType.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IExternalDataLoader<TReturnType> : IHHDataLoader
	{
		void AddHydrograph(IDataHeader header, int HYGnum);
		void AddHydrograph(IDataHeader header, int HYGnum, int lidHYGNum);
		TReturnType Calculate();
	}
}
