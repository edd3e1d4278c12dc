/*
 * Describes a tabular report as a name, a title and a table editor model. The model is stored as
 * ReportData and exposed again, typed, through TableEditorModel.
 */
using Syrofen.Framework.Adapting;
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public class TabularReportTypeDefinition : IReportTypeDefinition
	{
		public TabularReportTypeDefinition(string astringName, string astringTitle, ITableEditorModel atablemodel)
		{
			m_stringName=astringName;
			m_stringTitle=astringTitle;
			m_objectReportData=atablemodel;
		}
		#region IReportTypeDefinition Members	
		
		public string Name
		{
			get{return m_stringName;} 
		}		

		public ReportTypeEnum ReportType
		{
			get{return ReportTypeEnum.Tabular;} 
		}	
		
		public object ReportData
		{
			get{return m_objectReportData;} 
		}
		
		public string Title
		{
			get{return m_stringTitle;} 
		}	
		#endregion

		#region Properties
		public ITableEditorModel TableEditorModel
		{
			// Casts ReportData back to the model passed to the constructor; a null model yields
			// null.
			get{return (ITableEditorModel)ReportData;}
		}
		#endregion

		#region Members
		private string m_stringName;
		private string m_stringTitle;
		private object m_objectReportData;
		#endregion
	}
}
