/*
 * A storage volume defined by a table of elevations paired with volumes.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
    public interface IVolumeElevationVolume : IVolume
    {
        IVolumeTable ElevationVolume { get; }
    }
}
