namespace Syrofen.Support.User
{
	/// <summary>
	/// One line of a ReportSection.
	/// </summary>
	public class ReportSectionItem
	{
		private string m_label;

		public ReportSectionItem(string alabel)
		{
			m_label = alabel;
		}

		public string Label
		{
			get { return m_label; }
		}
	}
}
