/*
 * Opens one modeless critical storm summary table for the current project, after the user picks
 * scenarios and then nodes or conduits. ExecuteImpl loads the saved options and uses their
 * CSAAnalysisType to choose node or conduit table settings. It then has
 * NewCriticalSummaryFlexTableFormModel run the analysis and build the table models and a zoom
 * handler. The form is created inside a delegate handed to ModelessFormRegistry, and that delegate
 * also captures the layout controller's selection-set interaction. The ISelectionSetInteraction
 * members work only after both that capture and the table model stored by the builder method.
 */
using System;
using System.IO;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Manager;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Support.Library;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	/// <summary>
	/// Open the Critical Storm Summary Table.
	/// </summary>
	public class OpenCriticalStormSummaryTableAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>, ISelectionSetInteraction	
	{
        /// <summary>
        /// Only names the action and passes the application state to the base. The two private
        /// properties are filled in later, by ExecuteImpl and by the form delegate it registers.
        /// </summary>
        public OpenCriticalStormSummaryTableAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenCriticalStormSummaryTableAction", queryApplicationState) { }
		
        #region ISelectionSetInteraction Members

        /// <summary>
        /// The table's row ids are not domain element ids: each row is mapped through its NodeID
        /// field (PipeID for conduit tables) before the selection set is touched, so the drawing
        /// selects the elements themselves.
        /// </summary>
        public void AddToDomainSelectionSet(HmIDCollection aids, IDomainProject project)
        {
            //aids have already been reduced to unique elements directly referenced by the adapter.
            // Forwarded to the layout controller's domain manager, captured when the form was
            // created.
            SelectionSetInteraction.AddToDomainSelectionSet(ElementIdsOfRows(aids), project);
        }


        /// <summary>
        /// Same mapping from table row ids to NodeID (or PipeID) values as in
        /// AddToDomainSelectionSet, but a new selection set is made instead of adding to one.
        /// </summary>
        public void CreateDomainSelectionSet(HmIDCollection aids, IDomainProject project)
        {
            //aids have already been reduced to unique elements directly referenced by the adapter.
            SelectionSetInteraction.CreateDomainSelectionSet(ElementIdsOfRows(aids), project);
        }


        /// <summary>
        /// Unlike the other three members, this passes straight through with no row-id mapping,
        /// since it takes only the project.
        /// </summary>
        public int GetNonQuerySetBasedSelectionSetCount(IDomainProject project)
        {
            return SelectionSetInteraction.GetNonQuerySetBasedSelectionSetCount(project);
        }


        /// <summary>
        /// Same NodeID (or PipeID) mapping as the other selection set methods; rows whose id is not
        /// in the set have no effect on it.
        /// </summary>
        public void RemoveFromDomainSelectionSet(HmIDCollection aids, IDomainProject project)
        {
            //aids have already been reduced to unique elements directly referenced by the adapter.
            SelectionSetInteraction.RemoveFromDomainSelectionSet(ElementIdsOfRows(aids), project);
        }


        // Maps table row ids through NodeID (PipeID for conduit tables).
        private HmIDCollection ElementIdsOfRows(HmIDCollection aids)
        {
            // For example, after a conduit run this reads PipeID, so a row id of 3 whose PipeID
            // value is 42 becomes element id 42.
            string idFieldName = CriticalSummaryTable is CriticalSummaryConduitTableEditorModel ? "PipeID" : "NodeID";
            IDomainFieldDefinition fd = CriticalSummaryTable.FieldDefinitionNamed(idFieldName) as IDomainFieldDefinition;
            // The output is sized to the input count, and one element id is added per row id, in
            // the same order.
            HmIDCollection ids = new HmIDCollection(aids.Count);
            for (int i = 0; i < aids.Count; i++)
            {
                // Depends on CriticalSummaryTable, which is set only when the table is built in
                // ExecuteImpl; called before that, fd is null and this throws. For conduit tables
                // the PipeID field is the one read here.
                ids.Add((int)fd.GetValue(aids[i]));
            }
            return ids;
        }
	    #endregion
        
        /// <summary>
        /// Returns false only when the summary form is already open. Cancelling either selection
        /// step and requesting the form both return true.
        /// </summary>
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
		{
            // The same channel is given to the flex table editor model and to the form model built
            // below.
            FlexTableDefinitionEventChannel flexTableEventChannel = new FlexTableDefinitionEventChannel();

			IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
			// Records this action's mark, taken from the FeatureTrackingMark property, before any
			// early return.
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

			StormSewerProductProject project = queryApplicationState.QueryCurrentProject<StormSewerProductProject>();

            // If Critical Summary window is already open, then do nothing.
            if (ModelessFormRegistry.Current.IsFormOpen(project, typeof(CriticalSummaryFlexTableEditorForm), -2))
            {
                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["CriticalSummaryAnalysisAlreadyOpen"], applicationModel.Description.Label);
                return false;
            }            

			// Select scenairos to get data on
			int[] scenarioIDs = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetCriticalSummarySelectScenariosAction().Execute();
			// A null or empty scenario list means nothing was chosen, so the action stops here
			// with true and opens nothing.
			if(scenarioIDs == null || scenarioIDs.Length == 0)
			{
                return true;
			}

			// Select elements to get data on
			CriticalStormAnalysisSelectElementsAction selectionAction = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetCriticalStormAnalysisSelectElementsAction();
			GenericPair<int[], int[]> idPair = selectionAction.Execute();
            int[] nodeIDs = idPair.First;
            int[] conduitIDs = idPair.Second;
            // Continues if either list has ids. For example, no nodes and conduit ids [5] still
            // opens the table; only when both are null or empty does it stop.
            if ((nodeIDs == null || nodeIDs.Length == 0) && (conduitIDs == null || conduitIDs.Length == 0))
            {
                return true;
            }

            // Spawn full-featured flextable forms with all the report data
            FlexTableManagerStorageElement flexTableStorageElement = new FlexTableManagerStorageElement(100012);

            // Options start from the application's user options. They are overwritten from
            // CriticalSummarySettings.xml only when that file exists, so a first run uses the
            // defaults.
            CriticalStormSummaryOptionsElement criticalStormSummaryOptions = new CriticalStormSummaryOptionsElement(applicationModel.UserOptions);
            IStorageFile optionsStorageFile = new XmlStorageFileBase("Critical Storm Summary", Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, @"CriticalSummarySettings.xml"));
            IStorageManager criticalSummaryOptionsManager = new StorageManagerBase(optionsStorageFile);
            criticalSummaryOptionsManager.Register(criticalStormSummaryOptions);
            if (System.IO.File.Exists(Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, @"CriticalSummarySettings.xml")))
            {
                criticalSummaryOptionsManager.Read();
            }

            // The options must be read before this point, because CSAAnalysisType decides which
            // layout file is used: RENDATIA picks the node settings file, and any other value
            // picks the conduit file.
            string flexTableStorageFile = null;
            if (criticalStormSummaryOptions.CSAAnalysisType == CSAAnalysisType.RENDATIA)
            {
                flexTableStorageFile = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, @"NodeCriticalSummarySettings.xml");
            }
            else
            {
                flexTableStorageFile = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, @"ConduitCriticalSummarySettings.xml");
            }
            
            // The flex table element is registered before Read, so the stored layout fills it when
            // the file exists. This same manager is written back when the form closes.
            IStorageFile flexTableStorageFileObject = new XmlStorageFileBase("Critical Storm Summary", flexTableStorageFile);
            IStorageManager flexTableStorageManager = new StorageManagerBase(flexTableStorageFileObject);
            flexTableStorageManager.Register(flexTableStorageElement);
            if (System.IO.File.Exists(flexTableStorageFile))
            {
                flexTableStorageManager.Read();
            }

            // Queried here so the form delegate below can capture its domain manager.
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

            // Runs the analysis and builds the table models. It also sets CriticalSummaryTable,
            // which the selection-set methods read.
            CriticalSummaryNodeFlexTableFormModel formModel = NewCriticalSummaryFlexTableFormModel(queryApplicationState, flexTableEventChannel,
                applicationModel, project, scenarioIDs, nodeIDs, conduitIDs, flexTableStorageElement, criticalStormSummaryOptions,
                out FlexTableManagerElement flexTableElement, out ZoomToElementHandler zoomToDelegate);

            // Uses the same form type and -2 key as the IsFormOpen check earlier, which is what
            // lets that check find this window on a second run.
            ModelessFormRegistry.Current.ShowForm(project, -2, typeof(CriticalSummaryFlexTableEditorForm), delegate()
            {
                // Captured only when the registry builds the form, so the selection-set methods
                // above can be used only after this delegate runs. If the domain manager does not
                // implement ISelectionSetInteraction, the as cast leaves this null.
                this.SelectionSetInteraction = layoutController.DomainManager as ISelectionSetInteraction;
                CriticalSummaryFlexTableEditorForm flexTableForm = new CriticalSummaryFlexTableEditorForm(formModel, zoomToDelegate);
                // Set after construction because the form model exists before the form that owns
                // it.
                formModel.OwnerWindow = flexTableForm;
                flexTableForm.SupportsEdit = true;
                flexTableForm.SupportsRelabel = false;
                flexTableForm.SupportsReportDropDown = false;
                flexTableForm.SupportsXMLReport = true;
                flexTableForm.SupportsUnrestrictiveSelectFromDrawing = true;
                flexTableForm.SupportsFilterByQuery = false;
                flexTableForm.SupportsSelectionSetOptions = true;
                flexTableForm.SupportsPasteFromClipboard = false;

                flexTableForm.Tag = flexTableElement;
                flexTableForm.Load += delegate(object sender, EventArgs e)
                {                    
                    flexTableForm.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["flextable"];
                    FormSettingsStorageElement element = formModel.LoadFormSettings();
                    // A zero Height is taken as no saved geometry, which leaves the default size
                    // and location. For example, a saved 800 by 600 at (100, 50) restores that
                    // size and position.
                    if (element.Height != 0)
                    {
                        flexTableForm.Size = new System.Drawing.Size(element.Width, element.Height);
                        flexTableForm.Location = new System.Drawing.Point(element.Left, element.Top);
                    }
                    flexTableForm.AllowQueryBasedFiltering = false;
                 };
                // On close, the flex table layout goes to the node or conduit file chosen earlier,
                // and the window bounds and maximized flag go to the form model's settings.
                flexTableForm.FormClosed += delegate(object sender, System.Windows.Forms.FormClosedEventArgs e)
                {
                    //// Save settings upon form close
                    flexTableStorageManager.Write(applicationModel.StorageWriteContext);
                    formModel.SaveFormSettings(flexTableForm.Left, flexTableForm.Top, flexTableForm.Width, flexTableForm.Height, flexTableForm.WindowState == System.Windows.Forms.FormWindowState.Maximized);
                };

                return flexTableForm;

            }, applicationModel.UserInterface.OwnerWindow);

			return true;
        }

		/// <summary>
		/// Read by ExecuteImpl when it records feature use at the start.
		/// </summary>
		protected override Guid FeatureTrackingMark
		{
			get { return FeatureTrackingGUIDs.AnalysisCriticalStorm; }
		}

		#region Private Methods

		/// <summary>
		/// Both branches take the same steps with node or conduit types: run the analysis, make
		/// sure the flex table manager has an element, build the table and flex table editor
		/// models, and make a zoom handler that maps a row id to an element. Both out parameters
		/// are assigned on either branch.
		/// </summary>
		private CriticalSummaryNodeFlexTableFormModel NewCriticalSummaryFlexTableFormModel(IQueryGraphicalApplicationState queryApplicationState, FlexTableDefinitionEventChannel flexTableEventChannel,
		    IDomainApplicationModel applicationModel, StormSewerProductProject project, int[] scenarioIDs, int[] nodeIDs, int[] conduitIDs, FlexTableManagerStorageElement flexTableStorageElement,
            CriticalStormSummaryOptionsElement options, out FlexTableManagerElement flexTableElement, out ZoomToElementHandler zoomToDelegate)
		{
            // The analysis runs once here, before either table is built. The factory takes conduit
            // ids before node ids.
            CriticalSummaryElementManager csaStormElementManager = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetCriticalStormAnalysisAction(scenarioIDs, conduitIDs, nodeIDs, options).Execute();
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

            if (options.CSAAnalysisType == CSAAnalysisType.RENDATIA)
            {
                FlexTableManager flexTableManager = new CriticalSummaryNodeFlexTableManager(project.DomainDataSet, flexTableStorageElement.FlexTableManagerCache, csaStormElementManager);
                // A cache with no stored element gets one added, so ElementAt(0) below has an
                // element to return. Only the first element is used.
                if (flexTableManager.Count == 0)
                {
                    flexTableManager.Add();
                }
                flexTableElement = flexTableManager.ElementAt(0) as CriticalSummaryNodeFlexTableManagerElement;
                CriticalSummaryNodeTableEditorModel tableModel = new CriticalSummaryNodeTableEditorModel("CriticalSummary", project, csaStormElementManager, project.NumericPresentationManager);
                // Stored for ElementIdsOfRows, whose type test picks NodeID for this node model.
                CriticalSummaryTable = tableModel;
                CriticalSummaryNodeFlexTableEditorModel flexTableEditorModel = new CriticalSummaryNodeFlexTableEditorModel(tableModel, flexTableElement,
                    applicationModel.ScenarioEventChannel, flexTableEventChannel, TextManager.Current["CriticalSummaryTable"], project.NumericPresentationManager,
                    project.UndoManager, applicationModel.DomainElementEventChannel, project);

                // Negative row ids are ignored. A valid row id is mapped through the NodeID field
                // to an element, and that element's domain type is looked up so it can be selected
                // and centred on. The current zoom is passed so the zoom level stays as it is.
                zoomToDelegate = delegate(int id)
                {
                    if (id >= 0)
                    {
                        IDomainFieldDefinition nodeFieldDefinition = flexTableEditorModel.FieldDefinitionNamed("NodeID") as IDomainFieldDefinition;
                        int nodeID = (int)nodeFieldDefinition.GetValue(id);

                        int domainTypeID = project.DomainDataSet.DomainElementTypeID(nodeID);
                        SelectionSetItemCollection set = new SelectionSetItemCollection();
                        set.Add(new SelectionSetItem(domainTypeID, new HmIDCollection(nodeID)));
                        layoutController.FeatureManager.SelectElements(project, set, true);
                        layoutController.FeatureManager.CenterOn(project, domainTypeID, nodeID, layoutController.FeatureManager.GetCurrentZoom());
                    }
                };

                // This action, which implements ISelectionSetInteraction, is handed to the form
                // model along with the feature manager. The conduit branch passes the same string
                // constant.
                return new CriticalSummaryNodeFlexTableFormModel(applicationModel, flexTableEditorModel, scenarioIDs,
                    flexTableEventChannel, this, "81490", layoutController.FeatureManager, flexTableElement, options);
            }
            else
            {
                // Mirrors the node branch with conduit types, and a missing cache element is added
                // the same way.
                FlexTableManager flexTableManager = new CriticalSummaryConduitFlexTableManager(project.DomainDataSet, flexTableStorageElement.FlexTableManagerCache, csaStormElementManager);
                if (flexTableManager.Count == 0)
                {
                    flexTableManager.Add();
                }
                flexTableElement = flexTableManager.ElementAt(0) as CriticalSummaryConduitFlexTableManagerElement;
                CriticalSummaryConduitTableEditorModel tableModel = new CriticalSummaryConduitTableEditorModel("CriticalSummary", project, csaStormElementManager, project.NumericPresentationManager);
                // With a conduit model stored, ElementIdsOfRows reads PipeID.
                CriticalSummaryTable = tableModel;
                CriticalSummaryConduitFlexTableEditorModel flexTableEditorModel = new CriticalSummaryConduitFlexTableEditorModel(tableModel, flexTableElement,
                    applicationModel.ScenarioEventChannel, flexTableEventChannel, TextManager.Current["CriticalSummaryTable"], project.NumericPresentationManager,
                    project.UndoManager, applicationModel.DomainElementEventChannel, project);

                // Same select-and-centre steps as the node handler, applied to the conduit a row
                // refers to.
                zoomToDelegate = delegate (int id)
                {
                    if (id >= 0)
                    {
                        IDomainFieldDefinition conduitFieldDefinition = flexTableEditorModel.FieldDefinitionNamed("PipeID") as IDomainFieldDefinition;
                        // Conduit rows map through PipeID, not NodeID.
                        int conduitID = (int)conduitFieldDefinition.GetValue(id);

                        int domainTypeID = project.DomainDataSet.DomainElementTypeID(conduitID);
                        SelectionSetItemCollection set = new SelectionSetItemCollection();
                        set.Add(new SelectionSetItem(domainTypeID, new HmIDCollection(conduitID)));
                        layoutController.FeatureManager.SelectElements(project, set, true);
                        layoutController.FeatureManager.CenterOn(project, domainTypeID, conduitID, layoutController.FeatureManager.GetCurrentZoom());
                    }
                };

                // Returned through the node form model return type, which the conduit form model
                // must convert to for this to compile.
                return new CriticalSummaryConduitFlexTableFormModel(applicationModel, flexTableEditorModel, scenarioIDs,
                    flexTableEventChannel, this, "81490", layoutController.FeatureManager, flexTableElement, options);
            }
		}
		#endregion

		#region Private Properties

		/// <summary>
		/// Null until the form delegate in ExecuteImpl runs. All four ISelectionSetInteraction
		/// members forward to it.
		/// </summary>
		private ISelectionSetInteraction SelectionSetInteraction
        {
            get; set;
        }

		/// <summary>
		/// Holds the node or conduit table model most recently built by
		/// NewCriticalSummaryFlexTableFormModel.
		/// </summary>
		private SelectableDisconnectedObjectEditorModelBase CriticalSummaryTable
        {
            get; set;
        }

		#endregion
	}
}
