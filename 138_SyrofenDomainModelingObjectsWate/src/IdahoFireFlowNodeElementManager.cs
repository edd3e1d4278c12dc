/*
 * Manager for fire flow node elements. It overrides element creation so that each id it
 * materialises becomes an IdahoFireFlowNodeElement bound to this manager and its data broker.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public class IdahoFireFlowNodeElementManager : DomainElementManagerBase
  {
    public IdahoFireFlowNodeElementManager(IDomainDataSet domainDataSet, 
      int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
      : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker){}

    protected override IModelingElement NewModelingElement(int id)
    {
      return new IdahoFireFlowNodeElement(id, this, DomainElementManagerDataBroker);
    }
  }
}
