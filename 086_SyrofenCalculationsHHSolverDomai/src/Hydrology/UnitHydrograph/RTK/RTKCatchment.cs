namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.RTK
{
    /// <summary>
    /// A catchment whose unit hydrographs come from an RTK set (three triangles of R, T and K).
    /// </summary>
    public class RTKCatchment : UnitHydrographCatchmentBase, ICatchmentRTK
    {
        public RTKCatchment(int id)
            : base(DataType.FRMNONE, id, id)
        {
        }

        public IRealTimeKinematicData RTKSet { get; set; }
    }
}
