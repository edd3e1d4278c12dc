/*
 * Builds and opens a one-off report summarising the calculation of the active scenario. The report
 * merges an executive-summary editor model for that scenario with a global storm events editor
 * model for the scenario's RainfallRunoff alternative. It adds a user-notification table when the
 * current project has notifications. Each editor and form model is created lazily on first
 * property access and cached in a field until Dispose releases it. ShowReport reads those
 * properties, so calling it is what builds the first two models.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.StormSewerProduct.EditorModel.Results.Melrevik.ScenarioPlan;

namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
    public class ConvexCalculationExecutiveSummaryFormModel : SyrofenFormModel
    {
        #region Private Data

        /// <summary>
        /// Cached by CalculationExecutiveSumamryEditorModel; null until first access and again
        /// after Dispose.
        /// </summary>
        private ConvexCalculationExecutiveSummaryEditorModel m_editorModelExecutiveSummary;

        /// <summary>
        /// Cached by GlobalStormEventsEditorModel; null until first access and again after Dispose.
        /// </summary>
        private ConvexGlobalStormEventsCalcExecSummaryEditorModel m_editorModelGlobalStormEvents;

        /// <summary>
        /// Cached by CalculationDetailedSummaryFormModel; null until first access and again after
        /// Dispose.
        /// </summary>
        private ConvexCalculationDetailedSummaryFormModel m_formModelDetailedSummary;

        /// <summary>
        /// Read from the current project on every access; the cast throws InvalidCastException if
        /// that project does not implement IDomainProject.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get { return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
        }

        /// <summary>
        /// Read fresh on each access, unlike the cached editor models, which keep whatever ID was
        /// active when they were built.
        /// </summary>
        private int ActiveScenarioID
        {
            get { return DomainDataSet.ScenarioManager.ActiveScenarioID; }
        }

        /// <summary>
        /// Resolves the active scenario and returns its alternative ID for the RainfallRunoff key,
        /// the same key GlobalStormEventsEditorModel uses to pick its alternative manager.
        /// </summary>
        private int ActiveRainfallRunoffAlternativeID
        {
            get
            {
                IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID);
                return activeScenario.AlternativeID("RainfallRunoff");
            }
        }

        
        /// <summary>
        /// Handed to every user-notification form model built by
        /// NewUserNotificationDetailEditorFormModel.
        /// </summary>
        private ZoomToElementHandler ZoomToDelegate { get; set; }

        #endregion

        #region Constructors

        public ConvexCalculationExecutiveSummaryFormModel(IApplicationModel aapplicationModel, ZoomToElementHandler zoomToDelegate)
            : base("MelrevikCalculationExecutiveSummaryFormModel", aapplicationModel)
        {
            ZoomToDelegate = zoomToDelegate;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Each cached model is disposed only if it was created, then its field is nulled so a
        /// later property access builds a fresh one; the base class is disposed last.
        /// </summary>
        public override void Dispose()
        {
            
            if (m_editorModelExecutiveSummary != null)
            {
                m_editorModelExecutiveSummary.Dispose();
            }
            m_editorModelExecutiveSummary = null;
            
            if (m_editorModelGlobalStormEvents != null)
            {
                m_editorModelGlobalStormEvents.Dispose();
            }
            m_editorModelGlobalStormEvents = null;
            
            if (m_formModelDetailedSummary != null)
            {
                m_formModelDetailedSummary.Dispose();
            }
            m_formModelDetailedSummary = null;
            
            base.Dispose();
        }

        #endregion

        #region Public Functions

        public void ShowReport()
        {
            //Get ReportGeneratorCollection Object for Report
            ReportGeneratorCollection list = new ReportGeneratorCollection();
            //Create reportgenerator object for Project Element Collection Object
            IReportGenerator reportGenerator = CalculationExecutiveSumamryEditorModel.NewReportGenerator(CalculationExecutiveSumamryEditorModel.ElementId);
            // Built from its own element ID, independently of the executive-summary generator
            // above.
            IReportGenerator reportGeneratorGlobalStormEvents = GlobalStormEventsEditorModel.NewReportGenerator(GlobalStormEventsEditorModel.ElementId);
            // Copies the storm-event sections into the executive-summary generator so that one
            // generator carries both, and only that generator goes into the list.
            reportGenerator.ReportSections.AddRange(reportGeneratorGlobalStormEvents.ReportSections);

                //Need to determine if we have User Notifications on the Project Data Element
                ITableEditorModel userNotificationTableEditorModel =
                    NewUserNotificationDetailEditorFormModel().UserNotificationControlModel.UserNotificationEditorModel;
                // The notification section is added only when the notification table has at least
                // one row; with zero rows the report has no notifications table.
                if (userNotificationTableEditorModel.Count > 0)
                {
                    ITableReportSection userNotificationReportSection =
                        new XtraReportVerticalTableSection("UserNotifications",
                                                           TextManager.Current["MelrevikMessages"],
                                                           reportGenerator,
                                                           userNotificationTableEditorModel);
                    userNotificationReportSection.UseGroupHeader = true;
                    userNotificationReportSection.DisplayGroupHeader = true;
                    reportGenerator.ReportSections.Add(userNotificationReportSection);
                }
                // The list holds a single generator; everything else was merged into it above.
                list.Add(reportGenerator);

            reportGenerator.Label = TextManager.Current[this.Name];
            // The using block disposes the report model when ShowReport returns, whether or not
            // the run succeeded.
            using (XtraGenericReportModel report = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, list))
            {
                // Page breaks between sections are turned off so the merged sections run on
                // continuously.
                report.UsePageBreak = false;
                list.Label = TextManager.Current["ContinuitySummaryViewerForm"];
                EyeCandyProgressForm formProgress = new EyeCandyProgressForm(report, ApplicationModel.UserInterface.OwnerWindow);
                
                try
                {
                    // Run report
                    bool successfulRun = report.RunReport();
                    // A run that returns false leaves the report unopened, with no message shown
                    // here.
                    if (successfulRun)
                    {
                        report.OpenReport();
                    }
                }
                catch
                {
                    // Passing reports out so unfortunately if a report fails we need to recover
                    FormManager.Current.CloseAll();
                }
            } //using(XtraGenericReportModel r...
        }



        /// <summary>
        /// Returns a new form model on each call, built over the current project's notification
        /// manager, with HandleUNProcessing as its processing callback.
        /// </summary>
        public UserNotificationDetailEditorFormModel NewUserNotificationDetailEditorFormModel()
        {
            IUserNotificationManager unMgr =
                DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager;
            
            StandardUserNotificationUserControlModel userNotificationUCModel =
                new StandardUserNotificationUserControlModel(DomainApplicationModel, unMgr, null);
            
            UserNotificationDetailEditorFormModel userNotificationConflictDetailFormModel =
                new UserNotificationDetailEditorFormModel(userNotificationUCModel, unMgr, new ProcessUserNotificationsDelegate(HandleUNProcessing));
            // Passes on the delegate given to this form model's constructor, so zoom requests from
            // notifications reach the caller.
            userNotificationConflictDetailFormModel.ZoomToDelegate = ZoomToDelegate;
            return userNotificationConflictDetailFormModel;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Built once from the scenario that is active on first access; a later change of active
        /// scenario is not picked up until Dispose clears the cache.
        /// </summary>
        public ConvexCalculationExecutiveSummaryEditorModel CalculationExecutiveSumamryEditorModel
        {
            get
            {
                if (m_editorModelExecutiveSummary == null)
                {
                    m_editorModelExecutiveSummary = new ConvexCalculationExecutiveSummaryEditorModel(
                        ActiveScenarioID, DomainDataSet.ScenarioManager,
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ModelingElementEventChannel,
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
                }

                return m_editorModelExecutiveSummary;
            }
        }

        /// <summary>
        /// Built once for the RainfallRunoff alternative of the scenario active on first access;
        /// like the executive-summary model, it stays bound to that alternative until Dispose.
        /// </summary>
        public ConvexGlobalStormEventsCalcExecSummaryEditorModel GlobalStormEventsEditorModel
        {
            get
            {
                if (m_editorModelGlobalStormEvents == null)
                {
                    m_editorModelGlobalStormEvents = new ConvexGlobalStormEventsCalcExecSummaryEditorModel(
                        ActiveRainfallRunoffAlternativeID, DomainDataSet.AlternativeManager("RainfallRunoff"),
                        DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                        DomainApplicationModel.ModelingElementEventChannel, 
                        DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
                        (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
                }

                return m_editorModelGlobalStormEvents;
            }
        }

        /// <summary>
        /// Created on first access with the application model only, then cached like the editor
        /// models.
        /// </summary>
        public ConvexCalculationDetailedSummaryFormModel CalculationDetailedSummaryFormModel
        {
            get
            {
                if (m_formModelDetailedSummary == null)
                {
                    m_formModelDetailedSummary = new ConvexCalculationDetailedSummaryFormModel(DomainApplicationModel);
                }
                return m_formModelDetailedSummary;
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Process user notifications 
        /// </summary>
        private IList HandleUNProcessing(int elementId, int aintScenarioId, int aintTimeStepIndex, 
            INumericalEngine aengine, string messageKey)
        {
            // Each call returns a new empty list, so notification processing through this callback
            // yields no messages.
            IList messages = new ArrayList();
            return messages;
        }
        #endregion
    }
}
