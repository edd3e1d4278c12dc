using System.Collections;

namespace Syrofen.Support.User
{
	/// <summary>
	/// Holds the report of one task as a list of ReportSection, in the order they were added.
	/// </summary>
	public class ReportManager
	{
		private string m_label;
		private ArrayList m_sections = new ArrayList();

		public ReportManager(string alabel)
		{
			m_label = alabel;
		}

		public string Label
		{
			get { return m_label; }
		}

		public ArrayList Sections
		{
			get { return m_sections; }
		}
	}
}
