namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// The result record type names of the storm calculation that MelrevikResultDataConnection maps to
    /// its data brokers; each is the record name its broker serves (the name the broker hands its base).
    /// </summary>
    public static class StormCalculationResultRecordRegistry
    {
        public const string BasicFlowResultsTypeName = "BasicFlowResults";
        public const string GVFSystemFlowResultsTypeName = "GVFSystemFlowResults";
        public const string GVFLocalFlowResultsTypeName = "GVFLocalFlowResults";
        public const string GVFCarryoverFlowResultsTypeName = "GVFCarryoverFlowResults";
        public const string GVFTotalInletFlowResultsTypeName = "GVFTotalInletFlowResults";
        public const string GVFBypassedFlowResultsTypeName = "GVFBypassedFlowResults";
        public const string GVFLostSurfaceFlowResultsTypeName = "GVFLostSurfaceFlowResults";
        public const string GVFUpstreamFlowResultsTypeName = "GVFUpstreamFlowResults";
        public const string GVFCatchmentResultsTypeName = "GVFCatchmentResults";
        public const string GVFGutterResultsTypeName = "GVFGutterResults";
        public const string GVFInterceptedFlowResultsTypeName = "GVFInterceptedFlowResults";
        public const string StandardLinkDepthResultsTypeName = "StandardLinkDepthResults";
        public const string GutterSectionalLinkResultsTypeName = "GutterSectionalLinkResults";
    }
}
