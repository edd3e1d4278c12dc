namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Kinds of stored time series. The members have no explicit values, so reordering them shifts
    /// every number that follows.
    /// </summary>
    public enum TimeSeriesType
    {
        InflowHydrograph = 0,
        OutflowHydrograph,
        Infiltration,
        TimeElevation,
        TimeVolume,
        Other,
        St2Pos,
        St2Neg,
        Total,
        LID_TOTAL_INFLOW,
        LID_TOTAL_EVAP,
        LID_SURF_INFIL,
        LID_PAVE_PERC,
        LID_SOIL_PERC,
        LID_STOR_EXFIL,
        LID_SURF_RUNOFF,
        LID_DRAIN_OUTFLOW,
        LID_SURF_LEVEL,
        LID_PAVE_LEVEL,
        LID_SOIL_MOIST,
        LID_STOR_LEVEL,

        // Other names the output hydrograph uses; INVALID marks a series of no kind.
        Inflow = InflowHydrograph, Outflow = OutflowHydrograph, INVALID = -1
    }
}
