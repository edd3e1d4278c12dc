/*
 * Manager for IdahoSpotElevationElement objects that adds no fields of its own.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoSpotElevationElementManager : DomainElementManagerBase
    {

        public IdahoSpotElevationElementManager(Syrofen.Domain.IDomainDataSet domainDataSet, int domainElementTypeID, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
        }


        /// <summary>
        /// Builds the element for an id, giving it this manager and the manager's data broker.
        /// </summary>
        protected override IModelingElement NewModelingElement(int id)
        {
            return new IdahoSpotElevationElement(id, this, DomainElementManagerDataBroker);
        }
    }
}
