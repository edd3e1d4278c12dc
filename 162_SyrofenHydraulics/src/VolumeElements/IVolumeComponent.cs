using System.Collections.Generic;

namespace Syrofen.Hydraulics.VolumeElements
{
    /// <summary>
    /// Volumes are in cubic feet and elevations are in feet.
    /// </summary>
    public interface IVolumeComponent
    {
        double ComputeTotalStorageVolumeInCubicFeet();

        /// <summary>
        /// Computes live storage volume only (doesn't add structural storage).
        /// </summary>
        /// <param name="elevationInFeet"></param>
        /// <returns></returns>
        double ComputeStorageVolumeInCubicFeetForElevation(double elevationInFeet);

        double GetMaximumElevation();

        double GetMinimumElevation();

        /// <summary>
        /// Returns one volume for each elevation, in the same order as the input.
        /// </summary>
        List<double> GetStorageVolumesForElevations(List<double> elevations);
    }
}
