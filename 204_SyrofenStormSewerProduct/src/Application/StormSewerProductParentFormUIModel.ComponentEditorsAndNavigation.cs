using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Application;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema;

using Syrofen.Drawing.Control.Tools;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Domain;


using Syrofen.Calculations.HydrologyAndHydraulics.Domain;

using Syrofen.Calculations.SWMM5;



using Syrofen.Mapping.Support;





using Syrofen.Domain.DataExchange.IModel.Support;


using Syrofen.Framework.Support.Actions;

using Syrofen.StormSewer.Application;

using Syrofen.StormSewer.Support.Actions;

using Syrofen.StormSewerProduct.Support.Actions;

using Syrofen.Water.Forms.Support.Actions;

namespace Syrofen.StormSewerProduct.Application
{
	public partial class StormSewerProductParentFormUIModel : StormSewer.Application.StormSewerParentFormUIModelBase
	{
		#region Constants

		/// <summary>
		/// These element type ids select the domain element managers used below and must match the
		/// ids the data set registers for each type.
		/// </summary>
		private const int OutfallElementTypeID = 5;
		private const int CatchmentElementTypeID = 6;
		private const int OutletStructureElementTypeID = 8;
		private const int TapElementTypeID = 26;
		private const int LIDElementTypeID = 701;
		private const int HeadwallElementTypeID = 800;

		#endregion

		protected override void OpenComponentEditor(int elementId, SupportElementType supportElementType)
		{
			switch (supportElementType)
			{
				case SupportElementType.AquifersElementManager:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenAquiferAction().Execute();

					break;

				case SupportElementType.CompositeOutletStructureElementManager:

					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenCompositeOutletStructureEditorAction(null, elementId).Execute();

					break;

				case SupportElementType.ControlSetElementManager:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenControlSetsAction().Execute();

					break;

				case SupportElementType.CulvertInletCoefficients:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenCulvertInletCoefficientEditor(elementId).Execute();

					break;

				case SupportElementType.PatternElementManager:

					IDictionary filterPatterns = new Hashtable();

					// Both flow patterns and flow demands are enabled in the filter so either kind
					// can be picked in the pattern editor.
					filterPatterns.Add(PatternCategoryEnum.FlowGeneralPattern, true);
					filterPatterns.Add(PatternCategoryEnum.WaterDemandVariationPattern, true);

					this.ApplicationModel.GetActionFactory<WaterActionFactory>().GetOpenPatternEditorAction(filterPatterns, elementId).Execute();

					break;

				case SupportElementType.LandUseElementManager:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenLandUseAction(elementId).Execute();

					break;

				case SupportElementType.RTKSetElementManager:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenRTKTablesEditorAction(elementId).Execute();

					break;

				case SupportElementType.SnowPack:

					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSnowPackAction(elementId).Execute();

					break;

				case SupportElementType.SWMMRTKUnitHydrographSet:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSWMMRTKUnitHydrographAction().Execute();

					break;

				case SupportElementType.StorageChamber:
					
					this.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenStorageChambersAction().Execute();

					break;

				// These types deliberately open no editor here and also bypass the base handler,
				// so a double click on them does nothing.
				case SupportElementType.PollutantElementManager:
				case SupportElementType.DimensionlessUnitHydrographElementManager:
				case SupportElementType.StormEventElementManager:
				case SupportElementType.ZoneElementManager:
				case SupportElementType.CatalogGutter:
				case SupportElementType.InletElementManager:

					break;

				default:

					// Any type not handled above is left to the base class, so new support types
					// reach the shared editors without changes here.
					base.OpenComponentEditor(elementId, supportElementType);
					
					break;
			}
		}

