/*
 * Lists how manhole result field names are renamed in a schema update, each with the group that
 * prefixes the new name. GVF combined and gravity node results go to groups split by quantity and
 * by in or out position, while node statistics go to standard and overflow statistics groups. Two
 * old names share the hydraulic-grade-in target.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
	public class N2ManholeSchemaStringMap : DomainElementSchemaStringMap
	{
		public override int DomElementType
		{
			get { return (int)DomainElementType.ManholeElementManager; }
		}
		protected override void InitializeMap()
		{
            Add("GVFCombinedResults_Headloss", "BasicHeadlossResults_Headloss", "BasicHeadlossResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            // The gravity node in and out values use the same Bounding targets as the matching in
            // and out entries in the conduit map.
            Add("GVFGravityNodeResults_DepthIn", "BoundingDepthResults_DepthIn", "BoundingDepthResults", true);
            Add("GVFGravityNodeResults_DepthOut", "BoundingDepthResults_DepthOut", "BoundingDepthResults", true);
            Add("GVFGravityNodeResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults", true);
            Add("GVFGravityNodeResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults", true);
            Add("GVFGravityNodeResults_SpecificEnergyIn", "BoundingSpecificEnergyResults_SpecificEnergyIn", "BoundingSpecificEnergyResults", true);
            Add("GVFGravityNodeResults_SpecificEnergyOut", "BoundingSpecificEnergyResults_SpecificEnergyOut", "BoundingSpecificEnergyResults", true);
            // Total flow in and out go to separate FlowIn and FlowOut groups rather than to a
            // bounding group.
            Add("GVFGravityNodeResults_TotalFlowIn", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            Add("GVFGravityNodeResults_TotalFlowOut", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("GVFGravityNodeResults_VelocityIn", "BoundingVelocityResults_VelocityIn", "BoundingVelocityResults", true);
            Add("GVFGravityNodeResults_VelocityOut", "BoundingVelocityResults_VelocityOut", "BoundingVelocityResults", true);
            // These four statistics entries are identical to those in the air valve and catch
            // basin maps.
            Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", true);
            Add("StandardNodeStatistics_MaximumOverflow", "OverflowStatistics_MaximumOverflow", "OverflowStatistics", true);
            Add("StandardNodeStatistics_TimeToMaximumOverflow", "OverflowStatistics_TimeToMaximumOverflow", "OverflowStatistics", true);
            // Same target as GVFCombinedResults_HydraulicGradeLineIn above, so both old fields end
            // in the hydraulic-grade-in field.
            Add("StandardNodeResults_HydraulicGrade", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
        }
	}
}
