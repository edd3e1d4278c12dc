namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Ids of the standard alternative types, as the length result fields name them.
    /// </summary>
    public enum StandardAlternativeType
    {
        Geometry = (int)AlternativeType.HmiDataSetGeometryAlternative,
        Topology = (int)AlternativeType.HMIDataSetTopologyAlternative,
        Physical = (int)AlternativeType.PhysicalAlternative
    }

    /// <summary>
    /// Ids of the alternative types that hold a pump's definition and the elements' active topology (the user's
    /// topology alternative, whose HMIActiveTopologyIsActive the batch morph tool of 217 reads).
    /// </summary>
    public enum DomainAlternativeType
    {
        Topology = (int)AlternativeType.HMIActiveTopologyAlternative,
        PumpDefinitionAlternative = (int)AlternativeType.PhysicalAlternative
    }

    /// <summary>
    /// Flushing status of an element in a flushing event: hydrants and junctions are the points
    /// that flow; other elements are reset to open.
    /// </summary>
    public enum DbCalculateStatusEnum
    {
        Unknown = (int)FlushingStatus.Open,
        Fixed = (int)FlushingStatus.Flowing
    }

    /// <summary>
    /// Names of the SCADA alternative type and the SCADA data source support element type.
    /// </summary>
    public static class ElementTypeXRefNames
    {
        public const string Scada = "Scada";
        public const string ScadaDataSource = "ScadaDataSource";
    }

    /// <summary>
    /// Names of the SCADA element's fields in the SCADA alternative.
    /// </summary>
    public static class ScadaAlternativeId
    {
        public const string Scada_TargetElement = "Scada_TargetElement";
        public const string TargetAttribute = "TargetAttribute";
        public const string Scada_SignalHistorical = "Scada_SignalHistorical";
    }

    /// <summary>
    /// Name of the SCADA signal support element type.
    /// </summary>
    public static class DomainModelingElementFactory
    {
        public const string ScadaSignal = "ScadaSignal";
    }

    /// <summary>
    /// Field names of the SCADA signal support element.
    /// </summary>
    public static class ScadaElementDataFieldNames
    {
        public static class ScadaNumericalResults
        {
            public const string ScadaSignal_ScadaDatasourceID = "ScadaSignal_ScadaDatasourceID";
        }
    }

    /// <summary>
    /// Result field names of the SCADA element.
    /// </summary>
    public static class ResultDataFieldNames
    {
        public static class ScadaNumericalResults
        {
            public const string ScadaElementData_SignalValueHistorical = "ScadaElementData_SignalValueHistorical";
        }
    }

    /// <summary>
    /// Field names of the SCADA alternative type.
    /// </summary>
    public static class DomainDataSetScadaFieldNames
    {
        public static class DomainDataSetScada
        {
            public const string TargetAttribute = "TargetAttribute";
        }
    }

    /// <summary>
    /// Field names of the energy pricing support element and of the pump's station.
    /// </summary>
    public static class DomainFieldTypeConstants
    {
        public const string EnergyPricing_EnergyPricingStartTime = "EnergyPricing_EnergyPricingStartTime";
        public const string EnergyPricing_IncludePeakDemandCharge = "EnergyPricing_IncludePeakDemandCharge";
        public const string EnergyPricing_UseAdvancedPeakCharges = "EnergyPricing_UseAdvancedPeakCharges";
        public const string EnergyPricing_PeakDemandCharge = "EnergyPricing_PeakDemandCharge";
        public const string EnergyPricing_BillingPeriod = "EnergyPricing_BillingPeriod";
        public const string Physical_PumpStation = "Physical_PumpStation";
    }

    /// <summary>
    /// Where a field lives: its alternative type and the domain element type that declares it.
    /// </summary>
    public static class FieldTypeNames
    {
        public static class Physical_PumpStation
        {
            public const string SubGroup = "Physical";
            public const string BasePump = StandardDomainElementTypeName.BasePump;
        }
    }
}