		/// <summary>
		/// Selects the calculation options associated with the specified element.
		/// </summary>
		/// <param name="elementId">The element id.</param>
		private void SelectionCalculationOptions(int elementId)
		{
			NumericalEngineTypeCollection numericalEngineTypes = CurrentGraphicalProject.DomainDataSet.DomainDataSetType().NumericalEngineTypes();

			INumericalEngineType selectedNumericalEngineType = null;

			//Identify which calculation engine has that element name
			for (int i = 0; i < numericalEngineTypes.Count; i++)
			{
				selectedNumericalEngineType = numericalEngineTypes[i];

				ICalculationOptionsManager optionsManager = CurrentGraphicalProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(selectedNumericalEngineType.Name);

				//(Not 100%) Old open formats may not load the ".CalcOptions.xml" file for certain HM5 numerical engines (thus they are not initialized). 
				//The native solver does not have any options, so it is initialized with 3 fields that are private to the engine.
				if (optionsManager.SupportedFields().Count > 3) 
				{
					if (optionsManager.Exists(elementId))
					{
						// The first engine whose options manager holds the element stops the
						// search, so engine order decides which tree node is selected when more
						// than one engine knows the id.
						break;
					}
				}
			}

			if (selectedNumericalEngineType != null)
			{
				((CalculationOptionsManagerTreeViewControl)CalculationOptionsManagerProxy.WrappedControl).SelectCalculationOptions(selectedNumericalEngineType.Name, elementId);
			}
		}

		protected override GraphRequestedEventArgs RemoveInvalidElements(GraphRequestedEventArgs e)
		{
			//This will happen until a graph type is finished for Storm SewerWise, filters should be removed for appropriate graph types for the product.
			IList keys = new ArrayList(e.SelectedElementIDsElementTypeIDs.Keys);
			// Sized to the full selection, which is an upper bound since filtering only removes
			// entries.
			IDictionary elements = new Hashtable(e.SelectedElementIDsElementTypeIDs.Count);
			foreach (int key in keys)
			{
				// Only outlet structures are dropped; every other selected element keeps its
				// element type id in the rebuilt dictionary.
				if ((int)e.SelectedElementIDsElementTypeIDs[key] != OutletStructureElementTypeID)
				{
					elements.Add(key, (int)e.SelectedElementIDsElementTypeIDs[key]);
				}
			}
			// A new event args object is returned so the caller's dictionary is left unchanged.
			return new GraphRequestedEventArgs(elements);
		}

		private void DisplayExistingGraph(GraphElement graphelement)
		{
			GraphViewerForm StormSewerGraphViewerForm = (GraphViewerForm)GraphsProxy.WrappedControl.GetForm(graphelement);
			// An already open graph for this element is restored and focused instead of opening a
			// second window.
			if (StormSewerGraphViewerForm != null)
			{
				StormSewerGraphViewerForm.WindowState = FormWindowState.Normal;
				StormSewerGraphViewerForm.Focus();
			}
			else
			{
				object ownerWindow = GraphsProxy.WrappedControl.GraphListViewUserControlModel.OwnerWindow;
					
				StormSewerGraphViewerForm = new GraphViewerForm(
					StormSewerProductParentFormModel.StormSewerProductEditorFormModelFactory.NewGraphViewerFormModel(graphelement, new GraphRequestedEventArgs(graphelement.SelectedElementIDsElementTypeIDs)),
					graphelement,
					(ScenarioAnimationOptionsControlModel)StormSewerProductParentFormModel.StormSewerProductApplicationModel.EditorFormModelFactory.NewScenarioAnimationOptionsControlModel(),
					false,
					false,
					false,
					StormSewerProductParentFormModel.ScenarioEventChannel,
					((IDomainApplicationModel)ApplicationModel).SupportElementEventChannel,
                    "35080");
				// The viewer is kept out of the taskbar because it is shown as an owned window of
				// the main form.
				StormSewerGraphViewerForm.ShowInTaskbar = false;
				// Registration happens before showing so a later request for the same graph
				// element finds this form.
				GraphsProxy.WrappedControl.RegisterGraphForm(StormSewerGraphViewerForm, graphelement);
					
				FormLibrary.Show(StormSewerGraphViewerForm, ownerWindow);
			}
		}

		/// <summary>
		/// Gets the upstream link ID from the specified node.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetNodeUpstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
			//First find all the upstream links to the specified node
			IDomainDataSetSearch searcher = (IDomainDataSetSearch) CurrentGraphicalProject.DomainDataSet;
			HmIDCollection nodeLinkIDs = searcher.GetIncomingLinkIDsToNode(e.ID);
			
			e.IDs = new HmIDCollection();

			e.IDs.AddRange(nodeLinkIDs);

