/*
 * Holds only string constants, grouped into static classes, and keeps no state and needs no call
 * order. A reader hands a constant to a name-based field or data lookup, together with a group
 * name from ElementGroupEnum or a type name from DomainElementTypeNames. Every value is its own
 * identifier spelled out, except GravityLinkBase and PhysicalLink in DomainElementTypeNames. These
 * are const, so callers compile the string in, and a changed value reaches a caller only when that
 * caller is rebuilt.
 */
namespace Syrofen.Calculations.Melrevik
{
    // The field names the storm readers, their only callers, look fields up under, one holder per group as the
    // readers name them. Each constant is the field's name in the schema.

    public static class StormCADPhysicalFieldEnum
    {
        /// <summary>
        /// ConduitValidation.ValidateRoughness accepts a Darcy-Weisbach roughness of 0 and errors
        /// only below -SMALLVALUE. For Manning's n, Kutter's n and Hazen-Williams C it errors at or
        /// below SMALLVALUE.
        /// </summary>
        public const string Physical_DarcyWeisbachE = "Physical_DarcyWeisbachE";
        public const string Physical_DownstreamInvert = "Physical_DownstreamInvert";
        public const string Physical_HasUserDefinedBendAngle = "Physical_HasUserDefinedBendAngle";
        public const string Physical_HazenWilliamsC = "Physical_HazenWilliamsC";
        public const string Physical_IsDivertedLink = "Physical_IsDivertedLink";
        /// <summary>
        /// ModelingElementFieldEnum.Physical_IsUserDefinedLength holds the same string; the two are
        /// separate constants, so a value edited in one holder is not carried to the other.
        /// </summary>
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
        /// <summary>
        /// Repeats the string of DomainElementFieldConstants.HMITopologyStartNodeID in the Domain
        /// namespace, a separate constant that a change here does not reach.
        /// </summary>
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
        /// <summary>
        /// Also the value of StringTable.DiversionRatingCurve, which is used as a text key rather
        /// than a field name; the two are independent constants with equal strings.
        /// </summary>
        public const string DiversionRatingCurve = "DiversionRatingCurve";
        public const string IrregularChannelCollection = "IrregularChannelCollection";
        public const string RoughnessType = "RoughnessType";
    }

    public static class ModelingElementFieldEnum
    {
        /// <summary>
        /// Same string as DomainElementFieldConstants.HMIActiveTopologyIsActive and as the literal
        /// that ConduitValidation.ValidateFlapgate looks up under the group "HMIActiveTopology".
        /// </summary>
        public const string HMIActiveTopologyIsActive = "HMIActiveTopologyIsActive";
        /// <summary>
        /// Matches the literal "Label" that ConduitValidation's NodeInfo reads through
        /// ModelingElementField to build its "id:label" text.
        /// </summary>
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
        /// <summary>
        /// Spelled with "HMI" in capitals, while the group ElementGroupEnum.HmiDataSetGeometry
        /// spells "Hmi"; each string is passed exactly as written.
        /// </summary>
        public const string HMIGeometryScaledLength = "HMIGeometryScaledLength";
    }

