/*
 * A plain domain element for variable speed pump batteries; it adds no behaviour and passes its
 * ID, manager and data broker to DomainElementBase.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class VariableSpeedPumpBatteryElement : DomainElementBase
	{
		public VariableSpeedPumpBatteryElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) : base( id, manager, domainElementDataBroker)
		{
		}

	}
}
