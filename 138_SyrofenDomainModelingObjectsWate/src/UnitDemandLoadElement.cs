/*
 * A unit demand load support element that only forwards its id, manager and data broker to
 * SupportElementBase.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{  
    public class UnitDemandLoadElement : SupportElementBase
    {
        public UnitDemandLoadElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {
        } 
    }
}
