/*
 * Handles the storm sewer parent form's events and property-grid navigation, and orders network
 * elements for reports. Double-clicking a notification selects and centers a domain element, opens
 * a support element's editor, or selects calculation options. Up and downstream navigation
 * dispatch on the element type to helpers that fill e.IDs and set e.Completed. Any element change
 * other than a rename deactivates the gravity-derived engine's results for the active scenario.
 * Once InitializeCreateCatchment has subscribed to selection changes, selecting one active catch
 * basin delineates its catchment, until DisposeInitializeCreateCatchment unsubscribes. Branch
 * ordering finds each link's upstream node by comparing inverts and maps pond outlets and
 * headwalls to their pond.
 */
using System;

using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects.LibraryUpdaters;

using Syrofen.Drawing.Domain;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.Support.Actions;

using Syrofen.StormSewer.Application;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.Application.Tools;
using Syrofen.Water.Forms.Forms.Tools;

namespace Syrofen.StormSewerProduct.Application {
	/// <summary>
	/// Initialization functionality for each product
	/// </summary>
	public partial class StormSewerProductParentFormUIModel : StormSewerParentFormUIModelBase {
		#region Props


		bool EngineeringLibrariesRegistered { get; set; }

		string ActiveProduct { get; set; }


		#endregion

		/// <summary>
		/// Used for lauching a form when you click in a user notification
		/// </summary>
		/// <param name="elementId"></param>
		protected override void SyrofenParentFormUIModel_UserNotificationDoubleClicked(int elementId) {

			// Ids of zero or below go to the base handler unchanged; only positive ids are looked
			// up in the current project's data set.
			if (elementId <= 0) {
				base.SyrofenParentFormUIModel_UserNotificationDoubleClicked(elementId);
				return;
			}

			IDomainDataSet dataSet = CurrentGraphicalProject.DomainDataSet;

			// The modeling type picks the reaction: domain elements are selected and centered,
			// support elements open their editor, calculation options are selected, and any other
			// type does nothing.
			ModelingElementType type = dataSet.ModelingElementType(elementId);
			switch (type) {
				case ModelingElementType.DomainElement: {

						int elementTypeId = dataSet.DomainElementTypeID(elementId);
						IDomainElementManager manager = dataSet.DomainElementManager(elementTypeId);

						// If the element's manager no longer holds the id, nothing is selected or
						// centered.
						if (!manager.Exists(elementId)) break;

						SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
						selectionSetItems.Add(new SelectionSetItem(elementTypeId, new HmIDCollection(new int[] { elementId })));

						LayoutController.FeatureManager.SelectElements(ParentFormModel.CurrentProject as IDomainProject, selectionSetItems, true);
						// Passing the current zoom centers the element without changing the zoom
						// level.
						LayoutController.FeatureManager.CenterOn(ParentFormModel.CurrentProject as IDomainProject, elementTypeId, elementId, LayoutController.FeatureManager.GetCurrentZoom());
						break;
					}
				case ModelingElementType.SupportElement: {
						SupportElementType supportElemType = (SupportElementType)dataSet.SupportElementTypeID(elementId);

						OpenComponentEditor(elementId, supportElemType);
						break;
					}
				case ModelingElementType.CalculationOptions:
					SelectionCalculationOptions(elementId);
					break;
			}
		}

