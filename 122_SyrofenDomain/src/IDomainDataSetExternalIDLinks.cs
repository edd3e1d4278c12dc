/*
 * Maps element IDs to lists of external ID strings for each ExternalIDType. Reverse lookup returns
 * a nullable int, and clearing works per element or for a whole ID type.
 */
using System.Collections.Generic;

namespace Syrofen.Domain {
	public interface IDomainDataSetExternalIDLinks {
		int? GetElementIDForExternalID(ExternalIDType idType, string externalID);

		IList<string> GetExternalIDs(int elementID, ExternalIDType idType);

		void AddExternalIDs(int elementID, ExternalIDType idType, IList<string> externalIDs);

		void ClearExternalIDs(int elementID, ExternalIDType idType);

		void ClearAllExternalIDs(ExternalIDType idType);
	}
}
