/*
 * Abstract model behind a scenario manager control. It sends tree commands, validation,
 * make-current and view-association settings to the current project and the application model. One
 * ScenarioTreeEditorModel is created on demand by NewScenarioTreeEditorModel. That single instance
 * is shared by expand, collapse, validate, make-current and the ScenarioManager property, and
 * Dispose releases it. Actions on the selection cast the selected node's Identifier to an int
 * scenario ID. Subclasses supply the report display and batch-run form creation, and can change
 * whether batch runs and the scenario wizard are supported.
 */
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
	public abstract class ScenarioManagerUserControlModel : SyrofenDockingUserControlModel, IMessageHandler
	{
        /// <summary>
        /// Set once in the constructor, then handed to the tree editor model and to the undoable
        /// make-current action.
        /// </summary>
        private IFeatureTransactionManager m_featureTransactionManager;

        protected IFeatureTransactionManager FeatureTransactionManager
        {
            get { return m_featureTransactionManager; }
        }

        /// <summary>
        /// Tree editor model: null until the first NewScenarioTreeEditorModel call, and set back to
        /// null by Dispose.
        /// </summary>
        private ScenarioTreeEditorModel scenariomodel;

		public abstract void ShowReport();

        protected abstract BatchRunEditorFormModel NewBatchRunEditorFormModel(BatchRunType atypeBatchRun, int aintSelectedId);

        public ScenarioManagerUserControlModel(IDomainApplicationModel application, IFeatureTransactionManager featureTransactionManager)
            : base("ScenarioManagerUserControlModel", application)
		{
            m_featureTransactionManager = featureTransactionManager;
        }

        public void OpenBeSearch()
        {
            ApplicationModel.GetActionFactory<ActionFactory>().GetOpenBeHelpTopicAction(BeHelpTopicType.ScenarioManagement).Execute();
         }

		#region IModeledUserControl Members

        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		public void ExpandAll()
		{
            NewScenarioTreeEditorModel().ExpandAll();
		}

		public void CollapseAll()
		{
            NewScenarioTreeEditorModel().CollapseAll();
		}

		/// <summary>
		/// Builds the tree once, passing the scenario, project and modeling-element channels, the
		/// transaction manager, and SupportsScenarioWizard as it reads at that moment. An override
		/// of SupportsScenarioWizard therefore only takes effect if it applies before this first
		/// call.
		/// </summary>
		public ScenarioTreeEditorModel NewScenarioTreeEditorModel()
		{
			if (scenariomodel == null)
			{
				scenariomodel = new ScenarioTreeEditorModel(null, this, ScenarioEventChannel, ProjectEventChannel,
                    DomainApplicationModel.ModelingElementEventChannel, DomainApplicationModel, FeatureTransactionManager, SupportsScenarioWizard);
            }
			return scenariomodel;
		}

        public IScenarioManager ScenarioManager
		{
			get
			{
                return NewScenarioTreeEditorModel().ScenarioManager;
			}
		}

		/// <summary>
		/// Validates the scenario behind the selected tree node; the node's Identifier is cast to
		/// int, so a node must be selected.
		/// </summary>
		public void Validate()
		{
            ApplicationModel.GetActionFactory<ActionFactory>().GetValidateAction(
              (int)NewScenarioTreeEditorModel().SelectedNodeModel.Identifier).Execute();
        }

		public override void Dispose()
		{
			if (scenariomodel != null)
			{
				scenariomodel.Dispose();
				scenariomodel = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// Public entry point that forwards to the factory method each subclass must supply.
		/// </summary>
		public BatchRunEditorFormModel NewBatchRunFormModel(BatchRunType atypeBatchRun, int aintSelectedId)
		{
            return NewBatchRunEditorFormModel(atypeBatchRun, aintSelectedId);
		}

		/// <summary>
		/// Wraps the switch in an undoable action and runs it through the current project's undo
		/// manager, so making a scenario current can be undone.
		/// </summary>
		public void MakeCurrent()
		{
			int scenarioID = (int)NewScenarioTreeEditorModel().SelectedNodeModel.Identifier;

            UndoableScenarioMakeCurrentAction undoable =
                new UndoableScenarioMakeCurrentAction((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, ScenarioEventChannel, ScenarioManager, scenarioID, FeatureTransactionManager);

            undoable.DoAction(DomainApplicationModel.ProjectManager.CurrentProject.UndoManager);
        }

		public void MakeDirty()
		{
            ((ProjectBase)DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
		}

		public virtual CommandItemCollection GetCustomNewCommands()
		{
            return new CommandItemCollection();
        }
        /// <summary>
        /// True only when the application model is a mapping core model and that model reports
        /// support for scenario comparison.
        /// </summary>
        public bool SupportsScenarioComparison
        {
            get
            {
                return ApplicationModel is IMappingApplicationModelCore 
                    && ((IMappingApplicationModelCore)ApplicationModel).SupportsScenarioComparison;
            }
        }

        /// <summary>
        /// Holds an object for the view; this class only stores and returns it.
        /// </summary>
        public object MeasureStringDelegate
        {
            get { return m_measureStringDelegate; }
            set { m_measureStringDelegate = value; }
        }
        #endregion

        public ScenarioEventChannel ScenarioChannel
        {
            get { return ScenarioEventChannel; }
        }

        private IViewAssociationsScenarioModeManager ViewAssociationsModeManager
        {
            get
            {
                // Null for non-mapping application models. ChangeViewAssociationsScenarioMode then
                // does nothing, while GetViewAssociationsScenarioMode falls back to
                // Synchronized.
                if (ApplicationModel is IMappingApplicationModelCore)
                {
                    return ((IMappingApplicationModelCore)ApplicationModel).ViewAssociationsModeManager;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Ignored when no mode manager is available, which happens for application models that are
        /// not mapping models.
        /// </summary>
        public void ChangeViewAssociationsScenarioMode(ViewAssociationsMode mode)
        {
            if (ViewAssociationsModeManager == null)
            {
                return;
            }
            ViewAssociationsModeManager.ChangeScenarioMode(mode);
        }

        public ViewAssociationsMode GetViewAssociationsScenarioMode()
        {
            if (ViewAssociationsModeManager == null)
            {
                return ViewAssociationsMode.Synchronized;
            }
            return ViewAssociationsModeManager.GetScenarioMode();
        }

        public IViewAssociationsEventChannelBase ViewAssociationsEventChannelBase
        {
            get { return ((DomainApplicationModel)DomainApplicationModel).ViewAssociationsEventChannelBase; }
        }

        public object OwnerWindow
        {
            get { return ApplicationModel.UserInterface.OwnerWindow; }
        }

        /// <summary>
        /// True for Large or Huge project sizes. It reads the tree model field directly, so the
        /// tree must have been created first.
        /// </summary>
        public bool ShouldShowScenarioChangeFeedback
        {
            get 
            {
                ProjectSize size = scenariomodel.ProjectSize;
                
                if (size == ProjectSize.Large
                    || size == ProjectSize.Huge
                    || size == ProjectSize.Huge)
                {
                    return true;
                }
                return false;
            }
        }

        private ScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return ((DomainApplicationModel)ApplicationModel).ScenarioEventChannel;
            }
        }

        /// <summary>
        /// Defaults: batch runs are supported and the scenario wizard is not; subclasses may
        /// override either.
        /// </summary>
        public virtual bool SupportsBatchRun
        {
            get { return true; }
        }

        public virtual bool SupportsScenarioWizard
        {
            get
            {
 	            return false;
            }
        }

        public bool SupportsMultipleViewIndependence
        {
            get { return ApplicationModel.SupportsMultipleViewIndependence; }
        }

        /// <summary>
        /// Accepts a message and does nothing with it.
        /// </summary>
        public void ShowWarning(string astringMessage)
        {
        }
        private object m_measureStringDelegate;
    }
}
