/*
 * Extends the CN collection section reader with the cumulative and weighted runoff volume
 * collections of an SCS CN volume worksheet.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWorksheetScsCnVolumeSectionReader : IScsCnCollectionFileSectionReader {
		IScsCnRunoffVolumeCollection GetCumulativeScsCnRunoffVolumeCollection();
		IScsCnRunoffVolumeCollection GetWeightedScsCnRunoffVolumeCollection();
	}
}
