/*
 * Builds the right-click menu for the drawing view by taking the menu from
 * StormSewerDomainSelectionTool and appending storm-sewer commands chosen by the selection count,
 * the element types selected, the active scenario's engine, EPS support, the product code and the
 * terrain model. Most menu items carry the data their click handler needs in Tag (an element ID, a
 * drawing object, the drawing control, the selection list or an AttachMenuItemArgs), and each
 * handler unpacks Tag and either runs a ParentFormUIModel command or an action from
 * StormSewerProductActionFactory. For tap nodes, ModifyContextMenuForNode replaces the base node
 * items with an attach item that targets a nearby link. Handlers that get the drawing control read
 * the selection again when clicked, not when the menu was built.
 */
#region Using directives

using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Drawing;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.StormSewerProduct.Support.Actions.Drawing;
using Syrofen.StormSewerProduct.Support.Actions.Graphing;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

#endregion


namespace Syrofen.StormSewerProduct.Support.Drawing
{
    #region StormSewerProductDomainSelectionTool class

    /// <summary>
    /// Provides drawing object selection tool implementation for popup menu list creation.
    /// </summary>
    public class StormSewerProductDomainSelectionTool : StormSewerDomainSelectionTool
    {
        #region Class constructors

        /// <summary>
        /// Initializes a new instance of
        /// the <see cref="StormSewerProductDomainSelectionTool"/> class.
        /// </summary> 
        /// <param name="name">Name of this object.</param>
        /// <param name="domainManager">Domain manager must be passed in.</param>
        /// <param name="parentFormUIModel">Parent form model.</param>
        /// <param name="applicationLabel">Application Label.</param>
        public StormSewerProductDomainSelectionTool(string name,
            IDomainManager domainManager, IGraphicalParentFormUIModel parentFormUIModel, string applicationLabel)
            : base(name, domainManager, parentFormUIModel,applicationLabel)
        {
        }
        #endregion //Class constructor

        #region StormSewerDomainSelectionTool Overrides

