/*
 * Contract for a cross-element field list bound to one alternative: Initialize sets the
 * alternative ID together with the sort and filter contexts.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface IAlternativeCrossElementFieldListManagerDataBroker : IDomainTypeDataBroker, ICrossElementFieldListManagerDataBroker
	{
		int AlternativeID
		{
			get;
		}

		void Initialize( int alternativeID, SortContextCollection sortContexts, FilterContextCollection filterContexts );
	}
}
