/*
 * Adds two GetDataReader overloads for alternative records. One applies filter and sort context
 * collections and returns a disposable enumerable of accessors. The other is narrowed to one
 * domain element type ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface IAlternativeRecordEx {
		IDisposableEnumerable<IEnumeratorDataAccessor> GetDataReader(string[] fieldTypeNames, FilterContextCollection filterContexts, SortContextCollection sortContexts);

		IAlternativeRecordDataReader GetDataReader(string[] fieldTypeNames, int domainElementTypeID);
	}
}
