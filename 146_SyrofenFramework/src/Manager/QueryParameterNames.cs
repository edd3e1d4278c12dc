/*
 * String keys naming query parameters. They cover tolerances for duplicate labels, link split
 * candidates and nodes in close proximity. They also cover start and stop points for connected,
 * disconnected and path searches, upstream and downstream traces, isolation, and nearest-element
 * paths by start and element type. The rest are the self-cleansing pipe criterion with its shear
 * stress and velocity targets, and the network-to-profile and profile direction settings. Every
 * value begins with a lowercase letter while the constant begins in uppercase.
 */
namespace Syrofen.Framework.Manager
{
    public struct QueryParameterNames
    {
        public const string DuplicateLabelsElementTypeIdsParameter =
            "duplicateLabelsElementTypeIdsParameter";

        /// <summary>
        /// This value and the next end in Label, a word the constant names lack, so match on the
        /// value as written.
        /// </summary>
        public const string LinkSplitCandidatesToleranceParameter =
            "linkSplitCandidatesToleranceParameterLabel";

        public const string NodesInCloseProximityToleranceParameter =
            "nodesInCloseProximityToleranceParameterLabel";

        public const string FindConnectedParameter = "findConnectedParameter";
        public const string FindDisconnectedParameter = "findDisconnectedParameter";
        /// <summary>
        /// The constants say FindPath, but the values say findShortestPath.
        /// </summary>
        public const string FindPathStartParameter = "findShortestPathStartParameter";
        public const string FindPathStopParameter = "findShortestPathStopParameter";
        public const string TraceUpstreamParameter = "traceUpstreamParameter";
        public const string TraceDownstreamParameter = "traceDownstreamParameter";
        public const string IsolateParameter = "isolateParameter";
        public const string PathToNearestElementStartParameter = "pathToNearestElementStartParameter";
        public const string PathToNearestElementTypeParameter = "pathToNearestElementTypeParameter";
        public const string PathToNearestRegulatingValveStartParameter = "pathToNearestRegulatingValveStartParameter";
        public const string PathToNearestUpstreamElementStartParameter = "pathToNearestUpstreamElementStartParameter";
        public const string PathToNearestUpstreamElementTypeParameter = "pathToNearestUpstreamElementTypeParameter";
        public const string PathToNearestDownstreamElementStartParameter = "pathToNearestDownstreamElementStartParameter";
        public const string PathToNearestDownstreamElementTypeParameter = "pathToNearestDownstreamElementTypeParameter";
        public const string SelfCleansingPipesCriterionParameter = "selfCleansingPipesCriterionParameter";
        /// <summary>
        /// Targets for shear stress and velocity, the two quantities that
        /// SelfCleansingPipesCriterion names.
        /// </summary>
        public const string TargetShearStressParameter = "targetShearStressParameter";
        public const string TargetVelocityParameter = "targetVelocityParameter";
        public const string NetworkToProfileParameter = "networkToProfileParameter";
        public const string ProfileDirectionParameter = "profileDirectionParameter";
    }
}
