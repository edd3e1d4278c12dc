/*
 * View model behind a compute center docking panel. It forwards scenario switches, computes,
 * validation, calculation summaries, batch runs and property editors for the current project's
 * active scenario. The work itself is done by drawing library calls, event channels, action
 * factories and editor model factories reached through the application model. Every call reads the
 * current project afresh through the private DomainProject property, so this class keeps no
 * project state of its own. Several members cast the application model to concrete types and rely
 * on it being those types.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Drawing.Control.Library;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Reporting;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Application
{
	#region ComputeCenterUserControlModel class

	public sealed class ComputeCenterUserControlModel : SyrofenDockingUserControlModel
	{		
		#region Constructors
		public ComputeCenterUserControlModel(string astringName, IDomainApplicationModel amodel)
			: base(astringName, amodel)
		{
		} 
		#endregion

		#region Event Handling
		/// <summary>
		/// The three project handlers are left empty because this model reads the project when each
		/// member is called rather than tracking it through these events.
		/// </summary>
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
		} 

		public override void HandleProjectChanged(ProjectEventArgs e)
		{
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
		}
		#endregion

		#region Public methods

		public void DoScenarioChange(int scenarioID)
		{
			// The switch itself is done by the drawing library; this method only gathers the
			// project, feature manager, event channel and owner window it needs.
			DrawingLibrary.DoScenarioChange(DomainProject, 
				MappingApplicationModel.FeatureManager,
				DomainApplicationModel.ScenarioEventChannel,
				ApplicationModel.UserInterface.OwnerWindow,
				scenarioID);
		}

		public void ShowDockingManager(DockingManagerType dockingManagerType)
		{
			// Raises a request on the event channel rather than showing anything here, so
			// whichever listener handles the request does the showing.
			DomainApplicationModel.ShowDockingManagerRequestedEventChannel.NotifyShowDockingManagerRequested(DomainProject, dockingManagerType, 0);
		}

		public IList GetScenarioList(int excludedId)
		{
			return DrawingLibrary.GetScenarioList(DomainProject, excludedId);
		}
		#endregion

		#region Methods that were originally SVSessionModel methods

		public override Syrofen.Framework.Adapting.IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// Both casts must hold, to DomainApplicationModel and to SyrofenEditorModelFactory, or
			// an InvalidCastException is thrown; the active scenario ID is read at call time.
			return ((SyrofenEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewScenarioPropertyEditorModel(DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		public void OpenCalculationSummary()
		{   
            // The action is built for whichever scenario is active right now and run at once;
            // nothing is cached between calls.
            ActionBase<bool, IQueryApplicationState> openEngineCalculationSummary = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenActiveEngineCalculationSummaryAction(DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
            openEngineCalculationSummary.Execute();
		}

		public void QuickCompute()
		{
			// Nothing is computed here: listeners on the scenario channel react to the
			// ActivelyCalculateScenario change and run the calculation, with this model as sender.
			DomainApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.ActivelyCalculateScenario, DomainProject.ScenarioManager.ActiveScenarioID);
		}

		public void Validate()
		{
            ActionBase<bool, IQueryApplicationState> validateAction = DomainApplicationModel.GetActionFactory<GraphicalActionFactory>().GetValidateAction(DomainProject.ScenarioManager.ActiveScenarioID);
            validateAction.Execute();			
		}

		#endregion

        public BatchRunEditorFormModel NewBatchRunFormModel(BatchRunType atypeBatchRun, int aintSelectedId)
        {
            // Requires the application model to be a GraphicalApplicationModel; the direct cast
            // throws otherwise.
            return ((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory.NewBatchRunEditorFormModel(atypeBatchRun, aintSelectedId);
        }

        public Syrofen.Framework.Adapting.IPropertyGridEditorModel NewComputeCenterPropertyGridEditorModel()
		{
			return ((GraphicalEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewComputeCenterCalculationOptionsPropertyGridEditorModel();
		}


		public Syrofen.Framework.Adapting.IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel()
		{
			return ((SyrofenEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewComputeCenterScenarioPropertyGridEditorModel(DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

        public bool HasChildren()
        {
            IScenario scenario = DomainProject.DomainDataSet.ScenarioManager.Element(DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            // True when the active scenario has at least one child scenario.
            return scenario.Children().Count > 0;
        }

        public int ActiveScenarioID 
        {
            get { return DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID; }
        }

		public bool SupportsBatchRun
		{
			get	{ return MappingApplicationModel.SupportsBatchRun; }
		}
	
		public ScenarioEventChannel ScenarioEventChannel
		{
			get { return DomainApplicationModel.ScenarioEventChannel; }
		}
		
		public bool SupportsFireFlowFlushing 
		{ 
			get 
			{ 
				// The order of the checks matters: null first, then IsOpen, so the data set is
				// only read for an open project, and the result is false when no project is
				// loaded.
				return
					this.DomainProject != null 
					&& DomainProject.IsOpen 
					&& DomainProject.DomainDataSet.DomainDataSetType().AlternativeTypeExists("FireFlow"); 
			}
		}

		public ModelingElementEventChannel ModelingElementEventChannel
		{
			get { return DomainApplicationModel.ModelingElementEventChannel; }
		}

		public bool SupportsEPS
		{
			get { return MappingApplicationModel.SupportsEPS; }
        }

        #region Private properties

        private IDomainProject DomainProject
        {
            get
            {
                // Yields null when there is no current project or it is not an IDomainProject;
                // apart from SupportsFireFlowFlushing, members use the result without checking it.
                return ProjectApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        private IMappingApplicationModel MappingApplicationModel
        {
            get
            {
                // Yields null when the application model does not implement
                // IMappingApplicationModel.
                return DomainApplicationModel as IMappingApplicationModel;
            }            
        } 
        #endregion
    }

	#endregion
}
