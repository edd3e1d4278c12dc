/*
 * Reports the outcome of a schema update. It maps old element IDs to new ones per element type and
 * looks up field changes by element type and old field name.
 */
using System.Collections.Generic;

namespace Syrofen.Domain {
	public interface IDataSourceSchemaUpdateResults {
		int GetNewElementIdForOldElementId(int elementTypeId, int oldElementId);

		bool ElementIdsWereChanged { get; }

		bool HasFieldChanges { get; }

		IUpdatedFieldInformation GetUpdatedDomainFieldInformation(int elementTypeId, string oldFieldName);

		IUpdatedFieldInformation GetUpdatedSupportFieldInformation(int elementTypeId, string oldFieldName);

		IList<string> GetOldDomainFieldNamesThatHaveChanged(int elementTypeId);

		void CreateSchemaStringMap();
	}
}
