namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS
{
    /// <summary>
    /// An SCS unit hydrograph catchment; a generic unit hydrograph method takes the unit
    /// hydrograph that GenericUnitHydrograph names.
    /// </summary>
    public class ScsUnitHydrographCatchment : UnitHydrographCatchmentBase, IScsUnitHydrographCatchment
    {
        public ScsUnitHydrographCatchment(int ownerID, int id)
            : base(DataType.FRMHYDSCS0, ownerID, id, new ScsUnitHydrographCatchmentAdvancedOptions())
        {
        }

        public IDataHeader GenericUnitHydrograph { get; set; }
    }
}
