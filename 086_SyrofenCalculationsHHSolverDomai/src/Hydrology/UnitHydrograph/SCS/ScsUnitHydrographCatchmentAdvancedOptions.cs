using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS
{
    /// <summary>
    /// The SCS unit hydrograph's options: which unit hydrograph, its shape factor and the
    /// dimensionless unit hydrograph that a user-defined one takes.
    /// </summary>
    public class ScsUnitHydrographCatchmentAdvancedOptions : UnitHydrographCatchmentAdvancedOptions, IScsUnitHydrographCatchmentAdvancedOptions
    {
        public ScsUnitHydrographMethodTypeEnum ScsUnitHydrographMethod { get; set; }
        public double ShapeFactor { get; set; }
        public IDataHeader DimensionlessUnitHydrograph { get; set; }
    }
}
