/*
 * Adds a per-alternative reload with sort and filter contexts, and the active alternative ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public interface IAlternativeCrossElementFieldListManager : ICrossElementFieldListManager
	{
		void Reload(int alternativeID, SortContextCollection sortContexts, FilterContextCollection filterContexts);
		int ActiveAlternativeID { get; }
	}
}