        /// <summary>
        /// Returns the context menu for a given configuration
        /// of selected and selectable drawing objects.
        /// </summary>
        /// <param name="drawingControl">Active drawing control.</param>
        /// <param name="e">MouseEventArgs.</param>
        /// <returns>The configured context menu.</returns>
        public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
        {
            // Get the default context menu
            ContextMenu contextMenu = base.GetContextMenu(drawingControl, e);

            // When the base class builds no menu there is nothing to extend, so null is passed
            // straight back to the caller.
            if (contextMenu == null)
            {
                return null;
            }

            // Get the world location
            GeometryPoint screenPoint = new GeometryPoint(e.X, e.Y);
            // Mouse coordinates arrive in device pixels; the hit test below works in world units,
            // so the point is converted first.
            GeometryPoint worldPoint = drawingControl.DeviceToWorld(screenPoint);

            // Get the drawing object element assuming a hit
            IDrawingObject drawingObjectHit = GetDrawingObject(drawingControl,
                            drawingControl.DrawingObjectSelection.GetProperSelection(), worldPoint);

            // Set when the items added for a single selection already end in a separator, so the
            // totalizing flow meter block further down does not add a second one in a row.
            bool useSpecialFolder = false;

            // Composite sub-objects and non-domain composite objects get the base menu unchanged;
            // every storm-sewer item below is skipped for them.
            if (!(drawingObjectHit is ICompositeSubDrawingObject)
                && !(drawingObjectHit is INonDomainCompositeDrawingObject))
            {
                // The number of selected domain elements drives almost every choice below: 0 adds
                // few items, 1 adds element-specific items, and more than 1 adds group editing.
                int selectionCount =
                    drawingControl.DrawingObjectSelection.GetProperDomainSelection().Count;

                // Graph, editor and table items depend on this flag, which starts true for any
                // selection and is turned off only for a lone spot elevation or tap node.
                bool enableEditorAndGraph = selectionCount > 0;
                // The application model must implement IMappingApplicationModel for this cast to
                // work; SupportsEPS gates the graph, EQT, hydrograph, data table, EPS table and
                // add-to-graph items.
                bool supportsEPS = ((IMappingApplicationModel)
                    ParentFormUIModel.ApplicationModel).SupportsEPS;

                // This list is reused by the profile, cross-section and catchment checks and is
                // stored on the update-catchments item, so those later steps see the same
                // selection.
                IList selectedElements = drawingControl.DrawingObjectSelection.GetProperDomainSelection();

                // Group editing for multiple selected elements
                if (selectionCount > 1)
                {
                    // A separator and a group edit item are added only for multi-selections;
                    // single selections get element-specific items instead.
                    contextMenu.MenuItems.Add("-");
                    contextMenu.MenuItems.Add(NewMenuItem_EditGroup(drawingControl));
                }
                else if (selectionCount == 1)
                {
                    // With exactly one element selected, its type decides whether graphs and
                    // editors make sense; for the two types tested here they are disabled.
                    IDrawingObject selectedObject = (IDrawingObject)selectedElements[0];
                    if (selectedObject.ElementTypeID == (int)DomainElementType.IdahoSpotElevationElementManager
                        || selectedObject.ElementTypeID == (int)DomainElementType.TapNodeElementManager)
                    {
                        enableEditorAndGraph = false;
                    }
                }

                // Get profile from selection
                if (ShouldAddProfileStandardMenuitem(selectionCount, drawingObjectHit))
                {
                    contextMenu.MenuItems.Add("-");
                    contextMenu.MenuItems.Add(NewMenuItem_Profile(drawingControl, drawingObjectHit));
                }
                else if(ShouldAddProfileShortestPathMenuitem(selectedElements))
                {
                    contextMenu.MenuItems.Add("-");
                    contextMenu.MenuItems.Add(NewMenuItem_ProfileShortestPath(drawingControl));
                }

                if (selectionCount == 1)
                {
                    // Upstream and downstream selection are offered only when the clicked object
                    // is a node and exactly one element is selected.
                    if (drawingObjectHit is INodeDrawingObject)
                    {
                        ArrayList upDownStreamMenuItems = new ArrayList();
                        bool supportsUpstream, supportsDownstream;
                        // The library reports, through the two out flags, which of the two
                        // directions is supported for the clicked node's ID; each supported
                        // direction gets its own item.
                        ElementStateLibrary.SupportsSelectElementsUpstreamDownstream
                            (ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject, drawingObjectHit.ID, out supportsUpstream, out supportsDownstream);

                        if (supportsUpstream)
                        {
                            upDownStreamMenuItems.Add(NewSelectElementsUpstreamMenuItem(drawingObjectHit.ID));
                        }

                        if (supportsDownstream)
                        {
                            upDownStreamMenuItems.Add(NewSelectElementsDownstreamMenuItem(drawingObjectHit.ID));
                        }

                        // The Select submenu is added only if at least one direction is supported,
                        // so an empty submenu never appears.
                        if (upDownStreamMenuItems.Count > 0)
                        {
                            TaggedMenuItem selectMenu = new TaggedMenuItem(
                                TextManager.Current["menuItemSelect"]);
                            contextMenu.MenuItems.Add(selectMenu);
                            for (int i = 0; i < upDownStreamMenuItems.Count; i++)
                            {
                                selectMenu.MenuItems.Add((TaggedMenuItem)upDownStreamMenuItems[i]);
                            }
                        }
                    }
                }

                // The active scenario ID is read once here and reused for every pressure-engine
                // check below.
                IDomainDataSet DomainDataSet = ((IDomainProject)ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
                int alternativeId = DomainDataSet.ScenarioManager.ActiveScenarioID;
                // The totalizing flow meter starts as allowed whenever something is selected and
                // the active scenario uses the pressure engine; the type switch further down can
                // still veto it.
                bool showHydrographElement = selectionCount > 0 && ActiveEngineLibrary.IsPressureEngine(DomainDataSet, alternativeId);
                if (selectionCount == 1)
                {
                    IDrawingObject drawingObject = (IDrawingObject)drawingControl.DrawingObjectSelection.GetProperDomainSelection()[0];
                    contextMenu.MenuItems.Add("-");
                    // Every single selection gets a create-prototype item, placed between two
                    // separators.
                    contextMenu.MenuItems.Add(NewMenuItem_CreatePrototype(drawingControl, drawingObject));
                    contextMenu.MenuItems.Add("-");

                    // Records whether a merge or morph item was added; outside the pressure engine
                    // this is what sets useSpecialFolder.
                    bool currentMenuAdded = false;
                    // Merge-nodes is checked first; the morph-link item appears only when
                    // merge-nodes does not apply, so at most one of the two is added.
                    if (ShouldAddMergeNodesMenuitem(DomainManager.CurrentProject, drawingObject))
                    {
                        contextMenu.MenuItems.Add(NewMenuItem_MergeNodesInCloseProximity(drawingControl, drawingObject));
                        contextMenu.MenuItems.Add("-"); 
                        
                        currentMenuAdded = true; 
                    }
                    else if (ShouldAddMergeLinkMenuitem(DomainManager.CurrentProject, drawingObject))
                    {
                        contextMenu.MenuItems.Add(NewMenuItem_MorphLink(drawingControl, drawingObject));
                        contextMenu.MenuItems.Add("-"); 
                        
                        currentMenuAdded = true; 
                    }

                    // pond maker
                    if (drawingObject.ElementTypeID == (int)DomainElementType.Watershed)
                    {
                        // The pond maker item is shown for a selected watershed only when the
                        // application's HmiProduct equals one of the three listed values.
                        if (
                             ParentFormUIModel.ApplicationModel.Description.HmiProduct == 2 ||
                             ParentFormUIModel.ApplicationModel.Description.HmiProduct == 4 ||
                             ParentFormUIModel.ApplicationModel.Description.HmiProduct == 12)
                        {
                            contextMenu.MenuItems.Add(NewMenuItem_PondMaker(drawingControl, drawingObject));
                            contextMenu.MenuItems.Add("-");
                        }
                            
                    }

                    // The curve items below are offered only when the active scenario uses the
                    // pressure engine.
                    if ( ActiveEngineLibrary.IsPressureEngine(DomainDataSet, alternativeId) )
                    {
                        // Pump types get curve items, a pump station gets a combination curve
                        // item, and every other type only sets useSpecialFolder, because the items
                        // added above already end in a separator.
                        switch ((DomainElementType)drawingObject.ElementTypeID )
                        {
                            case DomainElementType.PumpElementManager:
                            case DomainElementType.StandardPumpElementManager:
                                // The item variable declared here is assigned again in the pump
                                // station case, because all sections of a switch share one scope;
                                // its Tag holds the pump's element ID for
                                // HandleMenuItemPumpCurve_Click.
                                TaggedMenuItem item =
                                    new TaggedMenuItem { Text = TextManager.Current["idahoPumpCurveMenuItem"] };
                                item.Tag = drawingObject.ID;
                                item.Click += HandleMenuItemPumpCurve_Click;
                                item.Enabled = true;
                                contextMenu.MenuItems.Add(item);
                                
                                // The system head curve item is added only for PumpElementManager,
                                // not for StandardPumpElementManager, although both get the pump
                                // curve item.
                                if (drawingObject.ElementTypeID == (int)DomainElementType.PumpElementManager)
                                {
                                    item =
                                        new TaggedMenuItem {Text = TextManager.Current["NewSystemHeadCurve"]};
                                    item.Tag = drawingObject.ID;
                                    item.Click += HandleSystemHeadCurve_Click;
                                    item.Enabled = true;

                                    contextMenu.MenuItems.Add(item);
                                }

                                // The pump group ends with the separator added next, so the flow
                                // meter block must not add another one.
                                useSpecialFolder = true;
                                contextMenu.MenuItems.Add("-");
                                break;
                            // The pump station item's Tag holds the station ID, which
                            // CombinationPumpCurve_Click unboxes when clicked.
                            case DomainElementType.PumpStationElementManager:
                                item = new TaggedMenuItem(TextManager.Current["combinationPumpCurve"], 
                                                                                    CombinationPumpCurve_Click);
                                item.Tag = drawingObject.ID;
                                item.Enabled = true;
                                contextMenu.MenuItems.Add(item);
                                
                                contextMenu.MenuItems.Add("-");
                                break;
                            default:
                                useSpecialFolder = true;
                                break;
                        }
                    }
                    else if(currentMenuAdded)
                    {
                        // Outside the pressure engine, a merge or morph item added above already
                        // closed its group with a separator.
                        useSpecialFolder = true;
                    }
                }
                // The type of the lone selected element is checked again; for the types listed,
                // the totalizing flow meter is withheld even under the pressure engine.
                if (selectionCount == 1
                    && ActiveEngineLibrary.IsPressureEngine(DomainDataSet, alternativeId))
                {
                    switch ((DomainElementType)((IDrawingObject)drawingControl.DrawingObjectSelection.GetProperDomainSelection()[0]).ElementTypeID)
                    {
                        case DomainElementType.ManholeElementManager:
                        case DomainElementType.ConduitElementManager:
                        case DomainElementType.OutfallElementManager:
                        case DomainElementType.Headwall:
                        case DomainElementType.PondElementManager:
                        case DomainElementType.TapNodeElementManager:
                        case DomainElementType.CrossSectionNodeElementManager:
                        case DomainElementType.PumpStationElementManager:
                        case DomainElementType.SystemHeadCurveID:
                            showHydrographElement = false;
                            break;
                        default:
                            break;
                    }
                }
                else if(selectionCount == 0)
                {
                    // With nothing selected, both flags are cleared so that no flow meter item and
                    // no extra separator appear.
                    showHydrographElement = false;
                    useSpecialFolder = false;
                }

                if (showHydrographElement)
                {
                    // A leading separator is added only when the menu does not already end with
                    // one.
                    if (!useSpecialFolder)
                        contextMenu.MenuItems.Add("-");

                    TaggedMenuItem item = new TaggedMenuItem();
                    item.Text = TextManager.Current["NewTotalizingFlowMeter"];
                    // The Tag holds the drawing control, not the selection, so the flow meter is
                    // built from whatever is selected when the item is clicked.
                    item.Tag = drawingControl;
                    item.Click += HandleTotalizingFlowMeter_Click;
                    item.Enabled = true;
                    contextMenu.MenuItems.Add(item);

                    // Inside this branch showHydrographElement is true, so the condition holds and
                    // the flow meter item is always followed by a separator.
                    if (useSpecialFolder || showHydrographElement)
                        contextMenu.MenuItems.Add("-");
                }
                else if (selectionCount == 0 && (useSpecialFolder || showHydrographElement))
                {
                    contextMenu.MenuItems.Add("-");
                }

                // Any non-empty selection gets a report item; the element results report is added
                // only for the three listed HmiProduct values.
                if (selectionCount > 0)
                {
                    contextMenu.MenuItems.Add(NewMenuItem_Report(drawingControl));
                    if (ParentFormUIModel.ApplicationModel.Description.HmiProduct == 11
                        || ParentFormUIModel.ApplicationModel.Description.HmiProduct == 9
                        || ParentFormUIModel.ApplicationModel.Description.HmiProduct == 15)
                    {
                        contextMenu.MenuItems.Add(NewMenuItem_ReportElementResults(drawingControl));
                    }
                }
                // The graph item requires a selection that allows graphs and an application model
                // that supports EPS.
                if (enableEditorAndGraph && supportsEPS)
                {
                    contextMenu.MenuItems.Add(
                        NewMenuItem_Graph(drawingControl));
                }
                // A lone cross-section node gets an item that opens its cross-section view; the
                // Tag holds the node's ID for CrossSectionView_Click.
                if (selectionCount == 1 && enableEditorAndGraph && ((IDrawingObject) selectedElements[0]).ElementTypeID == (int) DomainElementType.CrossSectionNodeElementManager)
                {
                    TaggedMenuItem item = new TaggedMenuItem(TextManager.Current["CrossSectionNode"], 
                                                                                    CrossSectionView_Click);
                    item.Tag = ((IDrawingObject) selectedElements[0]).ID;
                    item.Enabled = true;
                    contextMenu.MenuItems.Add(item);

                    contextMenu.MenuItems.Add("-");
                }
                // The EQT items need both a hit object and exactly one selected element; they are
                // keyed on the clicked object's ID, not on the selection.
                if (drawingObjectHit != null && selectionCount == 1)
                {
                    // For a culvert, the culvert EQT item is built in any case but added only when
                    // graphs are enabled and EPS is supported.
                    if (ElementStateLibrary.IsCulvert(ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject, drawingObjectHit.ID))
                    {
                        TaggedMenuItem item = new TaggedMenuItem();
                        item.Text = TextManager.Current["mldculvertEQTMenuItem"];
                        item.Tag = drawingObjectHit.ID;
                        item.Click += HandleCulvertEQT_Click;
                        item.Enabled = enableEditorAndGraph;
                        if (enableEditorAndGraph && supportsEPS)
                        {
                            contextMenu.MenuItems.Add(item);
                        }

                        // The overtopping weir item is checked only for culverts, since it sits
                        // inside the culvert branch.
                        if (ElementStateLibrary.HasOvertoppingWeir(ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject, drawingObjectHit.ID))
                        {
                            item = new TaggedMenuItem();
                            item.Text = TextManager.Current["mldovertoppingWeirEQTMenuItem"];
                            // The Tag holds the negated element ID, and
                            // HandleOvertoppingWeirEQT_Click passes the Tag to the EQT action
                            // unchanged; for element 42 the action receives -42.
                            item.Tag = -drawingObjectHit.ID;
                            item.Click += HandleOvertoppingWeirEQT_Click;
                            item.Enabled = enableEditorAndGraph;
                            if (enableEditorAndGraph && supportsEPS)
                            {
                                contextMenu.MenuItems.Add(item);
                            }
                        }
                    }
                    // The outlet structure EQT item does not depend on the culvert check, on EPS
                    // support or on the graph flag, so it appears for any single element that has
                    // an outlet structure.
                    if(ElementStateLibrary.HasOutletStructure(ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject, drawingObjectHit.ID))
                    {
                        TaggedMenuItem item = new TaggedMenuItem();
                        item.Text = TextManager.Current["mldoutletStructureEQTMenuItem"];
                        item.Tag = drawingObjectHit.ID;
                        item.Click += HandleOutletStructureEQT_Click;
                        item.Enabled = true; // We don't use enableEditorAndGraph because we don't need Properties to be enabled for this to work.
                        contextMenu.MenuItems.Add(item);
                    }
                }

                // The hydrograph item needs EPS support and a selection that CanGraphHydrograph
                // accepts; its Tag holds the drawing control, so the selection is read again when
                // it is clicked.
                if (supportsEPS && CanGraphHydrograph(drawingControl))
                {
                    TaggedMenuItem item = new TaggedMenuItem();
                    item.Text = TextManager.Current["mldHydrographElementMenuItem"];
                    item.Tag = drawingControl;
                    item.Click += HandleMenuItemHydrograph_Click;
                    item.Enabled = true;
                    contextMenu.MenuItems.Add(item);
                }
                                            
                // Add EPS Table
                if (enableEditorAndGraph && supportsEPS)
                {
                    // The data table item is added under the same graph and EPS conditions as the
                    // graph item, which are already true inside this branch.
                    contextMenu.MenuItems.Add(
                        NewMenuItem_DataTable(drawingControl, enableEditorAndGraph));

                    if (selectionCount == 1)
                    {
                        // For a single selection, the EPS table item's Tag holds the selected
                        // drawing object, whose type and ID the click handler sends to the EPS
                        // table command.
                        selectedElements = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
                        IDrawingObject drawingObject = (IDrawingObject) selectedElements[0];
                        TaggedMenuItem item = new TaggedMenuItem();
                        item.Text = TextManager.Current["mldEPSTableMenuItem"];
                        item.Tag = drawingObject;
                        item.Click += HandleMenuItemEPSTable_Click;
                        // The EPS table item is always added here but is enabled only when the
                        // active scenario's GVFPressureEngine result manager reports results.
                        int newAlternativeID = DomainManager.CurrentProject.ScenarioManager.ActiveScenarioID;
                        IScenario scenario = ((IScenario)DomainManager.CurrentProject.ScenarioManager.Element(newAlternativeID));
                        bool hasStormEngineResult = scenario.ResultManager("GVFPressureEngine").HasResults; 
                        item.Enabled = hasStormEngineResult;
                        
                        contextMenu.MenuItems.Add(item);
                    }
                }

                // Add To Graph Dialog
                if (enableEditorAndGraph && supportsEPS)
                {
                    // The add-to-graph item follows the same graph-and-EPS rule as the graph and
                    // data table items.
                    contextMenu.MenuItems.Add(
                        NewMenuItem_AddToGraph(drawingControl));
                        
                }

                // The catchment item needs an active terrain model and at least one active catch
                // basin in the selection; its Tag holds the selection list, which the handler
                // filters again.
                if(ShouldShowUpdateCatchmentMenuitem(selectedElements))
                {
                    contextMenu.MenuItems.Add("-");
                    TaggedMenuItem updateCatchmentMenuItem = new TaggedMenuItem();
                    updateCatchmentMenuItem.Text = TextManager.Current["UpdateCatchmentsForInlets"];
                    updateCatchmentMenuItem.Tag = selectedElements;
                    updateCatchmentMenuItem.Click += new EventHandler(HandleUpdateCatchmentsForInlets);

                    contextMenu.MenuItems.Add(updateCatchmentMenuItem);
                }
            }

            // The menu is returned with all added items, or unchanged when the clicked object was
            // a composite.
            return contextMenu;
        }

        /// <summary>
        /// Overrides node menu items.
        /// </summary>
        /// <param name="drawingControl">Active drawing control.</param>
        /// <param name="nodeDrawingObject">Drawing object.</param>
        /// <param name="worldPoint">Mouse location in world coordinate units.</param>
        /// <param name="contextMenu">Pop-up menu.</param>
        protected override void ModifyContextMenuForNode(
            IDrawingControl drawingControl,
            INodeDrawingObject nodeDrawingObject,
            GeometryPoint worldPoint,
            ContextMenu contextMenu)
        {
            // If the drawing object is not a tap, then call the
            // base class (StormSewerDomainSelectionTool) class
            // function below
            if ( nodeDrawingObject.ElementTypeID != (int)DomainElementType.TapNodeElementManager )
            {
                // Any node that is not a tap gets the base class node items and none of the attach
                // logic below.
                base.ModifyContextMenuForNode(drawingControl,
                    nodeDrawingObject, worldPoint, contextMenu);
                return;
            }

            // Get the links near the passed in point.
            ElementIdentifierCollection nodesLessThanTolerance,
                nodesGreaterThanTolerance;
            // Only the links returned here are used; the two node collections filled through the
            // out parameters are not read afterwards.
            ElementIdentifierCollection links = drawingControl.FindLinks(
                worldPoint, out nodesLessThanTolerance,
                out nodesGreaterThanTolerance);

            // The tap's reference link is stored in the HMITopologyReferenceNodeLinkID field for
            // the tap node type; the tap must not be offered an attach to that same link.
            IField referenceNodeLinkField =
                ((IDomainProject)drawingControl.Project).DomainDataSet.FieldManager.DomainElementField(
                    "HMITopologyReferenceNodeLinkID",
                    2,
                    (int)DomainElementType.TapNodeElementManager);

            // GetValue returns an object that may be null; the loop tests it for null before
            // unboxing it to int.
            object referenceNodeLinkId = referenceNodeLinkField.GetValue(nodeDrawingObject.ID);

            // Get the first conduit, channel or pressure pipe from
            // the list that is not the node's reference link
            int linkIndex = -1;
            // The first link that is not the reference link and is a conduit, channel or pressure
            // pipe wins; for links [7 conduit, 9 other type, 12 channel] with reference link 7,
            // entry 7 is skipped as the reference, 9 is skipped by type, and index 2 (link 12) is
            // chosen.
            for (int i = 0; i < links.Count; i++)
            {
                if ( referenceNodeLinkId != null &&
                     (int) referenceNodeLinkId == links[i].ID )
                {
                    continue;
                }

                if ((links[i].ElementTypeID != (int)DomainElementType.ConduitElementManager) &&
                        (links[i].ElementTypeID != (int)DomainElementType.ChannelElementManager) &&
                        (links[i].ElementTypeID != (int)DomainElementType.PressurePipeElementManager))
                {
                    continue;
                }

                linkIndex = i;
                break; // Found one that meets the criteria
            }

            // If no link qualifies, linkIndex stays -1 and no attach item or separator is added.
            if (linkIndex != -1)
            {
                // Add attach menu item passing the
                // drawing object node and link identifier.
                contextMenu.MenuItems.Add(new MenuItem("-"));

                TaggedMenuItem attachMenuItem = new TaggedMenuItem();

                attachMenuItem.Text = TextManager.Current["attach"];
                // The Tag bundles the drawing control, the tap node and the chosen link's
                // identifier, which HandleMenuItemAttach_Click needs to attach and then redraw.
                attachMenuItem.Tag = new AttachMenuItemArgs(drawingControl,
                    nodeDrawingObject, links[linkIndex]);
                attachMenuItem.Click += new EventHandler(HandleMenuItemAttach_Click);

                contextMenu.MenuItems.Add(attachMenuItem);
            }

            return;
        }
        #endregion

        #region Selection set pop-up items

        /// <summary>
        /// Creates a new select elements upstream menu item.
        /// </summary>
        /// <param name="id">Element identifier.</param>
        /// <returns>The menu item.</returns>
        private TaggedMenuItem NewSelectElementsUpstreamMenuItem(int id)
        {
            // The Tag holds the node's element ID, which HandleSelectElementsUpsteam_Click unboxes
            // to build the upstream selection action.
            TaggedMenuItem result = 
                new TaggedMenuItem();
            result.Text = 
                TextManager.Current["menuSelectElementsUpsteam"];
            result.Tag = id;
            result.Click +=
                new EventHandler(HandleSelectElementsUpsteam_Click);
            return result;
        }

        /// <summary>
        /// Creates a new select elements downstream menu item.
        /// </summary>
        /// <param name="id">Element identifer.</param>
        /// <returns>The menu item.</returns>
        private TaggedMenuItem NewSelectElementsDownstreamMenuItem(int id)
        {
            // Built the same way as the upstream item; the Tag holds the node ID, which
            // HandleSelectElementsDownsteam_Click passes to the downstream selection action.
            TaggedMenuItem result =
                new TaggedMenuItem();
            result.Text =
                TextManager.Current["menuSelectElementsDownsteam"];
            result.Tag = id;
            result.Click +=
                new EventHandler(
                    HandleSelectElementsDownsteam_Click);
            return result;
        }
        #endregion

        #region Selection set logic for pump curve and Totalizing Flow Meter
        
        /// <summary>
        /// Opens the pump curve plot for the pump element.
        /// </summary>
        /// <param name="selectedElementID">Pump whose curve is plotted.</param>
        private void PumpCurve(int selectedElementID)
        {
            // The pump ID is wrapped in CurvePlotRequestedEventArgs and handed to the parent
            // form's pump curve plot command.
            CurvePlotRequestedEventArgs eventArgs = new CurvePlotRequestedEventArgs(selectedElementID);

            ParentFormUIModel.ExecuteCommand(CommandType.PumpCurvePlot, eventArgs);
        }

        /// <summary>
        /// Opens the system head curve plot for the given pump by sending its ID to the
        /// SystemHeadCurvePlot command.
        /// </summary>
        private void SystemHeadCurve(int selectedPumpId)
        {
            CurvePlotRequestedEventArgs eventArgs = new CurvePlotRequestedEventArgs(selectedPumpId);

            ParentFormUIModel.ExecuteCommand(CommandType.SystemHeadCurvePlot, eventArgs);
        }

        /// <summary>
        /// Creates a Totalizing Flow Meter from the selection set.
        /// </summary>
        private void TotalizingFlowMeter(IDrawingControl drawingControl)
        {
            // Every selected object's ID is collected regardless of type; with three selected
            // elements the collection holds their three IDs in selection order.
            IList selectedLinks = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
            HmIDCollection idCollection = new HmIDCollection(selectedLinks.Count);

            for (int i = 0; i < selectedLinks.Count; i++) 
            {
                IDrawingObject drawingObject = (IDrawingObject)selectedLinks[i];
                idCollection.Add(drawingObject.ID);
            }

            // The graph request expects a dictionary keyed by element type; here it holds a single
            // entry keyed by HydrographElementID whose value is the collected IDs.
            IDictionary elementIdDictionary = new System.Collections.Hashtable(1);
            elementIdDictionary.Add(DomainElementType.HydrographElementID, idCollection);

            ParentFormUIModel.ExecuteCommand(CommandType.TotalizingFlowMeter, 
                new Syrofen.Framework.Windows.Forms.Components.GraphRequestedEventArgs(elementIdDictionary));
        }

        /// <summary>
        /// Event handler for the combination pumps pump curve click
        /// </summary>
        /// <param name="sender">Menu Item the event is coming from</param>
        /// <param name="e">Event arguements</param>
        private void CombinationPumpCurve_Click(object sender, EventArgs e)
        {
            // The Tag was set to the pump station's ID when the menu was built, so it is unboxed
            // as int.
            TaggedMenuItem item = (TaggedMenuItem)sender;
            int pumpStationID = (int)item.Tag;
            CurvePlotRequestedEventArgs eventArgs = new CurvePlotRequestedEventArgs(pumpStationID);

            ParentFormUIModel.ExecuteCommand(CommandType.CombinationPumpCurvePlot, eventArgs); ;       
        }

        /// <summary>
        /// Opens the cross-section view; the node ID from the Tag is passed as the command argument
        /// directly, without wrapping it in event args.
        /// </summary>
        private void CrossSectionView_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            int nodeId = (int) item.Tag;
            ParentFormUIModel.ExecuteCommand(CommandType.CrossSectionPlot, nodeId); ;
        }

