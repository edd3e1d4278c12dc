/*
 * A storage volume defined by a table of elevations paired with areas.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumeElevationArea : IVolume
	{
		IVolumeTable ElevationArea { get; }
	}
}
