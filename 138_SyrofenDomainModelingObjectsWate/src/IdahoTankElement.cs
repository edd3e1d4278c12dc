/*
 * Element class that adds nothing to DomainElementBase; construction passes id, manager and broker
 * to the base.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoTankElement : DomainElementBase
    {
        public IdahoTankElement(int id, Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        { }
    }
}
