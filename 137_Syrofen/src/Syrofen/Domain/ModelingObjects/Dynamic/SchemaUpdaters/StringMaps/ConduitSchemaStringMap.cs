/*
 * Builds the conduit's name table on top of the physical link base map, in three groups: physical
 * inputs, headloss coefficients and grade line results. Physical and headloss entries carry the
 * flag false, and the two result entries carry true. Curve data uses a list, count and per-column
 * triple, such as ConduitPhysical_ManningsNFlowList followed by its column names.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class ConduitSchemaStringMap : PhysicalLinkSchemaStringMap
    {
        protected override void InitializeMap()
        {
            // Runs before the regions below so the physical link entries come before the conduit
            // ones.
            base.InitializeMap();

            #region Physical

            // Source names with the ConduitPhysical, CircularConduitType, GenericConduitType and
            // TrapezoidalConduitType prefixes are all folded into the single Physical group.
            Add("ConduitPhysical_SingleNType_ConduitPhysical_ManningsN", "Physical_ManningsN", "Physical", false);
            Add("CircularConduitType_CircularDiameter", "ConduitDiameter", "Physical", false);
            Add("ConduitNumberOfBarrels", "Physical_NumberOfBarrels", "Physical", false);
            Add("ConduitPhysical_RoughnessType", "RoughnessType", "Physical", false);
            Add("GenericConduitType_LeftBankStation", "IrregularChannelType_LeftBankStation", "Physical", false);
            Add("GenericConduitType_RightBankStation", "IrregularChannelType_RightBankStation", "Physical", false);
            Add("GenericConduitType_StationsModifier", "IrregularChannelType_StationsModifier", "Physical", false);
            Add("GenericConduitType_ElevationsModifier", "IrregularChannelType_ElevationsModifier", "Physical", false);
            Add("TrapezoidalConduitType_TrapBaseWidth", "TrapezoidalChannelType_BaseWidth", "Physical", false);
            Add("TrapezoidalConduitType_TrapLeftSideSlope", "TrapezoidalChannelType_RightSideSlope", "Physical", false);
            Add("TrapezoidalConduitType_TrapRightSideSlope", "TrapezoidalChannelType_LeftSideSlope", "Physical", false);
            // The trapezoidal depth is mapped onto the general ConduitRise name rather than onto a
            // trapezoid-specific one.
            Add("TrapezoidalConduitType_TrapDepth", "ConduitRise", "Physical", false);

            // Flow curves carry ManningsN and Discharge columns, and Discharge is renamed Flow.
            // Depth curves carry Depth and ManningsN.
            Add("ConduitPhysical_ManningsNFlowList", "RoughnessFlowCurve", "Physical", false);
            Add("ConduitPhysical_ManningsNFlowListCount", "RoughnessFlowCurveCount", "Physical", false);
            Add("ConduitPhysical_ManningsNFlowList_ConduitPhysical_ManningsN", "RoughnessFlowCurve_ManningsN", "Physical", false);
            Add("ConduitPhysical_ManningsNFlowList_ConduitPhysical_Discharge", "RoughnessFlowCurve_Flow", "Physical", false);
            Add("ConduitPhysical_ManningsNDepthList", "RoughnessDepthCurve", "Physical", false);
            Add("ConduitPhysical_ManningsNDepthListCount", "RoughnessDepthCurveCount", "Physical", false);
            Add("ConduitPhysical_ManningsNDepthList_ConduitPhysical_Depth", "RoughnessDepthCurve_Depth", "Physical", false);
            Add("ConduitPhysical_ManningsNDepthList_ConduitPhysical_ManningsN", "RoughnessDepthCurve_ManningsN", "Physical", false);

            // The generic conduit curve becomes the irregular channel collection with station,
            // elevation and ManningsN columns, using the same list, count and column pattern.
            Add("GenericConduitCurve", "IrregularChannelCollection", "Physical", false);
            Add("GenericConduitCurveCount", "IrregularChannelCollectionCount", "Physical", false);
            Add("GenericConduitCurve_ConduitCurveStation", "IrregularChannelCollection_Station", "Physical", false);
            Add("GenericConduitCurve_ConduitCurveElevation", "IrregularChannelCollection_Elevation", "Physical", false);
            Add("GenericConduitCurve_ConduitCurveManningsN", "IrregularChannelCollection_ManningsN", "Physical", false);

            #endregion

            #region Headloss
            // The four loss coefficients move from the Physical_ prefix into the Headloss group
            // and keep their coefficient names.
            Add("Physical_ExpansionLossCoefficient", "Headloss_ExpansionLossCoefficient", "Headloss", false);
            Add("Physical_ContractionLossCoefficient", "Headloss_ContractionLossCoefficient", "Headloss", false);
            Add("Physical_EntranceLossCoefficient", "Headloss_EntranceLossCoefficient", "Headloss", false);
            Add("Physical_ExitLossCoefficient", "Headloss_ExitLossCoefficient", "Headloss", false);
            #endregion

            #region GradeResults

            // Result entries are flagged true and map the combined grade line in and out onto
            // bounding grade line results, the same pair the channel map uses.
            Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            #endregion
            
        }

        public override int DomElementType
        {
            get { return (int)DomainElementType.ConduitElementManager; }
        }
    }
}
