/*
 * Supplies the catch basin map by taking every entry the gravity surface structure base adds
 * (headloss inputs, grade lines and surface inflow) and then appending six result entries, all
 * flagged true.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class CatchBasinSchemaStringMap : GravitySurfaceStructureSchemaStringMap
    {
        public override int DomElementType
        {
            get { return (int)DomainElementType.CatchBasinElementManager; }
        }

        protected override void InitializeMap()
        {
            // Called first so the shared headloss and grade line entries come before the
            // catch-basin-specific results; without it those entries would be missing from this
            // map.
            base.InitializeMap();
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
            Add("GVFCatchBasinResults_GutterSpread", "CatchBasinGutterResults_Spread", "CatchBasinGutterResults", true);
            Add("GVFCatchBasinResults_GutterDepth", "CatchBasinGutterResults_Depth", "CatchBasinGutterResults", true);
        }
    }
}
