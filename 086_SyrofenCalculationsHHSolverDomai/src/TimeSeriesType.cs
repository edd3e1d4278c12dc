/*
 * Kinds of time series: inflow and outflow hydrographs, infiltration, elevation and volume series,
 * LID process series and LID practice types.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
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
        /// <summary>
        /// Implicitly 20, counting from InflowHydrograph at 0, so the explicit LID kinds begin at
        /// 21 and no two members share a value.
        /// </summary>
        LID_STOR_LEVEL,

        // INVALID marks a series of no kind.
        INVALID = -1,
        // Kinds the H&H solver (085) uses.
        LID_CISTERN = 21, LID_GREEN_ROOF = 22, LID_PERMEABLE_PAVEMENT = 23,
        LID_RAIN_BARREL = 24, LID_DRY_SWALE = 25, LID_WET_SWALE = 26, LID_BIO_RETENTION = 27,
        LID_INFILTRATION_BASIN = 28, LID_INFILTRATION_TRENCH = 29, LID_RETENTION_POND = 30,
        LID_DETENTION_POND = 31, LID_RAIN_GARDEN = 32
    }
}
