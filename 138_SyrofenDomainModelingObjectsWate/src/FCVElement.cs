/*
 * FCV modeling element with no behavior of its own; its constructor passes id, manager and data
 * broker straight to DomainElementBase.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class FCVElement : DomainElementBase
	{
		public FCVElement(int id, IDomainElementManager manager, 
			IDomainElementManagerDataBroker domainElementDataBroker) :
			base(id, manager, domainElementDataBroker)
		{
		}
	}
}
