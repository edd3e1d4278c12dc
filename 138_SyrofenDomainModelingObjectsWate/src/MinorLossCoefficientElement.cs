/*
 * A minor loss coefficient support element with no members of its own, built from an id, a manager
 * and a data broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{  
    public class MinorLossCoefficientElement : SupportElementBase
    {
        public MinorLossCoefficientElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
            : base(id, manager, supportElementDataBroker)
        {
        } 
    }
}
