/*
 * An Idaho control support element with no behavior of its own; the constructor hands its id,
 * manager and broker to SupportElementBase.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{  
    public class IdahoControlElement : SupportElementBase
    {
        public IdahoControlElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {
        } 
    }
}
