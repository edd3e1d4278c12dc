/*
 * Declares selection of element IDs for a scenario the caller names explicitly.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	public interface ISelectableManagerEx2
	{
		/// <summary>
		/// Takes the same sort and filter contexts as ISelectableManager.SelectElementIDs, plus a
		/// scenario ID.
		/// </summary>
		IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection,
											    FilterContextCollection filterContextCollection, Int32 scenarioID);
	}
}
