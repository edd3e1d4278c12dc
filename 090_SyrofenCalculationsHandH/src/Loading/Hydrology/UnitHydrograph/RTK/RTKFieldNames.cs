namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.RTK
{
    // The alternative, field and message source names that the RTK catchment loader reads a catchment, its
    // RTK set and the scenario's storm by: each is the name the storm-sewer data
    // set gives the field.

    /// <summary>The catchment's alternatives.</summary>
    internal static class ModelingElementSubType
    {
        public const string RainfallRunoff = "RainfallRunoff";
        public const string Hydrologic = "Hydrologic";
    }

    /// <summary>The catchment's fields: its own storm and the RTK set its unit hydrograph takes.</summary>
    internal static class CatchmentFieldKeys
    {
        public const string RainfallRunoff_UseLocalRainfall = "RainfallRunoff_UseLocalRainfall";
        public const string RainfallRunoff_StormEventID = "RainfallRunoff_StormEventID";
        public const string RTKUnitHydrographType_RTKSetID = "RTKUnitHydrographType_RTKSetID";
    }

    /// <summary>The rainfall-runoff alternative's system field naming the scenario's storm.</summary>
    internal static class RainfallRunoffRecordFieldKeys
    {
        public const string SystemStormEventID = "SystemStormEventID";
    }

    /// <summary>The sources of the loader's messages, as the other catchment loaders name them.</summary>
    internal static class FeatureSourceIds
    {
        public const string PreCalculationSource = "PreCalculationSource";
        public const string HydrologyValidationSource = "HydrologyValidationSource";
    }

    /// <summary>An RTK set's R, T and K of its rapid, moderate and slow components.</summary>
    internal static class RTKSetFieldKeys
    {
        public const string RTKSet_RapidInflowR = "RTKSet_RapidInflowR";
        public const string RTKSet_RapidInflowT = "RTKSet_RapidInflowT";
        public const string RTKSet_RapidInflowK = "RTKSet_RapidInflowK";
        public const string RTKSet_ModInfiltrationR = "RTKSet_ModInfiltrationR";
        public const string RTKSet_ModInfiltrationT = "RTKSet_ModInfiltrationT";
        public const string RTKSet_ModInfiltrationK = "RTKSet_ModInfiltrationK";
        public const string RTKSet_SlowInfiltrationR = "RTKSet_SlowInfiltrationR";
        public const string RTKSet_SlowInfiltrationT = "RTKSet_SlowInfiltrationT";
        public const string RTKSet_SlowInfiltrationK = "RTKSet_SlowInfiltrationK";
    }
}
