/*
 * Lists only result entries for the cross-section node, all flagged true: four inflow and outflow
 * totals and one surface inflow total. It has no input entries and makes no base.InitializeMap
 * call.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class CrossSectionSchemaStringMap : DomainElementSchemaStringMap
    {
        protected override void InitializeMap()
        {            
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
            // The same GVFGravityNodeResults_TotalFlowIn pair also appears in the gravity surface
            // structure map, which this class does not derive from, so it is repeated here.
            Add("GVFGravityNodeResults_TotalFlowIn", "SurfaceInflowNodeResult_TotalSurfaceInflow", "SurfaceInflowNodeResult", true);
        }
        public override int DomElementType
        {
            get { return (int)DomainElementType.CrossSectionNodeElementManager; }
        }
    }
}
