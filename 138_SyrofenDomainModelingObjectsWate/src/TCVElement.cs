/*
 * A domain element rather than a support element: it derives from DomainElementBase and passes its
 * id, domain manager and broker up.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Water;

namespace Syrofen.Domain.ModelingObjects.Water
{  
    public class TCVElement : DomainElementBase
    {
        public TCVElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        } 
    }
}
