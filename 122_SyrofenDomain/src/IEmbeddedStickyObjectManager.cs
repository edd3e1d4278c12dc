/*
 * Manages embedded sticky objects. It returns fields by name and object IDs for one domain element
 * or a whole domain element type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IEmbeddedStickyObjectManager : IModelingElementManager {
		IField EmbeddedStickyObjectField(string name);

		HmIDCollection ElementIDs(int domainElementID);

		HmIDCollection ElementIDsForDomainElementType(int domainElementTypeID);
	}
}
