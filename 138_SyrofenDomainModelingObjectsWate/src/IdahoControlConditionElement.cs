/*
 * An Idaho control condition support element that adds nothing to SupportElementBase and passes
 * its id, manager and broker straight up.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{  
    public class IdahoControlConditionElement : SupportElementBase
    {
        public IdahoControlConditionElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {
        } 
    }
}
