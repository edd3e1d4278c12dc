/*
 * Defines a domain element manager adding nothing to StormSewerDomainElementManager;
 * DynamicDomainDataSet's factory creates it for element type id 800.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class HeadwallElementManager : StormSewerDomainElementManager
    {
        public HeadwallElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {

        }
    }
}
