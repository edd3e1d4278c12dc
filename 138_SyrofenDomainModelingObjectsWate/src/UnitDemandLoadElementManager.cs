/*
 * Manages unit demand load support elements, creating each one from its id, this manager and the
 * data broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class UnitDemandLoadElementManager : SupportElementManagerBase
	{
		public UnitDemandLoadElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		protected override IModelingElement NewModelingElement(int aid)
		{
			return new UnitDemandLoadElement(aid, this, SupportElementManagerDataBroker);
		}
	}
}
