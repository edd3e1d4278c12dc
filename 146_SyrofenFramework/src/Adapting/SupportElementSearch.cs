/*
 * Limits domain element search to support elements. The base search receives the allowed support
 * element type IDs, and these overrides send manager lookups and type-existence checks to the
 * support-element side of the data set.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public class SupportElementSearch : DomainElementSearch
    {
        #region construction
        public SupportElementSearch(IDomainDataSetSearch domainDataSetSearch, HmIDCollection validSupportElementTypeIds)
            : base(domainDataSetSearch, validSupportElementTypeIds)
        {
        }
        #endregion

        #region "ElementSearch Protected Members"

        /// <summary>
        /// Returns the data set's support-element manager for the type, not a general element
        /// manager.
        /// </summary>
        protected override ISelectableManager SelectableManager(int elementTypeID)
        {
            return DomainDataSet.SupportElementManager(elementTypeID);
        }

        /// <summary>
        /// A type ID counts as existing only if the data set type knows it as a support element
        /// type.
        /// </summary>
        protected override bool ElementTypeExists(int elementTypeID)
        {
            return DomainDataSet.DomainDataSetType().SupportElementTypeExists(elementTypeID);
        }
        #endregion
    }
}
