/*
 * Routes every reload of a cross-element field list through the data broker, which stores the
 * active alternative ID; a reload without an ID reuses the broker's current one.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public abstract class AlternativeCrossElementFieldListManagerBase : CrossElementFieldListManagerBase, IAlternativeCrossElementFieldListManager
    {
        /// <summary>
        /// The broker must also implement the alternative broker interface; otherwise the cast in
        /// GetDataBroker throws InvalidCastException on first use.
        /// </summary>
        public AlternativeCrossElementFieldListManagerBase(IDomainDataSet domainDataSet, IFieldType collectionFieldType, IFieldType hmIDFieldType, ICrossElementFieldListManagerDataBroker crossElementFieldListManagerDataBroker)
            : base(domainDataSet, collectionFieldType, hmIDFieldType, crossElementFieldListManagerDataBroker)
        {
        }

        public override void Reload(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            // Sorting or filtering thus keeps the current alternative.
            Reload(ActiveAlternativeID, sortContexts, filterContexts);
        }

        #region IAlternativeCrossElementFieldListManager Members

        public void Reload(int alternativeID, SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            // Alternative switch, sort and filter are applied in one broker initialization.
            GetDataBroker().Initialize(alternativeID, sortContexts, filterContexts);
        }

        public int ActiveAlternativeID
        {
            get { return GetDataBroker().AlternativeID; }
        }

        #endregion

        private IAlternativeCrossElementFieldListManagerDataBroker GetDataBroker()
        {
            return (IAlternativeCrossElementFieldListManagerDataBroker)CrossElementFieldListManagerDataBroker;
        }
    }
}
