/*
 * Event data for a change of search results: the set of element ids found and whether they should
 * be made visible. Both values are fixed in the constructor and exposed read-only.
 */
using System;

namespace Syrofen.Framework.Support
{
    public class SearchResultsChangedEventArgs : EventArgs
    {
        #region Fields

        private IElementIdSet m_elementIdSet;
        private bool m_ensureVisible;

        #endregion Fields

        #region Constructors

        public SearchResultsChangedEventArgs(IElementIdSet elementIdSet, bool ensureVisible)
        {
            m_elementIdSet = elementIdSet;
            m_ensureVisible = ensureVisible;
        }

        #endregion Constructors

        #region Properties

        public IElementIdSet ElementIdSet
        {
            get { return m_elementIdSet; }
        }

        public bool EnsureVisible
        {
            get { return m_ensureVisible; }
        }

        #endregion Properties        
    }
}
