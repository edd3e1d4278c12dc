/*
 * Reads an SCS CN volume worksheet's CN collection together with its cumulative and weighted
 * runoff volume results.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IWorksheetResultsScsCnVolume: IFileSectionReader
	{
		IScsCnCollection GetScsCnCollection();
		IScsCnRunoffVolumeCollection GetCumulativeScsCnRunoffResults();
		IScsCnRunoffVolumeCollection GetWeightedScsCnRunoffResults();
	}
}