			//Added to support Boundary Conditions.
            IDomainElementManager boundaryMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(OutfallElementTypeID);
            IDomainElementManager junctionMgrSew = CurrentGraphicalProject.DomainDataSet.DomainElementManager(HeadwallElementTypeID);
            IDomainElementManager catchmentMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(CatchmentElementTypeID);
            IDomainElementManager lidMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(LIDElementTypeID);

            IField boundaryField = boundaryMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IField junctionFieldSew = junctionMgrSew.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IField catchmentField = catchmentMgr.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
            IField lidField = lidMgr.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", "Hydrologic");

            // Query against the element manager using these filters.
            FilterContextCollection boundaryFilter = new FilterContextCollection();
            FilterContextCollection junctionFilterSew = new FilterContextCollection();
            FilterContextCollection routeFilter = new FilterContextCollection();
            FilterContextCollection lidFilter = new FilterContextCollection();
            // The filter SQL is built from the field name and the numeric node id, for example a
            // node id of 42 gives a condition of the form field name = 42.
            boundaryFilter.AdditionalFilterSQL = boundaryField.Name + " = " + e.ID.ToString();
            // The field map lets the filter resolve the field name used in the SQL text to the
            // actual field.
            boundaryFilter.AdditionalFilterStringToFieldsMap[boundaryField.Name] = boundaryField;
            junctionFilterSew.AdditionalFilterSQL = junctionFieldSew.Name + " = " + e.ID.ToString();
            junctionFilterSew.AdditionalFilterStringToFieldsMap[junctionFieldSew.Name] = junctionFieldSew;
            routeFilter.AdditionalFilterSQL = catchmentField.Name + " = " + e.ID.ToString();
            routeFilter.AdditionalFilterStringToFieldsMap[catchmentField.Name] = catchmentField;
            lidFilter.AdditionalFilterSQL = lidField.Name + " = " + e.ID.ToString();
            lidFilter.AdditionalFilterStringToFieldsMap[lidField.Name] = lidField;

            // Now select the boundaries.
            HmIDCollection boundaryConditionIDs = boundaryMgr.SelectElementIDs(new SortContextCollection(), boundaryFilter) as HmIDCollection;
            HmIDCollection junctionConditionIDsSew = junctionMgrSew.SelectElementIDs(new SortContextCollection(), junctionFilterSew) as HmIDCollection;
            HmIDCollection catchmentIDsConditionIDs = catchmentMgr.SelectElementIDs(new SortContextCollection(), routeFilter) as HmIDCollection;
            HmIDCollection lidConditionIDs = lidMgr.SelectElementIDs(new SortContextCollection(), lidFilter) as HmIDCollection;

            // The ids are appended after the incoming links, so the list shows links first, then
            // boundary conditions, catchments, headwall conditions and low-impact units.
            e.IDs.AddRange(boundaryConditionIDs);
            e.IDs.AddRange(catchmentIDsConditionIDs);
            e.IDs.AddRange(junctionConditionIDsSew);
            e.IDs.AddRange(lidConditionIDs);

            // The query results are disposed only after their ids have been copied into the event
            // args.
            boundaryConditionIDs.Dispose();
            junctionConditionIDsSew.Dispose();
            catchmentIDsConditionIDs.Dispose();
            lidConditionIDs.Dispose();

			// Completed is always set, even when no links or other elements were found, so an
			// empty list is a valid answer.
			e.Completed = true;
		}

        /// <summary>
        /// Gets the upstream catchment id's for the given LID.
        /// </summary>
        /// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
        private void GetDownstreamCatchmentIDsForLID(PropertyGridNavigationChangedEventArgs e)
        {
            e.IDs = new HmIDCollection();

            IDomainElementManager lidMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(LIDElementTypeID);

            ReferenceField parentCatchmentField = new ReferenceField(lidMgr.DomainElementField("LID_ParentCatchment") as IEditField);
            ReferenceField outflowField = new ReferenceField(lidMgr.DomainElementField("Hydrologic_LIDUnderdrainOutflowElementID", "Hydrologic") as IEditField);

            // Both values are cast straight to int, so these fields are expected to always hold a
            // value for a low-impact unit.
            int parentCatchmentID = (int)parentCatchmentField.GetValue(e.ID);
            int outflowID = (int)outflowField.GetValue(e.ID);

            // Ids of zero or less mean no reference and are not added.
            if (parentCatchmentID > 0)
            {
                e.IDs.Add(parentCatchmentID);
            }

            // The underdrain target is skipped when it is the parent catchment, so that catchment
            // appears only once.
            if ((outflowID > 0) && (outflowID != parentCatchmentID))
            {
                e.IDs.Add(outflowID);
            }

            e.Completed = true;
        }

