/*
 * Backs the time-series form: it lazily owns the tree control model, builds reports for the editor
 * model behind the selected tree node, and creates single-pick selections against the current
 * domain project. It also pairs application-change notifications with enabling or disabling the
 * application's owner window during grid entry. LaunchReport relies on the tree having a selected
 * node, because it reads CurrentEditorModel from the tree control model.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Application
{
    public class TimeSeriesFormModel : SyrofenFormModel
    {
        #region Constructors

        /// <summary>
        /// The feature manager is only stored here and exposed through FeatureManager.
        /// </summary>
        public TimeSeriesFormModel(IApplicationModel applicationModel, IFeatureManager featureManager) : base("TimeSeriesFormModel", applicationModel)
        {
            m_featureManager = featureManager;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds one report generator for the selected element, runs the report and opens it only
        /// if RunReport returns true. The current editor model must implement IReportEditorModelEx,
        /// or the cast throws.
        /// </summary>
        public void LaunchReport(object owner)
        {
            var currentEditorModel = TimeSeriesTreeControlModel.CurrentEditorModel;
            var reportGenerators = new ReportGeneratorCollection(1);
            reportGenerators.Add(((IReportEditorModelEx)currentEditorModel).NewReportGenerator(currentEditorModel.ElementId));

            using (var reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators))
            {
                // The progress form is created with the report model and owner, but no reference
                // to it is kept here.
                new EyeCandyProgressForm(reportModel, owner);

                try
                {
                    if (reportModel.RunReport())
                        reportModel.OpenReport();
                }
                finally
                {
                    // Runs whether or not the report succeeds or throws, so every form known to
                    // FormManager.Current is closed after the report attempt.
                    FormManager.Current.CloseAll();
                }
            }
        }

        /// <summary>
        /// Binds the pick to the current project's domain data set and to the given editor model,
        /// element id and element type id.
        /// </summary>
        public ISinglePick NewSinglePick(IDomainElementEditorModel editorModel, int id, int domainElementTypeID)
        {
            return new SelectionSinglePick(((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet,
                                           editorModel, "TimeSeries_DomainElementID", id, domainElementTypeID);
        }

        /// <summary>
        /// Sends FlexGridEntryEnded and then re-enables the owner window, reversing the steps in
        /// UnLock.
        /// </summary>
        public void Lock()
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.FlexGridEntryEnded);
            FormLibrary.EnableOwnerWindow(DomainApplicationModel.UserInterface.OwnerWindow);
        }

        /// <summary>
        /// Sends FlexGridEntryBegan and then disables the owner window, so the owner stays inactive
        /// until Lock or EnableParent runs.
        /// </summary>
        public void UnLock()
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.FlexGridEntryBegan);
            FormLibrary.DisableOwnerWindow(DomainApplicationModel.UserInterface.OwnerWindow);
        }

        /// <summary>
        /// Re-enables the owner window without sending any application-change notification.
        /// </summary>
        public void EnableParent()
        {
            FormLibrary.EnableOwnerWindow(DomainApplicationModel.UserInterface.OwnerWindow);
        }

        #endregion Methods

        #region Properties

        public override string HelpId => "40018";


        /// <summary>
        /// Created on first access and then reused, so every caller shares one tree control model.
        /// </summary>
        public TimeSeriesTreeControlModel TimeSeriesTreeControlModel => m_TimeSeriesTreeControlModel ?? (m_TimeSeriesTreeControlModel = NewTimeSeriesTreeControlModel());

        public IFeatureManager FeatureManager => m_featureManager;

        public object OwnerWindow => ApplicationModel.UserInterface.OwnerWindow;

        #endregion Properties

        #region Privates

        private TimeSeriesTreeControlModel NewTimeSeriesTreeControlModel()
        {
            return new TimeSeriesTreeControlModel(DomainApplicationModel);
        }

        #endregion Privates

        #region Private Fields

        private TimeSeriesTreeControlModel m_TimeSeriesTreeControlModel;
        private IFeatureManager m_featureManager;

        #endregion Private Fields
    }
}
