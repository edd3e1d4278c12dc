/*
 * Supplies the support element manager for IdahoConstituent elements: the constructor passes the
 * data set and data broker to the base class, and NewModelingElement wraps each requested ID in an
 * IdahoConstituentElement that shares this manager's broker.
 */
namespace Syrofen.Domain.ModelingObjects.Water
{
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.DataObjects;

    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    public class IdahoConstituentElementManager : SupportElementManagerBase
    {
        public IdahoConstituentElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) { }

        protected override IModelingElement NewModelingElement(int aid)
        {
            return new IdahoConstituentElement(aid, this, SupportElementManagerDataBroker);
        }
    }
}
