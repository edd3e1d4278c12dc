/*
 * Domain element with no behaviour of its own; the id, owning manager and data broker go straight
 * to DomainElementBase.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericDomainElement : DomainElementBase
    {
        #region Constructors

        public GenericDomainElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        { }

        #endregion
    }
}
