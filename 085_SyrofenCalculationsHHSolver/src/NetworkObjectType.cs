namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Element type ids of the network-wide results (the report and the hydrograph series).
    /// </summary>
    public enum NetworkObjectType
    {
        ReportBuilder = 1,
        Series = 2
    }
}
