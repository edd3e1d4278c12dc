/*
 * Lists how conduit result field names are renamed in a schema update, each with the group that
 * prefixes the new name. Most entries move fields out of the GVF conduit and combined groups, and
 * out of link statistics, into smaller groups split by quantity and by position (in, middle, out).
 * Some old names share one target. One entry goes to the Design group with false as its last
 * argument, while every other entry passes true.
 */
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
	public class N2ConduitStringMap : DomainElementSchemaStringMap
	{
		public override int DomElementType
		{
			get { return (int)DomainElementType.ConduitElementManager; }
		}
		#region DomainElementSchemaStringMap Overrides
		protected override void InitializeMap()
		{
            // These three headloss and hydraulic grade entries also appear unchanged in the
            // manhole map.
            Add("GVFCombinedResults_Headloss", "BasicHeadlossResults_Headloss", "BasicHeadlossResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            // Average velocity becomes the plain Velocity field of the basic velocity group.
            Add("GVFConduitResults_AverageVelocity", "BasicVelocityResults_Velocity", "BasicVelocityResults", true);
            // In and out values go to Bounding groups and middle values go to Middle groups, one
            // group per quantity.
            Add("GVFConduitResults_DepthIn", "BoundingDepthResults_DepthIn", "BoundingDepthResults", true);
            Add("GVFConduitResults_DepthMiddle", "MiddleDepthResults_DepthMiddle", "MiddleDepthResults", true);
            Add("GVFConduitResults_DepthOut", "BoundingDepthResults_DepthOut", "BoundingDepthResults", true);
            Add("GVFConduitResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults", true);
            Add("GVFConduitResults_EnergyGradeLineMiddle", "MiddleEnergyGradeResults_EnergyGradeLineMiddle", "MiddleEnergyGradeResults", true);
            Add("GVFConduitResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults", true);
            // The same target is used again by StandardLinkResults_StandardLinkDischarge below.
            Add("GVFConduitResults_Flow", "BasicFlowResults_Flow", "BasicFlowResults", true);
            Add("GVFConduitResults_FroudeNumber", "FroudeNumberResults_FroudeNumber", "FroudeNumberResults", true);
            Add("GVFConduitResults_FroudeNumberMiddle", "MiddleFroudeNumberResults_FroudeNumberMiddle", "MiddleFroudeNumberResults", true);
            Add("GVFConduitResults_HydraulicGradeMiddle", "MiddleHydraulicGradeResults_HydraulicGradeMiddle", "MiddleHydraulicGradeResults", true);
            Add("GVFConduitResults_PipeFlowTime", "BasicPipeFlowTimeResults_PipeFlowTime", "BasicPipeFlowTimeResults", true);
            Add("GVFConduitResults_SpecificEnergyIn", "BoundingSpecificEnergyResults_SpecificEnergyIn", "BoundingSpecificEnergyResults", true);
            Add("GVFConduitResults_SpecificEnergyOut", "BoundingSpecificEnergyResults_SpecificEnergyOut", "BoundingSpecificEnergyResults", true);
            Add("GVFConduitResults_VelocityIn", "BoundingVelocityResults_VelocityIn", "BoundingVelocityResults", true);
            Add("GVFConduitResults_VelocityMiddle", "MiddleVelocityResults_VelocityMiddle", "MiddleVelocityResults", true);
            Add("GVFConduitResults_VelocityOut", "BoundingVelocityResults_VelocityOut", "BoundingVelocityResults", true);
            // Link statistics split into a flow statistics group and a velocity statistics group.
            Add("LinkStatisticsResults_MaxFlow", "FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", true);
            Add("LinkStatisticsResults_MaxVelocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", true);
            Add("LinkStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults", true);
            Add("LinkStatisticsResults_TimeToMaxVelocity", "VelocityStatistics_TimeToMaxVelocity", "VelocityStatistics", true);
            Add("StandardLinkResults_StandardLinkDischarge", "BasicFlowResults_Flow", "BasicFlowResults", true);
            // The same target as GVFConduitResults_HydraulicGradeMiddle above.
            Add("StandardLinkResults_StandardLinkHydraulicGrade", "MiddleHydraulicGradeResults_HydraulicGradeMiddle", "MiddleHydraulicGradeResults", true);
            // All seven upstream flow results move to the system flow group, with Upstream in each
            // field name becoming System.
            Add("GVFUpstreamFlowResults_UpstreamCA", "GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamFlowTime", "GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamIntensity", "GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamRationalFlow", "GVFSystemFlowResults_SystemRationalFlow", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamAdditionalFlow", "GVFSystemFlowResults_SystemAdditionalFlow", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamKnownFlow", "GVFSystemFlowResults_SystemKnownFlow", "GVFSystemFlowResults", true);
            Add("GVFUpstreamFlowResults_UpstreamFixedFlow", "GVFSystemFlowResults_SystemFixedFlow", "GVFSystemFlowResults", true);
            // Percent capacity moves from the physical group to the local design percent-full
            // field; this is the only entry passing false.
            Add("Physical_PercentConduitCapacity", "Design_LocalDesignPercentFull", "Design", false);
            // These five move from the GVF conduit group to the Rat conduit group and keep their
            // field names.
            Add("GVFConduitResults_UpstreamStructureLabel", "RatConduitResults_UpstreamStructureLabel", "RatConduitResults", true);
            Add("GVFConduitResults_UpstreamVelocityHead", "RatConduitResults_UpstreamVelocityHead", "RatConduitResults", true);
            Add("GVFConduitResults_MinorLossK", "RatConduitResults_MinorLossK", "RatConduitResults", true);
            Add("GVFConduitResults_TotalMinorLoss", "RatConduitResults_TotalMinorLoss", "RatConduitResults", true);
            Add("GVFConduitResults_UpstreamStructureEnergyGradeLineIn", "RatConduitResults_UpstreamStructureEnergyGradeLineIn", "RatConduitResults", true);
            // The new name spells the last part RENDATIA, while the old name spells it HLG.
            Add("GVFConduitResults_DesignPointHLG", "RatConduitResults_DesignPointRENDATIA", "RatConduitResults", true);
        }
        #endregion
    }
}
