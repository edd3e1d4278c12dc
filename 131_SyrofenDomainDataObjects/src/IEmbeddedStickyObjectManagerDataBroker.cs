/*
 * Declares lookups of embedded sticky object IDs by owning domain element, or by domain element
 * type within one data set.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects
{
	public interface IEmbeddedStickyObjectManagerDataBroker : IModelingElementManagerDataBroker
	{
        HmIDCollection ElementIDsForDomainElementID(int domainElementID);

        HmIDCollection ElementIDsForDomainElementType(int domainElementTypeID, int domainDataSetID);
	}
}
