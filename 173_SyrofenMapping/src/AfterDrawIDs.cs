namespace Syrofen.Mapping
{
    /// <summary>
    /// Values are unique keys; TTVNodes and TTVPipes sit far above the rest, giving them top
    /// priority.
    /// </summary>
    public enum AfterDrawIDs
    {
        NetworkNavigator = 1000,
        Skelebrator = 1001,
        Segmentation = 1002,
        OutageSegmentation = 1003,
        TTVNodes = 999999, // Max priority
        TTVPipes = 999998, // Second highest priority
        Flushing = 1004,
        ZendadexPressureSummarySubnetwork = 1005,
        ProfileWalk = 1006,
        PressureZoneManager = 1007,
        FlushingOperational = 1008,
        FlushingPipeRun = 1009,
        FlushingReportView = 1010,
        FlushingPipeResults = 1011,
        FireDemands = 1012,
        PipeBreaks = 1013,
        FlushingBoundaryValves = 1014,
        Shutdowns = 1015,
        PowerOutages = 1016,
        Breaklines = 1017,
        Subnetworks = 1018,
        DMA = 1019,
        SingleDMA = 1020,
        MergedDMA = 1021,
        PipeBlockages = 1022,
        // The SCADA simulator's highlights (217) of the hydrants a fire demand draws from, the
        // elements a shutdown or pipe break closes and those a power outage cuts.
        CUSTOM_HYDRANT_1 = 21701, CUSTOM_HYDRANT_2 = 21702, CUSTOM_HYDRANT_3 = 21703, CUSTOM_HYDRANT_4 = 21704, CUSTOM_HYDRANT_5 = 21705,
        CUSTOM_SHUTDOWN_CLOSED_ELEMENT = 21706, CUSTOM_PIPEBREAK_CLOSED_ELEMENT = 21707, CUSTOM_POWEROUTAGE_OUTAGED_ELEMENT = 21708
    }
}
