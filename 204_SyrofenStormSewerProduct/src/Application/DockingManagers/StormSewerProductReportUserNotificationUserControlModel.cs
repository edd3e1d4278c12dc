/*
 * Shows user notifications for the storm sewer product as a generated report rather than through a
 * dedicated report form. ShowReport wraps the current notification editor model in one vertical
 * table section. It places that section in a single generator collection for the current project,
 * runs the report and opens it only when the run succeeds. The class also supplies a storm sewer
 * detail processor and marks notifications as time based.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
    public class StormSewerProductReportUserNotificationUserControlModel : StormSewerProductNotificationUserControlModelBase
    {
        #region Constructors

        public StormSewerProductReportUserNotificationUserControlModel(IDomainApplicationModel aapplicationmodelDomain, ISelectionInteraction aselectionInteraction)
            : base(aapplicationmodelDomain, aselectionInteraction)
        {
        }

        #endregion // Constructors

        public override SyrofenFormModel NewReportFormModel()
        {
            // No form model is built here; reports for this control go through ShowReport.
            return null;
        }

        public override void ShowReport()
        {
            IReportGenerator reportGenerator;
            IReportSection genericReportSection;
            ReportGeneratorCollection reportGeneratorCollection;
            XtraGenericReportModel reportModel;

            // The generator and its section share the notification editor model's name and label.
            reportGenerator = new XtraReportGenerator(UserNotificationEditorModel.Name, UserNotificationEditorModel.Label, 0, 0);
            genericReportSection = new XtraReportVerticalTableSection(UserNotificationEditorModel.Name, UserNotificationEditorModel.Label, reportGenerator, UserNotificationEditorModel);

            reportGenerator.ReportSections.Add(genericReportSection);

            reportGeneratorCollection = new ReportGeneratorCollection();
            reportGeneratorCollection.Add(reportGenerator);

            reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection);

            reportModel.MeasureStringDelegate = (Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate)MeasureStringDelegate;

            // Dispose sits in finally, so the report model is released whether the run returns
            // false, the open succeeds or either call throws.
            try
            {
                if (reportModel.RunReport())
                {
                    reportModel.OpenReport();
                }
            }
            finally
            {
                reportModel.Dispose();
            }
        }

        #region SyrofenFormModel

        public override UserNotificationDetailProcessor NewUserNotificationDetailProcessor()
        {
            // The 'as' cast passes null instead of throwing when the application model is not a
            // domain application model.
            return new StormSewerProductUserNotificationDetailProcessor(ApplicationModel as IDomainApplicationModel);
        }

        protected override bool IsTimeBased
        {
            get { return true; }
        }

        #endregion // SyrofenFormModel
    } // end StormSewerProductReportUserNotificationUserControlModel
}
