/*
 * Declares string maps that pair old field names with new ones during schema updates, covering
 * ponds, pump definitions, outfalls, pumps, wet wells and physical links. Each map fills itself in
 * InitializeMap through Add calls, each giving the old field name, the new field name, a group
 * name and a flag. Every entry whose group name ends in Results passes true, and every other entry
 * passes false. Element maps report their element type through DomElementType, and the pump
 * definition map reports its support element type through SupportElType.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    /// <summary>
    /// Pond entries rename only the four inflow and outflow result fields, each into its own
    /// results group.
    /// </summary>
    public class PondSchemaStringMap : DomainElementSchemaStringMap
    {
        #region Protected
        protected override void InitializeMap()
        {
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
        #endregion

        #region DomainElementSchemaStringMap Overrides
        public override int DomElementType
        {
            get { return (int)DomainElementType.PondElementManager; }
        }
        #endregion
    }

    /// <summary>
    /// Every entry here targets the IdahoPumpDefinition group with the flag false.
    /// </summary>
    public class PumpDefinitionSchemaStringMap : SupportElementSchemaStringMap
    {
        public override int SupportElType
        {
            get { return (int)SupportElementType.IdahoPumpDefinitionElementManager; }
        }

        protected override void InitializeMap()
        {
            Add("PumpCurveType", "PumpDefinitionType", "IdahoPumpDefinition", false);

            // VSDDepthFlowCurve and DepthFlowCurve, with their counts and sub-fields, both map to
            // the same PumpFlowDepthCurve names. Either old curve therefore lands in the one new
            // depth-flow curve field.
            Add("VSDDepthFlowCurve", "PumpFlowDepthCurve", "IdahoPumpDefinition", false);
            Add("VSDDepthFlowCurveCount", "PumpFlowDepthCurveCount", "IdahoPumpDefinition", false);
            Add("VSDDepthFlowCurve_VsdDepth", "PumpFlowDepthCurve_Depth", "IdahoPumpDefinition", false);
            Add("VSDDepthFlowCurve_Vs.dFlow", "PumpFlowDepthCurve_Flow", "IdahoPumpDefinition", false);
            // Head-flow curve names map to the PumpCurve names, with flow becoming Discharge.
            Add("HeadFlowCurve", "PumpCurve", "IdahoPumpDefinition", false);
            Add("HeadFlowCurveCount", "PumpCurveCount", "IdahoPumpDefinition", false);
            Add("HeadFlowCurve_PumpHead", "PumpCurve_Head", "IdahoPumpDefinition", false);
            Add("HeadFlowCurve_PumpHeadFlow", "PumpCurve_Discharge", "IdahoPumpDefinition", false);
            Add("DepthFlowCurve", "PumpFlowDepthCurve", "IdahoPumpDefinition", false);
            Add("DepthFlowCurveCount", "PumpFlowDepthCurveCount", "IdahoPumpDefinition", false);
            Add("DepthFlowCurve_PumpDepth", "PumpFlowDepthCurve_Depth", "IdahoPumpDefinition", false);
            Add("DepthFlowCurve_PumpDepthFlow", "PumpFlowDepthCurve_Flow", "IdahoPumpDefinition", false);
            Add("VolumeFlowCurve", "PumpFlowVolumeCurve", "IdahoPumpDefinition", false);
            Add("VolumeFlowCurveCount", "PumpFlowVolumeCurveCount", "IdahoPumpDefinition", false);
            Add("VolumeFlowCurve_PumpVolume", "PumpFlowVolumeCurve_Volume", "IdahoPumpDefinition", false);
            Add("VolumeFlowCurve_PumpVolumeFlow", "PumpFlowVolumeCurve_Flow", "IdahoPumpDefinition", false);
        }
    }

    /// <summary>
    /// Carries the same four result renames as the pond map, plus the outfall invert elevation
    /// moving to the generic Physical_InvertElevation.
    /// </summary>
    public class OutfallSchemaStringMap : DomainElementSchemaStringMap
    {
        #region Protected
        protected override void InitializeMap()
        {
            Add("Physical_OutfallInvertElevation", "Physical_InvertElevation", "Physical", false);
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
        #endregion

        #region DomainElementSchemaStringMap Overrides
        public override int DomElementType
        {
            get { return (int)DomainElementType.OutfallElementManager; }
        }
        #endregion
    }
    
    /// <summary>
    /// Abstract base whose map renames the upstream and downstream link inverts to their generic
    /// Physical names. Unlike the other element maps here, it does not supply DomElementType
    /// itself.
    /// </summary>
    public abstract class PhysicalLinkSchemaStringMap : DomainElementSchemaStringMap
    {
        #region Protected
        protected PhysicalLinkSchemaStringMap()
        {
        }
        #endregion

        #region Protected Overrides
        protected override void InitializeMap()
        {
            Add("Physical_LinkUpstreamInvert", "Physical_UpstreamInvert", "Physical", false);
            Add("Physical_LinkDownstreamInvert", "Physical_DownstreamInvert", "Physical", false);
        }
        #endregion
    }

    /// <summary>
    /// A single entry moves the pump elevation onto the generic Physical_InvertElevation.
    /// </summary>
    public class PumpSchemaStringMap : DomainElementSchemaStringMap
    {
        #region Protected
        protected override void InitializeMap()
        {
            Add("Physical_PumpElevation", "Physical_InvertElevation", "Physical", false);
        }
        #endregion

        #region DomainElementSchemaStringMap Overrides
        public override int DomElementType
        {
            get { return (int)DomainElementType.PumpElementManager; }
        }
        #endregion
    }

    /// <summary>
    /// Renames wet well fields to tank field names, all kept in the Physical group: base elevation,
    /// average area, the volume function coefficient, constant and exponent, and maximum level.
    /// </summary>
    public class WetWellSchemaStringMap : DomainElementSchemaStringMap
    {
        #region Protected
        protected override void InitializeMap()
        {
            Add("Physical_WetWellInvertElevation", "Physical_TankBaseElevation", "Physical", false);
            Add("WetWellConstantAreaType_WetWellArea", "NonCircularTankSectionType_TankAverageArea", "Physical", false);
            Add("WetWellVolumeFunctionType_WetWellCoefficient", "VolumeFunctionTankSectionType_Coefficient", "Physical", false);
            Add("WetWellVolumeFunctionType_WetWellConstant", "VolumeFunctionTankSectionType_Constant", "Physical", false);
            Add("WetWellVolumeFunctionType_WetWellExponent", "VolumeFunctionTankSectionType_Exponent", "Physical", false);
            Add("Physical_WetWellMaxDepth", "Physical_TankMaximumLevel", "Physical", false);
            // The initial elevation moves into the InitialSettings group. The four entries after
            // it repeat the result renames of the pond and outfall maps.
            Add("UserDefinedWSElevationType_InitialElevation", "InitialSettings_TankInitialElevation", "InitialSettings", false);
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
        #endregion

        #region DomainElementSchemaStringMap Overrides
        public override int DomElementType
        {
            get { return (int)DomainElementType.WetWellElementManager; }
        }
        #endregion
    }
}
