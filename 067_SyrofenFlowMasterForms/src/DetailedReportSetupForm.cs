/*
 * Report setup dialog for a worksheet. It gives the base form a default title made of the
 * localized "WorksheetFor" text and the worksheet name. When the base calls SetReportTitle, it
 * records the title the user entered.
 */
using Syrofen.Support.Support;
using Syrofen.Framework;

namespace Syrofen.FlowMaster.Forms
{
	/// <summary>
	/// Summary description for DetailedReportSetupForm.
	/// </summary>
	public class DetailedReportSetupForm : Syrofen.FlowMaster.Forms.ReportSetupFormBase
	{
		#region Fields (2) 

		private string m_defaultTitle;
		private string m_Title; 
		#endregion Fields 

		#region Constructors (1) 

		public DetailedReportSetupForm(Syrofen.Framework.Application.SyrofenFormModel formModel, string worksheetName) : base(formModel) {
			m_defaultTitle = string.Format("{0} {1}", TextManager.Current["WorksheetFor"], worksheetName ); 
		}

		#endregion Constructors 

		#region Properties (1) 

		/// <summary>
		/// Stays null until SetReportTitle has run, because that is the only place m_Title is
		/// assigned.
		/// </summary>
		public string UserDefinedReportTitle { get { return m_Title; } }
		#endregion Properties 
		#region Methods (2)

		protected override string DefaultReportTitle { get { return m_defaultTitle; } }

		protected override void SetReportTitle() {
			m_Title = ReportTitleText;
		}

		#endregion
	}
}
