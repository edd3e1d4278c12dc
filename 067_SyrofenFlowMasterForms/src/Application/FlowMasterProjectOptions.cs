using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// The properties of a project (title, engineer, company, notes, date) and the image file of
	/// the company logo that its reports show. FlowMasterProject keeps them in the project store.
	/// </summary>
	public class FlowMasterProjectOptions : ProjectOptionsBase
	{
		private string m_companyLogoImageFilePath = string.Empty;

		public string CompanyLogoImageFilePath
		{
			get { return m_companyLogoImageFilePath; }
			set { m_companyLogoImageFilePath = value ?? string.Empty; }
		}

		public override void ResetDefaults()
		{
			base.ResetDefaults();
			m_companyLogoImageFilePath = string.Empty;
		}
	}
}
