/*
 * Describes a storage volume by an elevation-area table, registering with the volume base under
 * the elevation-area type and data code and reporting a variable void space.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class ElevationAreaVolume : VolumeBase,
                                    IVolumeElevationArea
    {
        #region "Constructors"
        public ElevationAreaVolume(int ownerId, int id)
            :
            base(DataType.FRMVOLAREA, VolumeType.ElevationArea, ownerId, id)
        {
            // Starting with an empty table keeps ElevationArea non-null, and the private setter
            // means callers fill this table instead of replacing it.
            ElevationArea = new VolumeTable();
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
        #endregion

        #region "IVolumeElevationArea Members"
        public IVolumeTable ElevationArea { get; private set; }
        #endregion
    }
}
