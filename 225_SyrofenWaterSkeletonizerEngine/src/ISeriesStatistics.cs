/*
 * Contract exposing series parent IDs and a way to reset them.
 */
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
    public interface ISeriesStatistics
    {
        HmIDCollection SeriesParents { get; }
        void ResetSeries();
    }
}
