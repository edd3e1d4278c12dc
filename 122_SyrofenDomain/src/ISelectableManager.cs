using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
namespace Syrofen.Domain
{
	/// <summary>
	/// Element queries here run against the current scenario. ISelectableManagerEx2 takes an
	/// explicit scenario ID instead.
	/// </summary>
	public interface ISelectableManager
	{
		/// <summary>
		/// Apply a filter to the current scenario and return the IDs
		/// </summary>
		/// <param name="sortContextCollection">Representation of the sort context.  Pass null If no sort order is needed.</param>
		/// <param name="filterContextCollection">Representation of the filter context.</param>
		/// <returns>IDs of the resulting filtered dataset.</returns>
		IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection,
			FilterContextCollection filterContextCollection);

		/// <summary>
		/// Validate all of the filter contexts using the database without actually performing the query.
		/// If there are no unknown filters, then this can return without executing a query in the database.
		/// </summary>
		/// <param name="filterContextCollection">Representation of the filter context.</param>
		void Validate(FilterContextCollection filterContextCollection);

		/// <summary>
		/// Runs the query named queryName for the listed fields, taking its parameter values from
		/// parametersMap.
		/// </summary>
		IFieldCollectionDataReader GetDataReader(string queryName, 
												 FieldTypeCollection fields,
												 IDictionary parametersMap);
	}
}
