/*
 * Describes a storage volume by an elevation-volume table, registering with the volume base under
 * the elevation-volume type and data code and reporting a variable void space.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class ElevationVolumeVolume : VolumeBase,
                                    IVolumeElevationVolume
    {
        #region "Constructors"
        public ElevationVolumeVolume(int ownerId, int id)
            :
            base(DataType.FRMVOLTBL, VolumeType.ElevationVolume, ownerId, id)
        {
            // The table begins empty and its setter is private, so callers populate this instance
            // rather than assign a new one.
            ElevationVolume = new VolumeTable();
        }
        #endregion

        #region "VolumeBase"
        public override VoidSpaceType VoidSpaceType
        {
            get
            {
                return VoidSpaceType.Variable;
            }
        }

        public IVolumeTable ElevationVolume { get; private set; }
        #endregion
    }
}
