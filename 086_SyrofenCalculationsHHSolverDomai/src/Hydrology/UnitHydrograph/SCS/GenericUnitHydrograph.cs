using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS
{
    /// <summary>
    /// A user's unit hydrograph as time-flow points, with the time step it is convolved at (in
    /// seconds).
    /// </summary>
    public class GenericUnitHydrograph : HHElementBase, IGenericUnitHydrograph
    {
        public GenericUnitHydrograph(int ownerID, int id)
            : base(DataType.FRMHYDGUH, ownerID, id)
        {
            GenericUnitHydrographTable = new UnitizedSeries<Point>(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.CubicFeetPerSecond);
        }

        public IUnitizedSeries<Point> GenericUnitHydrographTable { get; private set; }
        public double ConvolutionTimeStep { get; set; }
    }
}
