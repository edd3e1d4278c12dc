/*
 * Supplies the support element manager for air flow curves: the constructor passes the data set
 * and data broker to the base class, and NewModelingElement wraps each requested ID in an
 * AirFlowCurveElement that shares this manager's broker.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.DataObjects;

    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    public class AirFlowCurveElementManager : SupportElementManagerBase
    {
        public AirFlowCurveElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) { }

        protected override IModelingElement NewModelingElement(int aid)
        {
            return new AirFlowCurveElement(aid, this, SupportElementManagerDataBroker);
        }
    }
}
