/*
 * A list manager for sets of search-result element ids. Adding and replacing a set both return an
 * int, whose meaning the contract leaves open.
 */
namespace Syrofen.Framework.Application
{
    using System.Collections;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;

    public interface ISearchResultsSetManager : IListManager
    {
        IList SearchResultsSets { get; }

        int AddSearchResults(IElementIdSet searchResultsSet);
        int ReplaceSearchResults(IElementIdSet searchResultsSet);
    }
}
