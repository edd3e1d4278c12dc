namespace Syrofen.Calculations.Melrevik
{
    // The field names the storm readers look fields up under, one holder per group as the readers name them;
    // written from those readers, their only callers. Each constant is the field's name in the schema.

    public static class StormCADPhysicalFieldEnum
    {
        public const string Physical_DarcyWeisbachE = "Physical_DarcyWeisbachE";
        public const string Physical_DownstreamInvert = "Physical_DownstreamInvert";
        public const string Physical_HasUserDefinedBendAngle = "Physical_HasUserDefinedBendAngle";
        public const string Physical_HazenWilliamsC = "Physical_HazenWilliamsC";
        public const string Physical_IsDivertedLink = "Physical_IsDivertedLink";
        public const string Physical_IsUserDefinedLength = "Physical_IsUserDefinedLength";
        public const string Physical_KuttersN = "Physical_KuttersN";
        public const string Physical_ManningsN = "Physical_ManningsN";
        public const string Physical_NumberOfBarrels = "Physical_NumberOfBarrels";
        public const string Physical_SetInvertToDownstream = "Physical_SetInvertToDownstream";
        public const string Physical_SetInvertToUpstream = "Physical_SetInvertToUpstream";
        public const string Physical_UpstreamInvert = "Physical_UpstreamInvert";
        public const string Physical_UserDefinedBendAngle = "Physical_UserDefinedBendAngle";
        public const string Physical_UserDefinedLength = "Physical_UserDefinedLength";
    }

    public static class StormCADTopologyFieldEnum
    {
        public const string HMITopologyStartNodeID = "HMITopologyStartNodeID";
        public const string HMITopologyStopNodeID = "HMITopologyStopNodeID";
    }

    public static class ConduitFieldEnum
    {
        public const string ConduitDiameter = "ConduitDiameter";
        public const string ConduitRise = "ConduitRise";
        public const string ConduitShape = "ConduitShape";
        public const string ConduitSpan = "ConduitSpan";
        public const string ConduitThickness = "ConduitThickness";
        public const string ConduitType = "ConduitType";
        public const string DiversionRatingCurve = "DiversionRatingCurve";
        public const string IrregularChannelCollection = "IrregularChannelCollection";
        public const string RoughnessType = "RoughnessType";
    }

    public static class ModelingElementFieldEnum
    {
        public const string HMIActiveTopologyIsActive = "HMIActiveTopologyIsActive";
        public const string Label = "Label";
        public const string Physical_IsUserDefinedLength = "Physical_IsUserDefinedLength";
        public const string Physical_UpstreamPondID = "Physical_UpstreamPondID";
    }

    public static class HeadlossFieldEnum
    {
        public const string Headloss_ContractionLossCoefficient = "Headloss_ContractionLossCoefficient";
        public const string Headloss_EntranceLossCoefficient = "Headloss_EntranceLossCoefficient";
        public const string Headloss_ExitLossCoefficient = "Headloss_ExitLossCoefficient";
        public const string Headloss_ExpansionLossCoefficient = "Headloss_ExpansionLossCoefficient";
    }

    public static class HeadwallFieldEnum
    {
        public const string HeadwallBoundaryType = "HeadwallBoundaryType";
    }

    public static class OutletFieldEnum
    {
        public const string BoundaryConditionType = "BoundaryConditionType";
    }

    public static class StormCADDerivedLinkFieldEnum
    {
        public const string DerivedLinkResults_UnifiedLength = "DerivedLinkResults_UnifiedLength";
    }

    public static class StormCADHMIGeometryFieldEnum
    {
        public const string HMIGeometryScaledLength = "HMIGeometryScaledLength";
    }
}
