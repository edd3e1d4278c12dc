namespace Syrofen.Framework.Support
{
	/// <summary>
	/// This class provides a way to store search results from a search
	/// for DomainElements.  It can optionally store more than just a
	/// Label.
	/// </summary>
	public class DomainElementSearchResult : IDomainElementSearchResult
	{
		/// <summary>
		/// Immutable after construction; the type label lets results of different element types be
		/// shown together.
		/// </summary>
		public DomainElementSearchResult(int id, string label, string domainElementTypeLabel)
		{
			m_intId = id;
			m_stringLabel = label;
			m_stringDomainElementTypeLabel = domainElementTypeLabel;
		}

		public int Id
		{
			get { return m_intId; }
		}

		public string Label
		{
			get { return m_stringLabel; }
		}

		public string DomainElementTypeLabel
		{
			get { return m_stringDomainElementTypeLabel; }
		}

		private int m_intId;
		private string m_stringLabel;
		private string m_stringDomainElementTypeLabel;
	}
}
