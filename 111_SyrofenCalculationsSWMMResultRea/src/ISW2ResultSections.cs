/*
 * Defines the position enums and the section interfaces used to read simulation result files. Each
 * enum's integer values act as positions in a record or array, and each interface exposes one
 * section of a file as lookups by those positions plus an element index. The header and footer
 * interfaces carry counts, option flags, timing values and per-section offsets. The statistics,
 * dynamic and summary interfaces return single values or arrays. Two enum pairs hold parallel
 * layouts for different file versions, so a caller must pick the enum that matches the file it
 * reads.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMMResultReader
{
    #region Enums
    /// <summary>
    /// Shares positions 0–2 and 4–6 with LinkResultsType51; only position 3 differs (FroudeNumber
    /// here, Volume there), so reading position 3 with the wrong enum mislabels the value.
    /// </summary>
    public enum LinkResultsType
    {
        Flow = 0,
        Depth = 1,
        Velocity = 2,
        FroudeNumber = 3,
        Capacity = 4,
        WQ_Link = 5,
        WQ_Link1 = 6
    }

    /// <summary>
    /// Has the same number of entries as LinkResultsType, so an index valid in one is valid in the
    /// other; only the meaning of position 3 changes.
    /// </summary>
    public enum LinkResultsType51 // result order switched in version 5.1
    {
        Flow = 0,
        Depth = 1,
        Velocity = 2,
        Volume = 3,
        Capacity = 4,
        WQ_Link = 5,
        WQ_Link1 = 6
    }

    /// <summary>
    /// Five link kinds numbered 0 to 4; the header interface has a matching count per kind, such as
    /// PumpCount and ConduitCount.
    /// </summary>
    public enum LinkType
    {
        Conduit = 0,
        Pump = 1,
        Orifice = 2,
        Weir = 3,
        Outlet = 4
    }

    /// <summary>
    /// Six hydraulic values at 0–5 are followed by two quality slots at 6 and 7.
    /// </summary>
    public enum NodeResultsType
    {
        Depth = 0,
        Head = 1,
        Volume = 2,
        LateralInflow = 3,
        Inflow = 4,
        Flooding = 5,
        WQ_Node = 6,
        WQ_Node1 = 7
    }

    /// <summary>
    /// The header interface has a count for each of these four kinds, separate from its
    /// NumberOfNodes total.
    /// </summary>
    public enum NodeType
    {
        Junction = 0,
        Outfall = 1,
        StorageUnit = 2,
        Divider = 3
    }

    /// <summary>
    /// Thirteen system-wide values numbered 0 to 12; unlike the node, link and subcatchment enums,
    /// it has no quality slots.
    /// </summary>
    public enum SystemResultsType
    {
        Temperature = 0,
        Rainfall = 1,
        SnowDepth = 2,
        Losses = 3,
        Runoff = 4,
        DW_Inflow = 5,
        GW_Inflow = 6,
        IandI_Inflow = 7,
        Direct_Inflow = 8,
        Total_Inflow = 9,
        Flooding = 10,
        Outflow = 11,
        Storage = 12
    }


    /// <summary>
    /// This layout and SubcatchmentResultsType51 diverge after SnowDepth. Losses at 2 becomes Evap
    /// and Infiltration at 2 and 3, and SoilMoisture is added, so the quality slots move from 6–7
    /// to 8–9. Example: position 6 is WQ_Catchment here but GW_Elevation in the other layout.
    /// </summary>
    public enum SubcatchmentResultsType
    {
        Rainfall = 0,
        SnowDepth = 1,
        Losses = 2,
        Runoff = 3,
        GW_Flow = 4,
        GW_Elevation = 5,
        WQ_Catchment = 6,
        WQ_Catchment1 = 7
    }

    public enum SubcatchmentResultsType51
    {
        Rainfall = 0,
        SnowDepth = 1,
        Evap = 2,
        Infiltration = 3,
        Runoff = 4,
        GW_Flow = 5,
        GW_Elevation = 6,
        SoilMoisture = 7,
        WQ_Catchment = 8,
        WQ_Catchment1 = 9
    }

    public enum ConcentrationUnit
    {
        MilligramsPerLiter = 0,
        MicrogramsPerLiter = 1,
        CountPerLiter = 2
    }

    /// <summary>
    /// Numbered 0 to 5: the first three are US customary units and the last three are metric.
    /// </summary>
    public enum FlowUnit
    {
        CFS = 0,
        GPM = 1,
        MGD = 2,
        CMS = 3,
        LPS = 4,
        MLD = 5
    }
    #endregion
}

namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    #region Enums
    /// <summary>
    /// Slots 0–14 hold the per-link values at one time step; the dynamic results section takes a
    /// time index, a link index and one of these.
    /// </summary>
    public enum SW2LinkResults
    {
        DepthIn = 0,
        WidthIn = 1,
        DepthOut = 2,
        WidthOut = 3,
        IsSurcharged = 4,
        IsEverSurcharged = 5,
        RENDATIAIn = 6,
        RENDATIAOut = 7,
        VelocityIn = 8,
        VelocityOut = 9,
        TractiveStress = 10,
        HydraulicRadius = 11,
        IsTSExceeded = 12,
        IsTSEverExceeded = 13,
        RoadwayOvertoppingFlow = 14,
        // A gutter link's total flow that 108's spread results read, which this layout does not hold; its
        // value lies past the slots.
        ConduitTotalFlow = 108001
    }

    /// <summary>
    /// Slots 0–10 hold the per-node values at one time step, read through the dynamic results
    /// section.
    /// </summary>
    public enum SW2NodeResults
    {
        CapturedFlow = 0,
        CaptureEfficiency = 1,
        GutterDepth = 2,
        GutterSpread = 3,
        InletStatus = 4,
        IsSurcharged = 5,
        IsEverSurcharged = 6,
        SeepageLoss = 7,
        EvaporationLoss = 8,
        HeadLoss = 9,
        EntryLoss = 10,
        // Node results 108's record brokers read (local injected inflow, a catch basin's potential surface
        // inflow, the depth above the invert offset and the HGL above the invert) that this layout does not
        // hold; their values lie past the slots, so a read of one lies outside the node block and reads no
        // value of the node.
        TypeOfInflow = 108001, InflowFromSurface = 108002, DepthAboveInvertOffset = 108003, HydraulicGradeLineAboveInvert = 108004
    }

    /// <summary>
    /// Eight per-pump statistics, looked up through ISW2PumpStatisticsSection by pump link index.
    /// </summary>
    public enum SW2PumpStatistics
    {
        TimeUtilized = 0,
        StartUps = 1,
        MinFlow = 2,
        AverageFlow = 3,
        TotalVolume = 4,
        PowerUsage = 5,
        TimeAbovePumpCurve = 6,
        TimeBelowPumpCurve = 7
    }

    /// <summary>
    /// Seven per-storage values; the matching lookup takes a node index, not a storage-only index.
    /// </summary>
    public enum SW2StorageStatistics
    {
        FullVolume = 0,
        AverageVolume = 1,
        MaxStoredVolume = 2,
        TotalCumulativeStoredVolume = 3,
        ExfiltrationLossVolume = 4,
        EvapLossVolume = 5,
        MaxOutflow = 6
    }

    #region modified (these are not taken directly from the help)
    /// <summary>
    /// Positions 0–13 pair each maximum with its time (even = value, odd = time, e.g.
    /// MaxTotalInflow at 6 and its time at 7). From 14 on, the values are single, except
    /// MaxPondedVolume at 21 with its time at 22.
    /// </summary>
    public enum NodeStatistics
    {
        MaxDepth = 0,
        MaxDepthTime = 1,
        MaxRENDATIA = 2,
        MaxRENDATIATime = 3,
        MaxLatInflow = 4,
        MaxLatInflowTime = 5,
        MaxTotalInflow = 6,
        MaxTotalInflowTime = 7,
        MaxVollume = 8,
        MaxVolumeTime = 9,
        MaxOverflow = 10,
        MaxOverflowTime = 11,
        MaxCapturedFlow = 12,
        MaxCapturedFlowTime = 13,
        H2Sout = 14,
        BODout = 15,
        DetentionTime = 16,
        AverageDepth = 17,
        TotalLateralFlowVolume = 18,
        TotalTimeFlooded = 19,
        TotalTimeSurcharged = 20,
        MaxPondedVolume = 21,
        TimeToMaxPondedVolume = 22
    }

    /// <summary>
    /// Value/time pairs fill 0–7 (e.g. MaxLinkFlow at 2 and its time at 3); positions 8 to 25 hold
    /// single values.
    /// </summary>
    public enum LinkStatistics
    {
        MaxLinkDepth = 0,
        MaxLinkDepthTime = 1,
        MaxLinkFlow = 2,
        MaxLinkFlowTime = 3,
        MaxLinkVelocity = 4,
        MaxLinkVelocityTime = 5,
        MaxLinkFroude = 6,
        MaxLinkFroudeTime = 7,
        H2Sin = 8,
        H2Sout = 9,
        BODin = 10,
        BODout = 11,
        DetentionTime = 12,
        MaxFlowToFullFlow = 13,
        MaxDepthToFullDepth = 14,
        AdjustedLengthToActual = 15,
        TimeFullyDry = 16,
        TimeUpstreamDry = 17,
        TimeDownstreamDry = 18,
        TimeSubCritical = 19,
        TimeSuperCritical = 20,
        TimeUpstreamCritical = 21,
        TimeDownstreamCritical = 22,
        TimeNormalFlow = 23,
        TimeInletControl = 24,
        BendAngle = 25
    }

    /// <summary>
    /// Seven per-catchment totals and peaks at 0 to 6, read by catchment index.
    /// </summary>
    public enum CatchmentStatistics
    {
        TotalPrecipitation = 0,
        TotalRunon = 1,
        TotalEvap = 2,
        TotalInfiltration = 3,
        RunoffCoefficient = 4,
        RunoffVolume = 5,
        RunoffMaxFlow = 6
    }

    #endregion

    /// <summary>
    /// Positions 0–8 here and 9–20 in RoutingQualityResultsEnum together cover 0 to 20, the 21
    /// floats SW2SummarySection reads per pollutant. Each enum has its own CONT_ERROR, at 8 and at
    /// 20.
    /// </summary>
    public enum RunoffQualityResultsEnum
    {
        INITIAL_BUILDUP = 0,
        SURFACE_BUILDUP = 1,
        WET_DEPOSITION = 2,
        SWEEPING_REMOVAL = 3,
        INFIL_LOSS = 4,
        BMP_REMOVAL = 5,
        SURFACE_RUNOFF = 6,
        REMAINING_BUILDUP = 7,
        CONT_ERROR = 8
    }

    /// <summary>
    /// Because it starts at 9, these values index the same per-pollutant array after the runoff
    /// entries without an offset.
    /// </summary>
    public enum RoutingQualityResultsEnum
    {
        DRY_WEATHER_INFLOW = 9,
        WET_WEATHER_INFLOW = 10,
        GW_INFLOW = 11,
        RDII_INFLOW = 12,
        EXT_INFLOW = 13,
        FLOODING = 14,
        EXT_OUTFLOW = 15,
        EXFIL_LOSS = 16,
        MASS_REACTED = 17,
        INIT_STORED_MASS = 18,
        FINAL_STORED_MASS = 19,
        CONT_ERROR = 20
    }

    /// <summary>
    /// Values 0–5 index the six-float array that SW2SummarySection fills first; any larger value
    /// falls outside it.
    /// </summary>
    public enum RoutingTimeStepSummaryResultsEnum
    {
        MIN_TIME_STEP = 0,
        AVG_TIME_STEP = 1,
        MAX_TIME_STEP = 2,
        PERCENT_STEADY_STATE = 3,
        AVG_ITER_PER_STEP = 4,
        PERCENT_NOT_CONVERGING = 5
    }

    /// <summary>
    /// Values 0–11 index the twelve floats read second in the summary block.
    /// </summary>
    public enum FlowRoutingContinuityResultsEnum
    {
        DRY_WEATHER_INFLOW = 0,
        WET_WEATHER_INFLOW = 1,
        GW_INFLOW = 2,
        RDII_INFLOW = 3,
        EXT_INFLOW = 4,
        EXT_OUTFLOW = 5,
        FLOOD_LOSS = 6,
        EVAP_LOSS = 7,
        EXFIL_LOSS = 8,
        INIT_STORED_VOL = 9,
        FINAL_STORED_VOL = 10,
        CONT_ERROR = 11
    }

    /// <summary>
    /// Values 0–12 index the thirteen floats read third in the summary block.
    /// </summary>
    public enum RunoffQuanitiyContinuityResultsEnum
    {
        TOTAL_AREA = 0,
        INIT_LID_STORAGE = 1,
        INIT_SNOW_COVER = 2,
        TOTAL_PRECIP = 3,
        OUTFALL_RUNON = 4,
        EVAP_LOSS = 5,
        INFIL_LOSS = 6,
        SURFACE_RUNOFF = 7,
        LID_DRAIN = 8,
        SNOW_REMOVED = 9,
        FINAL_SNOW_COVER = 10,
        FINAL_STORAGE = 11,
        CONT_ERROR = 12
    }
    #endregion

    /// <summary>
    /// Besides the node and link totals, the header gives a count for each node and link kind; the
    /// kind counts and the totals are separate properties.
    /// </summary>
    public interface ISW2HeaderSection
    {
        int Version { get; }
        int NumberOfNodes { get; }
        int NumberOfLinks { get; }
        int NumberOfCatchments { get; }

        /// <summary>
        /// The only offset typed long; the footer's section offsets are int.
        /// </summary>
        long EndOfHeaderOffset { get; }

        int MagicNumber { get; }

        bool HAS_RAINFALL_RUNOFF { get; }
        bool HAS_RDII { get; }
        bool HAS_SNOW_MELT { get; }
        bool HAS_GROUND_WATER { get; }
        bool HAS_FLOW_ROUTING { get; }
        bool HAS_WQ { get; }
        bool ALLOWS_PONDING { get; }
        bool HAS_VAR_TIME_STEP { get; }
        int POLLUTANT_COUNT { get; }
        int INFILTRATION_METHOD { get; }
        int FLOW_ROUTE_METHOD { get; }
        int MAX_TRIALS { get; }
        int THREAD_COUNT { get; }

        double START_DATE { get; }
        double START_TIME { get; }
        double STOP_DATE { get; }
        double STOP_TIME { get; }
        double START_DRY_DAYS { get; }
        double REPORT_STEP { get; }
        double WET_STEP { get; }
        double DRY_STEP { get; }
        double ROUTE_STEP { get; }
        double HEAD_TOL { get; }

        int PumpCount { get; }
        int ConduitCount { get; }
        int OrificeCount { get; }
        int WeirCount { get; }
        int OutletCount { get; }

        int JunctionCount { get; }
        int OutfallCount { get; }
        int StorageCount { get; }
        int DividerCount { get; }
    }

    /// <summary>
    /// Holds the number of time steps, a second magic number beside the header's MagicNumber, and
    /// one offset per later section.
    /// </summary>
    public interface ISW2FooterSection
    {
        int NumberOfTimeSteps { get; }
        int MagicNumberFooter { get; }

        int OffsetToDynamicSection { get; }

        int OffsetToNodeStatisticsSection { get; }
        int OffsetToLinkStatisticsSection { get; }
        int OffsetToPumpStatisticsSection { get; }
        int OffsetToCatchmentStatisticsSection { get; }
        int OffsetToStorageStatisticsSection { get; }
        int OffsetToSummarySection { get; }

    }

    /// <summary>
    /// All statistics interfaces share one shape: a property enum plus an element index yields one
    /// float.
    /// </summary>
    public interface ISW2NodeStatisticsSection
    {
        float GetResult(NodeStatistics property, int nodeIndex);
    }

    public interface ISW2StorageStatisticsSection
    {
        float GetResult(SW2StorageStatistics property, int nodeIndex);
    }

    public interface ISW2LinkStatisticsSection
    {
        float GetResult(LinkStatistics property, int linkIndex);
    }

    public interface ISW2PumpStatisticsSection
    {
        float GetResult(SW2PumpStatistics property, int pumpLinkIndex);
    }

    public interface ISW2CatchmentStatisticsSection
    {
        float GetResult(CatchmentStatistics property, int catIndex);
    }

    /// <summary>
    /// Two access paths: one value at a given time index, or an array of one value over all time
    /// steps for one element.
    /// </summary>
    public interface ISW2DynamicResultsSection
    {
        float GetNodeValueAtTime(int timeIndex, int nodeIndex, SW2NodeResults result);
        float GetLinkValueAtTime(int timeIndex, int linkIndex, SW2LinkResults result);

        float[] GetNodeValuesOverTime(int nodeIndex, SW2NodeResults result);
        float[] GetLinkValuesOverTime(int linkIndex, SW2LinkResults result);
    }

    /// <summary>
    /// Results come back as double, while SW2SummarySection stores them as float and widens them on
    /// return.
    /// </summary>
    public interface ISW2SummarySection
    {
        double GetRoutingTimeStepSummaryResult(RoutingTimeStepSummaryResultsEnum result);
        double GetFlowContiuitySummaryResult(FlowRoutingContinuityResultsEnum result);
        double GetRunoffQuantitySummaryResult(RunoffQuanitiyContinuityResultsEnum result);

        // WQ arrays
        IList<float[]> WQResultsCollection { get; }
        /// <summary>
        /// Pollutant count, which sizes WQResultsCollection in the implementation; read-only here.
        /// </summary>
        int numPolut { get; }
    }
}
