using System.Collections;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// The sort contexts of a query, applied in order, with the query's UseSmartLabels setting.
	/// </summary>
	public class SortContextCollection : IEnumerable
	{
		private readonly ArrayList m_list;
		private bool m_useSmartLabels;

		public SortContextCollection()
		{
			m_list = new ArrayList();
		}

		public SortContextCollection(int capacity)
		{
			m_list = new ArrayList(capacity);
		}

		public SortContextCollection(ISortContext[] sortContexts)
		{
			m_list = new ArrayList(sortContexts);
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public ISortContext this[int index]
		{
			get { return (ISortContext)m_list[index]; }
		}

		public bool UseSmartLabels
		{
			get { return m_useSmartLabels; }
			set { m_useSmartLabels = value; }
		}

		public int Add(ISortContext sortContext)
		{
			return m_list.Add(sortContext);
		}

		public int Add(IField field, SortOrder sortOrder)
		{
			return Add(new SortContext(field, sortOrder));
		}

		public IEnumerator GetEnumerator()
		{
			return m_list.GetEnumerator();
		}
	}
}
