/*
 * Holds one point of a depth to volume-per-length curve. Both values are assigned only in the
 * constructor and are read-only to other classes.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes
{
    public class DepthVolumePerLength : IDepthVolumePerLength
    {
        public DepthVolumePerLength(double depth, double volumePerLength)
        {
            Depth = depth;
            VolumePerLength = volumePerLength;
        }

        public double Depth { get; private set; }

        public double VolumePerLength { get; private set; }
    }
}
