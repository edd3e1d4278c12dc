/*
 * Contract exposing parallel parent IDs, the child IDs for a given ID, and a reset.
 */
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface IParallelStatistics
    {
        HmIDCollection GetParallelChildren( int ID );
        HmIDCollection get_ParallelParents();

        void ResetParallel();
    }
}
