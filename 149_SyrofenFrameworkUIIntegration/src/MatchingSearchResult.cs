/*
 * Pairs a ribbon command that matched a search with its relative rank; both values are set only in
 * the constructor.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal class MatchingSearchResult
    {
        public MatchingSearchResult(IRibbonUICommand ribbonUICommand, int relativeRank)
        {
            RibbonUICommand = ribbonUICommand;
            RelativeRank = relativeRank;
        }

        public IRibbonUICommand RibbonUICommand { get; private set; }

        public int RelativeRank { get; private set; }
    }
}
