/*
 * Collection list manager tied to a settable active element ID. It exposes its active sort and
 * filter contexts, Reload takes new ones, and Delete takes a collection of indices.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain {
	public interface ICrossElementFieldListManager : ICollectionFieldListManager {
		int ActiveElementID { get; set; }

		SortContextCollection ActiveSortContexts { get; }
		FilterContextCollection ActiveFilterContexts { get; }

		void Delete(HmIDCollection indices);

		void Reload(SortContextCollection sortContexts, FilterContextCollection filterContexts);
	}
}
