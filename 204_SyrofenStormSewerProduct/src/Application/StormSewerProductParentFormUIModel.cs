/*
 * Acts as the storm sewer product's UI model for the main parent form, layered on
 * StormSewerParentFormUIModelBase. At startup it hands itself and the graphical parent form model
 * to the product's editor factories before the base startup runs, and it configures the FlexTable
 * control after lazy initialization. It also creates new untitled projects, refreshes conduit
 * descriptions and reports whether the active scenario has results. When the test-unit check is
 * on, it swaps in a fresh action factory at startup and skips shutdown and disposal.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

using Syrofen.Calculations.HydrologyAndHydraulics.Domain;

using Syrofen.Reporting.Presentation;

using Syrofen.Reporting;

using Syrofen.ScenarioComparison.Domain; 

using Syrofen.DesignStandards.Forms;

using Syrofen.StormSewer.Application;

using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Support.Actions;



using Syrofen.StormSewerProduct.Application.DockingManagers;


namespace Syrofen.StormSewerProduct.Application
{
	public partial class StormSewerProductParentFormUIModel : StormSewerParentFormUIModelBase
	{
		/// <summary>
		/// Flags stored by SetIsManagingRecentFiles and SetIsManagingRecentDocuments; both start
		/// false until a caller sets them.
		/// </summary>
		private bool m_boolIsManagingRecentFiles = false;
		private bool m_boolIsManagingRecentDocuments = false;

		private StormSewerProductScenarioUserControlModel m_controlModelScenarioManager = null;

		
		private const string SEWERCAD5EXTENSION = ".swr";
		private const string STORMCADEXTENSION = ".stm";
		private const string SWMM5EXTENSION = ".inp";
		private const string MICROSTATION_DGN = ".dgn";
		private const double ENGINEERING_ANNOTATION_HEIGHT_MULTIPLIER = 1.0;
		private const double ENGINEERING_ANNOTATION_VERTICAL_SPACING = 12d;
		private const double ENGINEERING_ANNOTATION_VERTICAL_BOTTOM = 0d;
		private const double ENGINEERING_ANNOTATION_HORIZONTAL_LEFT = 8d;
		private const int GRAPH_MAXSELECTIONSIZEBEFOREWARNING = 10;


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="formModel">Form model containing this UI model.</param>
		/// <param name="isComClient"><see langword="true"/> if the object is a
		///     client of a component object model.</param>
		public StormSewerProductParentFormUIModel(SyrofenParentFormModel formModel, bool isComClient)
			: base(formModel, isComClient)
		{}

		public void SetIsManagingRecentFiles(bool managingRecentFiles)
		{
			m_boolIsManagingRecentFiles = managingRecentFiles;
		}

		public void SetIsManagingRecentDocuments(bool managingRecentDocuments)
		{
			m_boolIsManagingRecentDocuments = managingRecentDocuments;
		}

		/// <summary>
		/// The FlexTable editor type is set only when the base call returns false, and the base
		/// result is returned unchanged either way.
		/// </summary>
		public override bool DoLazyInitialization()
		{
			bool rv =  base.DoLazyInitialization();
			if (rv == false)
			{
				// Note that wasp shouldn't be using this PlatformType property since it will
				// prevent the SWMM5 UI from being fully fleshed out.
	    
				// Specify FlexTable Properties
				PlatformType platform = LayoutController.FeatureManager.PlatformType;
			   
				((FlexTableManagerUserControl)FlexTableProxy.WrappedControl).PipeNodeTableEditorFormType = GetStandAloneFlexTableType();
			}
			return rv;
		}

		public IProject CreateNewProject()
		{
			// Opens a new untitled project with default properties, then returns whatever the
			// parent form model reports as current afterwards.
			ParentFormModel.NewUntitledProject(ProjectProperties.Default);

            return ParentFormModel.CurrentProject;
		}


        public void UpdateConduitDescriptions()
        {
            // Gathers the ID of every conduit element, so the update below covers all conduits
            // rather than a selection.
            IDomainElementManager dataObjectManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            HmIDCollection ids = dataObjectManager.ElementIDs();

            // The ID collection is fetched before the try block, so it is disposed in the finally
            // block even when the action or the notification throws.
            try
            {
                StormSewerProductActionFactory actionFactory =
                    ApplicationModel.GetActionFactory<StormSewerProductActionFactory>();

                // The update action is driven by a synthetic ElementsModified event that lists all
                // conduit IDs.
                actionFactory.GetUpdateConduitDescriptionAction(new DomainElementsChangedEventArgs(
                    (int)DomainElementType.ConduitElementManager, ElementChangeType.ElementsModified, ids, null, CurrentGraphicalProject), true, true, true).Execute();

                // Notify other listeners that descriptions have changed
                HmIDCollection dataObjectIDs = new HmIDCollection();
                // Listeners are told that only the catalog pipe field in the "Physical" group
                // changed, for the same conduit IDs.
                dataObjectIDs.Add(dataObjectManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical").Id);
                ((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel.NotifyElementsModified((int)DomainElementType.ConduitElementManager, ids, dataObjectIDs, CurrentGraphicalProject);
            }
            finally
            {
                DisposeLibrary.SafeDispose<HmIDCollection>(ref ids);
            }
        }

        #region Help
        /// <summary>
        /// Returns a collection of <see cref="DataObjectType"/>s that
        /// support graphical elements within a drawing.
        /// </summary>
        /// <returns>A collection of <see cref="DataObjectType"/>s for
        /// the application.</returns>
        public HmIDCollection GetDomainElementTypeIds()
        {
            return this.DomainElementTypeIds;
        }
        #endregion Helper


        /// <summary>
        /// Closes everything down
        /// </summary>
        public override void CloseParentFormUIModel()
        {
            // While the test-unit check is true, both the base close and Dispose are skipped, so
            // the model stays usable after a close call; otherwise the base close runs before
            // disposal.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                base.CloseParentFormUIModel();
                Dispose();
            }
        }

        public virtual bool HasResults()
        {
            // Looks up the active scenario through the scenario manager and casts it to IScenario,
            // which throws if that element is not a scenario.
            int activeScenarioId = CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)CurrentGraphicalProject.DomainDataSet.ScenarioManager.Element(activeScenarioId);
            // Results are read only from the result manager registered under the
            // "IxsalioProductEngine" key.
            IResultManager resultManager = activeScenario.ResultManager("IxsalioProductEngine");
            return resultManager.HasResults;
        }

        /// <summary>
        /// Initializes the ParentFormUI Model to the state it should be
        /// after the forms have been initialized.
        /// </summary>
        public override void InitializeOnStartUp()
        {
            // The factory casts fail with InvalidCastException if the application model holds
            // factories of other types.
            StormSewerProductEditorModelFactory editorModelFactory =
                (StormSewerProductEditorModelFactory)StormSewerProductApplicationModel.EditorModelFactory;

            editorModelFactory.ParentFormUIModel = this;

            StormSewerProductEditorFormModelFactory editorFormModelFactory =
                (StormSewerProductEditorFormModelFactory)StormSewerProductApplicationModel.EditorFormModelFactory;

            editorFormModelFactory.GraphicalParentFormModel = this.GraphicalParentFormModel;
            
            StormSewerProductApplicationModel.ParentFormModel = ParentFormModel;


			// Under the test-unit check a new action factory replaces the current one before base
			// startup runs.
			if(TestUnitPermission.IsTestUnitRunning())
			{
				StormSewerProductApplicationModel.SetActionFactory(NewActionFactory());
			}

            // Runs last, so the factory links set above are already in place during base startup.
            base.InitializeOnStartUp();
        }

        public override void SetCOMUserInterface(IUserInterface aiui)
        {
            // Forwards the COM user interface to the application model instead of calling the base
            // implementation.
            StormSewerProductApplicationModel.SetCOMUserInterface(aiui);
        }

        protected override Syrofen.ScenarioComparison.Application.ScenarioComparisonParentFormModel NewScenarioComparisonParentFormModel(System.Collections.Specialized.StringCollection engineTypes)
        {
            // The notification double-click handler is reused as the zoom-to-element callback, and
            // the as cast passes null when the domain manager does not implement
            // ISelectionSetInteraction.
            return new ScenarioComparison.StormSewerProductScenarioComparisonParentFormModel(ApplicationModel, engineTypes,
                new Syrofen.Framework.Adapting.ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked),
                LayoutController.FeatureManager, LayoutController.DomainManager as ISelectionSetInteraction);
        }
    }
}
