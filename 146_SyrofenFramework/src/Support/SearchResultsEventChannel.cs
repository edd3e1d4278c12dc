namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Tells its listeners that the set of search results has changed.
    /// </summary>
    public class SearchResultsEventChannel : ISearchResultsEventChannel
    {
        public event SearchResultsChangedHandler SearchResultsChanged;

        public void NotifySearchResultsChanged(IElementIdSet elementIdSet, bool ensureVisible)
        {
            if (SearchResultsChanged != null)
            {
                SearchResultsChanged(this, new SearchResultsChangedEventArgs(elementIdSet, ensureVisible));
            }
        }
    }
}
