/*
 * Gives the manhole map the gravity surface structure entries plus four inflow and outflow result
 * entries, tagged with the manhole element type.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class ManholeSchemaStringMap : GravitySurfaceStructureSchemaStringMap
    {
        public override int DomElementType
        {
            get { return (int)DomainElementType.ManholeElementManager; }
        }

        protected override void InitializeMap()
        {
            // Must run first so the shared headloss and grade line entries are included; unlike
            // the catch basin map, this map adds no gutter entries.
            base.InitializeMap();
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
    }
}
