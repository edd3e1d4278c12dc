/*
 * Drives the pressure calculation summary panel for one pressure subnetwork. It holds a results
 * summary list, trials, info and status message lists and a fire flow statistics list, each
 * created lazily on first access from the assigned project and the subnetwork id. Project and
 * scenario events are forwarded to these child models, and ResetEditorModel disposes and drops
 * them so that later access rebuilds them against the current scenario. Copy joins the summary,
 * trials and status texts. HandleZoomToElement is handed to the message and fire flow lists as
 * their callback to select and center an element on the map.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Scenarios;
using Syrofen.Domain.ModelingObjects.Water;
using DevExpress.XtraReports.UI;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Reporting.Presentation.Forms;


namespace Syrofen.Water.Forms.Application.Scenarios
{
	/// <summary>
	/// Class that acts as a model for Pressure Calculation Summary User Interface.
	/// </summary>
	public class PressureCalculationResultsSummaryUserControlModel : SyrofenUserControlModel
	{

        #region Private Members

        /// <summary>
        /// Child list models, each created by its property on first access; Dispose and
        /// ResetEditorModel dispose the summary, trials, info and status models and set them back
        /// to null.
        /// </summary>
        private Syrofen.Water.Forms.EditorModel.Scenarios.PressureCalculationResultsSummaryListViewEditorModel m_PressureCalcSummaryEditorModel;

		private Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsInfoMessagesListViewEditorModel m_listViewInfoMessages;
		private Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsStatusMessagesListViewEditorModel m_listViewStatusMessages;
		private Syrofen.Water.Forms.EditorModel.Scenarios.TrialsListViewEditorModel m_listViewTrials;
		private Syrofen.Water.Forms.EditorModel.Scenarios.FireFlowStatisticsListViewEditorModel m_listViewFireFlow;

        /// <summary>
        /// Project the child models are built from; replaced on open or change events and cleared
        /// on close.
        /// </summary>
        IProject m_project;
        /// <summary>
        /// The default of -1 means no subnetwork, for which GetCurrentScenarioTimeSteps returns no
        /// time steps; the constructor overwrites it.
        /// </summary>
        private int m_intPressureSubnetworkID = -1;

		//userControl Logic
		private IFeatureTransactionManager m_featureTransactionManager;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aapplicationModel"></param>
		/// <param name="subnetworkID"></param>
        /// <param name="project"></param>
		/// <param name="featureTransactionManager"></param>
		public PressureCalculationResultsSummaryUserControlModel(IApplicationModel aapplicationModel, int subnetworkID, IProject project, IFeatureTransactionManager featureTransactionManager)
			: base("PressureCalculationResultsSummaryUserControlModel", aapplicationModel)
		{
            m_project = project;
            m_intPressureSubnetworkID = subnetworkID;
			m_featureTransactionManager = featureTransactionManager;
		}

		#region Public Methods

        /// <summary>
        /// The field is set before ResetEditorModel so that the summary model it rebuilds reads the
        /// new id through PressureSubnetworkID; the other lists pick it up when they are next
        /// accessed.
        /// </summary>
        public void SetPressureSubnetworkID(int pressureSubnetworkID)
        {
            m_intPressureSubnetworkID = pressureSubnetworkID;
            ResetEditorModel(((IDomainProject)AssignedProject).ScenarioManager.ActiveScenarioID, PressureSubnetworkID);
        }

		/// <summary>
		/// Passes the subnetwork id given here, not the stored one, together with the feature
		/// transaction manager.
		/// </summary>
		public virtual PressureCalculationResultsSummaryGraphViewFormModel NewPressureCalculationResultsSummaryGraphViewFormModel(int subnetworkID )
		{
			return new PressureCalculationResultsSummaryGraphViewFormModel(this.DomainApplicationModel, FeatureTransactionManager, subnetworkID);
		}


		/// <summary>
		/// Reading FireFlowStatisticsListViewEditorModel creates it from the assigned project if
		/// needed; when it reports a different project, a changed event for the assigned project is
		/// raised locally so the existing child models refresh.
		/// </summary>
		public void CheckCurrentProject()
		{
                if (!FireFlowStatisticsListViewEditorModel.IsAssociatedProject(AssignedProject))
                {
				    ProjectEventArgs e = new ProjectEventArgs(AssignedProject);
				    HandleProjectChanged(e);
			    }
		}

		/// <summary>
		/// Delegates to the fire flow list model, creating it first if needed.
		/// </summary>
		public bool GetIsScenarioFireFlow(int scenarioID)
		{
			return FireFlowStatisticsListViewEditorModel.GetIsScenarioFireFlow(scenarioID);
		}

		/// <summary>
		/// Registers three progress tasks first, then appends the summary, trials and status
		/// message texts in that order, separated by CRLF, and marks the indicator done; texts "A",
		/// "B" and "C" give "A\r\nB\r\nC". Each getter creates its model if needed, so copying also
		/// works right after a reset.
		/// </summary>
		public string Copy(IProgressIndicator progressIndicator)
		{
			progressIndicator.AddTask(TextManager.Current["Copy_CalculationResults"]);
			progressIndicator.AddTask(TextManager.Current["Copy_Trials"]);
			progressIndicator.AddTask(TextManager.Current["Copy_StatusMessages"]);

			string copyString = string.Empty;
            copyString += PressureCalcSummaryEditorModel.Copy(progressIndicator);
			copyString += "\r\n";
			copyString += TrialsListViewEditorModel.Copy(progressIndicator);
			copyString += "\r\n";
			copyString += StatusMessagesListViewEditorModel.Copy(progressIndicator);

			progressIndicator.Done();
			return copyString;
		}

		/// <summary>
		/// Same order as ResetEditorModel (summary, trials, info, status), and the base class is
		/// disposed last.
		/// </summary>
		public override void Dispose()
		{
			if (m_PressureCalcSummaryEditorModel != null)
				m_PressureCalcSummaryEditorModel.Dispose();

            m_PressureCalcSummaryEditorModel = null;

			if (m_listViewTrials != null)
				m_listViewTrials.Dispose();

			m_listViewTrials = null;

			if (m_listViewInfoMessages != null)
				m_listViewInfoMessages.Dispose();

			m_listViewInfoMessages = null;

			if (m_listViewStatusMessages != null)
				m_listViewStatusMessages.Dispose();

			m_listViewStatusMessages = null;

			base.Dispose();
		}

		/// <summary>
		/// The scenario id comes from the summary model rather than from the project, and that
		/// scenario's label is formatted into the CalculationSummaryReportForm text used as the
		/// report title.
		/// </summary>
		public PressureCalculationResultsSummaryReportFormModel NewReportFormModel(IGraphModel graphModel, MeasureStringDelegate measureStringDelegate)
		{
            int activeScenarioId = PressureCalcSummaryEditorModel.ActiveScenarioId;
			string scenario = ((IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId)).Label;

			return new PressureCalculationResultsSummaryReportFormModel(this.DomainApplicationModel, PressureCalcSummaryEditorModel, TextManager.Current["CalculationSummaryReportForm", scenario], graphModel, measureStringDelegate, activeScenarioId);
		}

		/// <summary>
		/// Disposes and drops the four child list models. A new summary model is built at once only
		/// for a positive scenario id, while trials and message lists are rebuilt lazily on next
		/// access; with scenarioId 0 the summary field stays null until
		/// PressureCalcSummaryEditorModel is next read.
		/// </summary>
		public void ResetEditorModel(int scenarioId, int pressureSubnetworkID)
		{
			if (m_PressureCalcSummaryEditorModel != null)
                m_PressureCalcSummaryEditorModel.Dispose();

            m_PressureCalcSummaryEditorModel = null;

			if (m_listViewTrials != null)
				m_listViewTrials.Dispose();

			m_listViewTrials = null;

			if (m_listViewInfoMessages != null)
				m_listViewInfoMessages.Dispose();

			m_listViewInfoMessages = null;

			if (m_listViewStatusMessages != null)
				m_listViewStatusMessages.Dispose();
   
			m_listViewStatusMessages = null;

			if (scenarioId > 0)
			{
                m_PressureCalcSummaryEditorModel = NewPressureCalculationResultsSummaryListViewEditorModel();
			}
		}

		/// <summary>
		/// Uses the lazy properties, so each of the four child models is created here if it did not
		/// exist yet, and then receives the event.
		/// </summary>
		public void HandleProjectOpened(ProjectEventArgs e)
		{
			m_project = e.Project;

            PressureCalcSummaryEditorModel.HandleProjectOpened(e);
			TrialsListViewEditorModel.HandleProjectOpened(e);
			InfoMessagesListViewEditorModel.HandleProjectOpened(e);
			StatusMessagesListViewEditorModel.HandleProjectOpened(e);
		}

		public void HandleProjectChanged(ProjectEventArgs e)
		{
			// The assigned project is replaced only when the event carries a different one or none
			// is assigned yet.
			if (e.Project != AssignedProject || AssignedProject == null)
			{
				m_project = e.Project;
			}

            // Checks the fields rather than the properties, so a change event never creates child
            // models that do not exist yet.
            if (m_PressureCalcSummaryEditorModel != null)
            {
                PressureCalcSummaryEditorModel.HandleProjectChanged(e);
            }

			if (m_listViewTrials != null)
				TrialsListViewEditorModel.HandleProjectChanged(e);

			if (m_listViewInfoMessages != null)
				InfoMessagesListViewEditorModel.HandleProjectChanged(e);

			if (m_listViewStatusMessages != null)
				StatusMessagesListViewEditorModel.HandleProjectChanged(e);
		}

		public void HandleProjectClosed(ProjectEventArgs e)
		{
			// Cleared first; child models that exist are then told of the close, and missing ones
			// are not created.
			m_project = null;

            if (m_PressureCalcSummaryEditorModel != null)
            {
                PressureCalcSummaryEditorModel.HandleProjectClosed(e);
            }

			if (m_listViewTrials != null)
				TrialsListViewEditorModel.HandleProjectClosed(e);

			if (m_listViewInfoMessages != null)
				InfoMessagesListViewEditorModel.HandleProjectClosed(e);

			if (m_listViewStatusMessages != null)
				StatusMessagesListViewEditorModel.HandleProjectClosed(e);
		}

		/// <summary>
		/// Only the summary model hears of scenario changes, and reading the property creates it if
		/// needed.
		/// </summary>
		public void HandleScenarioChanged(ScenarioChangedEventArgs e)
		{
			PressureCalcSummaryEditorModel.HandleScenarioChanged(e);
		}

		#endregion

		#region Properties

		public IProject AssignedProject
		{
			get { return m_project; }
		}

        /// <summary>
        /// Read live from the assigned project's scenario manager each time.
        /// </summary>
        public int ActiveScenarioId
        {
            get { return DomainDataSet.ScenarioManager.ActiveScenarioID; }
        }

        public Syrofen.Water.Forms.EditorModel.Scenarios.PressureCalculationResultsSummaryListViewEditorModel PressureCalcSummaryEditorModel
        {
            get
            {
                // Recreated here after ResetEditorModel or Dispose has set the field to null.
                if (m_PressureCalcSummaryEditorModel == null)
                {
                    m_PressureCalcSummaryEditorModel = NewPressureCalculationResultsSummaryListViewEditorModel();
                }
                return m_PressureCalcSummaryEditorModel;
            }
        }

		public object OwnerWindow
		{
			get
			{
				return DomainApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public Syrofen.Water.Forms.EditorModel.Scenarios.FireFlowStatisticsListViewEditorModel FireFlowStatisticsListViewEditorModel
		{
			get
			{
				if (m_listViewFireFlow == null)
				{
					// Built from the assigned project and subnetwork id on first access, with
					// HandleZoomToElement as its zoom callback.
					m_listViewFireFlow = new Syrofen.Water.Forms.EditorModel.Scenarios.FireFlowStatisticsListViewEditorModel(new FireFlowStatisticsElementManager(), AssignedProject.NumericPresentationManager, DomainDataSet, new UserNotificationManager(DomainApplicationModel.ProjectManager, AssignedProject), PressureSubnetworkID, new ZoomToElementHandler(HandleZoomToElement));
				}

				return m_listViewFireFlow;
			}
		}

		public Syrofen.Water.Forms.EditorModel.Scenarios.TrialsListViewEditorModel TrialsListViewEditorModel
		{
			get
			{
				if (m_listViewTrials == null)
				{
					m_listViewTrials = NewTrialsListViewEditorModel();
				}

				return m_listViewTrials;
			}
		}

		public Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsInfoMessagesListViewEditorModel InfoMessagesListViewEditorModel
		{
			get
			{
				if (m_listViewInfoMessages == null)
				{
					m_listViewInfoMessages = NewCalculationResultsInfoMessagesListViewEditorModel();
				}

				return m_listViewInfoMessages;
			}
		}

		public Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsStatusMessagesListViewEditorModel StatusMessagesListViewEditorModel
		{
			get
			{
				if (m_listViewStatusMessages == null)
				{
					m_listViewStatusMessages = NewCalculationResultsStatusMessagesListViewEditorModel();
				}
	
				return m_listViewStatusMessages;
			}
		}

        public ActiveSelectionEventChannel ActiveSelectionEventChannel
        {
            get { return DomainApplicationModel.ActiveSelectionEventChannel; }
        }

        public ScenarioEventChannel ScenarioEventChannel
        {
            get { return DomainApplicationModel.ScenarioEventChannel; }
        }

        public IProjectEventChannel ProjectEventChannel
		{
            get { return DomainApplicationModel.ProjectManager; }
		}

        /// <summary>
        /// False while a test unit is running, when the project is not open, or when its
        /// ProjectSize enum value is 3 or less; true otherwise.
        /// </summary>
        public bool ShouldAnimate
        {
            get { return !(TestUnitPermission.IsTestUnitRunning() || !AssignedProject.IsOpen || (int)AssignedProject.ProjectSize <= 3); }
        }

        public int PressureSubnetworkID
        {
            get { return m_intPressureSubnetworkID; }
        }

		#endregion

		#region Protected Methods

        protected IDomainDataSet DomainDataSet
        {
            get { return ((IDomainProject)AssignedProject).DomainDataSet; }
        }

        /// <summary>
        /// The active scenario's engine type name for HmiScenarioResultRecord picks the numerical
        /// engine whose result connection supplies the subnetwork time steps.
        /// </summary>
        protected virtual string NumericalEngineTypeName
        {
            get
            {
                IDomainProject project = AssignedProject as IDomainProject;
                return ((IScenario)project.ScenarioManager.Element(project.ScenarioManager.ActiveScenarioID)).GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            }
        }

		protected IFeatureTransactionManager FeatureTransactionManager
		{
			get { return m_featureTransactionManager; }
		}
        /// <summary>
        /// Time steps are gathered first and passed to the TimeStepElementListManager for the
        /// active scenario; with no active scenario or no subnetwork it receives an empty array.
        /// </summary>
        protected virtual Syrofen.Water.Forms.EditorModel.Scenarios.PressureCalculationResultsSummaryListViewEditorModel NewPressureCalculationResultsSummaryListViewEditorModel()
        {
            double[] scenarioTimeSteps = GetCurrentScenarioTimeSteps();
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;

            return new Syrofen.Water.Forms.EditorModel.Scenarios.PressureCalculationResultsSummaryListViewEditorModel(activeScenarioId, DomainApplicationModel, new TimeStepElementListManager(scenarioTimeSteps, activeScenarioId, scenarioManager, true), "PressureCalculationResultsSummaryListViewEditorModel", AssignedProject.NumericPresentationManager, scenarioManager, PressureSubnetworkID);
        }
        

		protected virtual Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsInfoMessagesListViewEditorModel NewCalculationResultsInfoMessagesListViewEditorModel()
		{
			return new Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsInfoMessagesListViewEditorModel(new CalculationResultsMessageElementManager(), AssignedProject.NumericPresentationManager, DomainDataSet, new UserNotificationManager(DomainApplicationModel.ProjectManager, AssignedProject), PressureSubnetworkID, new ZoomToElementHandler(HandleZoomToElement));
		}

		protected virtual Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsStatusMessagesListViewEditorModel NewCalculationResultsStatusMessagesListViewEditorModel()
		{
			return new Syrofen.Water.Forms.EditorModel.Scenarios.CalculationResultsStatusMessagesListViewEditorModel(new CalculationResultsMessageElementManager(), AssignedProject.NumericPresentationManager, DomainDataSet, new UserNotificationManager(DomainApplicationModel.ProjectManager, AssignedProject), PressureSubnetworkID, new ZoomToElementHandler(HandleZoomToElement));
		}

		protected virtual Syrofen.Water.Forms.EditorModel.Scenarios.TrialsListViewEditorModel NewTrialsListViewEditorModel()
		{
			return new Syrofen.Water.Forms.EditorModel.Scenarios.TrialsListViewEditorModel(new TrialElementManager(), AssignedProject.NumericPresentationManager, DomainDataSet, PressureSubnetworkID);
		}

        /// <summary>
        /// Returns an empty array when there is no active scenario (id 0 or below) or no subnetwork
        /// (id below 0). With scenario 5 and subnetwork 2, it casts the engine's result connection
        /// to ITranslatingTimeStepsResultDataConnection and asks it for the steps of subnetwork 2
        /// in scenario 5.
        /// </summary>
        protected double[] GetCurrentScenarioTimeSteps()
        {
            IDomainProject project = AssignedProject as IDomainProject;
            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            double[] scenarioTimeSteps = null;

            if (activeScenarioId > 0)
            {
                IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId);
                if (PressureSubnetworkID > -1)
                {
                    scenarioTimeSteps = ((ITranslatingTimeStepsResultDataConnection)DomainDataSet.NumericalEngine(NumericalEngineTypeName).ResultDataConnection).GetTimeStepsForSubnetworkID(activeScenarioId, PressureSubnetworkID);
                }
                else
                {
                    scenarioTimeSteps = new double[0];
                }
            }
            else
            {
                scenarioTimeSteps = new double[0];
            }

            return scenarioTimeSteps;
        }

        /// <summary>
        /// Works on the project manager's current project rather than the assigned one. An id that
        /// no longer exists shows a warning and stops there. Otherwise the element's domain type
        /// forms a one-item selection set, the map selects it and then centers on it at the current
        /// zoom, so the zoom level is kept.
        /// </summary>
        protected void HandleZoomToElement(int aintElementId)
        {
            IDomainDataSet domainDataSet = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
            if (domainDataSet.Exists(aintElementId) == false)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["PressureCalcSummaryZoomToElementNotExists"], ApplicationDescription.Label);
                return;
            }

            int domainTypeId = domainDataSet.DomainElementTypeID(aintElementId);
            SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
            selectionSetItems.Add(new SelectionSetItem(domainTypeId, new HmIDCollection(aintElementId)));

            IMappingApplicationModel mapModel = DomainApplicationModel as IMappingApplicationModel;
            mapModel.FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, selectionSetItems, true);
            mapModel.FeatureManager.CenterOn(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, domainTypeId, aintElementId, mapModel.FeatureManager.GetCurrentZoom());
        }


		#endregion
	}
}
