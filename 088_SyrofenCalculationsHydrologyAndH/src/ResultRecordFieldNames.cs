/*
 * Holds the string names of five kinds of calculation result data: level pool routing, outfall and
 * node addition summary records, the volume tables and the modified rational collections. Each
 * class groups the names for one record or one family of tables, and most field values are the
 * owning record or collection name, an underscore, then a column name. Within each class the
 * constants are sorted by identifier in ordinal, case-sensitive order. The classes have no methods
 * or state. Because these are const fields, their values are compiled into every assembly that
 * reads them, so changing a value means rebuilding those assemblies.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{
    /// <summary>
    /// The level pool routing result record: its type name and its field names.
    /// </summary>
    public static class LevelPoolRoutingResultsRecord
    {
        /// <summary>
        /// Every other value in this class starts with this value plus an underscore; for example,
        /// PeakElevation is "LevelPoolRoutingResults" + "_PeakElevation".
        /// </summary>
        public const string LevelPoolRoutingResultsRecordType = "LevelPoolRoutingResults";
        /// <summary>
        /// Peak inflow, outflow and infiltration each have a matching time field below, but
        /// PeakElevation and PeakStorage do not.
        /// </summary>
        public const string PeakElevation = "LevelPoolRoutingResults_PeakElevation";
        public const string PeakFlowInfiltration = "LevelPoolRoutingResults_PeakFlowInfiltration";
        public const string PeakInfiltrationTime = "LevelPoolRoutingResults_PeakInfiltrationTime";
        public const string PeakInflow = "LevelPoolRoutingResults_PeakInflow";
        public const string PeakInflowTime = "LevelPoolRoutingResults_PeakInflowTime";
        public const string PeakOutflow = "LevelPoolRoutingResults_PeakOutflow";
        public const string PeakOutflowTime = "LevelPoolRoutingResults_PeakOutflowTime";
        public const string PeakStorage = "LevelPoolRoutingResults_PeakStorage";
        /// <summary>
        /// St2ONeg and St2OPos differ only in their Neg and Pos suffix, so a typo here would swap
        /// one for the other without any error.
        /// </summary>
        public const string St2ONeg = "LevelPoolRoutingResults_St2ONeg";
        public const string St2OPos = "LevelPoolRoutingResults_St2OPos";
        /// <summary>
        /// The four Starting fields share one prefix, so together they hold the record's starting
        /// values of infiltration, outflow, volume and water-surface elevation.
        /// </summary>
        public const string StartingInfiltration = "LevelPoolRoutingResults_StartingInfiltration";
        public const string StartingOutflow = "LevelPoolRoutingResults_StartingOutflow";
        public const string StartingVolume = "LevelPoolRoutingResults_StartingVolume";
        public const string StartingWSElevation = "LevelPoolRoutingResults_StartingWSElevation";
        public const string TimeIncrement = "LevelPoolRoutingResults_TimeIncrement";
    }

    /// <summary>
    /// The outfall result record: its type name and its field names.
    /// </summary>
    public static class OutfallResultsRecord
    {
        /// <summary>
        /// Flow sorts before the record type name only because the constants are ordered by
        /// identifier; its value still carries the "OutfallResults_" prefix.
        /// </summary>
        public const string Flow = "OutfallResults_Flow";
        /// <summary>
        /// The four field values in this class are this value plus an underscore and the column
        /// name.
        /// </summary>
        public const string OutfallResultsRecordType = "OutfallResults";
        public const string RunoffPeakDischarge = "OutfallResults_RunoffPeakDischarge";
        public const string RunoffVolume = "OutfallResults_RunoffVolume";
        public const string TimeToPeak = "OutfallResults_TimeToPeak";
    }

    /// <summary>
    /// The node addition summary result record: its type name and its field names (the
    /// summary collections are named by themselves).
    /// </summary>
    public static class NodeAdditionSummaryResultsRecord
    {
        /// <summary>
        /// The value of each constant here equals its own identifier, except the record type, whose
        /// value drops the "RecordType" ending.
        /// </summary>
        public const string InflowType = "InflowType";
        public const string NodeAdditionSummary = "NodeAdditionSummary";
        public const string NodeAdditionSummaryResultsRecordType = "NodeAdditionSummaryResults";
        /// <summary>
        /// The underscore ties these two columns to the NodeAdditionSummary collection, because the
        /// prefix is that collection's value.
        /// </summary>
        public const string NodeAdditionSummary_UpstreamLinkID = "NodeAdditionSummary_UpstreamLinkID";
        public const string NodeAdditionSummary_UpstreamNodeID = "NodeAdditionSummary_UpstreamNodeID";
        public const string NodeFlowSummary = "NodeFlowSummary";
        /// <summary>
        /// The NodeFlowSummary columns join the collection name with no underscore, so a match on
        /// "NodeFlowSummary_" would not find them.
        /// </summary>
        public const string NodeFlowSummaryElementID = "NodeFlowSummaryElementID";
        public const string NodeFlowSummaryPeakFlow = "NodeFlowSummaryPeakFlow";
        public const string NodeFlowSummaryTimeToPeak = "NodeFlowSummaryTimeToPeak";
        public const string NodeFlowSummaryVolume = "NodeFlowSummaryVolume";
    }

    /// <summary>
    /// The field names of the volume result record.
    /// </summary>
    public static class VolumeResultsFieldNames
    {
        /// <summary>
        /// In this class every value equals its own identifier. This table has eight columns, each
        /// prefixed "PipeVolumeResultsTable_".
        /// </summary>
        public const string PipeVolumeResultsTable = "PipeVolumeResultsTable";
        /// <summary>
        /// Elevation appears in all three tables here, and the table prefix keeps the three field
        /// names distinct.
        /// </summary>
        public const string PipeVolumeResultsTable_Elevation = "PipeVolumeResultsTable_Elevation";
        public const string PipeVolumeResultsTable_FilledLength = "PipeVolumeResultsTable_FilledLength";
        public const string PipeVolumeResultsTable_PerpendicularDownstreamArea = "PipeVolumeResultsTable_PerpendicularDownstreamArea";
        public const string PipeVolumeResultsTable_PerpendicularDownstreamDepth = "PipeVolumeResultsTable_PerpendicularDownstreamDepth";
        public const string PipeVolumeResultsTable_PerpendicularUpstreamArea = "PipeVolumeResultsTable_PerpendicularUpstreamArea";
        public const string PipeVolumeResultsTable_PerpendicularUpstreamDepth = "PipeVolumeResultsTable_PerpendicularUpstreamDepth";
        public const string PipeVolumeResultsTable_TotalVolume = "PipeVolumeResultsTable_TotalVolume";
        public const string PipeVolumeResultsTable_WettedLength = "PipeVolumeResultsTable_WettedLength";
        /// <summary>
        /// This table has six columns, among them Area, IncrementalArea, Volume and VolumeSum, all
        /// prefixed "VolumeResultsTable_".
        /// </summary>
        public const string VolumeResultsTable = "VolumeResultsTable";
        public const string VolumeResultsTable_Area = "VolumeResultsTable_Area";
        public const string VolumeResultsTable_Elevation = "VolumeResultsTable_Elevation";
        public const string VolumeResultsTable_IncrementalArea = "VolumeResultsTable_IncrementalArea";
        public const string VolumeResultsTable_Planimeter = "VolumeResultsTable_Planimeter";
        public const string VolumeResultsTable_Volume = "VolumeResultsTable_Volume";
        public const string VolumeResultsTable_VolumeSum = "VolumeResultsTable_VolumeSum";
        /// <summary>
        /// This table has three columns: Elevation, AdjustedVolume and TotalVolume.
        /// </summary>
        public const string VolumeVoidAdjustments = "VolumeVoidAdjustments";
        public const string VolumeVoidAdjustments_AdjustedVolume = "VolumeVoidAdjustments_AdjustedVolume";
        public const string VolumeVoidAdjustments_Elevation = "VolumeVoidAdjustments_Elevation";
        public const string VolumeVoidAdjustments_TotalVolume = "VolumeVoidAdjustments_TotalVolume";
    }

    /// <summary>
    /// The field names of the modified rational result record.
    /// </summary>
    public static class ModifiedRationalResultsFieldNames
    {
        /// <summary>
        /// In this class every value equals its own identifier. This collection's four columns use
        /// its full name, including the "Results" ending, as their prefix.
        /// </summary>
        public const string PreCAreaCollectionResults = "PreCAreaCollectionResults";
        public const string PreCAreaCollectionResults_AdjustedArea = "PreCAreaCollectionResults_AdjustedArea";
        /// <summary>
        /// Area also names columns of the peak discharge and storm calculation collections, and
        /// only the prefix tells the three apart.
        /// </summary>
        public const string PreCAreaCollectionResults_Area = "PreCAreaCollectionResults_Area";
        public const string PreCAreaCollectionResults_CCoefficient = "PreCAreaCollectionResults_CCoefficient";
        public const string PreCAreaCollectionResults_Description = "PreCAreaCollectionResults_Description";
        /// <summary>
        /// This collection has seven columns, including three C columns: CCoefficient, CAdjustment
        /// and CFinal.
        /// </summary>
        public const string PrePeakDischargeCollection = "PrePeakDischargeCollection";
        public const string PrePeakDischargeCollection_Area = "PrePeakDischargeCollection_Area";
        public const string PrePeakDischargeCollection_CAdjustment = "PrePeakDischargeCollection_CAdjustment";
        public const string PrePeakDischargeCollection_CCoefficient = "PrePeakDischargeCollection_CCoefficient";
        public const string PrePeakDischargeCollection_CFinal = "PrePeakDischargeCollection_CFinal";
        public const string PrePeakDischargeCollection_Frequency = "PrePeakDischargeCollection_Frequency";
        public const string PrePeakDischargeCollection_Intensity = "PrePeakDischargeCollection_Intensity";
        public const string PrePeakDischargeCollection_PeakFlow = "PrePeakDischargeCollection_PeakFlow";
        /// <summary>
        /// This collection has eighteen columns, from AverageVelocity through isPaved.
        /// </summary>
        public const string PreTcResultsCollection = "PreTcResultsCollection";
        public const string PreTcResultsCollection_AverageVelocity = "PreTcResultsCollection_AverageVelocity";
        public const string PreTcResultsCollection_ChannelFactor = "PreTcResultsCollection_ChannelFactor";
        public const string PreTcResultsCollection_FlowArea = "PreTcResultsCollection_FlowArea";
        public const string PreTcResultsCollection_HydraulicLength = "PreTcResultsCollection_HydraulicLength";
        public const string PreTcResultsCollection_HydraulicRadius = "PreTcResultsCollection_HydraulicRadius";
        public const string PreTcResultsCollection_ManningsN = "PreTcResultsCollection_ManningsN";
        public const string PreTcResultsCollection_OverlandQLength = "PreTcResultsCollection_OverlandQLength";
        public const string PreTcResultsCollection_PercentImpervious = "PreTcResultsCollection_PercentImpervious";
        public const string PreTcResultsCollection_RationalMethodC = "PreTcResultsCollection_RationalMethodC";
        public const string PreTcResultsCollection_ScsCN = "PreTcResultsCollection_ScsCN";
        public const string PreTcResultsCollection_SegmentTc = "PreTcResultsCollection_SegmentTc";
        public const string PreTcResultsCollection_Slope = "PreTcResultsCollection_Slope";
        public const string PreTcResultsCollection_TcMultiplier = "PreTcResultsCollection_TcMultiplier";
        public const string PreTcResultsCollection_TcValue = "PreTcResultsCollection_TcValue";
        public const string PreTcResultsCollection_TwoYearTwentyFourHourPrecip = "PreTcResultsCollection_TwoYearTwentyFourHourPrecip";
        public const string PreTcResultsCollection_Velocity = "PreTcResultsCollection_Velocity";
        public const string PreTcResultsCollection_WettedPerimeter = "PreTcResultsCollection_WettedPerimeter";
        /// <summary>
        /// The lowercase "is" belongs to the value itself, and ordinal sorting places it after
        /// WettedPerimeter because lowercase letters come after uppercase ones.
        /// </summary>
        public const string PreTcResultsCollection_isPaved = "PreTcResultsCollection_isPaved";
        /// <summary>
        /// This collection has nine columns, each prefixed "StormCalculationCollection_".
        /// </summary>
        public const string StormCalculationCollection = "StormCalculationCollection";
        public const string StormCalculationCollection_AdjustedC = "StormCalculationCollection_AdjustedC";
        public const string StormCalculationCollection_Area = "StormCalculationCollection_Area";
        public const string StormCalculationCollection_Duration = "StormCalculationCollection_Duration";
        public const string StormCalculationCollection_InflowVolume = "StormCalculationCollection_InflowVolume";
        public const string StormCalculationCollection_Intensity = "StormCalculationCollection_Intensity";
        public const string StormCalculationCollection_IsMaximumStorage = "StormCalculationCollection_IsMaximumStorage";
        public const string StormCalculationCollection_PeakFlow = "StormCalculationCollection_PeakFlow";
        public const string StormCalculationCollection_StorageVolume = "StormCalculationCollection_StorageVolume";
        public const string StormCalculationCollection_WeightedC = "StormCalculationCollection_WeightedC";
        /// <summary>
        /// TcSegmentType stands alone, with no collection prefix and no columns in this class.
        /// </summary>
        public const string TcSegmentType = "TcSegmentType";
    }
}
