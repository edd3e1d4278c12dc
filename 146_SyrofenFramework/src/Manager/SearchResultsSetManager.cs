/*
 * Holds search result sets by position. AddSearchResults appends a set and returns its position,
 * and ReplaceSearchResults first disposes and removes the existing sets. Dispose uses the same
 * private Clear cleanup.
 */
using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class SearchResultsSetManager : ElementListManagerBase, ISearchResultsSetManager
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:SearchResultsSetManager"/> class.
        /// </summary>
        public SearchResultsSetManager()
            : base(10)
        {

        }

        #endregion

        #region ISearchResultsSetManager Members

        public int AddSearchResults(IElementIdSet searchResultsSet)
        {
            m_elementCollection.Add(searchResultsSet);

            // Position of the appended set; for example, 1 when one set was already present.
            return Count - 1;
        }

        public int ReplaceSearchResults(IElementIdSet searchResultsSet)
        {
            // Earlier sets are disposed and removed before the new one is added.
            Clear();
            
            return AddSearchResults(searchResultsSet);
        }

        public IList SearchResultsSets
        {
            get { return Elements(); }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Clear();
        }

        #endregion

        #region ElementListManagerBase Members

        protected override void InitializeNewElement(int position)
        {
            
        }

        protected override void InitializeSupportedFields()
        {
            
        }

        protected override IElementListManagerElement NewElement()
        {
            // This manager creates no elements of its own and returns null; sets arrive only
            // through AddSearchResults or ReplaceSearchResults.
            return null;
        }

        #endregion

        #region Methods

        private void Clear()
        {
            // Sets that implement IDisposable are disposed before the list is emptied; the others
            // are simply dropped.
            foreach (IElementListManagerElement element in SearchResultsSets)
            {
                if (element is IDisposable)
                {
                    (element as IDisposable).Dispose();
                }
            }            
            Elements().Clear();
        }

        #endregion
    }
}
