/*
 * Manages the domain elements of one domain element type id, supplying GenericDomainElement
 * objects when the base class needs one for an id.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
	/// Capable of creating new DomainElements.
	/// </summary>
	internal sealed class GenericDomainElementManager : DomainElementManagerBase
	{
		public GenericDomainElementManager(IDomainDataSet domainDataSet,
                                           int domainElementTypeID, 
                                           IDomainElementManagerDataBroker domainElementManagerDataBroker)
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{ }

		protected override IModelingElement NewModelingElement(int id)
		{
			// Each element made here receives this manager and the manager's data broker.
			return new GenericDomainElement(id, this,
				DomainElementManagerDataBroker);
		}
	}
}
