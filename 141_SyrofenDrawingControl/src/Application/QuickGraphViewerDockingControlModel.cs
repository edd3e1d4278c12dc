/*
 * Backs the quick graph viewer docking panel. The graph viewer form model and the scenario
 * animation options model are built through delegates passed to the constructor. Opening a project
 * creates the viewer model if none exists. A change to a different open project rebuilds the
 * viewer model and republishes that project's stored selection when it is still valid.
 * IsSteadyState reports whether the active scenario's results hold exactly one time step. Dispose
 * releases the viewer model.
 */
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Reporting;

namespace Syrofen.Drawing.Control.Application
{
    public class QuickGraphViewerDockingControlModel : SyrofenDockingUserControlModel
    {
        public QuickGraphViewerDockingControlModel(IDomainApplicationModel amodel, GraphicalParentFormUIModelBase parentFormUIModel, GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate quickGraphViewerFormModelDelegate, GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate)
            : base("QuickGraphViewerDockingControlModel", amodel)
        {
            this.ParentFormUIModel = parentFormUIModel;
            this.QuickGraphViewerFormModelDelegate = quickGraphViewerFormModelDelegate;
            this.NewScenarioAnimationOptionsControlModelDelegate = newScenarioAnimationOptionsControlModelDelegate;
        }

        #region SyrofenUserControlModelBase Members
        public override void Dispose()
        {
            if (this.QuickGraphViewerFormModel != null)
                this.QuickGraphViewerFormModel.Dispose();
            // The reference is cleared after disposal so a disposed viewer model is not kept or
            // disposed twice.
            this.QuickGraphViewerFormModel = null;

            base.Dispose();
        } 
        #endregion


        public GraphicalParentFormUIModelBase ParentFormUIModel { get; private set; }

        public QuickGraphViewerFormModelBase QuickGraphViewerFormModel { get; private set; }
        public GraphicalParentFormUIModelBase.NewGraphViewerFormModelDelegate QuickGraphViewerFormModelDelegate { get; private set; }
        public GraphicalParentFormUIModelBase.NewScenarioAnimationOptionsControlModelDelegate NewScenarioAnimationOptionsControlModelDelegate { get; private set; }

        public ScenarioEventChannel ScenarioEventChannel
        {
            get { return DomainApplicationModel.ScenarioEventChannel; }
        }

        public ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
        {
            get 
            {
                // The delegate is called on every read, so whether callers get the same instance
                // each time depends entirely on the delegate.
                return NewScenarioAnimationOptionsControlModelDelegate();
            }
        }

        public SupportElementEventChannel SupportEventChannel
        {
            get { return DomainApplicationModel.SupportElementEventChannel; }
        }
        
        /// <summary>
        /// Walks from the current project to its data set, then the active scenario, then the
        /// result manager for the main numerical engine type. The result is true only when results
        /// exist and exactly one time step is reported. For example, steps {0} give true, while {0,
        /// 1, 2} or no results give false.
        /// </summary>
        public bool IsSteadyState()
        {
            IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            IDomainDataSet domainDataSet = domainProject.DomainDataSet;
            // The scenario is looked up by the active scenario ID and cast with as.
            IScenario scenario = domainDataSet.ScenarioManager.Element(domainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            IResultManager resultManager = scenario.ResultManager(domainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            if (resultManager.HasResults)
            {
                double[] resultTimesteps = resultManager.TimeSteps(TimeUnit.md);
                if (resultTimesteps.Length == 1)
                    return true;
                
            }
            return  false;
        }

        #region Base Overrides
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            return null;
        }
        public override void HandleProjectOpened(ProjectEventArgs e)
        {
            if (QuickGraphViewerFormModel == null)
            {
                // The viewer model is built only once, so later opens keep the existing one. It
                // starts from a graph element with ID 0 and an empty request table. The as cast
                // yields null if the delegate returns another type.
                QuickGraphViewerFormModel = QuickGraphViewerFormModelDelegate(new GraphElement(0, ((ProjectBase)e.Project).GraphElementManager, e.Project.NumericPresentationManager, ((IDomainProject)e.Project).DomainDataSet), new GraphRequestedEventArgs(new Hashtable())) as QuickGraphViewerFormModelBase;
            }
        }

        public override void HandleProjectChanged(ProjectEventArgs e)
        {
            // Skipped for a null project, one that is not open, or the project this panel is
            // already associated with.
            if ((e.Project != null) && e.Project.IsOpen && (!(e.Project == AssociatedProject)))
            {
                QuickGraphViewerFormModel = QuickGraphViewerFormModelDelegate(new GraphElement(0, ((ProjectBase)e.Project).GraphElementManager, e.Project.NumericPresentationManager, ((IDomainProject)e.Project).DomainDataSet), new GraphRequestedEventArgs(new Hashtable())) as QuickGraphViewerFormModelBase;
                GraphicalDomainProjectBase currentProject = e.Project as GraphicalDomainProjectBase;

                // The project's remembered selection is read so it can be restored for the new
                // viewer.
                int selectedElementTypeId = currentProject.SelectedElementTypeId;
                int selectedElementId = currentProject.SelectedElementId;

                // Both IDs must be positive and the element must still exist in the data set
                // before it is used.
                if ((selectedElementTypeId > 0) && (selectedElementId > 0) && (((IDomainProject)e.Project).DomainDataSet.Exists(selectedElementId)))
                {
                    // The element's current type must match the stored type, so a reused ID on a
                    // different element type is not selected.
                    if (((IDomainProject)e.Project).DomainDataSet.DomainElementTypeID(selectedElementId) == selectedElementTypeId)
                    {
                        SelectionSetItemCollection selectionSet = new SelectionSetItemCollection();
                        selectionSet.Add(new SelectionSetItem(selectedElementTypeId, new HmIDCollection(selectedElementId)));
                        // Publishes a one-item selection through the domain selection channel, the
                        // same route other selection changes take.
                        DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(selectionSet);
                    }
                }
            }
        }

        /// <summary>
        /// Closing a project does nothing here. The viewer model stays until it is replaced or the
        /// panel is disposed.
        /// </summary>
        public override void HandleProjectClosed(ProjectEventArgs e)
        {            
        } 
        #endregion

        public GraphElement NewGraphElement()
        {
            // The explicit cast throws InvalidCastException if the current project is not a
            // GraphicalDomainProjectBase.
            GraphicalDomainProjectBase currentProject = (GraphicalDomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject;
            return new GraphElement(0, currentProject.GraphElementManager, currentProject.NumericPresentationManager, currentProject.DomainDataSet);
        }

    }
}
