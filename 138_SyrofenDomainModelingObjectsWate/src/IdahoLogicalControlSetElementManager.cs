/*
 * Manages one kind of support element over a domain data set and a data broker, and builds each
 * new element from an id, this manager and the broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class IdahoLogicalControlSetElementManager : SupportElementManagerBase
	{
		public IdahoLogicalControlSetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		protected override IModelingElement NewModelingElement(int aid)
		{
			return new IdahoLogicalControlSetElement(aid, this, SupportElementManagerDataBroker);
		}
	}
}
