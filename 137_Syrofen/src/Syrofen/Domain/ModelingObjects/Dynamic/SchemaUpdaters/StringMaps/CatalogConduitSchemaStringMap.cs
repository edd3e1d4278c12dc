/*
 * Declares the field name translation table for one support element type. Each Add call passes a
 * source-side name, a target-side name, a group name and a flag, and every entry here uses the
 * group "CatalogConduit" and the flag false. The element type the table applies to comes from
 * SupportElType, not from the DomElementType used by the domain element maps.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class CatalogConduitSchemaStringMap : SupportElementSchemaStringMap
    {
        /// <summary>
        /// Identifies which support element type the entries below apply to; the enum member is
        /// cast to int to match the base property's type.
        /// </summary>
        public override int SupportElType
        {
            get { return (int)SupportElementType.CatalogConduitElementManager; }
        }

        protected override void InitializeMap()
        {
            Add("CatalogPipe_Manufacturer", "CatalogConduit_Manufacturer", "CatalogConduit", false);
            Add("CatalogPipe_Material", "CatalogConduit_Material", "CatalogConduit", false);
            Add("CrossSectionType", "CatalogConduitShape", "CatalogConduit", false);
            Add("CircularCxType_Diameter", "CatalogConduitDiameter", "CatalogConduit", false);
            // Several shape-specific names map onto one target. The rises of the arch, ellipse,
            // box, basket handle, horseshoe, egg and semi-ellipse shapes all become
            // CatalogConduitRise, and the arch, ellipse and box spans all become
            // CatalogConduitSpan, so the table is many-to-one in this direction.
            Add("ArchCxType_ArchRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("ArchCxType_ArchSpan", "CatalogConduitSpan", "CatalogConduit", false);
            Add("EllipseCxType_EllipseRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("EllipseCxType_EllipseSpan", "CatalogConduitSpan", "CatalogConduit", false);
            Add("BoxCxType_BoxRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("BoxCxType_BoxSpan", "CatalogConduitSpan", "CatalogConduit", false);

            Add("BasketHandleCxType_BasketRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("HorseshoeCxType_HorseshoeRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("EggCxType_EggRise", "CatalogConduitRise", "CatalogConduit", false);
            Add("SemiEllipseCxType_SemiEllipseRise", "CatalogConduitRise", "CatalogConduit", false);

            Add("CatalogPipe_RoughnessType", "CatalogConduitRoughnessType", "CatalogConduit", false);
            Add("CatalogPipe_SingleNType_CatalogPipe_ManningsN", "ConstantRoughnessType_ManningsN", "CatalogConduit", false);
            // Each curve appears as three kinds of entry: the list itself, its Count, and one
            // entry per column such as _Depth and _ManningsN. The source and target names follow
            // the same List, ListCount, List_Column pattern.
            Add("CatalogPipe_ManningsNDepthList", "RoughnessDepthCurve", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNDepthListCount", "RoughnessDepthCurveCount", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNDepthList_CatalogPipe_Depth", "RoughnessDepthCurve_Depth", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN", "RoughnessDepthCurve_ManningsN", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNFlowList", "RoughnessFlowCurve", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNFlowListCount", "RoughnessFlowCurveCount", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN", "RoughnessFlowCurve_ManningsN", "CatalogConduit", false);
            Add("CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge", "RoughnessFlowCurve_Flow", "CatalogConduit", false);

            Add("CatalogPipe_BankChannelType_CatalogPipe_LeftMannN", "BankChannelType_LeftManningsN", "CatalogConduit", false);
            Add("CatalogPipe_BankChannelType_CatalogPipe_RightMannN", "BankChannelType_RightManningsN", "CatalogConduit", false);
            Add("CatalogPipe_BankChannelType_CatalogPipe_ChanMannsN", "BankChannelType_ChannelManningsN", "CatalogConduit", false);
        }
    }
}
