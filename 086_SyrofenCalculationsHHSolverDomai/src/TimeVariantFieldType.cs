/*
 * Selects which time-variant result field is read: flow, elevation, volume, the St2 and total
 * fields, LID process fields and LID types. Values parallel TimeSeriesType only loosely. St2Pos is
 * 5 here but 6 there, and LID_TOTAL_INFLOW is 8 here but 9 there, so casting one enum to the other
 * picks a different member.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    public enum TimeVariantFieldType
    {
        // No field chosen yet (the H&H results, 088).
        InvalidOrNotSet = -1,
        Flow           = 0,
        Outflow        = 1,
        /// <summary>
        /// Shares value 1 with Outflow, so the two compare equal and cannot be told apart from a
        /// stored number.
        /// </summary>
        ChannelInfiltration = 1,
        Infiltration   = 2,
        Elevation      = 3,
        Volume         = 4,
        St2Pos         = 5,
        St2Neg         = 6,
		Total          = 7,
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
        /// Implicitly 19, counting from Total at 7, so the explicit LID kinds begin at 20 with no
        /// overlap.
        /// </summary>
        LID_STOR_LEVEL,
        // Kinds the H&H solver (085) uses.
        LID_CISTERN = 20, LID_GREEN_ROOF = 21, LID_PERMEABLE_PAVEMENT = 22, LID_RAIN_BARREL = 23,
        LID_DRY_SWALE = 24, LID_WET_SWALE = 25, LID_BIO_RETENTION = 26, LID_INFILTRATION_BASIN = 27,
        LID_INFILTRATION_TRENCH = 28, LID_RETENTION_POND = 29, LID_DETENTION_POND = 30, LID_RAIN_GARDEN = 31
    }        
}