        /// <summary>
        /// Returns true only when the active scenario's engine is GVFPressureEngine, its time
        /// analysis value is 1, and at least one selected element is a manhole, conduit, outfall,
        /// headwall or pond.
        /// </summary>
        private bool CanGraphHydrograph(IDrawingControl drawingControl)
        {
            IList domainObjects = drawingControl.DrawingObjectSelection.GetProperDomainSelection();
            IList validElementIDs = new System.Collections.ArrayList(domainObjects.Count);
            
            IDomainProject domainProject = ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            
            bool showHydrographElement = false;
            if (ActiveEngineLibrary.GetActiveNumericalEngineName(domainProject.DomainDataSet, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID) == "GVFPressureEngine")
            {
                // A null field means no time analysis setting is available, and the method then
                // returns false.
                IField field = ActiveEngineLibrary.GetTimeAnalysisTypeField(domainProject.DomainDataSet, domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);

                if (field != null)
                {
                    IScenario scenario = domainProject.DomainDataSet.ScenarioManager.Element(domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                    // The time analysis value is not read from the element but from the
                    // IxsalioProductEngine calculation options record of the active scenario,
                    // whose ID is used as the field key.
                    int hydraulicElementID = scenario.CalculationOptionsID("IxsalioProductEngine");
                    IDrawingObject targetDrawingObject;
                    // The time analysis value is read from the IxsalioProductEngine calculation
                    // options of the active scenario and compared with 1.
                    if ((int)field.GetValue(hydraulicElementID) == 1)
                    {
                        // The loop runs over the whole selection without stopping early; a
                        // selection of a pump and a conduit yields true because of the conduit,
                        // and the pump changes nothing.
                        for (int index = 0; index < domainObjects.Count; index++)
                        {

                            targetDrawingObject = (IDrawingObject)domainObjects[index];
                            int elementId = targetDrawingObject.ElementID;
                            // The type is looked up in the data set from the element ID instead of
                            // being taken from the drawing object.
                            DomainElementType elementType = (DomainElementType)domainProject.DomainDataSet.DomainElementTypeID(elementId);
                            switch (elementType)
                            {
                                case DomainElementType.ManholeElementManager:
                                case DomainElementType.ConduitElementManager:
                                case DomainElementType.OutfallElementManager:
                                case DomainElementType.Headwall:
                                case DomainElementType.PondElementManager:

                                    showHydrographElement = true;
                                    break;
                                default:
                                    // whatever else we do not give up on the fact that there was at least one hydrographic element 
                                    break;
                            }
                        }
                    }
                }
            }
            return showHydrographElement;
        }

        /// <summary>
        /// Opens a hydrograph for the selected pressure pipes, pressure junctions and pumps.
        /// </summary>
        private void HydrographSelection(IDrawingControl drawingControl)
        {
            // Only the keys of this map matter here; each value is null and the three type IDs are
            // the filter handed to GetSelectedElementIDsElementTypeIDs.
            IHmIDToObjectDictionary elementIDs = new HmIDToObjectHashtable();

            elementIDs.Add((int)DomainElementType.PressurePipeElementManager, null);
            elementIDs.Add((int)DomainElementType.PressureJunctionElementManager, null);
            elementIDs.Add((int)DomainElementType.PumpElementManager, null);

            IDictionary result = GetSelectedElementIDsElementTypeIDs(drawingControl, elementIDs);

            // The result of that selection step is wrapped in GraphRequestedEventArgs and executed
            // at once through the product action factory's hydrograph action.
            ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                .GetOpenHydrographAction(new GraphRequestedEventArgs(result)).Execute();
        }
        #endregion //Selection set logic

        #region Create Prototype/Merge Nodes/Morph Link Helpers

        /// <summary>
        /// The shortest-path profile item is offered when two or more elements are selected and all
        /// of them are links or nodes, between which the profile runs.
        /// </summary>
        private bool ShouldAddProfileShortestPathMenuitem(IList selectedElements)
        {
            // A null or one-element selection gets no shortest-path item, and a single element
            // that is neither a link nor a node rules it out for the whole selection.
            if (selectedElements == null || selectedElements.Count < 2)
            {
                return false;
            }
            foreach (object selectedElement in selectedElements)
            {
                if (!(selectedElement is ILinkDrawingObject) && !(selectedElement is INodeDrawingObject))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether or not to add the morph link menu item to the drawing object's context menu.
        /// </summary>
        /// <param name="currentProject">The project containing the drawing object.</param>
        /// <param name="domainElementSelection">The selected drawing object on the drawing control.</param>
        /// <returns>True if a morph link menu item should be added.</returns>
        private bool ShouldAddMergeLinkMenuitem(IDomainProject currentProject,
            IDrawingObject domainElementSelection)
        {
            // The type is looked up in the data set from the element ID; only pressure pipes and
            // conduits qualify for morphing.
            if (currentProject.DomainDataSet.DomainElementTypeID(domainElementSelection.ElementID)
                == (int)DomainElementType.PressurePipeElementManager ||
                currentProject.DomainDataSet.DomainElementTypeID(domainElementSelection.ElementID)
                == (int)DomainElementType.ConduitElementManager)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Generate a TaggedMenuItem which performs a Morph Link action.
        /// </summary>
        /// <param name="drawingControl">The drawing control.</param>
        /// <param name="domainElementSelection">The drawing object.</param>
        /// <returns>The newly generated TaggedMenuItem</returns>
        private TaggedMenuItem NewMenuItem_MorphLink(
            IDrawingControl drawingControl, IDrawingObject domainElementSelection)
        {
            // The item's text and click handler depend on the type: a conduit morphs to a pressure
            // pipe and a pressure pipe morphs to a conduit.
            TaggedMenuItem morphLinkMenuItem = null;
            IDomainDataSet dataSet = ((IDomainProject)ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject).DomainDataSet;

            switch (domainElementSelection.ElementTypeID)
            {
                case (int)DomainElementType.ConduitElementManager:
                    morphLinkMenuItem = 
                        new TaggedMenuItem(TextManager.Current["morphConduitToPressurePipe"]);
                    morphLinkMenuItem.Click += MorphConduitToPressurePipe_Click;
                    break;
                case (int)DomainElementType.PressurePipeElementManager:
                    morphLinkMenuItem = 
                        new TaggedMenuItem(TextManager.Current["morphPressurePipeToConduit"]);
                    morphLinkMenuItem.Click += MorphPressurePipeToConduit_Click;
                    break;
                default:
                    break;
            }

            // The Tag holds the drawing object itself, whose type and element ID the morph
            // handlers use to build the ElementIdentifier.
            morphLinkMenuItem.Tag = domainElementSelection;

            return morphLinkMenuItem;
        }

        /// <summary>
        /// Checks whether the selection holds an active inlet whose catchments can be updated.
        /// </summary>
        /// <param name="domainSelection">The selected domain drawing objects.</param>
        /// <returns>True if the update catchments menu item should be shown.</returns>
        private bool ShouldShowUpdateCatchmentMenuitem(IList domainSelection)
        {
            // The application model must be a StormSewerProductApplicationModel for this cast;
            // without an active terrain model the catchment item is never shown.
            StormSewerProductApplicationModel applicationModel = (StormSewerProductApplicationModel)ParentFormUIModel.ApplicationModel;
            DTMSettingElement activeTerrainModel = applicationModel.GetActiveTerrainModel();


            if (activeTerrainModel == null)
            {
                return false;
            }


            IDomainProject domainProject = ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet dataset = domainProject.DomainDataSet;
            
            int nodesCount = domainSelection.Count;

            // An empty selection returns false before any field is read.
            if (nodesCount == 0)
            {
                return false;
            }

            
            // The method returns true at the first catch basin whose HMIActiveTopologyIsActive
            // value is true; for [conduit, inactive catch basin, active catch basin] it returns
            // true on the third entry.
            for (int i = 0; i < domainSelection.Count; i++)
            {
                IField field = dataset.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                                         3,
                                                         (int)DomainElementType.CatchBasinElementManager);

                if (domainSelection[i] is INodeDrawingObject &&
                    ((INodeDrawingObject)domainSelection[i]).ElementTypeID ==
                    (int)DomainElementType.CatchBasinElementManager)
                {
                    int elementID = ((INodeDrawingObject)domainSelection[i]).ElementID;

                    // The field value is unboxed to bool, so the field must hold a boolean for
                    // catch basins.
                    if ((bool)field.GetValue(elementID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Selection Set Menu Event Handlers

        /// <summary>
        /// The EPS table command expects an object array with the element type ID first and the
        /// element ID second.
        /// </summary>
        private void HandleMenuItemEPSTable_Click(object sender, EventArgs e)
        {
            TaggedMenuItem menuItem = (TaggedMenuItem)sender;
            IDrawingObject drawingObject = (IDrawingObject)menuItem.Tag;

            int elementID = drawingObject.ID;
            int elementTypeID = drawingObject.ElementTypeID;

            ParentFormUIModel.ExecuteCommand(CommandType.EPSTable, new object[] {elementTypeID, elementID});
        }

        /// <summary>
        /// The string key chooses which EQT graph the action opens; the Tag holds the culvert's
        /// element ID.
        /// </summary>
        private void HandleCulvertEQT_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            OpenEQTGraphAction action = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenEQTGraphAction("CulvertEQT", (int)item.Tag);
            action.Execute();
        }

        /// <summary>
        /// The Tag here is the negated element ID set when the menu was built, and it is passed to
        /// the action unchanged.
        /// </summary>
        private void HandleOvertoppingWeirEQT_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            OpenEQTGraphAction action = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenEQTGraphAction("OvertoppingWeirEQT", (int)item.Tag);
            action.Execute();
        }

        /// <summary>
        /// Opens the outlet structure EQT graph for the element ID stored in the Tag.
        /// </summary>
        private void HandleOutletStructureEQT_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            OpenEQTGraphAction action = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenEQTGraphAction("OutletStructureEQT", (int)item.Tag);
            action.Execute();
        }

        /// <summary>
        /// Builds the upstream selection action for the node ID stored in the Tag and runs it at
        /// once.
        /// </summary>
        private void HandleSelectElementsUpsteam_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;

            int drawingObjectId = (int)item.Tag;
            SelectElementsUpstreamFromNodeAction selectUpStreamAction = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpstreamFromNodeAction(drawingObjectId);
            selectUpStreamAction.Execute();
        }

        /// <summary>
        /// Builds the downstream selection action for the node ID stored in the Tag and runs it at
        /// once.
        /// </summary>
        private void HandleSelectElementsDownsteam_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;

            int drawingObjectId = (int)item.Tag;
            SelectElementsDownstreamFromNodeAction selectDownStreamAction = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetDownstreamFromNodeAction(drawingObjectId);

            selectDownStreamAction.Execute();
        }

        /// <summary>
        /// Unboxes the pump ID from the Tag and opens its pump curve through PumpCurve.
        /// </summary>
        private void HandleMenuItemPumpCurve_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            int selectedElementID = (int)item.Tag;

            PumpCurve(selectedElementID);
        }

        /// <summary>
        /// Unboxes the pump ID from the Tag and opens its system head curve through
        /// SystemHeadCurve.
        /// </summary>
        private void HandleSystemHeadCurve_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            int selectedPumpId = (int) item.Tag;

            SystemHeadCurve(selectedPumpId);
        }

        /// <summary>
        /// The Tag holds the drawing control, so TotalizingFlowMeter reads the selection as it
        /// stands when the item is clicked.
        /// </summary>
        private void HandleTotalizingFlowMeter_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = (IDrawingControl) item.Tag;

            TotalizingFlowMeter(drawingControl);
        }

