/*
 * Describes a trapezoidal storage volume by top and bottom elevations, plan lengths and widths,
 * offsets and a vertical increment, registering under the trapezoid type and data code with a
 * constant void space. The values are stored as given, and nothing here requires the top to lie
 * above the bottom or the dimensions to be positive.
 */
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes
{
    public class TrapezoidalVolume : VolumeBase,IVolumeTrapezoidal

    {
        #region "Constructors"
        public TrapezoidalVolume(int ownerId, int id)
            :
            base(DataType.FRMVOLTRAPZ, VolumeType.Trapezoid, ownerId, id)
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

        #region "IVolumeTrapezoidal Members"
        public double TopElevation { get; set; }
        public double TopLength { get; set; }
        public double TopWidth { get; set; }
        public double BottomElevation { get; set; }
        public double BottomLength { get; set; }
        public double BottomWidth { get; set; }
        public double WidthOffset { get; set; }
        public double LengthOffset { get; set; }
        public double VerticalIncrement { get; set; }
        #endregion
    }
}
