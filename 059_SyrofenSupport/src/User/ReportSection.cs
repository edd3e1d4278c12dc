using System.Collections;

namespace Syrofen.Support.User
{
	/// <summary>
	/// One labelled section of a ReportManager, holding ReportSectionItem entries in order.
	/// </summary>
	public class ReportSection
	{
		private string m_label;
		private ArrayList m_items = new ArrayList();

		public ReportSection(string alabel)
		{
			m_label = alabel;
		}

		public string Label
		{
			get { return m_label; }
		}

		public ArrayList Items
		{
			get { return m_items; }
		}
	}
}
