/*
 * Manages pressure dependent demand function support elements, and builds each new element from
 * its id, this manager and the data broker passed in at construction.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class PressureDependentDemandFunctionElementManager : SupportElementManagerBase
	{
		public PressureDependentDemandFunctionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		protected override IModelingElement NewModelingElement(int aid)
		{
			return new PressureDependentDemandFunctionElement(aid, this, SupportElementManagerDataBroker);
		}
	}
}
