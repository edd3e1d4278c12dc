// The names of the SWMM result records and their fields that the result brokers switch on and hand to
// the data set (ResultRecordType(...).FieldType(...)): each constant is the
// schema name it stands for, as the brokers' own string literals for these records are.
namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>The field names of a gutter link's section results and statistics (GutterSectionResultsDataBroker).</summary>
    public static class GutterSectionResultFieldName
    {
        public const string GutterSectionStatisics = "GutterSectionStatisics";
        public const string GutterSectionStatisicsCount = "GutterSectionStatisicsCount";
        public const string GutterSectionStatisics_DepthConstraintEverViolated = "GutterSectionStatisics_DepthConstraintEverViolated";
        public const string GutterSectionStatisics_DepthDesignConstraintUsed = "GutterSectionStatisics_DepthDesignConstraintUsed";
        public const string GutterSectionStatisics_MaxDepth = "GutterSectionStatisics_MaxDepth";
        public const string GutterSectionStatisics_MaxSpread = "GutterSectionStatisics_MaxSpread";
        public const string GutterSectionStatisics_SpreadConstraintEverViolated = "GutterSectionStatisics_SpreadConstraintEverViolated";
        public const string GutterSectionStatisics_SpreadDesignConstraintUsed = "GutterSectionStatisics_SpreadDesignConstraintUsed";
        public const string GutterSectionStatisics_TimeToMax = "GutterSectionStatisics_TimeToMax";
        public const string GutterSectionsResults = "GutterSectionsResults";
        public const string GutterSectionsResultsCount = "GutterSectionsResultsCount";
        public const string GutterSectionsResults_Depth = "GutterSectionsResults_Depth";
        public const string GutterSectionsResults_DepthConstraintViolatedAtTime = "GutterSectionsResults_DepthConstraintViolatedAtTime";
        public const string GutterSectionsResults_Distance = "GutterSectionsResults_Distance";
        public const string GutterSectionsResults_Elevation = "GutterSectionsResults_Elevation";
        public const string GutterSectionsResults_Flow = "GutterSectionsResults_Flow";
        public const string GutterSectionsResults_Spread = "GutterSectionsResults_Spread";
        public const string GutterSectionsResults_SpreadConstraintViolatedAtTime = "GutterSectionsResults_SpreadConstraintViolatedAtTime";
        public const string GutterSectionsResults_Velocity = "GutterSectionsResults_Velocity";
    }

    /// <summary>The field names of a sectional gutter link's design constraint results.</summary>
    public static class GutterLinkResultFieldName
    {
        public const string GutterSectionalLinkResults = "GutterSectionalLinkResults";
        public const string GutterSectionalLinkResults_DesignConstraintViolatedAtTime = "GutterSectionalLinkResults_DesignConstraintViolatedAtTime";
        public const string GutterSectionalLinkResults_DesignConstraintsViolated = "GutterSectionalLinkResults_DesignConstraintsViolated";
    }

    /// <summary>The field names of a gutter section's statistics.</summary>
    public static class GutterSectionStatResultFieldName
    {
        public const string GutterSectionStats_IsDepthEverExceeded = "GutterSectionStats_IsDepthEverExceeded";
        public const string GutterSectionStats_IsSpreadEverExceeded = "GutterSectionStats_IsSpreadEverExceeded";
        public const string GutterSectionStats_MaxDepth = "GutterSectionStats_MaxDepth";
        public const string GutterSectionStats_MaxSpread = "GutterSectionStats_MaxSpread";
        public const string GutterSectionStats_TimeOfMaxSpread = "GutterSectionStats_TimeOfMaxSpread";
    }

    /// <summary>The field names of a gutter link's statistics.</summary>
    public static class GutterStatResultFieldName
    {
        public const string GutterLinkStats_IsDepthEverExceeded = "GutterLinkStats_IsDepthEverExceeded";
        public const string GutterLinkStats_IsSpreadEverExceeded = "GutterLinkStats_IsSpreadEverExceeded";
    }

    /// <summary>The field names of the basic surcharge and volume results, the catch basin gutter results and the standard node statistics.</summary>
    public static class ResultFieldTypes
    {
        public const string BasicSurchargedResults_IsEverSurcharged = "BasicSurchargedResults_IsEverSurcharged";
        public const string BasicSurchargedResults_IsSurcharged = "BasicSurchargedResults_IsSurcharged";
        public const string BasicVolumeResults_Volume = "BasicVolumeResults_Volume";
        public const string CatchBasinGutterResults_Depth = "CatchBasinGutterResults_Depth";
        public const string CatchBasinGutterResults_Spread = "CatchBasinGutterResults_Spread";
        public const string StandardNodeStatistics_MaxCalcedInflow = "StandardNodeStatistics_MaxCalcedInflow";
        public const string StandardNodeStatistics_MaximumOutflow = "StandardNodeStatistics_MaximumOutflow";
        public const string StandardNodeStatistics_TimeToMaxInflow = "StandardNodeStatistics_TimeToMaxInflow";
    }

    /// <summary>The field names of the flow-in result record and the total flows in and out.</summary>
    public static class SWMMResultTypeNames
    {
        public const string FlowInResults = "FlowInResults";
        public const string FlowInResults_TotalFlowIn = "FlowInResults_TotalFlowIn";
        public const string FlowOutResults_TotalFlowOut = "FlowOutResults_TotalFlowOut";
    }

    /// <summary>The field names of the pump statistics.</summary>
    public static class PumpStatResultFieldName
    {
        public const string PumpStatResults = "PumpStatResults";
        public const string PumpStatResults_AverageFlow = "PumpStatResults_AverageFlow";
        public const string PumpStatResults_MinimumFlow = "PumpStatResults_MinimumFlow";
        public const string PumpStatResults_NumberOfStartups = "PumpStatResults_NumberOfStartups";
        public const string PumpStatResults_PowerUsage = "PumpStatResults_PowerUsage";
        public const string PumpStatResults_PumpedVolume = "PumpStatResults_PumpedVolume";
        public const string PumpStatResults_TimeAbovePumpCurve = "PumpStatResults_TimeAbovePumpCurve";
        public const string PumpStatResults_TimeBelowPumpCurve = "PumpStatResults_TimeBelowPumpCurve";
        public const string PumpStatResults_Utilized = "PumpStatResults_Utilized";
    }

    /// <summary>The field names of the pump results.</summary>
    public static class PumpResultFieldName
    {
        public const string PumpResults_PumpDischarge = "PumpResults_PumpDischarge";
    }

    /// <summary>The field names of the pressure pump results.</summary>
    public static class IdahoPumpResultFieldName
    {
        public const string IdahoPumpResults = "IdahoPumpResults";
        public const string IdahoPumpResults_ResultRelativeSpeed = "IdahoPumpResults_ResultRelativeSpeed";
    }

    /// <summary>The field names of the storage unit statistics.</summary>
    public static class StorageUnitStatRecordName
    {
        public const string StorageUnitStats_AveragePercentFull = "StorageUnitStats_AveragePercentFull";
        public const string StorageUnitStats_AverageVolume = "StorageUnitStats_AverageVolume";
        public const string StorageUnitStats_EvaporationLossFraction = "StorageUnitStats_EvaporationLossFraction";
        public const string StorageUnitStats_ExfiltrationLossFraction = "StorageUnitStats_ExfiltrationLossFraction";
        public const string StorageUnitStats_MaximumPercentFull = "StorageUnitStats_MaximumPercentFull";
    }

    /// <summary>The field names of the catchment statistics.</summary>
    public static class CatchStatsRecordType
    {
        public const string CatStatResults_RunoffCoefficient = "CatStatResults_RunoffCoefficient";
        public const string CatStatResults_TotalEvaporation = "CatStatResults_TotalEvaporation";
        public const string CatStatResults_TotalInfiltration = "CatStatResults_TotalInfiltration";
        public const string CatStatResults_TotalPrecipitation = "CatStatResults_TotalPrecipitation";
        public const string CatStatResults_TotalRunon = "CatStatResults_TotalRunon";
    }

    /// <summary>The field names of the standard storage node statistics.</summary>
    public static class StandardStorageNodeStatisticFieldName
    {
        public const string StandardStorageNodeStatistics_MaximumStorage = "StandardStorageNodeStatistics_MaximumStorage";
        public const string StandardStorageNodeStatistics_TimeToMaximumStorage = "StandardStorageNodeStatistics_TimeToMaximumStorage";
    }
}
