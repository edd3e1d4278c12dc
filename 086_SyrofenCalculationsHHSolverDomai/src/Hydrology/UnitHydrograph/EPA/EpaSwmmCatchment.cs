namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.EPA
{
    /// <summary>
    /// A catchment whose runoff the EPA SWMM runoff calculation gives.
    /// </summary>
    public class EpaSwmmCatchment : RunoffCatchmentBase
    {
        public EpaSwmmCatchment(int id)
            : base(DataType.FRMNONE, id, id)
        {
        }
    }
}
