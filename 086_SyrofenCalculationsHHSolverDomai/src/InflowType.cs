namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Marks whether a value is plain inflow or total flow.
    /// </summary>
    public enum InflowType
    {
        Inflow = 0,
        TotalFlow = 1,
        // Other names the H&H solver (085) uses.
        ClusterOutflow = 2
    }
}
