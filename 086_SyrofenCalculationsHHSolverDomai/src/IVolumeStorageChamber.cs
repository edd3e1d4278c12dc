/*
 * A storage volume built from rows of storage chambers set in fill. It is described by its chamber
 * system, row count, chambers per row and row spacing, and by fill depths, side slope, end fill
 * and void space. It also has an optional header chamber system and an elevation-volume increment;
 * every member is read-only.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumeStorageChamber : IVolume {
		IStorageChamberSystem StorageChamber { get; }
		double Elevation { get; }
		int NumberOfRows { get; }
		int ChambersPerRow { get; }
		double FillVoidSpace { get; }
		double RowSpacing { get; }
		double SideFill { get; }
		double FillCoverDepth { get; }
		double FillBaseDepth { get; }
		double FillSideSlope { get; }
		double EndFill { get; }
		bool IncludesHeader { get; }
		IStorageChamberSystem ChamberSystemHeader { get; }
		int ChambersInHeader { get; }
		double HeaderDistance { get; }
		double ElevationVolumeIncrement { get; }
	}
}