        /// <summary>
        /// Gets the downstream link ID from the specified catchment.
        /// </summary>
        /// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
        private void GetUpstreamLIDsForCatchment(PropertyGridNavigationChangedEventArgs e)
        {
			e.IDs = new HmIDCollection();

            IDomainElementManager lidMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(LIDElementTypeID);

            // The relationship that links an LID unit to its parent Catchment is the LID_ParentCatchment field on DomainElements_WSSC_DS_LID
            // Build a filter that asks for all LIDs with a certain catchment
			IField parentCatchmentID = lidMgr.DomainElementField("LID_ParentCatchment");
			FilterContextCollection lidsForCatchment = new FilterContextCollection();
            // Low-impact units are matched by their parent catchment reference, so every unit
            // inside this catchment is listed.
            lidsForCatchment.Add(parentCatchmentID, ComparisonOperator.EqualTo, e.ID);
            HmIDCollection lidIDs = lidMgr.SelectElementIDs(new SortContextCollection(), lidsForCatchment) as HmIDCollection;
            for (int i = 0; i < lidIDs.Count; i++)
            {
                e.IDs.Add(lidIDs[i]);
            }

            //Identify all boundary conditions that discharge into this catchment (via rain gardens)
            IDomainElementManager boundaryMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(OutfallElementTypeID);

            // The relationship that links a RouteToCatchment field to a boundary condition is the RouteToCatchment field on DomainElements_WSSC_DS_BoundaryConditions
            // Build a filter that asks for all BoundaryConditionresult
            IField routeToCatchmentID = boundaryMgr.DomainElementField("BoundaryCondition_RouteToCatchmentID", "BoundaryCondition");
            FilterContextCollection boundariesForCatchment = new FilterContextCollection();
            // Outfall boundary conditions that route to this catchment are added after the
            // low-impact units.
            boundariesForCatchment.Add(routeToCatchmentID, ComparisonOperator.EqualTo, e.ID);
            HmIDCollection boundaryConditionIDs = boundaryMgr.SelectElementIDs(new SortContextCollection(), boundariesForCatchment) as HmIDCollection;
            for (int i = 0; i < boundaryConditionIDs.Count; i++)
            {
                e.IDs.Add(boundaryConditionIDs[i]);
            }

            //Identify all junctions that discharge into this catchment (via rain gardens)
            IDomainElementManager junctionMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(HeadwallElementTypeID);

            // The relationship that links a RouteToCatchment field to a boundary condition is the RouteToCatchment field on DomainElements_WSSC_DS_BoundaryConditions
            // Build a filter that asks for all BoundaryConditionresult
            IField routeToCatchmentID1 = junctionMgr.DomainElementField("BoundaryCondition_RouteToCatchmentID", "BoundaryCondition");
            FilterContextCollection junctionsForCatchment = new FilterContextCollection();
            // Headwall boundary conditions are matched on the same route-to-catchment field as
            // outfalls.
            junctionsForCatchment.Add(routeToCatchmentID1, ComparisonOperator.EqualTo, e.ID);
            HmIDCollection junctionConditionIDs = junctionMgr.SelectElementIDs(new SortContextCollection(), junctionsForCatchment) as HmIDCollection;
            for (int i = 0; i < junctionConditionIDs.Count; i++)
            {
                e.IDs.Add(junctionConditionIDs[i]);
            }

			// SafeDispose takes the variable by reference so each collection is released after its
			// ids were copied.
			DisposeLibrary.SafeDispose<HmIDCollection>(ref lidIDs);
			DisposeLibrary.SafeDispose<HmIDCollection>(ref boundaryConditionIDs);
			DisposeLibrary.SafeDispose<HmIDCollection>(ref junctionConditionIDs);

            e.Completed = true;
        }

		/// <summary>
		/// Gets the upstream ponds from the specified node.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetPondUpstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
			e.IDs = new HmIDCollection();

