using System;
using Syrofen.Support.Support;
namespace Syrofen.Domain
{
	/// <summary>
	/// Defines the methods to load and retrieve statistics about the query.
	/// </summary>
	public interface ISelectableFieldStatistics : IFieldStatistics
	{
		/// <summary>
		/// Returns the requested statistics for the master query given a list of 
		/// FilterContexts.  Not all stats will be calculated if specified.  The 
		/// calling code must check which were supported.
		/// </summary>
		/// <param name="statTypes">List of the statistics that are desired.</param>
		/// <param name="filterContexts">List of filters to apply while calculating the statistics.</param>
		/// <returns>Array of stats in the same order of the <paramref name="statTypes"/>.</returns>
		double[] GetStatistics(StatisticType[] statTypes, FilterContextCollection filterContexts);

	}
}
