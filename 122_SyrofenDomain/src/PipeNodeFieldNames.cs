/*
 * Holds string constants for pipe result field names, each equal to its member name; most end in
 * UpstreamDownstream or Scenario1_2.
 */
namespace Syrofen.Domain
{
    /// <summary>
    /// A struct with only const members, so each name is read as PipeNodeFieldNames.X and its
    /// string is compiled into every caller; a changed value reaches a caller only once that caller
    /// is rebuilt.
    /// </summary>
    public struct PipeNodeFieldNames
    {
        //results fields stored on link table and actually belong to nodes
        public const string NodeUpstreamDownstream = "NodeUpstreamDownstream";
        public const string DepthUpstreamDownstream = "DepthUpstreamDownstream";
        public const string InvertUpstreamDownstream = "InvertUpstreamDownstream";
        public const string GroundElevationUpstreamDownstream = "GroundElevationUpstreamDownstream";
        public const string EGLUpstreamDownstream = "EGLUpstreamDownstream";
        public const string RENDATIAUpstreamDownstream = "RENDATIAUpstreamDownstream";
        public const string XUpstreamDownstream = "XUpstreamDownstream";
        public const string YUpstreamDownstream = "YUpstreamDownstream";
        /// <summary>
        /// SectionShapeSize and SectionDischargeCapacity carry neither suffix, unlike the names
        /// around them.
        /// </summary>
        public const string SectionShapeSize = "SectionShapeSize";
        public const string SectionDischargeCapacity = "SectionDischargeCapacity";
        /// <summary>
        /// A Conduit-prefixed name distinct from InvertUpstreamDownstream, so the two strings are
        /// separate keys and a lookup by one never matches the other.
        /// </summary>
        public const string ConduitInvertUpstreamDownstream = "ConduitInvertUpstreamDownstream";
        /// <summary>
        /// From here the names end in Scenario1_2 instead of UpstreamDownstream, with
        /// DepthTrenchUpstreamDownstream below as the one exception.
        /// </summary>
        public const string FlowAccumulationRateScenario1_2 = "FlowAccumulationRateScenario1_2";
        public const string UpstreamNodeFlowOutScenario1_2 = "UpstreamNodeFlowOutScenario1_2";
        public const string FlowLocalInScenario1_2 = "FlowLocalInScenario1_2";
        public const string DownstreamNodeFlowTotalInScenario1_2 = "DownstreamNodeFlowTotalInScenario1_2";
        public const string DiameterScenario1_2 = "DiameterScenario1_2";
        public const string RiseUnifiedScenario1_2 = "RiseUnifiedScenario1_2";
        public const string SlopeCalculatedScenario1_2 = "SlopeCalculatedScenario1_2";
        public const string DepthTrenchUpstreamDownstream = "DepthTrenchUpstreamDownstream";
        public const string DepthRiseScenario1_2 = "DepthRiseScenario1_2";
        public const string DownstreamStructureTrenchDepthScenario1_2 = "DownstreamStructureTrenchDepthScenario1_2";
        public const string VelocityAverageScenario1_2 = "VelocityAverageScenario1_2";
        public const string TractiveStressScenario1_2 = "TractiveStressScenario1_2";
        public const string CriticalVelocityScenario1_2 = "CriticalVelocityScenario1_2";
    }
}
