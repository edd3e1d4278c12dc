namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Outflow and ChannelInfiltration share 1, so converting 1 back to this enum cannot tell them
    /// apart. The LID members follow Total and run from 8 upward.
    /// </summary>
    public enum TimeVariantFieldType
    {
        Flow           = 0,
        Outflow        = 1,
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
        LID_STOR_LEVEL

    }        
}
