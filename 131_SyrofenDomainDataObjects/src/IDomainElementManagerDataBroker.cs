/*
 * Extends the modeling element manager contract for domain elements with a bulk Restore over many
 * IDs of one type, a per-element domain element type ID, and delayed ID collections for a data
 * set, optionally sorted and filtered.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects
{
	public interface IDomainElementManagerDataBroker : IModelingElementManagerDataBroker
	{
        bool Restore(HmIDCollection ids, int typeID);

        int GetDomainElementTypeID(int domainElementID);
        void SetDomainElementTypeID(int domainElementID, int domainElementTypeID);

        IHmIDDelayedCollection ElementIDDelayedCollection(int domainDataSetID);

        IHmIDDelayedCollection ElementIDDelayedCollection(int domainDataSetID, SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection);
	}
}
