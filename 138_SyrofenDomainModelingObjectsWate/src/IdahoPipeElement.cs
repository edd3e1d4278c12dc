/*
 * Element object for one pipe; all behaviour comes from DomainElementBase, given its ID, manager
 * and data broker.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class IdahoPipeElement : DomainElementBase
	{
		public IdahoPipeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			: base(id, manager, domainElementDataBroker)
		{
		}

	}

}
