/*
 * A hydrant element that relies entirely on DomainElementBase and only forwards its constructor
 * arguments.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public class IdahoHydrantElement : DomainElementBase
  {
    public IdahoHydrantElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) : base (id, manager, domainElementDataBroker) {}
  }
}
