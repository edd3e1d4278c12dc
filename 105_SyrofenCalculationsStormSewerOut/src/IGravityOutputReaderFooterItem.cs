/*
 * Declares the trailing section of a gravity output file: a magic number, a validity flag, and
 * long offsets that locate the statistics and dynamic blocks, each split into node, link and
 * extended parts, with boundary nodes also in dynamic.
 */
namespace Syrofen.Calculations.StormSewer.OutputReader
{
    public interface IGravityOutputReaderFooterItem : IGravityOutputReaderItem
    {
        int FooterMagicNumber { get; }
        bool IsResultValid { get; }
        long StatisticsOffset { get; }
        long NodeStatisticsOffset { get; }
        long ExtendedNodeStatisticsOffset { get; }
        long LinkStatisticsOffset { get; }
        long ExtendedLinkStatisticsOffset { get; }
        long DynamicOffset { get; }
        long NodeDynamicOffset { get; }
        long ExtendedNodeDynamicOffset { get; }
        long BoundaryNodeDynamicOffset { get; }
        long ExtendedBoundaryNodeDynamicOffset { get; }
        long LinkDynamicOffset { get; }
        long ExtendedLinkDynamicOffset { get; }
    }
}
