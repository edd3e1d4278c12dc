namespace Syrofen.Calculations.HandH.Loading.Hydrology.Rational.Modified
{
    // The field, result and option names that the storm-sewer modified rational loader reads the catchment
    // and the calculation options by: each is the name the storm-sewer data set
    // (139's schema) gives the field.

    /// <summary>Element, alternative and field names of the catchment the loader reads.</summary>
    internal static class DomainDataSets
    {
        public const string Catchment = "Catchment";
        public const string Hydrologic = "Hydrologic";
        public const string GDE = "GravityDerivedEngine";
        public const string PolygonResult = "GravityDerivedPolygonResults";
        public const string TcComputeType = "TcComputeType";
        public const string AreaDefinitionType = "AreaDefinitionType";
        public const string SubareaCollection = "SubareaCollection";
        public const string RationalCCoefficient = "RationalMethodType_RationalCCoefficient";
        public const string RunoffMethodType = "RunoffMethodType";
        public const string FrequencyFactorsCollection = "FrequencyFactorsCollection";
        public const string FrequencyFactorsCollection_T = "FrequencyFactorsCollection_T";
        public const string FrequencyFactorsCollection_Multiplier = "FrequencyFactorsCollection_Multiplier";
        // The message given when the scenario names no storm event (as 087's modified rational loader gives it).
        public const string NELNStormEvent = "NetworkStormEventNotSpecified";
    }

    /// <summary>The catchment's gravity-derived polygon results.</summary>
    internal static class ResultCols
    {
        public const string Results_UnifiedArea = "GravityDerivedPolygonResults_UnifiedArea";
    }

    /// <summary>The subarea collection's columns.</summary>
    internal static class SubareaCollectionCols
    {
        public const string Subarea_PercentOfTotalArea = "SubareaCollection_PercentOfTotalArea";
        public const string Subarea_RunoffCoefficient = "SubareaCollection_RunoffCoefficient";
    }

    /// <summary>The catchment's own (user-defined) time of concentration.</summary>
    internal static class PondedFlowCatchmentCols
    {
        public const string Hydrologic_TimeOfConcentration = "Hydrologic_TimeOfConcentration";
    }

    /// <summary>The rainfall-runoff alternative's system fields: the scenario's storm and its IDF duration.</summary>
    internal static class SystemRecordFieldKeys
    {
        public const string SystemStormEventID = "SystemStormEventID";
        public const string SystemIDFDuration = "SystemIDFDuration";
    }

    /// <summary>The storm-sewer engine's calculation options the loader reads.</summary>
    internal static class IxsalioProductEngineKeys
    {
        public const string Catchment = "IxsalioProductEngine";
        public const string MinimumTc = "PondPackNumericalEngine_MiniumumTc";
        // Whether the return period's frequency factor multiplies C, and whether C times the factor is kept at 1 or below.
        public const string UseFrequencyFactor = "UseFrequencyFactor";
        public const string RestrictFrequencyFactor = "RestrictFrequencyFactor";
    }
}
