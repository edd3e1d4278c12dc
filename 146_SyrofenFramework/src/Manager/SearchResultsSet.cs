/*
 * Presents a fixed collection of element ids, given at construction, as an id set belonging to a
 * manager.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class SearchResultsSet : ElementIdSetBase
    {

        public SearchResultsSet(int id, IElementListManager manager, HmIDCollection ids)
            : base(id, manager)
        {
            m_ids = ids;
        }

        #region ElementIdSetBase Members

        public override HmIDCollection ElementIds
        {
            get { return m_ids; }
        }

        public override string Label
        {
            // The label is looked up with the current id count as its argument; the setter ignores
            // any value.
            get { return TextManager.Current["_searchresults_", ElementIds.Count.ToString()]; }
            set {  }
        }

        #endregion

        #region Fields

        private HmIDCollection m_ids;

        #endregion 
    }
}
