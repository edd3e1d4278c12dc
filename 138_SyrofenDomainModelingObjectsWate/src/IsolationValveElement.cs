/*
 * Element class with no members of its own; the id, manager and data broker are handed to
 * DomainElementBase unchanged.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IsolationValveElement : DomainElementBase
    {
        public IsolationValveElement(int id, Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        { }
    }
}
