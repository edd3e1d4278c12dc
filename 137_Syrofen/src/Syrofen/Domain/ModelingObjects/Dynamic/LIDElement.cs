/*
 * Adds nothing to DomainElementBase; it only passes id, manager and data broker to the base
 * constructor.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Syrofen.Domain.DataObjects;

	public class LIDElement : DomainElementBase
	{
		public LIDElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) 
			: base(id, manager, domainElementDataBroker)
		{
		}
	}
}
