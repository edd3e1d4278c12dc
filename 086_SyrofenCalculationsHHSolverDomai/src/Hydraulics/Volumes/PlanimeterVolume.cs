/*
 * Describes a storage volume by a planimeter table plus a scale, registering with the volume base
 * under the planimeter type and data code and reporting a variable void space.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class PlanimeterVolume : VolumeBase,
                                    IVolumePlanimeter

    {
        #region "Constructors"
        public PlanimeterVolume(int ownerId, int id)
            : base(DataType.FRMVOLCNT, VolumeType.Planimeter, ownerId, id)
        {
            // An empty table is created here so Planimeter is never null, while Scale stays at
            // zero until it is set.
            Planimeter = new VolumeTable();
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

        #region "IVolumePlanimeter Members"
        public double Scale { get; set; }
        public IVolumeTable Planimeter { get; private set; }
        #endregion
    }
}
