/*
 * Describes pipe storage as plain settable dimensions with no table, and reports a constant void
 * space to the volume base. Nothing here checks or derives values, so the inverts, length,
 * diameter, barrel count and the slice and vertical increments are used exactly as stored.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class PipeVolume : VolumeBase,
                                    IVolumePipe
    {
        #region "Constructors"
        public PipeVolume(int ownerId, int id)
            :
            base(DataType.FRMVOLPIPE, VolumeType.Pipe, ownerId, id)
        {
        }
        #endregion

        #region "VolumeBase"
        public override VoidSpaceType VoidSpaceType
        {
            get
            {
                return VoidSpaceType.Constant;
            }
        }
        #endregion

        #region "IVolumePipe Members"
        public double UpstreamInvert { get; set; }
        public double DownstreamInvert { get; set; }
        public double BarrelLength { get; set; }
        public double Diameter { get; set; }
        public int NumberOfBarrels { get; set; }
        public double SliceWidth { get; set; }
        public double VerticalIncrement { get; set; }
        #endregion
    }
}
