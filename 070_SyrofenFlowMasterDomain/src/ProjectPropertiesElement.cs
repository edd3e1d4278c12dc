/*
 * Plain data holder for a project's descriptive properties: engineer, company, logo, notes, file
 * name and date, each with a simple get and set.
 */
using System;

namespace Syrofen.FlowMaster.Domain
{
	public class ProjectPropertiesElement
	{
		private string m_ProjectEngineer;
		private string m_ProjectCompany;
		private string m_CompanyLogo;
		private string m_ProjectNotes;
		private string m_ProjectFilename;
		/// <summary>
		/// Until set, the strings are null and the date is default(DateTime), which is
		/// DateTime.MinValue.
		/// </summary>
		private DateTime m_ProjectDate;

		#region Construction

		public ProjectPropertiesElement()
		{
		}

		#endregion

		#region Public Properties

		public string ProjectEngineer
		{
			get { return m_ProjectEngineer; }
			set { m_ProjectEngineer = value; }
		}
		public string ProjectCompany
		{
			get { return m_ProjectCompany; }
			set { m_ProjectCompany = value; }
		}
		public string ProjectNotes
		{
			get { return m_ProjectNotes; }
			set { m_ProjectNotes = value; }
		}
		public string ProjectFilename
		{
			get { return m_ProjectFilename; }
			set { m_ProjectFilename = value; }
		}
		public DateTime ProjectDate
		{
			get { return m_ProjectDate; }
			set { m_ProjectDate = value; }
		}
		public string CompanyLogo
		{
			get { return m_CompanyLogo; }
			set { m_CompanyLogo = value; }
		}
		#endregion
	}
}
