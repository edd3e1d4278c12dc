/*
 * Support element manager that also exposes the carbon emission factor edit field, which is looked
 * up once by name.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class UnitCarbonEmissionElementManager : SupportElementManagerBase
	{
		private IEditField m_carbonEmissionFactorField;

		public UnitCarbonEmissionElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
			: base(domainDataSet, supportElementManagerDataBroker)
		{
		}

		public IEditField UnitCarbonEmission_CarbonEmissionFactorField
		{
			get
			{
				// Cached after the first lookup by name; a null result is looked up again on the
				// next get.
				if (m_carbonEmissionFactorField == null) {
					m_carbonEmissionFactorField = (IEditField)SupportElementField("UnitCarbonEmission_CarbonEmissionFactor");
				}
				return m_carbonEmissionFactorField;
			}
		}
	}
}
