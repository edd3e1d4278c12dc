/*
 * Element manager for variable speed pump batteries: it passes its settings to the base manager
 * and creates a VariableSpeedPumpBatteryElement for each requested ID, bound to itself and its
 * data broker.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class VariableSpeedPumpBatteryElementManager : DomainElementManagerBase
	{
		public VariableSpeedPumpBatteryElementManager(IDomainDataSet domainDataSet, 
			int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		protected override IModelingElement NewModelingElement( int aid) 
		{
			return new VariableSpeedPumpBatteryElement(aid, this, DomainElementManagerDataBroker);
		}

		private void AssignFields()
		{
		}
	}
}
