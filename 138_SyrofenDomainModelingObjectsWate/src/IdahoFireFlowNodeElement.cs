/*
 * A fire flow node element that adds nothing to DomainElementBase beyond its constructor.
 */
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects.Water
{
  public class IdahoFireFlowNodeElement : DomainElementBase
  {
    public IdahoFireFlowNodeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) 
      : base (id, manager, domainElementDataBroker) {}
  }
}
