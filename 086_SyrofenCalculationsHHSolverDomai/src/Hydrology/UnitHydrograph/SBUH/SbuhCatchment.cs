namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SBUH
{
    /// <summary>
    /// A Santa Barbara urban hydrograph catchment.
    /// </summary>
    public class SbuhCatchment : UnitHydrographCatchmentBase
    {
        public SbuhCatchment(int ownerID, int id)
            : base(DataType.FRMHYDSBH0, ownerID, id)
        {
        }
    }
}
