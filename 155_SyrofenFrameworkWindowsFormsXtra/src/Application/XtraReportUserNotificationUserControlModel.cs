/*
 * Turns a user notification into a report: the editor model's name, label and contents fill one
 * vertical table section. That section is run and opened for the current project. A settable flag
 * answers the time-based query.
 */
namespace Syrofen.Framework.Windows.Forms.XtraReports.Application
{
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.ProjectWiseFacade;

	public class XtraReportUserNotificationUserControlModel : UserNotificationUserControlModelBase
	{
		private bool m_boolIsTimeBased;
		
		public XtraReportUserNotificationUserControlModel(IDomainApplicationModel aapplicationmodelDomain, ISelectionInteraction aselectionInteraction)
			: base(aapplicationmodelDomain, aselectionInteraction)
		{}

		public override SyrofenFormModel NewReportFormModel()
		{
			return null;
		}

		public override void ShowReport()
		{
			// One generator holds one section. The section reuses the generator's name and label
			// and renders the editor model.
			IReportGenerator reportGenerator = new XtraReportGenerator(UserNotificationEditorModel.Name, UserNotificationEditorModel.Label);
			IReportSection section = new XtraReportVerticalTableSection(UserNotificationEditorModel.Name, UserNotificationEditorModel.Label, reportGenerator, UserNotificationEditorModel);
			reportGenerator.ReportSections.Add(section);
			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportGenerator);

			XtraGenericReportModel genericReportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
			// The as cast gives null when the inherited delegate is not of this type.
			genericReportModel.MeasureStringDelegate = MeasureStringDelegate as MeasureStringDelegate;

			try
			{
				// The report opens only if the run succeeds. The finally block disposes the model
				// even when running or opening throws.
				if (genericReportModel.RunReport())
				{
					genericReportModel.OpenReport();
				}
			}
			finally
			{
				genericReportModel.Dispose();
			}
		}

		/// <summary>
		/// IsTimeBased returns the last value passed here. It is false until this is first called.
		/// </summary>
		public void SetIsTimeBased(bool isTimeBased)
		{
			m_boolIsTimeBased = isTimeBased;
		}

		protected override bool IsTimeBased
		{
			get { return m_boolIsTimeBased; }
		}
	}
}
