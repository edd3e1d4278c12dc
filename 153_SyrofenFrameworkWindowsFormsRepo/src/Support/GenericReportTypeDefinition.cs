/*
 * Describes a generic report as a name, a title and a list of field definitions; the list is
 * stored as ReportData and read back as FieldDefinitions.
 */
using System.Collections;
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public class GenericReportTypeDefinition : IReportTypeDefinition
	{
		public GenericReportTypeDefinition(string astringName, string astringTitle, IList alistFieldDefinitions)
		{
			m_stringName=astringName;
			m_stringTitle=astringTitle;
			m_objectReportData=alistFieldDefinitions;
		}
		public IList FieldDefinitions
		{
			// Casts ReportData back to the list given to the constructor; a null list yields null.
			get{return (IList)ReportData;}
		}
		/// <summary>
		/// False until a caller sets it; this class only stores the flag.
		/// </summary>
		public bool SortCategories
		{
			get{return m_boolSortCategories;}
			set{m_boolSortCategories=value;}
		}
		#region IReportTypeDefinition Members	
		
		public string Name
		{
			get{return m_stringName;} 
		}		

		public ReportTypeEnum ReportType
		{
			get{return ReportTypeEnum.Generic;} 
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

		#region Member Variables
		private string m_stringName;
		private object m_objectReportData;
		private string m_stringTitle;
		private bool m_boolSortCategories;
		#endregion

	}
}
