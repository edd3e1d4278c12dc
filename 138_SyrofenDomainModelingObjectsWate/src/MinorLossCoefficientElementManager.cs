/*
 * Manages minor loss coefficient support elements, and builds each new element from its id, this
 * manager and the shared data broker.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class MinorLossCoefficientElementManager : SupportElementManagerBase
	{
		public MinorLossCoefficientElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		protected override IModelingElement NewModelingElement(int aid)
		{
			return new MinorLossCoefficientElement(aid, this, SupportElementManagerDataBroker);
		}
	}
}