        /// <summary>
        /// The Tag holds the drawing control; HydrographSelection filters its current selection to
        /// the three pressure types.
        /// </summary>
        private void HandleMenuItemHydrograph_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            IDrawingControl drawingControl = (IDrawingControl)item.Tag;

            HydrographSelection(drawingControl);
        }

        /// <summary>
        /// Asks for a morph to PressurePipeElementManager, identifying the link by its drawing
        /// object's element type and element ID.
        /// </summary>
        private void MorphConduitToPressurePipe_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            IDrawingObject drawingObject = (IDrawingObject)item.Tag;

            MorphLinkAction morphLink = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                .GetMorphLinkAction((int)
                DomainElementType.PressurePipeElementManager,
                new ElementIdentifier(drawingObject.ElementTypeID,
                drawingObject.ElementID));

            morphLink.Execute();
        }

        /// <summary>
        /// The reverse of the conduit morph: the target type is ConduitElementManager and the link
        /// is identified the same way.
        /// </summary>
        private void MorphPressurePipeToConduit_Click(object sender, EventArgs e)
        {
            TaggedMenuItem item = (TaggedMenuItem)sender;
            IDrawingObject drawingObject = (IDrawingObject)item.Tag;

            MorphLinkAction morphLink = ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                .GetMorphLinkAction((int)
                DomainElementType.ConduitElementManager,
                new ElementIdentifier(drawingObject.ElementTypeID,
                drawingObject.ElementID));
            morphLink.Execute();
        }

        /// <summary>
        /// Attach drawing object
        /// </summary>
        /// <param name="sender">Menu Item</param>
        /// <param name="e">Event args</param>
        private void HandleMenuItemAttach_Click(
            object sender, EventArgs e)
        {
            TaggedMenuItem selectedMenuItem =
                (TaggedMenuItem)sender;

            AttachMenuItemArgs args = (AttachMenuItemArgs)selectedMenuItem.Tag;

            // The node is identified by its element type and drawing object ID, and the attach
            // itself runs on the domain manager, which must be a StormSewerDomainManager for the
            // cast to succeed.
            ElementIdentifier drawingObjectId = new
                    ElementIdentifier(args.NodeDrawingObject.ElementTypeID,
                    args.NodeDrawingObject.ID);

            ((StormSewerDomainManager)m_domainManager).AttachNodeToLink( 
                drawingObjectId, args.LinkIdentifier,
                new WinFormMessageHandler(), m_domainManager.CurrentProject);

            // After the attach the drawing control is restored so that the view shows the changed
            // topology; a null control skips this step.
            if (args.DrawingControl != null)
            {
                args.DrawingControl.Restore();
            }
        }

        /// <summary>
        /// The Tag holds the selection list captured when the menu was built; it is filtered again
        /// here to the catch basins that are still active.
        /// </summary>
        private void HandleUpdateCatchmentsForInlets(object sender, EventArgs e)
        {
            TaggedMenuItem selectedMenuItem =
                (TaggedMenuItem)sender;

            IList drawingSelection = (IList) selectedMenuItem.Tag;

            int count = drawingSelection.Count;

            IDomainProject domainProject = ParentFormUIModel.ApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IDomainDataSet dataset = domainProject.DomainDataSet;
            // The active flag is read from the HMIActiveTopologyIsActive field for the catch basin
            // type, the same field ShouldShowUpdateCatchmentMenuitem checks.
            IField field = dataset.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
                                                     3,
                                                     (int)DomainElementType.CatchBasinElementManager);

            // The collection is sized for the whole selection but receives only the element IDs of
            // active catch basin nodes.
            HmIDCollection updateHmIDs = new HmIDCollection(count);
            for (int i = 0; i < count; i++)
            {
                if (drawingSelection[i] is INodeDrawingObject &&
                    ((INodeDrawingObject)drawingSelection[i]).ElementTypeID ==
                    (int)DomainElementType.CatchBasinElementManager)
                {
                    int elementID = ((INodeDrawingObject)drawingSelection[i]).ElementID;

                    if ((bool)field.GetValue(elementID))
                    {
                        updateHmIDs.Add(elementID);
                    }

                }
            }

            // The filtered IDs are sent to the update catchments command; entries of other types
            // and inactive inlets are left out.
            ParentFormUIModel.ExecuteCommand(CommandType.UpdateCatchmentsForInlets, updateHmIDs);
        }
        #endregion //Selection Set Menu Event Handlers


        #region AttachMenuItemArgs class

        /// <summary>
        /// Contains drawing object and link element identifier needed
        /// to attach drawing to link.
        /// </summary>
        internal class AttachMenuItemArgs
        {
            // The drawing control
            private IDrawingControl m_drawingControl;

            // The drawing object (intended to be a node) to be attached
            private INodeDrawingObject m_nodeDrawingObject;

            // The link element to attach to
            private ElementIdentifier m_linkIdentifier;

            #region Class constructors

            /// <summary>
            /// Creates a new instance of the
            /// <see cref="AttachMenuItemArgs"/> class.
            /// </summary>
            /// <param name="drawingControl">The drawing control.</param>
            /// <param name="nodeDrawingObject">The node drawing object to attach.
            /// </param>
            /// <param name="linkIdentifier">The link element to attach to.</param>
            public AttachMenuItemArgs(IDrawingControl drawingControl,
                INodeDrawingObject nodeDrawingObject,
                ElementIdentifier linkIdentifier)
            {
                // The three values are set only here and exposed through getters alone, so an
                // instance keeps the control, node and link it was created with.
                m_drawingControl = drawingControl;
                m_nodeDrawingObject = nodeDrawingObject;
                m_linkIdentifier = linkIdentifier;
            }
            #endregion

            #region Public properties

            /// <summary>
            /// Gets the drawing control.
            /// </summary>
            /// <value>The drawing control.</value>
            public IDrawingControl DrawingControl
            {
                get { return m_drawingControl; }
            }

            /// <summary>
            /// Gets the drawing object to be attached.
            /// </summary>
            /// <value>The drawing object to be attached.</value>
            public INodeDrawingObject NodeDrawingObject
            {
                get { return m_nodeDrawingObject; }
            }

            /// <summary>
            /// Gets the link ElementIdentifier.
            /// </summary>
            /// <value>The link ElementIdentifier.</value>
            public ElementIdentifier LinkIdentifier
            {
                get { return m_linkIdentifier; }
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