		/// <summary>
		/// The elements downstream of a pond are those whose Physical_UpstreamPondID equals the
		/// pond's id. Both the PondOutletStructure manager (held in pondElementManager) and the
		/// Headwall manager are searched.
		/// </summary>
		private void GetPondDownstreamIDs(PropertyGridNavigationChangedEventArgs e) {

			IDomainElementManager pondElementManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
			IDomainElementManager pondOutletElementManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

			IField upstreamPondIDFieldForPond = pondElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");
			IField upstreamPondIDFieldForPondOutlet = pondOutletElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");

			FilterContextCollection pondFilter = new FilterContextCollection();
			FilterContextCollection pondOutletFilter = new FilterContextCollection();

			// The filter is SQL text of the form field name, " = ", id, so pond 42 gives "<field>
			// = 42". The map below ties the name used in that text to its field.
			pondFilter.AdditionalFilterSQL = upstreamPondIDFieldForPond.Name + " = " + e.ID.ToString();
			pondOutletFilter.AdditionalFilterSQL = upstreamPondIDFieldForPondOutlet.Name + " = " + e.ID.ToString();

			pondFilter.AdditionalFilterStringToFieldsMap[upstreamPondIDFieldForPond.Name] = upstreamPondIDFieldForPond;
			pondOutletFilter.AdditionalFilterStringToFieldsMap[upstreamPondIDFieldForPondOutlet.Name] = upstreamPondIDFieldForPondOutlet;

			HmIDCollection pondIds = (HmIDCollection)pondElementManager.SelectElementIDs(new SortContextCollection(), pondFilter);
			HmIDCollection pondOutletIds = (HmIDCollection)pondOutletElementManager.SelectElementIDs(new SortContextCollection(), pondOutletFilter);

			// A new collection receives both result sets in order, without removing duplicates.
			// The query collections are disposed only after their ids are copied.
			e.IDs = new HmIDCollection();
			e.IDs.AddRange(pondIds);
			e.IDs.AddRange(pondOutletIds);

			pondIds.Dispose();
			pondOutletIds.Dispose();

			e.Completed = true;
		}

