/*
 * Manages tap node elements by supplying the base manager with a factory that builds a
 * TapNodeElement for each requested ID. It declares no fields of its own.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class TapNodeElementManager : DomainElementManagerBase
    {
        #region Constructors
        public TapNodeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called by the base manager to create the element object for an ID.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new TapNodeElement(aid, this, DomainElementManagerDataBroker);
        }

        #endregion

    #region Helper Methods

        private void AssignFields()
        {
        }
        #endregion
    }
}
