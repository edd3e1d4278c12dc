/*
 * Abstract base that holds the entries shared by gravity surface structures; the manhole and catch
 * basin maps call its InitializeMap first and then add their own results. It does not override
 * DomElementType, so the element type comes from each subclass.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public abstract class GravitySurfaceStructureSchemaStringMap : DomainElementSchemaStringMap
    {
        protected override void InitializeMap()
        {
            // Headloss inputs, all with the flag false: the method choice plus one entry for each
            // method's coefficient or value.
            Add("HeadlossMethodType", "HeadlossMethod", "Headloss", false);
            Add("AbsoluteHeadlossTypeType_AbsoluteHeadloss", "AbsoluteType_AbsoluteHeadloss", "Headloss", false);
            Add("GenericHeadlossTypeType_DownstreamCoefficient", "GenericType_DownstreamHeadlossCoefficient", "Headloss", false);
            Add("GenericHeadlossTypeType_UpstreamCoefficient", "GenericType_UpstreamHeadlossCoefficient", "Headloss", false);
            Add("StandardHeadlossType_HeadlossCoefficient", "StandardType_StandardHeadlossCoefficient", "Headloss", false);

            // Result entries with the flag true, included in every subclass that calls this base.
            Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            Add("GVFGravityNodeResults_TotalFlowIn", "SurfaceInflowNodeResult_TotalSurfaceInflow", "SurfaceInflowNodeResult", true);
        }
    }
}
