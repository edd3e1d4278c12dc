using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS
{
    /// <summary>
    /// A dimensionless unit hydrograph: time over time to peak against flow over peak flow.
    /// </summary>
    public class DimensionlessUnitHydrograph : HHElementBase, IDimensionlessUnitHydrograph
    {
        public DimensionlessUnitHydrograph(int ownerID, int id)
            : base(DataType.FRMHYDUH, ownerID, id)
        {
            DimensionlessUnitHydrographTable = new UnitizedSeries<Point>(UnitConversionManager.UnitIndex.UnitlessUnit, UnitConversionManager.UnitIndex.UnitlessUnit);
        }

        public IUnitizedSeries<Point> DimensionlessUnitHydrographTable { get; private set; }
    }
}
