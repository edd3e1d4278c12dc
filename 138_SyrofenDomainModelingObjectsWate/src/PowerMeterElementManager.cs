/*
 * Adds only a constructor to SupportElementManagerBase and overrides nothing, so every behaviour
 * comes from the base manager.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class PowerMeterElementManager : SupportElementManagerBase
	{
		public PowerMeterElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}
	}
}