    // The structure fields the manhole and conduit readers look up that 137's GarvivikStandardFieldName does not
    // hold (the others point there); each constant is the field's name as the readers' literals spell it.
    public static class StormStructureFieldNames
    {
        /// <summary>
        /// The order is alphabetical by identifier and carries no meaning; prefixes such as
        /// Design_, GenericType_ and IrregularChannelType_ are part of each string itself.
        /// </summary>
        public const string AashtoShapingMethod = "AashtoShapingMethod";
        public const string CatalogCrossSectionType_CatalogConduitID = "CatalogCrossSectionType_CatalogConduitID";
        public const string Design_DesignInletDesign = "Design_DesignInletDesign";
        public const string Design_DesignStructureElevation = "Design_DesignStructureElevation";
        public const string Design_DesiredSumpDepth = "Design_DesiredSumpDepth";
        public const string Design_LocalAllowDropStructure = "Design_LocalAllowDropStructure";
        public const string Design_LocalMatchlineOffset = "Design_LocalMatchlineOffset";
        public const string Design_LocalMaximumDepthInSag = "Design_LocalMaximumDepthInSag";
        public const string Design_LocalMaximumSpreadInSag = "Design_LocalMaximumSpreadInSag";
        public const string Design_LocalMinimumDropDepth = "Design_LocalMinimumDropDepth";
        public const string Design_LocalMinimumEfficiencyGrade = "Design_LocalMinimumEfficiencyGrade";
        public const string Design_LocalPipeMatchingConstraints = "Design_LocalPipeMatchingConstraints";
        public const string Design_LocalUseDropStructureToMinimizeCover = "Design_LocalUseDropStructureToMinimizeCover";
        public const string Design_SpecifyLocalInletConstraints = "Design_SpecifyLocalInletConstraints";
        public const string GenericType_DownstreamHeadlossCoefficient = "GenericType_DownstreamHeadlossCoefficient";
        public const string GenericType_UpstreamHeadlossCoefficient = "GenericType_UpstreamHeadlossCoefficient";
        public const string GravityStructureType = "GravityStructureType";
        public const string HeadlossMethod = "HeadlossMethod";
        public const string Hec22BenchingMethod = "Hec22BenchingMethod";
        public const string InflowListCount = "InflowListCount";
        public const string InitialSettings_RelativeSpeedFactor = "InitialSettings_RelativeSpeedFactor";
        public const string IrregularChannelType_ElevationsModifier = "IrregularChannelType_ElevationsModifier";
        /// <summary>
        /// Same strings as StringTable's IrregularChannelType_LeftBankStation and
        /// IrregularChannelType_RightBankStation text keys; these two are the field names, and the
        /// two pairs are kept apart as separate constants.
        /// </summary>
        public const string IrregularChannelType_LeftBankStation = "IrregularChannelType_LeftBankStation";
        public const string IrregularChannelType_RightBankStation = "IrregularChannelType_RightBankStation";
        public const string IrregularChannelType_StationsModifier = "IrregularChannelType_StationsModifier";
        public const string LocalPipeMatching = "LocalPipeMatching";
        public const string Physical_CrossSectionHasCrossSection = "Physical_CrossSectionHasCrossSection";
        public const string Physical_HeadwallHasCrossSection = "Physical_HeadwallHasCrossSection";
        public const string Physical_PumpDefinitionID = "Physical_PumpDefinitionID";
        public const string PondInfiltrationMethod = "PondInfiltrationMethod";
        public const string PumpStatus = "PumpStatus";
        public const string SanitaryLoadsCount = "SanitaryLoadsCount";
        public const string StandardType_StandardHeadlossCoefficient = "StandardType_StandardHeadlossCoefficient";
        public const string SystemFlows_KnownFlow = "SystemFlows_KnownFlow";
    }

    // The alternative (field collection) names the readers pass to the name-based data readers and field lookups.
    public static class ElementGroupEnum
    {
        /// <summary>
        /// Also held as DomainElementTableNameConstants.HMIDataSetTopology in the Domain namespace,
        /// a separate constant with the same string.
        /// </summary>
        public const string HMIDataSetTopology = "HMIDataSetTopology";
        public const string HmiDataSetGeometry = "HmiDataSetGeometry";
        /// <summary>
        /// The same group string that ConduitValidation.ValidateFlapgate passes as a literal when
        /// it looks up Physical_HasFlapGate.
        /// </summary>
        public const string Physical = "Physical";
    }

    // The element type names the readers pass to the name-based data readers and managers.
    public static class DomainElementTypeNames
    {
        /// <summary>
        /// BaseLink and PhysicalLink hold the same string, so a reader naming either one asks for
        /// the same element type.
        /// </summary>
        public const string BaseLink = "BaseLink";
        public const string BaseNode = "BaseNode";
        public const string Conduit = "Conduit";
        /// <summary>
        /// The value is "GravityLink", without the "Base" its identifier ends in; only the value
        /// reaches the name-based readers.
        /// </summary>
        public const string GravityLinkBase = "GravityLink";
        public const string GravityNode = "GravityNode";
        public const string GravityStructure = "GravityStructure";
        // The link type that holds the links' physical inverts and lengths: the storm-sewer schema's base link.
        public const string PhysicalLink = "BaseLink";
    }
}
