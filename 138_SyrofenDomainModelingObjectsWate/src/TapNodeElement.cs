/*
 * Represents a single tap node element identified by ID, passing its manager and data broker to
 * the base element.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class TapNodeElement : DomainElementBase
    {
        public TapNodeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        }
    }
}
