/*
 * Holds the values for one table-of-contents entry: section title, subsection, scenario and storm
 * event labels, return event, page number and a label, each exposed as a plain get/set pair.
 */
namespace Syrofen.Framework.Support {
	public class TableOfContentsInfo : ITableOfContentsInfo
	{
		/// <summary>
		/// Each string stays null until it is set, and setters store values exactly as given.
		/// </summary>
		private string m_stringSectionTitle;
		private string m_stringSubsection;
		private string m_stringScenarioLabel;
		private string m_stringReturnEvent;
		private string m_stringStormEventLabel;

		/// <summary>
		/// Stays 0 until a page number is assigned.
		/// </summary>
		private int			m_intPageNumber;

		private string m_stringLabel;

		public TableOfContentsInfo() {}

		#region Contents Info Table

		public string SectionTitle {
			set { m_stringSectionTitle = value; }
			get { return m_stringSectionTitle; }
		}

		public string Subsection {
			set { m_stringSubsection = value; }
			get { return m_stringSubsection; }
		}

		public string ScenarioLabel {
			set { m_stringScenarioLabel = value; }
			get { return m_stringScenarioLabel; }
		}

		public string ReturnEvent {
			set	{ m_stringReturnEvent = value; }
			get { return m_stringReturnEvent; }
		}

		public string StormEventLabel {
			set { m_stringStormEventLabel = value; }
			get { return m_stringStormEventLabel; }
		}

		public int PageNumber {
			set { m_intPageNumber = value; }
			get { return m_intPageNumber; }
		}

		#endregion

		public string Label {
			set { m_stringLabel = value; }
			get { return m_stringLabel; }
		}
	}
}
