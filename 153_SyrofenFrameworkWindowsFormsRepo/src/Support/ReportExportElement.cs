namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// ReportExportElement holds the export type of a report.
	/// </summary>
	public class ReportExportElement
	{
		private int m_intExportType								= 0;
	
	
		public ReportExportElement()
		{
	
		}



		#region ReportExportElement Properties

		public int ExportType
		{
			get
			{
				return m_intExportType;
			}
			set
			{
				m_intExportType = value;
			}
		}
		#endregion // ReportExportElement Properties

	}
}
