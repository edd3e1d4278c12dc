using System.Collections;

namespace Syrofen.Framework.Support
{
	/// <summary>
	/// This class provides a way to store search results from a search
	/// for DomainElements.  This class manages a collection of 
	/// DomainElementSearchResults.
	/// </summary>
	public class DomainElementSearchResults : IDomainElementSearchResults
	{
		public DomainElementSearchResults(int capacity)
		{
			// Capacity is only the initial size, and Add may grow the list beyond it.
			m_listResults = new ArrayList(capacity);
		}

		public void Add(int id, string label, string domainElementTypeLabel)
		{
			Results.Add(new DomainElementSearchResult(id, label, domainElementTypeLabel));
		}

		public void Clear()
		{
			Results.Clear();
		}

		public IDomainElementSearchResult this[int index]
		{
			// Throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
			get { return (IDomainElementSearchResult)Results[index]; }
		}

		public int Count
		{
			get	{ return Results.Count;	}
		}

		IList Results
		{
			get	{ return m_listResults; }
		}

		IList m_listResults;
	}
}
