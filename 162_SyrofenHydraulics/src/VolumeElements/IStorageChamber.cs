using Syrofen.Support.NumericalMethods;

namespace Syrofen.Hydraulics.VolumeElements
{
    /// <summary>
    /// Spatial volume counts the whole chamber, while the IVolumeComponent volumes count live
    /// storage.
    /// </summary>
    public interface IStorageChamber : IVolumeComponent
    {
        double ComputeTotalSpatialVolume();

        double ComputeSpatialVolumeInCubicFeetForElevation(double elevationInFeet);

        /// <summary>
        /// Computes the greatest distance spanned by a wall
        /// of the <see cref="IStorageChamber"/>.
        /// </summary>
        double GetMaximumSpanInFeet();

        double LengthInFeet { get; set; }

        Curve GetStorageDepthWidthCurve();

        Curve GetSpatialDepthWidthCurve();

        /// <summary>
        /// Returns a VolumeComponent and not an IStorageChamber.
        /// </summary>
        VolumeComponent Clone();
    }
}
