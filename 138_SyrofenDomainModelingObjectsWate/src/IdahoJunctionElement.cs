/*
 * A junction element that uses DomainElementBase unchanged apart from passing its constructor
 * arguments through.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public class IdahoJunctionElement : DomainElementBase
  {
    public IdahoJunctionElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) 
      : base (id, manager, domainElementDataBroker) {}
  }
}
