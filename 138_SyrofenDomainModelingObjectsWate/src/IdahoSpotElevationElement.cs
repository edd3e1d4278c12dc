/*
 * Element class with no members of its own; the id, manager and data broker go straight to
 * DomainElementBase.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    public class IdahoSpotElevationElement : DomainElementBase
    {
        public IdahoSpotElevationElement(int id, Syrofen.Domain.IDomainElementManager manager, Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        { }
    }
}
