/*
 * Read-only contract reporting what a process changed, as counts and like-named collections of
 * element IDs. It covers created, deleted and updated pipes, deleted and updated nodes, updated
 * customer meters, failed pipe and node deletions, created isolation valves, and three deleted
 * valve kinds.
 */
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface IProcessStatistics
    {
        int PipesCreatedCount { get; }
        int PipesDeletedCount { get; }
        int PipesUpdatedCount { get; }
        int NodesDeletedCount { get; }
        int NodesUpdatedCount { get; }
        int CustomerMetersUpdatedCount { get; }
        int FailedPipeDeleteCount { get; }
        int FailedNodeDeleteCount { get; }
        int TcvsDeletedCount { get; }
        int PbvsDeletedCount { get; }
        int GpvsDeletedCount { get; }
        int IsolationValvesCreatedCount { get; }
        /// <summary>
        /// Each collection matches the category of the like-named count above.
        /// </summary>
        HmIDCollection CreatedPipes { get; }
        HmIDCollection DeletedPipes { get; }
        HmIDCollection UpdatedPipes { get; }
        HmIDCollection DeletedNodes { get; }
        HmIDCollection UpdatedNodes { get; }
        HmIDCollection UpdatedCustomerMeters { get; }
        HmIDCollection FailedPipes { get; }
        HmIDCollection FailedNodes { get; }
        HmIDCollection CreatedIsolationValves { get; }
        HmIDCollection DeletedTcvs { get; }
        HmIDCollection DeletedPbvs { get; }
        HmIDCollection DeletedGpvs { get; }
    }
}
