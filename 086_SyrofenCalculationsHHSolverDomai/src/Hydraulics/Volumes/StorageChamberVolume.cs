/*
 * Describes chamber storage as settable layout data: chamber systems for the rows and an optional
 * header, row and chamber counts, fill geometry and spacing, and an elevation-volume increment. It
 * registers with the volume base under the storage-chamber type and data code, reports a constant
 * void space, and neither validates nor derives anything itself.
 */
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Volumes;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class StorageChamberVolume : VolumeBase,
                                        IVolumeStorageChamber
    {
        #region "Constructors"
        public StorageChamberVolume(int ownerID, int id)
            :
            base(DataType.FRMVOLCHAMBER, VolumeType.StorageChamber, ownerID, id)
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

        #region "IVolumeStorageChambers Members"
        public IStorageChamberSystem StorageChamber { get; set; }
        public double Elevation { get; set; }
        public int NumberOfRows { get; set; }
        public int ChambersPerRow { get; set; }
        public double FillVoidSpace { get; set; }
        public double RowSpacing { get; set; }
        public double SideFill { get; set; }
        public double FillCoverDepth { get; set; }
        public double FillBaseDepth { get; set; }
        public double FillSideSlope { get; set; }
        public double EndFill { get; set; }
        /// <summary>
        /// IncludesHeader is a separate flag; ChamberSystemHeader, ChambersInHeader and
        /// HeaderDistance are independent properties, and nothing in this class ties them to the
        /// flag.
        /// </summary>
        public bool IncludesHeader { get; set; }
        public IStorageChamberSystem ChamberSystemHeader { get; set; }
        public int ChambersInHeader { get; set; }
        public double HeaderDistance { get; set; }
        public double ElevationVolumeIncrement { get; set; }
        #endregion
    }
}
