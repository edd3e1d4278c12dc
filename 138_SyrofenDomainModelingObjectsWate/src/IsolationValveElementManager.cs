/*
 * Manager for IsolationValveElement objects with no fields of its own.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IsolationValveElementManager : DomainElementManagerBase
    {

        public IsolationValveElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
        }


        /// <summary>
        /// Creates the element for an id, giving it this manager and the manager's data broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int id)
        {
            return new IsolationValveElement(id, this, DomainElementManagerDataBroker);
        }
    }
}
