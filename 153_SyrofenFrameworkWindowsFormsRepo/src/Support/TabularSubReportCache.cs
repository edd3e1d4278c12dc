/*
 * Holds, under a fixed name, the precomputed lists a tabular sub report needs: column header
 * controls, field controls, sub report controls, sub report start indexes and the sub reports
 * themselves. Each list is null until a caller assigns it. The properties store and return the
 * caller's list reference without checking its contents.
 */
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Name: TabularSubReportCache 
	/// 
	/// 
	/// Description: 
	///			Allows sub report like object precomputation and caching for report generation. 
	/// </summary>	
	public class TabularSubReportCache
	{
		public TabularSubReportCache(string astringName)
		{
			m_stringName=astringName;
		}
		public string Name
		{
			get
			{
				return m_stringName;
			}
		}
		public System.Collections.IList ReportColumnHeaderControls
		{
			get{return m_listReportColumnHeaderControls;}
			set{m_listReportColumnHeaderControls=value;}
		}
		public System.Collections.IList SubReportStartIndexes
		{
			get{return m_listSubReportStartIndexes;}
			set{m_listSubReportStartIndexes=value;}
		}
		public System.Collections.IList ReportFieldControls
		{
			get{return m_listReportFieldControls;}
			set{m_listReportFieldControls=value;}
		}
		public System.Collections.IList ReportSubReportControls
		{
			get{return m_listReportSubReportControls;}
			set{m_listReportSubReportControls= value;}
		}
		public System.Collections.IList SubReports
		{
			get{return m_listSubReports;}
			set{m_listSubReports=value;}
		}
		#region Member Variables
		private System.Collections.IList m_listReportColumnHeaderControls;
		private System.Collections.IList m_listSubReportStartIndexes;
		private System.Collections.IList m_listReportFieldControls;
		private System.Collections.IList m_listReportSubReportControls;
		private string m_stringName;
		private System.Collections.IList m_listSubReports;
		#endregion
	}
}
