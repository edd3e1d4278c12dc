/*
 * Per-element object for a reservoir that adds nothing to DomainElementBase. It passes its ID,
 * manager and data broker straight to the base constructor.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// Summary description for IdahoReservoirElement.
	/// </summary>
	public class IdahoReservoirElement : DomainElementBase
	{		
        public IdahoReservoirElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) : base (id, manager, domainElementDataBroker)
		{
        }

    }
}
