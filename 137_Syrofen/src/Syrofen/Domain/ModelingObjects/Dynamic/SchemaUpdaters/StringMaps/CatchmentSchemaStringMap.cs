/*
 * Lists the catchment's field name pairs: one input entry in the Hydrologic group, taken from
 * ScsUnitHydrographType_Tc, plus four inflow and outflow result entries flagged true, tagged with
 * the catchment element type.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class CatchmentSchemaStringMap : DomainElementSchemaStringMap
    {
        /// <summary>
        /// This override does not call base.InitializeMap; only the five entries below come from
        /// it.
        /// </summary>
        protected override void InitializeMap()
        {
            Add("ScsUnitHydrographType_Tc", "Hydrologic_TimeOfConcentration", "Hydrologic", false);
            Add("StandardInflowNodeResults_TotalInflowResult", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
        public override int DomElementType
        {
            get { return (int)DomainElementType.CatchmentElementManager; }
        }
    }
}
