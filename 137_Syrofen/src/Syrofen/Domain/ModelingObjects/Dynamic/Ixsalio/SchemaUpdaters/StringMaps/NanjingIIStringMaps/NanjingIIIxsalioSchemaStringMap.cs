/*
 * Maps old schema field names to new ones, with one map class per domain element type, and
 * collects them in a single application-level map. Each InitializeMap passes base.Add the old
 * field name, the new field name, a group name and a flag. In every entry here except the outfall
 * tailwater one, the group name equals the part of the new name before the underscore and the flag
 * is true. NanjingIIIxsalioSchemaStringMap gathers the per-element maps by registering each one
 * through AddDomainElementSchemaStringMap.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.StringMaps.NanjingIIStringMaps
{
    /// <summary>
    /// Outfall map: the old GVF outfall depth, energy grade, flow and hydraulic grade results move
    /// into the basic result groups, and the two node statistics move into StandardStatistics.
    /// </summary>
    public class N2OutfallStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        /// <summary>
        /// This number ties the map to one element type; the map classes in this file each return a
        /// different value.
        /// </summary>
        public override int DomElementType { get { return 5; } }

        protected override void InitializeMap()
        {
            base.Add("GVFOutfallResults_Depth", "BasicDepthResults_Depth", "BasicDepthResults", true);
            base.Add("GVFOutfallResults_EnergyGradeLine", "BasicEnergyGradeLineResults_EnergyGradeLine", "BasicEnergyGradeLineResults", true);
            // The old outfall flow becomes total flow out, the same target the transition and wet
            // well maps use for their flow out.
            base.Add("GVFOutfallResults_Flow", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            base.Add("GVFOutfallResults_HydraulicGradeLine", "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults", true);
            base.Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            base.Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", true);
            // This is the only entry with a false flag, and the only one whose group,
            // BoundaryCondition, differs from the prefix of its new name.
            base.Add("UserDefinedTailwaterType_UserDefinedTailwaterElevation", "UserDefinedTwType_UserDefinedTailwater", "BoundaryCondition", false);
        }
    }

    /// <summary>
    /// Pressure junction map: the two node statistics plus the calculated hydraulic grade.
    /// </summary>
    public class N2PressureJunctionSchemaStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        public override int DomElementType { get { return 13; } }

        protected override void InitializeMap()
        {
            base.Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            base.Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", true);
            // Two old hydraulic grade names lead to the same new field, so either one in an old
            // data set ends up in BasicHydraulicGradeResults_HydraulicGrade.
            base.Add("PressureSystemNodeResults_CalculatedHydraulicGrade", "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults", true);
            base.Add("PressureNodeResults_CalculatedHydraulicGrade", "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults", true);
        }
    }

    /// <summary>
    /// Pressure pipe map: the old pipe discharge, headloss and velocity move to the basic flow,
    /// headloss and velocity groups, and the link statistics move to the flow and velocity
    /// statistics groups.
    /// </summary>
    public class N2PressurePipeSchemaStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        public override int DomElementType { get { return 14; } }

        protected override void InitializeMap()
        {
            base.Add("IdahoPipeResults_PipeDischarge", "BasicFlowResults_Flow", "BasicFlowResults", true);
            base.Add("IdahoPipeResults_PipeHeadloss", "BasicHeadlossResults_Headloss", "BasicHeadlossResults", true);
            // The start and stop Rendatia values become the hydraulic grade line in and out of
            // BoundingHydraulicGradeResults.
            base.Add("IdahoPipeResults_PipeStartRendatia", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            base.Add("IdahoPipeResults_PipeStopRendatia", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            base.Add("IdahoPipeResults_PipeVelocity", "BasicVelocityResults_Velocity", "BasicVelocityResults", true);
            base.Add("LinkStatisticsResults_MaxFlow", "FlowStatisticsResults_MaxFlow", "FlowStatisticsResults", true);
            base.Add("LinkStatisticsResults_MaxVelocity", "VelocityStatistics_MaxVelocity", "VelocityStatistics", true);
            base.Add("LinkStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults_TimeToMaxFlow", "FlowStatisticsResults", true);
            base.Add("LinkStatisticsResults_TimeToMaxVelocity", "VelocityStatistics_TimeToMaxVelocity", "VelocityStatistics", true);
        }
    }

    /// <summary>
    /// Pump map: the discharge grade becomes the downstream head, and the discharge moves into
    /// PumpResults.
    /// </summary>
    public class N2PumpSchemaStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        public override int DomElementType { get { return 68; } }

        protected override void InitializeMap()
        {
            base.Add("IdahoPumpResults_DischargeGrade", "PumpResults_DownstreamHead", "PumpResults", true);
            // IntakeGrade here and ResultPumpHead below both have PumpResults_PumpHead as their
            // new name.
            base.Add("IdahoPumpResults_IntakeGrade", "PumpResults_PumpHead", "PumpResults", true);
            base.Add("IdahoPumpResults_ResultDischarge", "PumpResults_PumpDischarge", "PumpResults", true);
            base.Add("IdahoPumpResults_ResultPumpHead", "PumpResults_PumpHead", "PumpResults", true);
        }
    }

    /// <summary>
    /// Transition map: the combined headloss and hydraulic grade in and out, then the gravity node
    /// depth, energy grade, specific energy, flow and velocity, each as an in and out pair, and
    /// finally the two node statistics.
    /// </summary>
    public class N2TransitionSchemaStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        public override int DomElementType { get { return 15; } }

        protected override void InitializeMap()
        {
            base.Add("GVFCombinedResults_Headloss", "BasicHeadlossResults_Headloss", "BasicHeadlossResults", true);
            base.Add("GVFCombinedResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults", true);
            base.Add("GVFCombinedResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults", true);
            base.Add("GVFGravityNodeResults_DepthIn", "BoundingDepthResults_DepthIn", "BoundingDepthResults", true);
            base.Add("GVFGravityNodeResults_DepthOut", "BoundingDepthResults_DepthOut", "BoundingDepthResults", true);
            base.Add("GVFGravityNodeResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults", true);
            base.Add("GVFGravityNodeResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults", true);
            base.Add("GVFGravityNodeResults_SpecificEnergyIn", "BoundingSpecificEnergyResults_SpecificEnergyIn", "BoundingSpecificEnergyResults", true);
            base.Add("GVFGravityNodeResults_SpecificEnergyOut", "BoundingSpecificEnergyResults_SpecificEnergyOut", "BoundingSpecificEnergyResults", true);
            base.Add("GVFGravityNodeResults_TotalFlowIn", "FlowInResults_TotalFlowIn", "FlowInResults", true);
            base.Add("GVFGravityNodeResults_TotalFlowOut", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            base.Add("GVFGravityNodeResults_VelocityIn", "BoundingVelocityResults_VelocityIn", "BoundingVelocityResults", true);
            base.Add("GVFGravityNodeResults_VelocityOut", "BoundingVelocityResults_VelocityOut", "BoundingVelocityResults", true);
            base.Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            base.Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStatistics_TimeToMaximumRENDATIA", "StandardStatistics", true);
        }
    }

    /// <summary>
    /// Carries the same four entries as N2PumpSchemaStringMap, but under its own element type
    /// number.
    /// </summary>
    public class N2VariableSpeedPumpBatteryStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        public override int DomElementType { get { return 72; } }

        protected override void InitializeMap()
        {
            base.Add("IdahoPumpResults_DischargeGrade", "PumpResults_DownstreamHead", "PumpResults", true);
            base.Add("IdahoPumpResults_IntakeGrade", "PumpResults_PumpHead", "PumpResults", true);
            base.Add("IdahoPumpResults_ResultDischarge", "PumpResults_PumpDischarge", "PumpResults", true);
            base.Add("IdahoPumpResults_ResultPumpHead", "PumpResults_PumpHead", "PumpResults", true);
        }
    }

    /// <summary>
    /// Wet well results; the old time to max RENDATIA maps to time to maximum storage, unlike the other
    /// node maps, which map it to StandardStatistics_TimeToMaximumRENDATIA.
    /// </summary>
    public class N2WetWellStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.DomainElementSchemaStringMap
    {
        /// <summary>
        /// The wet well also renames its calculated level to depth, its volume and its flow out,
        /// and its calculated hydraulic grade, which shares its old name with the pressure junction
        /// entry.
        /// </summary>
        public override int DomElementType { get { return 12; } }

        protected override void InitializeMap()
        {
            base.Add("NodeStatisticsResults_MaximumRendatia", "StandardStatistics_MaximumRENDATIA", "StandardStatistics", true);
            base.Add("NodeStatisticsResults_TimeToMaxRendatia", "StandardStorageNodeStatistics_TimeToMaximumStorage", "StandardStorageNodeStatistics", true);
            base.Add("PressureSystemNodeResults_CalculatedHydraulicGrade", "BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults", true);
            // The old calculated level becomes BasicDepthResults_Depth.
            base.Add("WetWellResults_CalculatedLevel", "BasicDepthResults_Depth", "BasicDepthResults", true);
            base.Add("WetWellResults_CalculatedVolume", "BasicVolumeResults_Volume", "BasicVolumeResults", true);
            base.Add("WetWellResults_TotalFlowOut", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
        }
    }

    /// <summary>
    /// Application-level map that holds the per-element maps for this schema.
    /// </summary>
    public class NanjingIIIxsalioSchemaStringMap : Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps.ApplicationStringMap
    {
        protected override void InitializeMap()
        {
            // Twelve per-element maps are registered, one AddDomainElementSchemaStringMap call
            // each; the outfall, pressure junction, pump, pressure pipe, transition, battery and
            // wet well maps are the ones defined above.
            base.AddDomainElementSchemaStringMap(new N2AirValveSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2ConduitStringMap());
            base.AddDomainElementSchemaStringMap(new N2ManholeSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2OutfallStringMap());
            base.AddDomainElementSchemaStringMap(new N2PressureJunctionSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2PumpSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2PressurePipeSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2TransitionSchemaStringMap());
            base.AddDomainElementSchemaStringMap(new N2VariableSpeedPumpBatteryStringMap());
            base.AddDomainElementSchemaStringMap(new N2WetWellStringMap());
            base.AddDomainElementSchemaStringMap(new N2CatchBasinSchemaStringMaps());
            base.AddDomainElementSchemaStringMap(new N2CrossSectionSchemaStringMap());
        }
    }
}