			// Identify all boundary conditions that discharge into this headwall (via spread-to-pond option)
            IDomainElementManager boundaryMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(OutfallElementTypeID);
            IDomainElementManager junctionMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(HeadwallElementTypeID);
            IDomainElementManager catchmentMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(CatchmentElementTypeID);

			// The relationship that links a single outlet to a detention pond is the PondID field on DomainElements_WSSC_DS_Outlets
			// Build a filter that asks for all ponds with a certain PondID
			IField pondID = boundaryMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IField junctionFieldID = junctionMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
            IField modelID = catchmentMgr.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
			FilterContextCollection boundaryFilter = new FilterContextCollection();
            FilterContextCollection junctionFilter = new FilterContextCollection();
            FilterContextCollection routeFilter = new FilterContextCollection();
            // The same three reference queries as for nodes are used here, so a pond lists its
            // boundary conditions, headwall conditions and catchments that drain into it.
            boundaryFilter.AdditionalFilterSQL = pondID.Name + " = " + e.ID.ToString();
            boundaryFilter.AdditionalFilterStringToFieldsMap[pondID.Name] = pondID;
            junctionFilter.AdditionalFilterSQL = junctionFieldID.Name + " = " + e.ID.ToString();
            junctionFilter.AdditionalFilterStringToFieldsMap[junctionFieldID.Name] = junctionFieldID;
            routeFilter.AdditionalFilterSQL = modelID.Name + " = " + e.ID.ToString();
            routeFilter.AdditionalFilterStringToFieldsMap[modelID.Name] = modelID;

            // Now select the boundaries.
            HmIDCollection boundaryConditionIDs = boundaryMgr.SelectElementIDs(new SortContextCollection(), boundaryFilter) as HmIDCollection;
            HmIDCollection junctionConditionIDs = junctionMgr.SelectElementIDs(new SortContextCollection(), junctionFilter) as HmIDCollection;
            HmIDCollection routedIDs = catchmentMgr.SelectElementIDs(new SortContextCollection(), routeFilter) as HmIDCollection;

			e.IDs.AddRange(boundaryConditionIDs);
			e.IDs.AddRange(junctionConditionIDs);
			e.IDs.AddRange(routedIDs);

			// The collections are disposed after their contents were added to the event args.
			boundaryConditionIDs.Dispose();
			junctionConditionIDs.Dispose();
			routedIDs.Dispose();