		protected override void HandleDomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e) {
			base.HandleDomainElementEventChannel_ElementsChanged(sender, e);

			// Renames keep the computed results. Every other change deactivates them for the
			// scenario that is active now.
			if (e.ElementChangeType == ElementChangeType.ChangeRename) return;

			DeactivateGravityDerivedEngineResultsForScenario(CurrentGraphicalProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// The gravity-derived engine's results of the scenario no longer match the changed model, so
		/// they are deactivated (a result connection that is not active is left alone).
		/// </summary>
		private void DeactivateGravityDerivedEngineResultsForScenario(int scenarioId) {
			IResultDataConnection connection = CurrentGraphicalProject.DomainDataSet.NumericalEngine("GravityDerivedEngine").ResultDataConnection;
			if (connection.IsActive(scenarioId)) connection.Deactivate(scenarioId);
		}

		/// <summary>
		/// Delineates on the active terrain model the catchment draining to the catch basin and adds it
		/// with the catch basin as its outflow node. A catch basin that is inactive or off the terrain
		/// surface gets none.
		/// </summary>
		private void CreateCatchmentForCatchbasinInTerrainModel(int catchbasinId) {
			DTMSettingElement activeTerrainModel = ((StormSewerProductApplicationModel)ApplicationModel).GetActiveTerrainModel();
			Syrofen.StormSewerProduct.Support.DTM.DTMCatchmentDelineation delineation = new Syrofen.StormSewerProduct.Support.DTM.DTMCatchmentDelineation(
				CurrentGraphicalProject.DomainDataSet, activeTerrainModel, ((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel, CurrentGraphicalProject);
			// The center map is rebuilt for all catch basins on each call. Delineation runs only
			// if the id is found in it.
			System.Collections.Generic.IDictionary<int, GeometryPoint> catchbasinCenters = delineation.GetCatchbasinCenterMap(activeTerrainModel);
			GeometryPoint inletPoint;
			if (catchbasinCenters.TryGetValue(catchbasinId, out inletPoint))
				delineation.FindCatchmentForInlet(catchbasinId, inletPoint);
		}

		/// <summary>
		/// DisposeInitializeCreateCatchment must remove this same handler, or the selection channel
		/// keeps calling into this model.
		/// </summary>
		protected override void InitializeCreateCatchment() {
			((IDomainApplicationModel)ApplicationModel).DomainSelectionEventChannel.SelectionChanged += DomainSelectionEventChannel_SelectionChanged;
		}

		protected override void DisposeInitializeCreateCatchment() {
			((IDomainApplicationModel)ApplicationModel).DomainSelectionEventChannel.SelectionChanged -= DomainSelectionEventChannel_SelectionChanged;
		}

		private void DomainSelectionEventChannel_SelectionChanged(object sender, DomainSelectionChangedEventArgs e) {
			//If the active type is a conduit then we want to attempt to create a new catchments
			if (!(CurrentGraphicalProject is StormSewerProductProject)) return;
			// The guards run in order: project type, the RunCatchmentDelineation setting, an
			// active terrain model, a single catch basin selected, and its active topology flag.
			// Failing any of them returns quietly.
			if (!((StormSewerProductProject)CurrentGraphicalProject).DTMSettingElementManager.RunCatchmentDelineation) return;

			DTMSettingElement activeTerrainModel = ((StormSewerProductApplicationModel)ApplicationModel).GetActiveTerrainModel();

			if (activeTerrainModel == null) return;

			SelectionSetItemCollection selectedItems = e.SelectionSetItems;

			// Exactly one selection item is needed; an empty or multi-type selection is ignored.
			if (selectedItems.Count > 1 || selectedItems.Count == 0) return;

			SelectionSetItem item = selectedItems[0];

			// The item must be of catch basin type and hold a single id. Selecting two catch
			// basins creates no catchment.
			if (item.ElementTypeId != (int)DomainElementType.CatchBasinElementManager || item.Ids.Count > 1) return;

			int itemId = item.Ids[0];

			IField isActiveTopologyField = CurrentGraphicalProject.DomainDataSet.FieldManager.DomainElementField(
				"HMIActiveTopologyIsActive",
				(int)AlternativeType.HMIActiveTopologyAlternative,
				(int)DomainElementType.CatchBasinElementManager);

			// The flag is read from the active topology alternative and cast straight to bool.
			bool isActiveTopology = (bool)isActiveTopologyField.GetValue(itemId);

			if (isActiveTopology) CreateCatchmentForCatchbasinInTerrainModel(itemId);
		}

		/// <summary>
		/// This is the method you need to override to provide HmIDCollections of ID's for downstream navigation
		/// </summary>
		/// <param name="e"></param>
		protected override void GraphicalParentFormUIModelBase_PropertyGridDownstreamNavigationChanged(PropertyGridNavigationChangedEventArgs e) {

			// An unknown id, or one that is not a domain element, leaves IDs null and Completed
			// false so no navigation result is given.
			if (!CurrentGraphicalProject.DomainDataSet.Exists(e.ID)) {
				e.IDs = null;
				e.Completed = false;
				return;
			}

			if (CurrentGraphicalProject.DomainDataSet.ModelingElementType(e.ID) != ModelingElementType.DomainElement) {
				e.IDs = null;
				e.Completed = false;
				return;
			}

			int elementTypeId = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(e.ID);
			DomainElementType type = (DomainElementType)elementTypeId;
			// Node types return the links leaving them, and link types return their downstream
			// node. Outfalls, taps, headwalls, LIDs, catchments and ponds have their own helpers.
			// Pond outlet structures are handled as plain nodes here but have their own helper
			// upstream. Types not listed leave e unchanged.
			switch (type) {
				case DomainElementType.JunctionNode:
				case DomainElementType.StorageNode:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.CrossSectionNodeElementManager:
				case DomainElementType.PressureJunctionElementManager:
				case DomainElementType.JunctionChamberElementManager:
				case DomainElementType.ManholeElementManager:
				case DomainElementType.SourceBoundaryCondition:
				case DomainElementType.PondOutletStructureElementManager:
				case DomainElementType.WetWellElementManager:
				case DomainElementType.CriticalDepthSection:
					GetNodeDownstreamIDs(e);
					break;

				case DomainElementType.ChannelElementManager:
				case DomainElementType.Weir:
				case DomainElementType.PressurePipeElementManager:
				case DomainElementType.ConduitElementManager:
				case DomainElementType.GutterLinkElementManager:
					GetDownstreamNodeID(e);
					break;

				case DomainElementType.Headwall: GetHeadwallDownsreamIDs(e); break;
				case DomainElementType.LIDElementManager: GetDownstreamCatchmentIDsForLID(e); break;
				case DomainElementType.OutfallElementManager: GetOutfallDownstreamIDs(e); break;
				case DomainElementType.CatchmentElementManager: GetCatchmentDownstreamIDs(e); break;

				case DomainElementType.TapNodeElementManager: GetTapDownstreamIDs(e); break;

				case DomainElementType.PondElementManager:
					GetPondDownstreamIDs(e);
					break;
			}
		}




		/// <summary>
		/// This is the method you need to override to provide HmIDCollections of ID's for upstream navigation
		/// </summary>
		/// <param name="e"></param>
		protected override void GraphicalParentFormUIModelBase_PropertyGridUpstreamNavigationChanged(PropertyGridNavigationChangedEventArgs e) {
			if (!CurrentGraphicalProject.DomainDataSet.Exists(e.ID)) {
				e.IDs = null;
				e.Completed = false;
				return;
			}

			if (CurrentGraphicalProject.DomainDataSet.ModelingElementType(e.ID) != ModelingElementType.DomainElement) {
				e.IDs = null;
				e.Completed = false;
				return;
			}

			int elementTypeId = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(e.ID);
			DomainElementType type = (DomainElementType)elementTypeId;
			// Outfalls and taps are plain nodes here even though they have their own downstream
			// helpers. LIDs have no upstream case, so e is left unchanged for them.
			switch (type) {
				case DomainElementType.JunctionNode:
				case DomainElementType.StorageNode:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.OutfallElementManager:
				case DomainElementType.CrossSectionNodeElementManager:
				case DomainElementType.PressureJunctionElementManager:
				case DomainElementType.JunctionChamberElementManager:
				case DomainElementType.TapNodeElementManager:
				case DomainElementType.ManholeElementManager:
				case DomainElementType.SourceBoundaryCondition:
				case DomainElementType.WetWellElementManager:
				case DomainElementType.CriticalDepthSection:
					GetNodeUpstreamIDs(e); break;

				case DomainElementType.ChannelElementManager:
				case DomainElementType.Weir:
				case DomainElementType.PressurePipeElementManager:
				case DomainElementType.ConduitElementManager:
				case DomainElementType.GutterLinkElementManager:
					GetUpstreamNodeID(e); break;

				case DomainElementType.PondElementManager: GetPondUpstreamIDs(e); break;
				case DomainElementType.CatchmentElementManager: GetUpstreamLIDsForCatchment(e); break;
				case DomainElementType.PondOutletStructureElementManager: GetPondOutletStructureUpstreamIDs(e); break;
				case DomainElementType.Headwall: GetHeadwallsUpstreamIDs(e); break;
			}
		}

		/// <summary>
		/// Invoked when a scenario has changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e) {
			// An in-memory change marks the project dirty and clears the compute indicator's
			// WasModified flag. Making a scenario current runs the compute action for that
			// scenario's id. A change to calculation options refreshes the property grid.
			switch (e.ScenarioChangeType) {
				case ScenarioChangeType.ScenarioModifiedInMemory:
					CurrentGraphicalProject.MakeDirty();
					((StormSewerProductProject)CurrentGraphicalProject).ComputeStatusIndicator.WasModified = false;
					break;
				case ScenarioChangeType.SetCurrent:
					ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
						.GetComputeActiveScenarioAction(e.ScenarioId).Execute();
					break;
				case ScenarioChangeType.CalculationOptionsChanged:
					PropertyGridControl.RefreshControls();
					break;
			}
		}

		protected override void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea) {

			// Only display option changes reapply the drawing options; every other application
			// change is ignored here.
			if (aaea.ChangeType == ApplicationChangeType.DisplayOptions) {
				ApplyDrawingOptions(null);
			}
		}

		/// <summary>The totalizing flow meter panel, which the ribbon window docks beside the base panels.</summary>
		public Syrofen.Water.Forms.UserControls.Components.TotalizingFlowMeterProxy TotalizingFlowMeterProxy { get; private set; }

		/// <summary>
		/// Initializes all registered user controls.
		/// </summary>
		protected override void InitializeUserControls() {
			// The base controls are set up first. Then the meter proxy is created and its
			// activation is routed to the shared UserControlProxy_ProxyActivated handler.
			base.InitializeUserControls();

			TotalizingFlowMeterProxy = new Syrofen.Water.Forms.UserControls.Components.TotalizingFlowMeterProxy("TotalizingFlowMeterProxy");
			TotalizingFlowMeterProxy.ProxyActivated += new Syrofen.Framework.Windows.Forms.Components.ProxyActivatedHandler(UserControlProxy_ProxyActivated);
		}

		/// <summary>
		/// Each call returns a new translater, so callers do not share one instance.
		/// </summary>
		private ILibraryTranslater NewCatalogPipeLibaryTranslator() {
			return new CatalogPipeToCatalogConduitTranslater();
		}

		private ILibraryTranslater NewPumpCurveLibaryTranslator() {
			return new PumpCurveToPumpDefinitionTranslater();
		}
		private void CheckIfValidCsd(IxsalioDataSource dataSource) {
			Version versionNeeded = new Version(2, 2, 0, 45);
			Version csdVesion = dataSource.SupportedDataSetTypes()[0].GetSchemaVersion();
			bool csdValid = csdVesion > versionNeeded;

			if (!csdValid) {
				throw new ApplicationException(TextManager.Current["InvalidCSDFile"]);
			}
		}
		private bool ImportLandXML(object data, bool isMXDrainageImport) {
			bool importParcels = true;
			bool importSites = false;

			// data may be an object[] of two bools, parcels then sites. Anything else keeps the
			// defaults: parcels imported, sites not imported. For example, { false, true } imports
			// sites only.
			object[] importParcelsAndSites = data as object[];

			if (importParcelsAndSites != null && importParcelsAndSites.Length == 2) {
				importParcels = (bool)importParcelsAndSites[0];
				importSites = (bool)importParcelsAndSites[1];
			}

			return 	ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
					.GetImportLandXMLAction<StormSewerProductLandXMLImport>(importParcels, importSites, isMXDrainageImport).Execute();
		}

		protected override void GetElementsByBranchUpstreamToDownstreamOrderImpl(int outletElementID,
			HmiNetwork network,
			IDomainDataSet domainDataSet,
			int elementTypeID,
			int product,
			ref HmIDCollection allUpstreamNodes,
			ref HmIDCollection allUpstreamPipes) {

			BranchLabelingUpToDownstreamSorter upStreamSorter =
				new BranchLabelingUpToDownstreamSorter(StormSewerProductApplicationModel);

			int numBranches = 0;

			HmIDCollection allElements = null;
			try {
				// The sorter returns the dendritic order and reports the branch count through
				// numBranches. On any exception the error is shown and traced, and both ref
				// collections are set to null.
				allElements = new HmIDCollection(upStreamSorter.GetDendriditicUpstreamDownstreamOrder(CurrentGraphicalProject.DomainDataSet, out numBranches).ToArray());
			} catch (Exception ex) {
				MessageBoxLibrary.ShowException(this, ex, FormModel.ApplicationDescription.Label, this);
				TraceLibrary.WriteLine(HmTraceLevel.Error, this, "GetElementsByBranchUpstreamToDownstreamOrderImpl", ex);
				allUpstreamNodes = null;
				allUpstreamPipes = null;
				allElements = null;
			}
			// This return keeps the loop from using the collections that the catch block set to
			// null.
			if (allElements == null) return;

			//With a single branch the plain upstream to downstream order is used
			if (numBranches <= 1) {
				allElements = GetElementsInUpstreamToDownstreamOrder(domainDataSet, elementTypeID, product);
			}

			// Each link is added once to the pipes. Its upstream node, which may be 0 or the link
			// id itself, is added once to the nodes. The Contains checks keep the first-seen order
			// without duplicates.
			foreach (int elementID in allElements) {
				if (!allUpstreamPipes.Contains(elementID)) allUpstreamPipes.Add(elementID);

				int upstreamNodeID = GetUpstreamNodeIDForLink(elementID);
				if (!allUpstreamNodes.Contains(upstreamNodeID)) allUpstreamNodes.Add(upstreamNodeID);
			}
		}

		/// <summary>
		/// Only channels, conduits and weirs are checked by invert; any other link returns its own
		/// id. If the upstream invert is at least the downstream invert, the start node is
		/// upstream. So 10.0 against 9.5 picks the start node, while 9.5 against 10.0 picks the
		/// stop node. A null node id returns 0.
		/// </summary>
		protected int GetUpstreamNodeIDForLink(int linkDomainElementID) {
			IDomainDataSet d_Ds = CurrentGraphicalProject.DomainDataSet;
			IField stopNodeField = d_Ds.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

			double upstrmInvert = 0.0, downstrmInvert = 0.0;

			int linkTypeID = d_Ds.DomainElementTypeID(linkDomainElementID);

			bool isLinkWithInvert = false;
			bool isPipeLink = linkTypeID == (int)DomainElementType.ChannelElementManager || linkTypeID == (int)DomainElementType.ConduitElementManager || linkTypeID == (int)DomainElementType.Weir;

			if (isPipeLink) isLinkWithInvert = true;

			if (!isLinkWithInvert) return linkDomainElementID;

			IField upstreamInvert = d_Ds.DomainElementManager(linkTypeID).DomainElementField("Physical_UpstreamInvert", "Physical");
			IField downstreamInvert = d_Ds.DomainElementManager(linkTypeID).DomainElementField("Physical_DownstreamInvert", "Physical");

			upstrmInvert = (double)upstreamInvert.GetValue(linkDomainElementID);
			downstrmInvert = (double)downstreamInvert.GetValue(linkDomainElementID);

			if (upstrmInvert >= downstrmInvert) {
				IField startNodeField = d_Ds.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
				int? startNodeID = (int?)startNodeField.GetValue(linkDomainElementID);

				if (startNodeID == null) return 0;

				int startNodeDomainElementType = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(startNodeID.Value);

				switch (startNodeDomainElementType) {
					case (int)DomainElementType.PondOutletStructureElementManager:
					case (int)DomainElementType.Headwall:
						// A pond outlet structure or headwall at the start is replaced by the pond
						// it drains, when one is set.
						return GetUpstreamPond(startNodeID.Value);
				}

				return startNodeID.Value;
			} else {
				int? endNodeID = (int?)stopNodeField.GetValue(linkDomainElementID);

				if (endNodeID == null) return 0;

				int endNodeDomainElementType = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(endNodeID.Value);

				switch (endNodeDomainElementType) {
					case (int)DomainElementType.PondOutletStructureElementManager:
					case (int)DomainElementType.Headwall:
						// GetDownstreamPond resolves only headwalls and outfalls. Any other stop
						// node id comes back unchanged.
						return GetDownstreamPond(endNodeID.Value);
				}

				return endNodeID.Value;
			}
		}

		/// <summary>
		/// The node's Physical_UpstreamPondID is returned when it is positive. A null or
		/// non-positive value, or another node type, returns the node id itself.
		/// </summary>
		private int GetUpstreamPond(int pondOutletNodeId) {
			int nodeTypeId = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(pondOutletNodeId);

			if (nodeTypeId == (int)DomainElementType.Headwall || nodeTypeId == (int)DomainElementType.PondOutletStructureElementManager) {
				IDomainElementManager manager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(nodeTypeId);
				IField field = manager.DomainElementField("Physical_UpstreamPondID", "Physical");

				int? pondId = (int?)field.GetValue(pondOutletNodeId);

				if (pondId.HasValue && pondId.Value > 0) return pondId.Value;
			}

			return pondOutletNodeId;
		}

		/// <summary>
		/// The node's BoundaryElementType_ElementID is returned when it is positive. A null or
		/// non-positive value, or a node that is neither a headwall nor an outfall, returns the
		/// node id itself.
		/// </summary>
		private int GetDownstreamPond(int pondInletNodeId) {
			int nodeTypeId = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(pondInletNodeId);

			if (nodeTypeId == (int)DomainElementType.Headwall || nodeTypeId == (int)DomainElementType.OutfallElementManager) {
				IDomainElementManager manager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(nodeTypeId);
				IField field = manager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

				int? pondId = (int?)field.GetValue(pondInletNodeId);

				if (pondId.HasValue && pondId.Value > 0) return pondId.Value;
			}

			return pondInletNodeId;
		}

		protected HmIDCollection GetConnectionIDsToOutlets(HmIDCollection outletElementIDs) {
			HmIDCollection conduitHmiIDs = new HmIDCollection();

			// For each outlet, a FindConnectedLinks query runs with a single int parameter holding
			// the outlet id. All results are appended without removing duplicates.
			foreach (int outletElementID in outletElementIDs) {
				PredefinedQueries predefQueries = new PredefinedQueries();
				string reason = string.Empty;
				QueryParameter domElUIGuidParam = new QueryParameter("", "", typeof(int), Syrofen.Support.Units.Unit.None, "", "", -1);
				domElUIGuidParam.Value = outletElementID;

				HmIDCollection statementResults = predefQueries.ExecuteQuery(DrawingQueryType.FindConnectedLinks,
					(IDomainProject)ParentFormModel.CurrentProject, new IQueryParameter[] { domElUIGuidParam }, null, null, out reason);

				// One outlet with no connected links fails the whole call, and the query's reason
				// text is not used.
				if (statementResults == null || statementResults.Count <= 0) throw new Exception(TextManager.Current["FenleLixExport.GetSelectedNetworkHmiID.QueryResultError"]);

				conduitHmiIDs.AddRange(statementResults);
			}

			return conduitHmiIDs;
		}

		private void EditGlobalRainfall() {
			ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
			.GetOpenGlobalRainfallAction().Execute();
		}
		/// <summary>
		/// MorphNodes
		/// Tool for changing node types
		/// </summary>
		private void RunBatchMorphNodesTool() {
			// The dialog works on the current project's features and domain, and ShowDialog blocks
			// until the form closes.
			BatchMorphToolFormModel batchMorphToolFormModel = new BatchMorphToolFormModel(ApplicationModel, LayoutController.FeatureManager, LayoutController.DomainManager, (IDomainProject)ParentFormModel.CurrentProject);
			BatchMorphToolForm batchMorphForm = new BatchMorphToolForm(batchMorphToolFormModel);

			// The tools context applies only while the modal form is open.
			ContextManager.Context = FeatureTrackingGUIDs.ToolsBatchMorph;

			batchMorphForm.ShowDialog(ParentForm);

			//reset the context after the form closes, we don't know what the context was before
			Framework.Application.ContextManager.ResetContext();
		}

		protected override void GraphicalParentFormUIModelBase_PropertyGridNavigated(PropertyGridNavigationEventArgs e) {
			// Navigation is offered only for domain property-grid editors whose project is the
			// current graphical project. Every other editor model gets false.
			if (e.EditorModel is IDomainPropertyGridEditorModel) {
				e.SupportsNavigation = false;

				IDomainProject project = ((IDomainPropertyGridEditorModel)e.EditorModel).GetProject();

				if (project == CurrentGraphicalProject) e.SupportsNavigation = true;

				SelectionState selState = LayoutController.FeatureManager.GetSelectionState(project);

				if (selState == SelectionState.Many && e.EditorModel == null) {
					e.SupportsNavigation = true;
				}
			} else {
				e.SupportsNavigation = false;
			}
		}
	}
}
