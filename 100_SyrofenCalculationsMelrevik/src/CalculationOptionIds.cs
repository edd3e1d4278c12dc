namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// The names of the calculation option fields the storm calculation option reader looks up (written from that
    /// reader, its only caller); each constant is the field's name, as 103's calculation options reader spells the
    /// same fields.
    /// </summary>
    public static class CalculationOptionIds
    {
        public const string ActiveCombinationInletGrade = "ActiveCombinationInletGrade";
        public const string ActiveCombinationInletSag = "ActiveCombinationInletSag";
        public const string AverageVelocityMethod = "AverageVelocityMethod";
        public const string BendAngleBendLossCurve = "BendAngleBendLossCurve";
        public const string BendAngleBendLossCurveCount = "BendAngleBendLossCurveCount";
        public const string CarryoverMethod = "CarryoverMethod";
        public const string DarcyWeisbachType_KinematicViscosity = "DarcyWeisbachType_KinematicViscosity";
        public const string FlowProfileMethod = "FlowProfileMethod";
        public const string FrequencyFactorsCollection = "FrequencyFactorsCollection";
        public const string FrequencyFactorsCollectionCount = "FrequencyFactorsCollectionCount";
        public const string GVFEngine_ApplyArealReductionFactor = "GVFEngine_ApplyArealReductionFactor";
        public const string GVFEngine_CacheTravelTimeInCarrierPipes = "GVFEngine_CacheTravelTimeInCarrierPipes";
        public const string GVFEngine_ConsecutiveSuperTransitionMethod = "GVFEngine_ConsecutiveSuperTransitionMethod";
        public const string GVFEngine_ContractionFactor = "GVFEngine_ContractionFactor";
        public const string GVFEngine_DepressedSubmerged = "GVFEngine_DepressedSubmerged";
        public const string GVFEngine_DepressedSubmergedCoefficient = "GVFEngine_DepressedSubmergedCoefficient";
        public const string GVFEngine_DepressedUnsubmerged = "GVFEngine_DepressedUnsubmerged";
        public const string GVFEngine_DepressedUnsubmergedCoefficient = "GVFEngine_DepressedUnsubmergedCoefficient";
        public const string GVFEngine_ElevationEqualWithin = "GVFEngine_ElevationEqualWithin";
        public const string GVFEngine_EnsureNoRationalFlowReduction = "GVFEngine_EnsureNoRationalFlowReduction";
        public const string GVFEngine_ExpansionFactor = "GVFEngine_ExpansionFactor";
        public const string GVFEngine_FlatSubmerged = "GVFEngine_FlatSubmerged";
        public const string GVFEngine_FlatSubmergedCoefficient = "GVFEngine_FlatSubmergedCoefficient";
        public const string GVFEngine_FlatUnsubmerged = "GVFEngine_FlatUnsubmerged";
        public const string GVFEngine_FlatUnsubmergedCoefficient = "GVFEngine_FlatUnsubmergedCoefficient";
        public const string GVFEngine_FlowConvergenceTest = "GVFEngine_FlowConvergenceTest";
        public const string GVFEngine_FullBenchSubmerged = "GVFEngine_FullBenchSubmerged";
        public const string GVFEngine_FullBenchSubmergedCoefficient = "GVFEngine_FullBenchSubmergedCoefficient";
        public const string GVFEngine_FullBenchUnsubmerged = "GVFEngine_FullBenchUnsubmerged";
        public const string GVFEngine_FullBenchUnsubmergedCoefficient = "GVFEngine_FullBenchUnsubmergedCoefficient";
        public const string GVFEngine_HalfBenchSubmerged = "GVFEngine_HalfBenchSubmerged";
        public const string GVFEngine_HalfBenchSubmergedCoefficient = "GVFEngine_HalfBenchSubmergedCoefficient";
        public const string GVFEngine_HalfBenchUnsubmerged = "GVFEngine_HalfBenchUnsubmerged";
        public const string GVFEngine_HalfBenchUnsubmergedCoefficient = "GVFEngine_HalfBenchUnsubmergedCoefficient";
        public const string GVFEngine_HydraulicGradeConvergenceTest = "GVFEngine_HydraulicGradeConvergenceTest";
        public const string GVFEngine_ImprovedBenchSubmerged = "GVFEngine_ImprovedBenchSubmerged";
        public const string GVFEngine_ImprovedBenchUnsubmerged = "GVFEngine_ImprovedBenchUnsubmerged";
        public const string GVFEngine_ImprovedSubmergedCoefficient = "GVFEngine_ImprovedSubmergedCoefficient";
        public const string GVFEngine_ImprovedUnsubmergedCoefficient = "GVFEngine_ImprovedUnsubmergedCoefficient";
        public const string GVFEngine_IncludeConduitFlowTravelTimeInDesign = "GVFEngine_IncludeConduitFlowTravelTimeInDesign";
        public const string GVFEngine_IsSystemTimeAtLeastTc = "GVFEngine_IsSystemTimeAtLeastTc";
        public const string GVFEngine_LiquidLabel = "GVFEngine_LiquidLabel";
        public const string GVFEngine_MaximumNetworkTraversals = "GVFEngine_MaximumNetworkTraversals";
        public const string GVFEngine_MinimumStructureHeadloss = "GVFEngine_MinimumStructureHeadloss";
        public const string GVFEngine_MinimumTimeOfConcentration = "GVFEngine_MinimumTimeOfConcentration";
        public const string GVFEngine_NeglectSideFlow = "GVFEngine_NeglectSideFlow";
        public const string GVFEngine_NonPipePlungingFlow = "GVFEngine_NonPipePlungingFlow";
        public const string GVFEngine_NonPipedFlowAdjustment = "GVFEngine_NonPipedFlowAdjustment";
        public const string GVFEngine_NumberOfFlowProfileSteps = "GVFEngine_NumberOfFlowProfileSteps";
        public const string GVFEngine_RunoffRoutingCoefficient = "GVFEngine_RunoffRoutingCoefficient";
        public const string GVFEngine_ShapingAdjustment = "GVFEngine_ShapingAdjustment";
        public const string GVFEngine_UseFenleLixPipeFlowTimeMethod = "GVFEngine_UseFenleLixPipeFlowTimeMethod";
        public const string GratingParametersUK = "GratingParametersUK";
        public const string GratingParametersUKCount = "GratingParametersUKCount";
        public const string GvfCalculationType = "GvfCalculationType";
        public const string HmFrictionMethod = "HmFrictionMethod";
        public const string NeglectGutterCrossSlopeForSideFlow = "NeglectGutterCrossSlopeForSideFlow";
        public const string StructureLossMode = "StructureLossMode";
        public const string UpstreamPipeSelectionMethod = "UpstreamPipeSelectionMethod";
    }
}