			e.Completed = true;
		}

		/// <summary>
		/// Gets the upstream links to the specified headwall.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetHeadwallsUpstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
			// The headwall's upstream pond takes priority over its incoming links.
			IDomainElementManager headwallManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(HeadwallElementTypeID);
			IField upstreamPondIDField = headwallManager.DomainElementField("Physical_UpstreamPondID", "Physical");

			try
			{
				object upstreamPondIDObject = upstreamPondIDField.GetValue(e.ID);

				// The pond is returned only when the field holds a boxed int; a null or any other
				// type falls back to the ordinary incoming-link search for the node.
				if ((upstreamPondIDObject != null) && (upstreamPondIDObject is int))
				{
					e.IDs = new HmIDCollection();
					e.IDs.Add((int)upstreamPondIDObject);
					e.Completed = true;
				}
				else
				{
					GetNodeUpstreamIDs(e);
				}
			}
			catch
			{
				//The above code will fail if the upstreamPondIDField isn't included in the displayed fields.  
				GetNodeUpstreamIDs(e);
			}
		}

		/// <summary>
		/// Gets the upstream ponds from the specified outlet structure.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetPondOutletStructureUpstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
			IDomainElementManager outletStructureMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(OutletStructureElementTypeID);

			IField inletStructureUpstreamPondIDField = outletStructureMgr.DomainElementField("Physical_UpstreamPondID", "Physical");

			// Unlike headwalls there is no fallback here; a missing pond leaves the ids null and
			// the navigation incomplete.
			object upstreamPondIDObject = inletStructureUpstreamPondIDField.GetValue(e.ID);

			if ((upstreamPondIDObject != null) && (upstreamPondIDObject is int))
			{
				e.IDs = new HmIDCollection();
				e.IDs.Add((int)upstreamPondIDObject);
				e.Completed = true;
			}
			else
			{
				e.IDs = null;
				e.Completed = false;
			}
		}

		/// <summary>
		/// Gets the upstream node ID from the specified link.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetUpstreamNodeID(PropertyGridNavigationChangedEventArgs e)
		{
			// The link manager is chosen from the element's own type, so this works for any link
			// type.
			int elementManagerID = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(e.ID);

			IDomainElementManager linkMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(elementManagerID);

			IField startNodeField = linkMgr.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");

			// The start node field is read again after the null check; the first read only tests
			// for a value.
			if (startNodeField.GetValue(e.ID) != null)
			{
				int startNode = (int)startNodeField.GetValue(e.ID);

				e.IDs = new HmIDCollection();
				e.IDs.Add(startNode);
				e.Completed = true;
			}
			else
			{
				// IDs are left as they were when the start node is missing; only Completed is
				// cleared.
				e.Completed = false;
			}

            //Added to support Boundary Conditions.
            //The route to catchment field is based on the upstream object being selected. IE: The link id.
            //Additionally, the supporteditor is disabled on HWBC's and Tap's 
            IDomainElementManager tapManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(TapElementTypeID);
            IField tapToLinkField = tapManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
            
            // Query against the element manager using these filters.
            FilterContextCollection tapNodeLinkFilter = new FilterContextCollection();
            // Taps are found by their reference link, so taps placed on this link are added as
            // upstream items.
            tapNodeLinkFilter.AdditionalFilterSQL = tapToLinkField.Name + " = " + e.ID.ToString();
            tapNodeLinkFilter.AdditionalFilterStringToFieldsMap[tapToLinkField.Name] = tapToLinkField;

            // Now select the taps.
            HmIDCollection tapConditionIDs = tapManager.SelectElementIDs(new SortContextCollection(), tapNodeLinkFilter) as HmIDCollection;

            // Recall that the route to catchment field is based on the upstream object being selected. Therefore add the tap ids to the e that was returned.
            if (tapConditionIDs.Count > 0)
            {
                // The collection is created only when the start node lookup did not already make
                // one.
                if (e.IDs == null)
                {
                    e.IDs = new HmIDCollection();
                }

                e.IDs.AddRange(tapConditionIDs);
                tapConditionIDs.Dispose();
                // Finding taps marks the navigation complete even when the link has no start node.
                e.Completed = true;
            }
		}

		private void GetDownstreamNodeID(PropertyGridNavigationChangedEventArgs e)
		{
			int elementManagerID = CurrentGraphicalProject.DomainDataSet.DomainElementTypeID(e.ID);

			IDomainElementManager linkMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(elementManagerID);

			IField stopNodeField = linkMgr.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

			// A link without a stop node leaves IDs unchanged and Completed false.
			if (stopNodeField.GetValue(e.ID) != null)
			{
				int stopNode = (int)stopNodeField.GetValue(e.ID);

				e.IDs = new HmIDCollection();
				e.IDs.Add(stopNode);
				e.Completed = true;
			}
			else
			{
				e.Completed = false;
			}
		}

		/// <summary>
		/// Gets the downstream links from the specified node.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetNodeDownstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
            //Added to support Boundary Conditions.
            IDomainDataSetSearch searcher = (IDomainDataSetSearch) CurrentGraphicalProject.DomainDataSet;
			// Only outgoing links are returned; boundary conditions and catchments are not added
			// here.
			HmIDCollection nodeLinkIDs = searcher.GetOutcomingLinkIDsFromNode(e.ID);
			
			e.IDs = new HmIDCollection();
			e.IDs.AddRange(nodeLinkIDs);

			e.Completed = true;
		}

		/// <summary>
		/// Gets the links that are downstream to the headwall.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetHeadwallDownsreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
            //Added to support Boundary Conditions.
            IDomainElementManager boundaryMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(HeadwallElementTypeID);
			// A headwall's own boundary element replaces the outgoing-link search; links are used
			// only when no int boundary id is set.
			IField boundaryIDField = boundaryMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

			object boundaryIDObject = boundaryIDField.GetValue(e.ID);

			if ((boundaryIDObject != null) && (boundaryIDObject is int))
			{
				e.IDs = new HmIDCollection();
				e.IDs.Add((int)boundaryIDObject);
				e.Completed = true;
			}
			else
			{
				GetNodeDownstreamIDs(e);
			}
            
			// The route-to-catchment id is appended to whatever list was built above.
			IField routeToCatchmentIDField = boundaryMgr.DomainElementField("BoundaryCondition_RouteToCatchmentID", "BoundaryCondition");

			object routeToCatchmentIDObject = routeToCatchmentIDField.GetValue(e.ID);

			if ((routeToCatchmentIDObject != null) && (routeToCatchmentIDObject is int))
			{
				if (e.IDs == null)
				{
					e.IDs = new HmIDCollection();
				}

				e.IDs.Add((int)routeToCatchmentIDObject);
			}

			// Completed is set true even when neither the boundary element nor the links produced
			// any ids.
			e.Completed = true;
		}

		/// <summary>
		/// Gets the links that are upstream to the specified tap.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetTapDownstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
			//Populates the upstream link id using the same field lookup used when gathering upstream nodes
			GetNodeDownstreamIDs(e);

            //Finally check for the route to catchment if the tap is selected.
            IDomainElementManager tapManager = CurrentGraphicalProject.DomainDataSet.DomainElementManager(TapElementTypeID);
            IField routeToCatchmentIDField = tapManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

            object routeToCatchmentIDObject = routeToCatchmentIDField.GetValue(e.ID);

            // Completed is only set again when the reference link holds an int; otherwise the
            // value from the outgoing-link search stands.
            if ((routeToCatchmentIDObject != null) && (routeToCatchmentIDObject is int))
            {
                if (e.IDs == null)
                {
                    e.IDs = new HmIDCollection();
                }

                e.IDs.Add((int)routeToCatchmentIDObject);
                e.Completed = true;
            }
		}

		/// <summary>
		/// Gets the upstream link id from an outfall node.
		/// </summary>
		/// <remarks>Outfall Nodes have two inputs:
		/// </remarks>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetOutfallDownstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
            //Added for the new boundary conditions.
            IDomainElementManager boundaryMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(OutfallElementTypeID);
			IField boundaryIDField = boundaryMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

			object boundaryIDObject = boundaryIDField.GetValue(e.ID);

			// The boundary element id is read first; without it the ids are cleared.
			if ((boundaryIDObject != null) && (boundaryIDObject is int))
			{
				e.IDs = new HmIDCollection();
				e.IDs.Add((int)boundaryIDObject);
				e.Completed = true;
			}
			else
			{
				e.IDs = null;
				e.Completed = false;
			}
			
            IField routeToCatchmentIDField = boundaryMgr.DomainElementField("BoundaryCondition_RouteToCatchmentID", "BoundaryCondition");

			object routeToCatchmentIDObject = routeToCatchmentIDField.GetValue(e.ID);

			if ((routeToCatchmentIDObject != null) && (routeToCatchmentIDObject is int))
			{
				e.IDs = new HmIDCollection();
				e.IDs.Add((int)routeToCatchmentIDObject);
				e.Completed = true;
			}
			else
			{
				// Navigation is cleared only when neither field produced an id.
				if ((e.IDs == null) || (e.IDs.Count == 0))
				{
					e.IDs = null;
					e.Completed = false;	
				}
			}
		}

		/// <summary>
		/// Gets the links that are downstream to the headwall.
		/// </summary>
		/// <param name="e">The <see cref="Syrofen.Mapping.Support.PropertyGridNavigationChangedEventArgs"/> instance containing the event data.</param>
		private void GetCatchmentDownstreamIDs(PropertyGridNavigationChangedEventArgs e)
		{
            IDomainElementManager catchmentMgr = CurrentGraphicalProject.DomainDataSet.DomainElementManager(CatchmentElementTypeID);
			IField catchmentIDField = catchmentMgr.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

			object catchmentIDObject = catchmentIDField.GetValue(e.ID);

			// A catchment has a single downstream target, its outflow node; with none set the
			// result is null and incomplete.
			if ((catchmentIDObject != null) && (catchmentIDObject is int))
			{
				e.IDs = new HmIDCollection();
				e.IDs.Add((int)catchmentIDObject);
				e.Completed = true;
			}
			else
			{
				e.IDs = null;
				e.Completed = false;
			}
		}
		
	}
}
