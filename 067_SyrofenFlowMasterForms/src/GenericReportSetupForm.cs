/*
 * A report setup dialog that holds one title: it starts as the one passed in, SetReportTitle
 * overwrites it with ReportTitleText, and UserDefinedTitle and DefaultReportTitle both return that
 * same field.
 */
using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Forms
{
	public class GenericReportSetupForm : ReportSetupFormBase
	{
		string m_defaultReportTitle;

		#region Constructors
		public GenericReportSetupForm(SyrofenFormModel aformModel, string reportTitle) : base(aformModel)
		{

			m_defaultReportTitle = reportTitle;
		}
		#endregion

		#region Properties
		public string UserDefinedTitle
		{
			get { return m_defaultReportTitle; }
		}

		protected override string DefaultReportTitle
		{
			get { return m_defaultReportTitle; }
		}
		#endregion

		#region Methods
		protected override void SetReportTitle()
		{
			m_defaultReportTitle = ReportTitleText;
		}
		#endregion
	}
}
