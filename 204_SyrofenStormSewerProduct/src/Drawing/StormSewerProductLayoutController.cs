/*
 * Drives the storm sewer layout drawing. It builds the palette's selection, link, node, polygon,
 * primitive and zoom tools, and records which node tools each link tool may attach to. It also
 * keeps drawing features in step with domain, support-element, modeling-element and scenario
 * change events. Those events create, remove or restore features and redraw decorations such as
 * connections, control structures, diversions, check valves and flow arrows, per scenario in use.
 * Each alternative field is re-pointed to the scenario's alternative before it is read. Handlers
 * open a feature update only when none is active, and notify the feature manager when something
 * changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.Drawing;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Tools;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Mapping;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Drawing;
using Syrofen.StormSewer.Drawing;
using Syrofen.LicensingFacade;

namespace Syrofen.StormSewerProduct.Drawing
{
    /// <summary>
    /// Product layout controller on top of StormSewerLayoutControllerBase. Its tool dictionaries
    /// are built lazily by the property getters below and cached in the fields that follow, so the
    /// same tool instances are returned on every access. The event handlers at the end override the
    /// base handlers and carry most of the feature-update logic.
    /// </summary>
    public class StormSewerProductLayoutController : StormSewerLayoutControllerBase
    {
        /// <summary>
        /// Caches for the lazily built tool dictionaries, all keyed by DomainElementType. Each
        /// stays null until its property getter first runs and is then reused for the controller's
        /// lifetime. The node, link and layout caches are protected, so a subclass can read or
        /// pre-fill them; the polygon cache is private and filled only through NewPolygonTools.
        /// </summary>
        protected IDictionary m_dicNodeTools;
        protected IDictionary m_dicLinkTools;
        private IDictionary m_dicPolygonTools;
        /// <summary>
        /// Maps each LinkTool instance to the IList of NodeTools it may attach to. Entries are
        /// added only by GetLinkToolNodes, and the same map instance is handed to every LayoutTool
        /// built in LayoutTools, so all layout tools share one lookup.
        /// </summary>
        private IDictionary m_dicLinkToolsMap;
        protected IDictionary m_dicLayoutTools;

        /// <summary>
        /// Side count given to the pump station and LID polygon tools in NewPolygonTools. The
        /// catchment and pond tools use the constructor without a side count.
        /// </summary>
        private const int DEFAULT_NUMBER_OF_SIDES_FOR_PUMP_STATION = 4;

        /// <summary>
        /// Re-entrancy guard for the conduit label refresh in the elements-modified handler. It is
        /// set before HandleConduitShapeLabel runs and cleared in a finally block. Modification
        /// events raised during that refresh therefore skip the refresh block instead of starting
        /// it again.
        /// </summary>
        private bool m_boolUpdatingConduitDescription;
        /// <summary>
        /// Upper depth bounds of the color bands, in meters, with m_colors holding the matching
        /// colors; both have length m_numOfColors. SetDepthRangeColorRange fills them and
        /// GetColorForDepth reads them, so they are null until the former has run.
        /// </summary>
        private double[] m_depths;
        private System.Drawing.Color[] m_colors;
        /// <summary>
        /// Number of depth bands. With 20 the depth range is cut into twenty equal steps and twenty
        /// colors are generated.
        /// </summary>
        private int m_numOfColors = 20;

        /// <summary>
        /// Passes both models to the base class. No tool is created here, because every tool
        /// dictionary is built on first access through its property.
        /// </summary>
        public StormSewerProductLayoutController(IDomainApplicationModel aapplicationModel, 
            IGraphicalParentFormUIModel parentFormUIModel) 
            : base(aapplicationModel,parentFormUIModel)
        {
        }

        /// <summary>
        /// Runs the update-conduit-description action for the given conduits. When the action
        /// returns a non-null id collection, symbology is redrawn for just those ids as a
        /// modification of conduit type, shape, shape label and every enumerated sub-type of the
        /// shape field. Label-based symbology is therefore recomputed only for conduits the action
        /// reports, not for the whole input.
        /// </summary>
        public override void HandleConduitShapeLabel(IDomainElementManager conduitElementManager, HmIDCollection elementIds, bool showProgress, IWin32Window ownerWindow, bool refresh)
        {
            // The action's event has an empty attribute list; showProgress, OverrideFilter and
            // refresh are passed through unchanged. The returned collection decides what is
            // redrawn below, and a null result means no symbology update at all.
            HmIDCollection invalidElementIds = CurrentProject.ProjectManager.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionAction(
                new DomainElementsChangedEventArgs((int)DomainElementType.ConduitElementManager, ElementChangeType.ElementsModified, elementIds, new HmIDCollection(), CurrentProject), showProgress, OverrideFilter, refresh).Execute();

            if (invalidElementIds != null)
            {
                IField conduitType = conduitElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitType,
                    StandardDomainRecordName.ConduitPhysical);
                IField conduitShape = conduitElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitShape,
                    StandardDomainRecordName.ConduitPhysical);
                IField conduitDescriptionLabel = conduitElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitShapeLabel,
                    StandardDomainRecordName.ConduitPhysical);

                // Attribute ids of the follow-up event. UpdateSymbology sees the conduits as
                // changed in exactly these fields, so any symbology keyed on type, shape or label
                // is reapplied.
                HmIDCollection type_ids = new HmIDCollection();
                type_ids.Add(conduitType.Id);
                type_ids.Add(conduitShape.Id);
                type_ids.Add(conduitDescriptionLabel.Id);

                // Add all sub-types of ConduitShape.
                //
                IEnumerable<IFieldType> conduitSubTypes = FieldLibrary.GetSubEnumeratedFieldTypes(((IDomainField)conduitShape).FieldType);
                foreach (IFieldType subTypes in conduitSubTypes)
                {
                    type_ids.Add(subTypes.Id);
                }

                // The event lists only the ids the action returned, not the full elementIds passed
                // in, and uses the manager's own type id.
                DomainElementsChangedEventArgs e = new DomainElementsChangedEventArgs(conduitElementManager.DomainElementType().Id, 
                    ElementChangeType.ElementsModified, invalidElementIds, type_ids, CurrentProject);

                this.UpdateSymbology(e, conduitElementManager);
            }
        }

        /// <summary>
        /// Adds a layer definition for each manager in ManagersToSynchronize that has none yet,
        /// then delegates to the base synchronization. Existing layer definitions are left as they
        /// are. Shape type and symbol come from GetShapeType and GetDrawingSymbol, whose switches
        /// cover every type in that list. A type added to the list without a case in both switches
        /// makes this call throw IndexOutOfRangeException.
        /// </summary>
        public override void SynchronizeWithDatabase(IGraphicalProject aproject,
            IProgressIndicator aprogressindicator, uint drawingTotalNumberOfOpens)
        {
            // With no drawing there is nowhere to add layers, but the base synchronization below
            // still runs.
            if (aproject.Drawing != null)
            {
                IList listDomainElementManager = ManagersToSynchronize(aproject);

                for (int i = 0; i < listDomainElementManager.Count; i++)
                {
                    IDomainElementManager manager = (IDomainElementManager)listDomainElementManager[i];
                    // A null layer definition means this element type has no layer yet; only then
                    // is one created, so repeated synchronizations never add duplicates.
                    if (aproject.Drawing.GetLayerDefinition(manager.DomainElementType().Id) == null)
                    {
                        aproject.Drawing.AddLayerDefinition(new LayerDefinition(aproject.Drawing, GetShapeType(manager.DomainElementType().Id), manager.DomainElementType().Id, GetDrawingSymbol(manager.DomainElementType().Id), false, false));
                    }
                }
            }
          
            // Runs after the layer loop, so every synchronized type already has a layer definition
            // when base synchronization starts.
            base.SynchronizeWithDatabase(aproject, aprogressindicator, drawingTotalNumberOfOpens);
        }

        /// <summary>
        /// Redraws the three families of connection decorations for each given scenario: catchment
        /// outflow nodes, outlet upstream ponds, and outfall boundary elements. Scenario switches
        /// call it, and it can also be called from outside. Each helper fetches its fields and then
        /// loops over the array, so an empty array draws nothing.
        /// </summary>
        public void UpdateAllConnectionDecorations(int[] scenarioIds)
        {
            this.UpdateAllCatchmentOutflowNodeConnectionDecorations(scenarioIds);
            this.UpdateAllOutletStructureUpstreamPondConnectionDecorations(scenarioIds);
            this.UpdateAllOutfallBoundaryElementConnectionDecorations(scenarioIds);
        }

        #region Overrides

        /// <summary>
        /// Builds the list of node tools that the given link type may connect to. The list is
        /// stored in LinkToolsMap under that type's LinkTool and also returned. Any other link type
        /// returns null and leaves the map alone. Hashtable.Add throws ArgumentException on a
        /// duplicate key, so each link type may pass through here only once per controller.
        /// NewDrawingTools makes exactly one call per type.
        /// </summary>
        protected override IList GetLinkToolNodes(DomainElementType atypeLink)
        {
            switch (atypeLink)
            {
                case DomainElementType.PressurePipeElementManager:
                    // Pressure pipes attach to eight node types. The ArrayList argument is only an
                    // initial capacity, so the list grows if more entries are added.
                    IList dependentTypes = new ArrayList(9);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.PressureJunctionElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.PumpElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.VariableSpeedPumpBatteryElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.AirValveElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.WetWellElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.ManholeElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.JunctionChamberElementManager]);
                    dependentTypes.Add((NodeTool)NodeTools[DomainElementType.OutfallElementManager]);
                    LinkToolsMap.Add((LinkTool)LinkTools[DomainElementType.PressurePipeElementManager], dependentTypes);
                    return dependentTypes;

                case DomainElementType.LateralLinkElementManager:
                    IList dependentTypesLateralLink = new ArrayList(8);

                    // For the two product ids checked here, property connections come first in the
                    // list; every other product puts catch basins first. The same seven node tools
                    // are present either way, and only the order of the first two entries differs.
                    if(DomainApplicationModel.Description.ProductId == ProductId.StormCADJunctionCenter ||
                        DomainApplicationModel.Description.ProductId == ProductId.StormCADSubscription)
                    {
                        dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.PropertyConnectionElementManager]);
                        dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.CatchBasinElementManager]);
                    }
                    else
                    {
                        dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.CatchBasinElementManager]);
                        dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.PropertyConnectionElementManager]);
                    }
                    
                    // The remaining five entries are the same for every product.
                    dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.TapNodeElementManager]);
                    dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.ManholeElementManager]);
                    dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.JunctionChamberElementManager]);
                    dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.CrossSectionNodeElementManager]);
                    dependentTypesLateralLink.Add((NodeTool)NodeTools[DomainElementType.Headwall]);
                    LinkToolsMap.Add((LinkTool)LinkTools[DomainElementType.LateralLinkElementManager], dependentTypesLateralLink);
                    return dependentTypesLateralLink;

                // Conduits accept nine node types. These include pumps, wet wells and outfalls,
                // but not pressure junctions or air valves, which appear only in the pressure pipe
                // list.
                case DomainElementType.ConduitElementManager:
                    IList dependentTypesConduit = new ArrayList(8);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.ManholeElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.CatchBasinElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.JunctionChamberElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.CrossSectionNodeElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.PondOutletStructureElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.Headwall]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.PumpElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.WetWellElementManager]);
                    dependentTypesConduit.Add((NodeTool)NodeTools[DomainElementType.OutfallElementManager]);
                    LinkToolsMap.Add((LinkTool)LinkTools[DomainElementType.ConduitElementManager], dependentTypesConduit);
                    return dependentTypesConduit;

                // Gutters attach only to catch basins, cross-section nodes and outfalls.
                case DomainElementType.GutterLinkElementManager:
                    IList dependentTypesGutter = new ArrayList(3);
                    dependentTypesGutter.Add((NodeTool)NodeTools[DomainElementType.CatchBasinElementManager]);
                    dependentTypesGutter.Add((NodeTool)NodeTools[DomainElementType.CrossSectionNodeElementManager]);
                    dependentTypesGutter.Add((NodeTool)NodeTools[DomainElementType.OutfallElementManager]);
                    LinkToolsMap.Add((LinkTool)LinkTools[DomainElementType.GutterLinkElementManager], dependentTypesGutter);
                    return dependentTypesGutter;

                // Channels accept seven node types. Catch basins, manholes, pond outlet structures
                // and headwalls are listed together with cross-section nodes, wet wells and
                // outfalls.
                case DomainElementType.ChannelElementManager:
                    IList dependentTypesChannel = new ArrayList(6);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.CrossSectionNodeElementManager]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.CatchBasinElementManager]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.ManholeElementManager]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.PondOutletStructureElementManager]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.Headwall]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.WetWellElementManager]);
                    dependentTypesChannel.Add((NodeTool)NodeTools[DomainElementType.OutfallElementManager]);
                    LinkToolsMap.Add((LinkTool)LinkTools[DomainElementType.ChannelElementManager], dependentTypesChannel);
                    return dependentTypesChannel;
            }
            // Any other link type has no entry; the map is untouched and callers get null.
            return null;
        }

        /// <summary>
        /// Returns the 24 element managers whose features and layers are kept in step with the
        /// database. Polygon-type managers come first, then node types, then link types.
        /// SynchronizeWithDatabase adds missing layer definitions in this order. The initial
        /// capacity of 15 is only a starting size.
        /// </summary>
        protected override IList ManagersToSynchronize(IGraphicalProject aproject)
        {
            IDomainDataSet ds = aproject.DomainDataSet;
            IList dataSets = new ArrayList(15);

            dataSets.Add(ds.DomainElementManager((int)DomainElementType.BmpCatchment));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.CatchmentElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.LIDElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PumpStationElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.ScadaElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.TapNodeElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.ManholeElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.CatchBasinElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.Headwall));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.OutfallElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PumpElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.WetWellElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PressureJunctionElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.JunctionChamberElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.AirValveElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.ConduitElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.ChannelElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.GutterLinkElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.PressurePipeElementManager));
            dataSets.Add(ds.DomainElementManager((int)DomainElementType.LateralLinkElementManager));

            return dataSets;
        }

        /// <summary>
        /// Supplies the product domain manager. Every tool built in this class receives it through
        /// this.DomainManager.
        /// </summary>
        protected override Mapping.Support.IDomainManager NewDomainManager()
        {
            return new StormSewerProductDomainManager(DomainApplicationModel);
        }

        /// <summary>
        /// Palette selection tool, built from the current DomainManager, the parent form model and
        /// the application's label.
        /// </summary>
        protected override DomainSelectionTool NewDomainSelectionTool()
        {
            return new StormSewerProductDomainSelectionTool(StandardDrawingToolCursorKey.PaletteSelect,
                this.DomainManager, this.ParentFormUIModel, DomainApplicationModel.Description.Label);
        }

        /// <summary>
        /// Picks the batch synchronizer when a BatchFeatureManager exists, otherwise the plain one.
        /// Both receive the same progress indicator, symbology collection, numeric presentation
        /// manager, manager list and product decoration support. The batch variant also receives
        /// the batch feature manager.
        /// </summary>
        protected override DrawingSynchronizerBase NewDrawingSynchronizer(IList ailistDomainElementManager, IProgressIndicator aprogressindicator)
        {
            if (BatchFeatureManager == null)
            {
                return new DrawingSynchronizer(aprogressindicator, FeatureManager, ElementSymbologyManagerCollection,
                    CurrentProject.NumericPresentationManager, ailistDomainElementManager,
                    new StormSewerProductDrawingSynchronizerDecorationSupport());
            }
            else
            {
                return new BatchDrawingSynchronizer(aprogressindicator, FeatureManager, BatchFeatureManager, ElementSymbologyManagerCollection,
                    CurrentProject.NumericPresentationManager, ailistDomainElementManager, new StormSewerProductDrawingSynchronizerDecorationSupport());
            }
        }

        /// <summary>
        /// Assembles the tool list in a fixed order: selection tools, the five link layout tools,
        /// node and polygon element tools, primitive border/text/line tools, and zoom and pan
        /// tools. Reading LayoutTools first also builds the LinkTools cache, because each layout
        /// tool is created from the link tools. Plain LinkTools are never added to the list
        /// themselves.
        /// </summary>
        protected override System.Collections.ArrayList NewDrawingTools()
        {
            System.Collections.ArrayList ailist = new System.Collections.ArrayList();
            ailist.Add(this.SelectionTool);
            ailist.Add(this.SelectByPolygonTool);

            // Each link type enters the list through its LayoutTool. Each layout tool bundles all
            // five link tools with its own type first.
            ailist.Add(LayoutTools[DomainElementType.ConduitElementManager]);
            ailist.Add(LayoutTools[DomainElementType.PressurePipeElementManager]);
            ailist.Add(LayoutTools[DomainElementType.ChannelElementManager]);
            ailist.Add(LayoutTools[DomainElementType.GutterLinkElementManager]);
            ailist.Add(LayoutTools[DomainElementType.LateralLinkElementManager]);

            // A Hashtable returns null for a missing key. Every type read from NodeTools and
            // PolygonTools therefore needs an entry there, or a null tool ends up in the list.
            ailist.Add(this.NodeTools[DomainElementType.CatchBasinElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.ManholeElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.JunctionChamberElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.CrossSectionNodeElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.OutfallElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.TapNodeElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.PropertyConnectionElementManager]);
            ailist.Add(this.PolygonTools[DomainElementType.CatchmentElementManager]);
            ailist.Add(this.PolygonTools[DomainElementType.LIDElementManager]);
            ailist.Add(this.PolygonTools[DomainElementType.BmpCatchment]);
            ailist.Add(this.NodeTools[DomainElementType.PondOutletStructureElementManager]);
            ailist.Add(this.NodeTools[DomainElementType.Headwall]);

            // Pump, wet well, pressure junction, pump station, variable speed pump battery, air
            // valve and scada tools follow the storm-sewer node tools.
            ailist.Add(NodeTools[DomainElementType.PumpElementManager]);
            ailist.Add(NodeTools[DomainElementType.WetWellElementManager]);
            ailist.Add(NodeTools[DomainElementType.PressureJunctionElementManager]);
            ailist.Add(PolygonTools[DomainElementType.PumpStationElementManager]);
            ailist.Add(NodeTools[DomainElementType.VariableSpeedPumpBatteryElementManager]);
            ailist.Add(NodeTools[DomainElementType.AirValveElementManager]);
            ailist.Add(NodeTools[DomainElementType.ScadaElementManager]);

            // Primitive and zoom tools come from dictionaries supplied by the base class and are
            // keyed by cursor key rather than element type.
            ailist.Add(this.PrimitiveTools[StandardDrawingToolCursorKey.PaletteNonDomainElementsBorder]);
            ailist.Add(this.PrimitiveTools[StandardDrawingToolCursorKey.PaletteNonDomainElementsText]);
            ailist.Add(this.PrimitiveTools[StandardDrawingToolCursorKey.PaletteNonDomainElementsLine]);

            ailist.Add(this.ZoomTools[StandardDrawingToolCursorKey.ViewZoomIn]);
            ailist.Add(this.ZoomTools[StandardDrawingToolCursorKey.ViewZoomOut]);
            ailist.Add(this.ZoomTools[StandardDrawingToolCursorKey.ViewZoomWindow]);
            ailist.Add(this.ZoomTools[StandardDrawingToolCursorKey.ViewZoomRealtime]);
            ailist.Add(this.ZoomTools[StandardDrawingToolCursorKey.ViewPan]);

            // These calls exist only to fill LinkToolsMap; their return values are dropped. The
            // layout tools above were read before these entries were added, so only the shared map
            // instance links them. Calling NewDrawingTools a second time on the same controller
            // would repeat the Add calls with keys that already exist.
            this.GetLinkToolNodes(DomainElementType.PressurePipeElementManager);
            this.GetLinkToolNodes(DomainElementType.ConduitElementManager);
            this.GetLinkToolNodes(DomainElementType.GutterLinkElementManager);
            this.GetLinkToolNodes(DomainElementType.ChannelElementManager);
            this.GetLinkToolNodes(DomainElementType.LateralLinkElementManager);

            return ailist;
        }

        

        /// <summary>
        /// Sets flow arrows for every link type from the LandaVioion result at the given time
        /// step. The field is looked up for the scenario's active engine. If that field has no
        /// results for the scenario, all arrows are cleared instead, so no arrows from an older run
        /// remain.
        /// </summary>
        protected override void UpdateFlowArrows( int scenarioId, int timeStep )
        {
            // The active engine's type name, looked up for the standard result record, decides
            // which engine's result field is read.
            IScenario scenario = (IScenario)this.CurrentProject.DomainDataSet.ScenarioManager.Element(scenarioId);
            IResultTimeVariantField landaVioionField = this.CurrentProject.DomainDataSet.FieldManager.ResultField(StandardFieldName.LandaVioion,
                scenario.GetActiveNumericalEngineTypeName(GarvivikResultFieldName.HMIStandardResultRecord), GarvivikResultFieldName.HMIStandardResultRecord) as IResultTimeVariantField;
            
            if (landaVioionField.HasResults(scenarioId))
            {
                // One HmIDCollection is reused. It is cleared and refilled with a single link type
                // before each read, so each GetValues call returns values for one type only. That
                // dictionary is then passed with the same type id to UpdateFeaturesLandaVioions.
                HmIDCollection typeIds = new HmIDCollection(1);
                typeIds.Add((int)DomainElementType.ConduitElementManager);
                IDictionary flowDirValues = landaVioionField.GetValues( typeIds, scenarioId, timeStep);
                this.FeatureManager.UpdateFeaturesLandaVioions(this.CurrentProject, scenarioId,
                    (int)DomainElementType.ConduitElementManager, flowDirValues);

                typeIds.Clear(); 
                typeIds.Add((int)DomainElementType.ChannelElementManager);
                flowDirValues = landaVioionField.GetValues( typeIds, scenarioId, timeStep);
                this.FeatureManager.UpdateFeaturesLandaVioions(this.CurrentProject, scenarioId,
                    (int)DomainElementType.ChannelElementManager, flowDirValues);

                typeIds.Clear(); 
                typeIds.Add((int)DomainElementType.GutterLinkElementManager);
                flowDirValues = landaVioionField.GetValues( typeIds, scenarioId, timeStep);
                this.FeatureManager.UpdateFeaturesLandaVioions(this.CurrentProject, scenarioId,
                    (int)DomainElementType.GutterLinkElementManager, flowDirValues);

                typeIds.Clear(); 
                // Pressure pipes and lateral links are updated here too, giving five link types in
                // all.
                typeIds.Add((int)DomainElementType.PressurePipeElementManager);
                flowDirValues = landaVioionField.GetValues( typeIds, scenarioId, timeStep);
                this.FeatureManager.UpdateFeaturesLandaVioions(this.CurrentProject, scenarioId,
                    (int)DomainElementType.PressurePipeElementManager, flowDirValues);

                typeIds.Clear(); 
                typeIds.Add((int)DomainElementType.LateralLinkElementManager);
                flowDirValues = landaVioionField.GetValues( typeIds, scenarioId, timeStep);
                this.FeatureManager.UpdateFeaturesLandaVioions(this.CurrentProject, scenarioId,
                    (int)DomainElementType.LateralLinkElementManager, flowDirValues);
            }
            else
            {
                this.ClearFlowArrows(scenarioId);
            }
        }
        #endregion

        #region Write Methods
        /// <summary>
        /// Text tool for the non-domain text palette key. It shares its key with the primitive text
        /// tool that NewDrawingTools reads from PrimitiveTools.
        /// </summary>
        protected override TextToolBase NewTextTool()
        {
            return new Syrofen.Drawing.Control.Tools.TextTool(StandardDrawingToolCursorKey.PaletteNonDomainElementsText);
        }

        /// <summary>
        /// Link types reported as supporting flow arrows: conduits, channels and gutters. The
        /// capacity of 1 is only an initial size, and the collection grows to hold all three.
        /// </summary>
        protected override HmIDCollection GetLinkTypesThatSupportFlowArrows()
        {
            HmIDCollection typeIds = new HmIDCollection(1);
            typeIds.Add((int)DomainElementType.ConduitElementManager);
            typeIds.Add((int)DomainElementType.ChannelElementManager);
            typeIds.Add((int)DomainElementType.GutterLinkElementManager);
            return typeIds;
        }

        /// <summary>
        /// Creates the four polygon element tools, keyed by element type. The PolygonTools getter
        /// calls this once, and it is virtual so a subclass can supply a different set. The pond
        /// tool is keyed by DomainElementType.BmpCatchment.
        /// </summary>
        protected virtual IDictionary NewPolygonTools()
        {
            IDictionary tools = new Hashtable(3);
            PolygonElementTool catchmentTool = new PolygonElementTool(StandardDrawingToolCursorKey.PaletteCatchment,
                (int)DomainElementType.CatchmentElementManager, this.DomainManager, CursorFactory.Catchment, DomainApplicationModel.Description.Label); 
            tools.Add(DomainElementType.CatchmentElementManager, catchmentTool);
            // The pond tool uses the pond palette key and cursor but places elements of type
            // BmpCatchment, so ponds share that type with the upstream pond references handled
            // later.
            PolygonElementTool pondTool = new PolygonElementTool(StandardDrawingToolCursorKey.PalettePond, 
                (int)DomainElementType.BmpCatchment, this.DomainManager, CursorFactory.Pond, DomainApplicationModel.Description.Label); 
            tools.Add(DomainElementType.BmpCatchment, pondTool);

            // The side-count constructor is used here, so the pump station tool receives
            // DEFAULT_NUMBER_OF_SIDES_FOR_PUMP_STATION (4).
            PolygonElementTool pumpstationTool = new PolygonElementTool(StandardDrawingToolCursorKey.PalettePumpStation, (int)DomainElementType.PumpStationElementManager, this.DomainManager, CursorFactory.PumpStation, DEFAULT_NUMBER_OF_SIDES_FOR_PUMP_STATION, DomainApplicationModel.Description.Label);
            tools.Add(DomainElementType.PumpStationElementManager, pumpstationTool);

            // The LID tool passes the same constant, so pump station and LID tools both get 4
            // sides.
            PolygonElementTool lidTool = new PolygonElementTool(StandardDrawingToolCursorKey.PaletteLID, (int)DomainElementType.LIDElementManager, this.DomainManager, CursorFactory.LID, DEFAULT_NUMBER_OF_SIDES_FOR_PUMP_STATION, DomainApplicationModel.Description.Label);
            tools.Add(DomainElementType.LIDElementManager, lidTool);
            return tools;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Built once, on first access: one LayoutTool per link type. Each gets all five LinkTools
        /// with its own type first and the others after it, plus the shared LinkToolsMap, the
        /// domain manager and the application label. Reading LinkTools here builds that cache if it
        /// is still empty.
        /// </summary>
        protected override IDictionary LayoutTools
        {
            get
            {
                if (m_dicLayoutTools == null)
                {
                    m_dicLayoutTools = new Hashtable(3);

                    // The owning link type stays at index zero of each array, and the other four
                    // follow in the order written. Keep this layout when adding a link type,
                    // adding the new tool to every array.
                    Syrofen.Drawing.Domain.LayoutTool conduitTool = new Syrofen.Drawing.Domain.LayoutTool(StandardDrawingToolCursorKey.PaletteConduit, 
                        new LinkTool[]{(LinkTool)LinkTools[DomainElementType.ConduitElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ChannelElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.GutterLinkElementManager],
                                          (LinkTool)LinkTools[DomainElementType.PressurePipeElementManager],
                                          (LinkTool)LinkTools[DomainElementType.LateralLinkElementManager]},
                        LinkToolsMap, this.DomainManager, DomainApplicationModel.Description.Label);
                    // Hooked once per tool, because this whole block runs only while
                    // m_dicLayoutTools is null.
                    conduitTool.CursorChanged += new CursorChangedEventHandler(HandleTool_CursorChanged); 
                    m_dicLayoutTools.Add(DomainElementType.ConduitElementManager, conduitTool);

                    Syrofen.Drawing.Domain.LayoutTool channelTool = new Syrofen.Drawing.Domain.LayoutTool(StandardDrawingToolCursorKey.PaletteChannel, 
                        new LinkTool[]{(LinkTool)LinkTools[DomainElementType.ChannelElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ConduitElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.GutterLinkElementManager],
                                          (LinkTool)LinkTools[DomainElementType.PressurePipeElementManager],
                                          (LinkTool)LinkTools[DomainElementType.LateralLinkElementManager]},
                        LinkToolsMap, this.DomainManager, DomainApplicationModel.Description.Label);
                    channelTool.CursorChanged += new CursorChangedEventHandler(HandleTool_CursorChanged); 
                    m_dicLayoutTools.Add(DomainElementType.ChannelElementManager,channelTool);

                    Syrofen.Drawing.Domain.LayoutTool gutterTool = new Syrofen.Drawing.Domain.LayoutTool(StandardDrawingToolCursorKey.PaletteGutter, 
                        new LinkTool[]{(LinkTool)LinkTools[DomainElementType.GutterLinkElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ConduitElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ChannelElementManager],
                                          (LinkTool)LinkTools[DomainElementType.PressurePipeElementManager],
                                          (LinkTool)LinkTools[DomainElementType.LateralLinkElementManager]},
                        LinkToolsMap, this.DomainManager, DomainApplicationModel.Description.Label);
                    gutterTool.CursorChanged += new CursorChangedEventHandler(HandleTool_CursorChanged); 
                    m_dicLayoutTools.Add(DomainElementType.GutterLinkElementManager,gutterTool);


                    Syrofen.Drawing.Domain.LayoutTool pressurePipeTool = new Syrofen.Drawing.Domain.LayoutTool(StandardDrawingToolCursorKey.PalettePressurePipe, 
                        new LinkTool[]{(LinkTool)LinkTools[DomainElementType.PressurePipeElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ConduitElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ChannelElementManager],
                                          (LinkTool)LinkTools[DomainElementType.GutterLinkElementManager],
                                          (LinkTool)LinkTools[DomainElementType.LateralLinkElementManager]},
                        LinkToolsMap, this.DomainManager, DomainApplicationModel.Description.Label);
                    pressurePipeTool.CursorChanged += new CursorChangedEventHandler(HandleTool_CursorChanged); 
                    m_dicLayoutTools.Add(DomainElementType.PressurePipeElementManager,pressurePipeTool);


                    Syrofen.Drawing.Domain.LayoutTool lateralLinkTool = new Syrofen.Drawing.Domain.LayoutTool(StandardDrawingToolCursorKey.PaletteLateralLink, 
                        new LinkTool[]{(LinkTool)LinkTools[DomainElementType.LateralLinkElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ConduitElementManager], 
                                          (LinkTool)LinkTools[DomainElementType.ChannelElementManager],
                                          (LinkTool)LinkTools[DomainElementType.GutterLinkElementManager],
                                          (LinkTool)LinkTools[DomainElementType.PressurePipeElementManager]},
                        LinkToolsMap, this.DomainManager, DomainApplicationModel.Description.Label);
                    lateralLinkTool.CursorChanged += new CursorChangedEventHandler(HandleTool_CursorChanged); 
                    m_dicLayoutTools.Add(DomainElementType.LateralLinkElementManager, lateralLinkTool);


                }
                return m_dicLayoutTools;
            }
        }

        /// <summary>
        /// One plain LinkTool per link type, keyed by DomainElementType and created on first
        /// access. LayoutTools wraps these instances, and GetLinkToolNodes uses them as keys into
        /// LinkToolsMap. Map lookups depend on getting the same instances back, which the cache
        /// provides.
        /// </summary>
        protected override IDictionary LinkTools
        {
            get
            {
                if (m_dicLinkTools == null)
                {
                    m_dicLinkTools = new Hashtable(3);

                    // Link tools take only the palette key, the element type id and the domain
                    // manager, with no cursor or label.
                    LinkTool conduitTool = new LinkTool(StandardDrawingToolCursorKey.PaletteConduit, 
                        (int)DomainElementType.ConduitElementManager, this.DomainManager);
                    m_dicLinkTools.Add(DomainElementType.ConduitElementManager, conduitTool);

                    LinkTool channelTool = new LinkTool(StandardDrawingToolCursorKey.PaletteChannel, 
                        (int)DomainElementType.ChannelElementManager, this.DomainManager);
                    m_dicLinkTools.Add(DomainElementType.ChannelElementManager,channelTool);

                    LinkTool gutterTool = new LinkTool(StandardDrawingToolCursorKey.PaletteGutter, 
                        (int)DomainElementType.GutterLinkElementManager, this.DomainManager);
                    m_dicLinkTools.Add(DomainElementType.GutterLinkElementManager,gutterTool);

                    LinkTool pressurePipeTool = new LinkTool(StandardDrawingToolCursorKey.PalettePressurePipe, 
                        (int)DomainElementType.PressurePipeElementManager, this.DomainManager);
                    m_dicLinkTools.Add(DomainElementType.PressurePipeElementManager, pressurePipeTool);

                    LinkTool lateralLinkTool = new LinkTool(StandardDrawingToolCursorKey.PaletteLateralLink, 
                        (int)DomainElementType.LateralLinkElementManager, this.DomainManager);
                    m_dicLinkTools.Add(DomainElementType.LateralLinkElementManager, lateralLinkTool);
                }
                return m_dicLinkTools;
            }
        }


        /// <summary>
        /// Fifteen node tools are created on first access and keyed by DomainElementType. Every
        /// node type named in GetLinkToolNodes and NewDrawingTools has an entry here. The capacity
        /// of 7 is only a starting size.
        /// </summary>
        protected override IDictionary NodeTools
        {
            get
            {
                if (m_dicNodeTools == null)
                {
                    m_dicNodeTools = new Hashtable(7);

                    NodeTool catchbasinTool = new NodeTool(StandardDrawingToolCursorKey.PaletteCatchBasin, 
                        (int)DomainElementType.CatchBasinElementManager, this.DomainManager, CursorFactory.Catchbasin, DomainApplicationModel.Description.Label);
                    m_dicNodeTools.Add(DomainElementType.CatchBasinElementManager, catchbasinTool);

                    NodeTool manholeTool = new NodeTool(StandardDrawingToolCursorKey.PaletteManhole, 
                        (int)DomainElementType.ManholeElementManager, this.DomainManager, CursorFactory.Manhole, DomainApplicationModel.Description.Label); 
                    m_dicNodeTools.Add(DomainElementType.ManholeElementManager, manholeTool);

                    // Some tools, such as this one, use the four-argument constructor without the
                    // application label. The others pass DomainApplicationModel.Description.Label
                    // as a fifth argument.
                    NodeTool JunctionChamberTool = new NodeTool(
                        StandardDrawingToolCursorKey.PaletteJunctionChamber, 
                        (int)DomainElementType.JunctionChamberElementManager, this.DomainManager, CursorFactory.JunctionChamber);
                    m_dicNodeTools.Add(DomainElementType.JunctionChamberElementManager, JunctionChamberTool);

                    NodeTool crossSectionNodeTool = new NodeTool(StandardDrawingToolCursorKey.PaletteCrossSectionNode, 
                        (int)DomainElementType.CrossSectionNodeElementManager, this.DomainManager, CursorFactory.CrossSection, DomainApplicationModel.Description.Label);  
                    m_dicNodeTools.Add(DomainElementType.CrossSectionNodeElementManager, crossSectionNodeTool);

                    NodeTool outfallTool = new NodeTool(StandardDrawingToolCursorKey.PaletteOutfall, 
                        (int)DomainElementType.OutfallElementManager, this.DomainManager, CursorFactory.Outfall, DomainApplicationModel.Description.Label); 
                        m_dicNodeTools.Add(DomainElementType.OutfallElementManager, outfallTool);

                    NodeTool pondOutletStructureTool = new NodeTool(StandardDrawingToolCursorKey.PalettePondOutletStructure, 
                        (int)DomainElementType.PondOutletStructureElementManager, this.DomainManager, CursorFactory.OutletStructure, DomainApplicationModel.Description.Label); 
                        m_dicNodeTools.Add(DomainElementType.PondOutletStructureElementManager, pondOutletStructureTool);

                    NodeTool headwallTool = new NodeTool(StandardDrawingToolCursorKey.PaletteHeadwall, 
                        (int)DomainElementType.Headwall, this.DomainManager,
                        CursorFactory.Headwall, DomainApplicationModel.Description.Label);
                    m_dicNodeTools.Add(DomainElementType.Headwall, headwallTool);

                    
                    // Pump, wet well and the pressure-system nodes below are the node tools that
                    // pressure pipes and conduits can attach to in GetLinkToolNodes.
                    NodeTool PumpTool = new NodeTool(StandardDrawingToolCursorKey.PalettePump, 
                        (int)DomainElementType.PumpElementManager, this.DomainManager, CursorFactory.Pump, DomainApplicationModel.Description.Label);
                    m_dicNodeTools.Add(DomainElementType.PumpElementManager, PumpTool);

                    NodeTool WetWellTool = new NodeTool(StandardDrawingToolCursorKey.PaletteWetWell, 
                        (int)DomainElementType.WetWellElementManager, this.DomainManager, CursorFactory.WetWell, DomainApplicationModel.Description.Label);
                    m_dicNodeTools.Add(DomainElementType.WetWellElementManager, WetWellTool);

                    NodeTool PressureJunctionTool = new NodeTool(StandardDrawingToolCursorKey.PalettePressureJunction, 
                        (int)DomainElementType.PressureJunctionElementManager, this.DomainManager, CursorFactory.PressureJunction);
                    m_dicNodeTools.Add(DomainElementType.PressureJunctionElementManager, PressureJunctionTool);
                    
                    NodeTool VariableSpeedPumpBatteryTool = new NodeTool(StandardDrawingToolCursorKey.PaletteVariableSpeedPumpBattery, 
                        (int)DomainElementType.VariableSpeedPumpBatteryElementManager, this.DomainManager, CursorFactory.VariableSpeedPumpBattery);
                    m_dicNodeTools.Add(DomainElementType.VariableSpeedPumpBatteryElementManager, VariableSpeedPumpBatteryTool);
                  
                    NodeTool airValveTool = new NodeTool(StandardDrawingToolCursorKey.PaletteAirValve, 
                        (int)DomainElementType.AirValveElementManager, this.DomainManager, CursorFactory.AirValve);
                    m_dicNodeTools.Add(DomainElementType.AirValveElementManager, airValveTool);

                    NodeTool scadaTool = new NodeTool(StandardDrawingToolCursorKey.PaletteScadaElement, 
                        (int)DomainElementType.ScadaElementManager, this.DomainManager, CursorFactory.ScadaElement);
                    m_dicNodeTools.Add(DomainElementType.ScadaElementManager, scadaTool);

                    // Tap and property connection tools are the nodes lateral links attach to
                    // first.
                    NodeTool tapTool = new NodeTool(
                        StandardDrawingToolCursorKey.PaletteTapNode, (int)DomainElementType.TapNodeElementManager,
                         this.DomainManager, CursorFactory.Tap);
                    m_dicNodeTools.Add(DomainElementType.TapNodeElementManager, tapTool);

                    NodeTool propertyConnectionTool = new NodeTool(
                        StandardDrawingToolCursorKey.PalettePropertyConnection, 
                        (int)DomainElementType.PropertyConnectionElementManager, this.DomainManager, CursorFactory.CustomerNode);
                    
                    m_dicNodeTools.Add(DomainElementType.PropertyConnectionElementManager, propertyConnectionTool);

                }
                return m_dicNodeTools;
            }
        }

        /// <summary>
        /// First-time creation is handed to the virtual NewPolygonTools and its result is cached.
        /// An override must key its tools by the values NewDrawingTools reads: Catchment, LID,
        /// BmpCatchment and PumpStation.
        /// </summary>
        protected override IDictionary PolygonTools
        {
            get
            {
                // NewPolygonTools runs only while the cache is null; later reads return the same
                // dictionary.
                if (m_dicPolygonTools == null)
                {
                    m_dicPolygonTools = NewPolygonTools();
                }
                return m_dicPolygonTools;
            }
        }

        /// <summary>
        /// Created empty on first access; entries come only from GetLinkToolNodes. LayoutTools and
        /// GetLinkToolNodes both read the map through this virtual property, so an override changes
        /// the map for both.
        /// </summary>
        protected virtual IDictionary LinkToolsMap
        {
            get
            {
                if (m_dicLinkToolsMap == null)
                {
                    m_dicLinkToolsMap = new Hashtable();
                }
                return m_dicLinkToolsMap;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Maps an element type id to the geometry kind of its layer. The five link types are
        /// polylines, fifteen node types are points and the four area types are polygons. Any other
        /// id throws IndexOutOfRangeException, with a message that names the type through the text
        /// manager.
        /// </summary>
        private ShapeType GetShapeType(int elementTypeID)
        {
            switch (elementTypeID)
            {
                case (int)DomainElementType.ConduitElementManager:
                case (int)DomainElementType.ChannelElementManager:
                case (int)DomainElementType.GutterLinkElementManager:
                case (int)DomainElementType.PressurePipeElementManager:
                case (int)DomainElementType.LateralLinkElementManager:
                    return ShapeType.Polyline;
                case (int)DomainElementType.ManholeElementManager:
                case (int)DomainElementType.CatchBasinElementManager:
                case (int)DomainElementType.OutfallElementManager:
                case (int)DomainElementType.PondOutletStructureElementManager:
                case (int)DomainElementType.CrossSectionNodeElementManager:
                case (int)DomainElementType.WetWellElementManager:
                case (int)DomainElementType.PressureJunctionElementManager:
                case (int)DomainElementType.JunctionChamberElementManager:
                case (int)DomainElementType.ScadaElementManager:
                case (int)DomainElementType.TapNodeElementManager:
                case (int)DomainElementType.PumpElementManager:
                case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
                case (int)DomainElementType.AirValveElementManager:
                case (int)DomainElementType.Headwall:
                case (int)DomainElementType.PropertyConnectionElementManager:
                    return ShapeType.Point;
                case (int)DomainElementType.CatchmentElementManager:
                case (int)DomainElementType.BmpCatchment:
                case (int)DomainElementType.PumpStationElementManager:
                case (int)DomainElementType.LIDElementManager:
                    return ShapeType.Polygon;
                default:
                    // The type name is looked up from the standard name table and then localized
                    // through TextManager.Current before it goes into the message.
                    throw new IndexOutOfRangeException("The element type " + TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)] +
						" was not handled.");
            }

        }

		/// <summary>
		/// Chooses the default layer symbol for each element type. Each point type gets its own
		/// symbol, while polygon types share Polygon and link types share Polyline. The cases
		/// accept the same 24 ids as GetShapeType, so a type added to one switch must be added to
		/// the other, or layer creation in SynchronizeWithDatabase throws.
		/// </summary>
		private DrawingSymbol GetDrawingSymbol(int elementTypeID)
		{
			switch (elementTypeID)
			{
				case (int)DomainElementType.ManholeElementManager:
					return DrawingSymbol.Circle;
				case (int)DomainElementType.CatchBasinElementManager:
					return DrawingSymbol.Square;
				case (int)DomainElementType.OutfallElementManager:
					return DrawingSymbol.Triangle;
				case (int)DomainElementType.PondOutletStructureElementManager:
					return DrawingSymbol.FilledTriangle;
                case (int)DomainElementType.Headwall:
                    return DrawingSymbol.Headwall;
				case (int)DomainElementType.CrossSectionNodeElementManager:
					return DrawingSymbol.Diamond;
				case (int)DomainElementType.PumpElementManager:
					return DrawingSymbol.Pump;
				case (int)DomainElementType.WetWellElementManager:
					return DrawingSymbol.WetWell;
				case (int)DomainElementType.JunctionChamberElementManager:
					return DrawingSymbol.CircleInSquare;
				case (int)DomainElementType.PressureJunctionElementManager:
					return DrawingSymbol.FilledCircle;
				case (int)DomainElementType.AirValveElementManager:
					return DrawingSymbol.AirValve;
				case (int)DomainElementType.VariableSpeedPumpBatteryElementManager:
					return DrawingSymbol.VariableSpeedPumpBattery;
				case (int)DomainElementType.ScadaElementManager:
					return DrawingSymbol.ScadaElement;
				case (int)DomainElementType.TapNodeElementManager:
					return DrawingSymbol.TapNode;
                case (int)DomainElementType.PropertyConnectionElementManager:
                    return DrawingSymbol.FilledSquare;
				case (int)DomainElementType.CatchmentElementManager:
				case (int)DomainElementType.BmpCatchment:
				case (int)DomainElementType.PumpStationElementManager:
				case (int)DomainElementType.LIDElementManager:
					return DrawingSymbol.Polygon;
				case (int)DomainElementType.ConduitElementManager:
				case (int)DomainElementType.ChannelElementManager:
				case (int)DomainElementType.GutterLinkElementManager:
				case (int)DomainElementType.PressurePipeElementManager:
				case (int)DomainElementType.LateralLinkElementManager:
					return DrawingSymbol.Polyline;
				default:
					throw new IndexOutOfRangeException("The element type " + TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)] +
						" was not handled.");
			}
		}

        /// <summary>
        /// For each scenario, reads every catchment's outflow node id from that scenario's
        /// hydrologic alternative. A connection is drawn from the catchment to the referenced node,
        /// or removed when no node is set. The field is fetched once with alternative 0 and
        /// re-pointed per scenario through ActiveAlternativeID, so each GetValues call has to
        /// follow that assignment.
        /// </summary>
        private void UpdateAllCatchmentOutflowNodeConnectionDecorations(int[] scenarioIds)
        {
            int domainElementTypeId = (int)DomainElementType.CatchmentElementManager;

            IDomainElementManager catchmentManager = this.CurrentProject.DomainDataSet.DomainElementManager(domainElementTypeId);
            IAlternativeField outflowNodeIDfield = (IAlternativeField)catchmentManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.CatchmentHydrologicOutflowNode,
                (int)AlternativeType.HydrologicAlternative, domainElementTypeId, 0);
            // Scenarios are handled one at a time. Each iteration sets the field's active
            // alternative anew, so nothing from the previous scenario carries over.
            for (int i = 0; i < scenarioIds.Length; i++)
            {
                int scenarioId = scenarioIds[i];
                IScenario scenario = (IScenario)catchmentManager.DomainDataSet.ScenarioManager.Element(scenarioId);
                int alternativeID = scenario.AlternativeID((int)AlternativeType.HydrologicAlternative);
                // Setting ActiveAlternativeID before GetValues is what makes the values
                // scenario-specific. Two scenarios that share one hydrologic alternative read the
                // same values.
                outflowNodeIDfield.ActiveAlternativeID = alternativeID;
                IDictionary outflowNodeIDvalues = outflowNodeIDfield.GetValues();
                IDictionaryEnumerator outflowNodeIDvaluesEnum = outflowNodeIDvalues.GetEnumerator();
                IDomainProject followingCurrentProject = this.CurrentProject;
                while (outflowNodeIDvaluesEnum.MoveNext())
                {
                    int catchmentId = (int)outflowNodeIDvaluesEnum.Key;
                    object value = outflowNodeIDvaluesEnum.Value;
                    // A null outflow node means the catchment routes nowhere, so any connection it
                    // had in this scenario is removed.
                    if (value == null)
                    {
                        this.FeatureManager.RemoveFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId, catchmentId);
                    }
                    else
                    {
                        // The referenced id alone does not tell what kind of node it is, so the
                        // data set is asked for its element type. The connection is keyed by both,
                        // for example a manhole's type id together with that manhole's id.
                        int referenceDomainElementTypeId = catchmentManager.DomainDataSet.DomainElementTypeID((int)value);
                        this.FeatureManager.UpdateFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId, catchmentId,
                            referenceDomainElementTypeId, (int)value);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws upstream pond connections for the two node types that carry an upstream pond id,
        /// pond outlet structures and headwalls, using one shared routine.
        /// </summary>
        private void UpdateAllOutletStructureUpstreamPondConnectionDecorations(int[] scenarioIds)
        {
            UpdateAllOutletStructureUpstreamPondConnectionDecorationsImpl(scenarioIds, DomainElementType.PondOutletStructureElementManager);
            UpdateAllOutletStructureUpstreamPondConnectionDecorationsImpl(scenarioIds, DomainElementType.Headwall);
        }

        /// <summary>
        /// Follows the catchment routine's pattern, but reads the upstream pond id from the
        /// physical alternative of the given node type. A null id removes the node's connection; a
        /// value draws one to the referenced element, whose type is looked up from its id.
        /// </summary>
        private void UpdateAllOutletStructureUpstreamPondConnectionDecorationsImpl(int[] scenarioIds, DomainElementType outletNodeType)
        {
            int domainElementTypeId = (int)outletNodeType;

            IDomainElementManager outletNodeManager = this.CurrentProject.DomainDataSet.DomainElementManager(domainElementTypeId);
            IAlternativeField upstreamPondIDfield = (IAlternativeField)outletNodeManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.OutletConnectionPhysicalUpstreamPondID,
                (int)AlternativeType.PhysicalAlternative, domainElementTypeId, 0);
            for (int i = 0; i < scenarioIds.Length; i++)
            {
                int scenarioId = scenarioIds[i];
                IScenario scenario = (IScenario)outletNodeManager.DomainDataSet.ScenarioManager.Element(scenarioId);
                int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                upstreamPondIDfield.ActiveAlternativeID = alternativeID;
                IDictionary upstreamPondIDValues = upstreamPondIDfield.GetValues();
                IDictionaryEnumerator upstreamPondIDValuesEnum = upstreamPondIDValues.GetEnumerator();
                IDomainProject followingCurrentProject = this.CurrentProject;
                while (upstreamPondIDValuesEnum.MoveNext())
                {
                    // Despite its name, catchmentId holds the outlet node's own id, which is the
                    // dictionary key.
                    int catchmentId = (int)upstreamPondIDValuesEnum.Key;
                    object value = upstreamPondIDValuesEnum.Value;
                    if (value == null)
                    {
                        this.FeatureManager.RemoveFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId, catchmentId);
                    }
                    else
                    {
                        int referenceDomainElementTypeId = outletNodeManager.DomainDataSet.DomainElementTypeID((int)value);
                        this.FeatureManager.UpdateFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId, catchmentId,
                            referenceDomainElementTypeId, (int)value);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws boundary-element and route-to-catchment connections for outfalls and headwalls,
        /// which share the boundary condition fields.
        /// </summary>
        private void UpdateAllOutfallBoundaryElementConnectionDecorations(int[] scenarioIds)
        {
            UpdateAllOutfallBoundaryElementConnectionDecorationsImpl(scenarioIds, DomainElementType.OutfallElementManager);
            UpdateAllOutfallBoundaryElementConnectionDecorationsImpl(scenarioIds, DomainElementType.Headwall);
        }

        /// <summary>
        /// For each scenario, reads the boundary element id, route-to-catchment id and boundary
        /// condition type from the boundary condition alternative. For headwalls it also reads the
        /// upstream pond id from the physical alternative. A boundary element connection is drawn
        /// only when an element id is set and the type is BoundaryElementType. Otherwise the
        /// connection is removed, unless a headwall has an upstream pond id above zero. A second
        /// pass then draws route-to-catchment connections.
        /// </summary>
        private void UpdateAllOutfallBoundaryElementConnectionDecorationsImpl(int[] scenarioIds, DomainElementType boundaryNodeType)
        {
            int domainElementTypeId = (int)boundaryNodeType;

            IDomainElementManager outfallManager = this.CurrentProject.DomainDataSet.DomainElementManager(domainElementTypeId);
            IAlternativeField elementIDfield = (IAlternativeField)outfallManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.OutfallBoundaryElementTypeElementID,
                (int)AlternativeType.BoundaryConditionAlternative, domainElementTypeId, 0);
            IAlternativeField routeToCatchmentIDfield = (IAlternativeField)outfallManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.OutfallBoundaryConditionRouteToCatchmentID,
                (int)AlternativeType.BoundaryConditionAlternative, domainElementTypeId, 0);
            IAlternativeField boundaryConditionTypeField = (IAlternativeField)outfallManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.OutfallBoundaryConditionType,
                (int)AlternativeType.BoundaryConditionAlternative, domainElementTypeId, 0);
            // Only headwalls read an upstream pond id here. For outfalls this stays null and the
            // pond check below is skipped.
            IAlternativeField upstreamPondIDfield = null;
            if (boundaryNodeType == DomainElementType.Headwall)
            {
                upstreamPondIDfield = (IAlternativeField)outfallManager.DomainDataSet.FieldManager.AlternativeField(
                    StandardFieldName.OutletConnectionPhysicalUpstreamPondID,
                    (int)AlternativeType.PhysicalAlternative, domainElementTypeId, 0);
            }
            for (int i = 0; i < scenarioIds.Length; i++)
            {
                int scenarioId = scenarioIds[i];
                IScenario scenario = (IScenario)outfallManager.DomainDataSet.ScenarioManager.Element(scenarioId);
                // Two alternatives are needed because the boundary fields and the upstream pond
                // field belong to different alternative types.
                int boundaryElementAlternativeID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
                int physicalAlternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                elementIDfield.ActiveAlternativeID = boundaryElementAlternativeID;
                routeToCatchmentIDfield.ActiveAlternativeID = boundaryElementAlternativeID;
                boundaryConditionTypeField.ActiveAlternativeID = boundaryElementAlternativeID;
                if (upstreamPondIDfield != null)
                {
                    upstreamPondIDfield.ActiveAlternativeID = physicalAlternativeID;
                }
                IDictionary elementIDValues = elementIDfield.GetValues();
                IDictionary routeToCatchmentIDValues = routeToCatchmentIDfield.GetValues();
                IDictionary boundaryConditionTypeValues = boundaryConditionTypeField.GetValues();
                IDictionary upstreamPondIDValues = null;
                if (upstreamPondIDfield != null)
                {
                    upstreamPondIDValues = upstreamPondIDfield.GetValues();
                }
                // Both enumerators are created before either loop runs; the route-to-catchment one
                // is consumed only after the element id pass has finished.
                IDictionaryEnumerator elementIDValuesEnum = elementIDValues.GetEnumerator();
                IDictionaryEnumerator routeToCatchmentIDValuesEnum = routeToCatchmentIDValues.GetEnumerator();
                IDomainProject followingCurrentProject = this.CurrentProject;
                while (elementIDValuesEnum.MoveNext())
                {
                    int boundaryElementId = (int)elementIDValuesEnum.Key;
                    object referencedElementId = elementIDValuesEnum.Value;
                    // The condition type is looked up by the element id key rather than enumerated
                    // alongside, so a missing entry gives null and counts as "not a boundary
                    // element".
                    object boundaryConditionType = boundaryConditionTypeValues[boundaryElementId];
                    if (referencedElementId == null || boundaryConditionType == null || (int)boundaryConditionType != (int)BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        // Headwall example: a type other than BoundaryElementType with upstream
                        // pond id 7 sets drawConnection to true, so the element's connection is
                        // left in place. With pond id 0, or null, it is removed.
                        bool drawConnection = false;
                        if (upstreamPondIDValues != null)
                        {
                            object upstreamPondID = upstreamPondIDValues[boundaryElementId];
                            // The is-int test also rejects values of other types, so only an
                            // integer id above zero keeps the connection.
                            if (upstreamPondID != null && upstreamPondID is int)
                            {
                                drawConnection = ((int)upstreamPondID) > 0;
                            }
                        }
                        if (!drawConnection)
                        {
                            this.FeatureManager.RemoveFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId, boundaryElementId);
                        }
                    }
                    else
                    {
                        int elementId = (int)referencedElementId;
                        int referenceDomainElementTypeId = outfallManager.DomainDataSet.DomainElementTypeID(elementId);
                        this.FeatureManager.UpdateFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId,
                            boundaryElementId, referenceDomainElementTypeId, elementId);
                    }
                }

                // This pass runs after the first one, so a route-to-catchment id draws a
                // connection even for an element whose connection the first pass removed. Null or
                // non-integer values are skipped here without any removal, and the target type is
                // always the catchment manager.
                while (routeToCatchmentIDValuesEnum.MoveNext())
                {
                    int boundaryElementId = (int)routeToCatchmentIDValuesEnum.Key;
                    object referencedCatchmentElementId = routeToCatchmentIDValuesEnum.Value;
                    if (referencedCatchmentElementId != null && referencedCatchmentElementId is int)
                    {
                        this.FeatureManager.UpdateFeatureConnection(followingCurrentProject, scenarioId, domainElementTypeId,
                            boundaryElementId, (int)DomainElementType.CatchmentElementManager, (int)referencedCatchmentElementId);
                    }
                }
            }
        }
      
        /// <summary>
        /// Refreshes control structure flags for conduits and channels, the two link types that
        /// carry start structure, stop structure and flap gate fields.
        /// </summary>
        private void UpdateAllControlStructureDecorations(int[] scenarioIds)
        {
            UpdateControlStructureDecorations(scenarioIds, (int)DomainElementType.ConduitElementManager);
            UpdateControlStructureDecorations(scenarioIds, (int)DomainElementType.ChannelElementManager);
        }

        /// <summary>
        /// For each scenario, reads the start, stop and flap gate flags of every link of the given
        /// type from the physical alternative. Flags the active engine does not support are
        /// dropped, the rest are combined into LinkControlStructureType, and one value per link is
        /// sent to the feature manager. Conduits also read their shape: an Iris conduit turns a
        /// start structure into Center and ignores stop and flap gate.
        /// </summary>
        private void UpdateControlStructureDecorations(int[] scenarioIds, int elementTypeId)
        {
            IDomainElementManager elementManager = this.CurrentProject.DomainDataSet.DomainElementManager(elementTypeId);
            IAlternativeField hasStartControlStructureField = (IAlternativeField)elementManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.PhysicalHasStartControlStructure, (int)AlternativeType.PhysicalAlternative, elementTypeId, 0);
            IAlternativeField hasStopControlStructureField = (IAlternativeField)elementManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.PhysicalHasStopControlStructure, (int)AlternativeType.PhysicalAlternative, elementTypeId, 0);
            IAlternativeField hasFlapGateField = (IAlternativeField)elementManager.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.PhysicalLinkHasFlapGate, (int)AlternativeType.PhysicalAlternative, elementTypeId, 0);
            // Only conduits have a shape field. For channels this stays null, and every link goes
            // through the start/stop/flap-gate path.
            IAlternativeField conduitShapeField = null;
            if (elementTypeId == (int)DomainElementType.ConduitElementManager)
            {
                conduitShapeField = (IAlternativeField)elementManager.DomainDataSet.FieldManager.AlternativeField(
                    StandardFieldName.ConduitPhysicalConduitShape, (int)AlternativeType.PhysicalAlternative, elementTypeId, 0);
            }
            // All three flag fields, and the shape field when present, are re-pointed to the same
            // physical alternative at the top of each iteration.
            for (int scenarioIndex = 0; scenarioIndex < scenarioIds.Length; scenarioIndex++)
            {
                int scenarioId = scenarioIds[scenarioIndex];
                IScenario scenario = (IScenario)elementManager.DomainDataSet.ScenarioManager.Element(scenarioId);
                int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                hasStartControlStructureField.ActiveAlternativeID = alternativeID;
                hasStopControlStructureField.ActiveAlternativeID = alternativeID;
                hasFlapGateField.ActiveAlternativeID = alternativeID;

                IDictionary hasStartControlStructureValues = hasStartControlStructureField.GetValues();
                IDictionary hasStopControlStructureValues = hasStopControlStructureField.GetValues();
                IDictionary hasFlapgateValues = hasFlapGateField.GetValues();
                
                IDictionary conduitShapeValues = null;
                if (conduitShapeField != null)
                {
                    conduitShapeField.ActiveAlternativeID = alternativeID;
                    conduitShapeValues = conduitShapeField.GetValues();
                }

                // Get the active sub-numerical engine and check its supported feature
                bool isStartControlStructureFieldAvailable;
                bool isStopControlStructureFieldAvailable;
                bool isFlapGateFieldAvailable;
                // Support depends on the scenario's active sub-engine, so availability is
                // recomputed inside the scenario loop rather than once.
                GetConstrolStructureFieldsAvailability(elementTypeId, scenarioId, out isStartControlStructureFieldAvailable, out isStopControlStructureFieldAvailable, out isFlapGateFieldAvailable);

                IDictionaryEnumerator hasStartControlStructureValuesEnum = hasStartControlStructureValues.GetEnumerator();
                while (hasStartControlStructureValuesEnum.MoveNext())
                {
                    int linkId = (int)hasStartControlStructureValuesEnum.Key;
                    // The start-flag dictionary drives the loop. Stop and flap gate values are
                    // fetched by the same link id, so the three dictionaries are expected to share
                    // their keys.
                    bool hasStart = (bool)hasStartControlStructureValuesEnum.Value;
                    bool hasStop = (bool)hasStopControlStructureValues[linkId];
                    bool hasFlapGate = (bool)hasFlapgateValues[linkId];
                    // Flags are combined with |=. Example: start set and supported, stop unset,
                    // flap gate set and supported gives Start | FlapGate. With flap gates
                    // unsupported by the engine, the result is Start alone.
                    LinkControlStructureType structType = 0;
                    // The Iris branch sets Center whenever the start flag is set, without the
                    // engine support check applied to the other flags.
                    if (conduitShapeValues != null && (ConduitShapeEnum)conduitShapeValues[linkId] == ConduitShapeEnum.Iris)
                    {
                        // "Iris" conduit
                        if (hasStart)
                        {
                            structType |= LinkControlStructureType.Center;
                        }
                    }
                    else
                    {
                        if (hasStart && isStartControlStructureFieldAvailable)
                        {
                            structType |= LinkControlStructureType.Start;
                        }
                        if (hasStop && isStopControlStructureFieldAvailable)
                        {
                            structType |= LinkControlStructureType.Stop;
                        }
                        if (hasFlapGate && isFlapGateFieldAvailable)
                        {
                            structType |= LinkControlStructureType.FlapGate;
                        }
                    }

                    // Sent for every link, including the value 0 when no flag applies.
                    this.FeatureManager.UpdateLinkFeatureControlStructure(CurrentProject, scenarioId, elementTypeId, linkId, structType);
                }
            }
        }

        /// <summary>
        /// Looks up the three physical-alternative field definitions for the element type. It then
        /// asks ActiveEngineLibrary whether each is supported under the data set's active product
        /// filter and the engine active for the scenario. That engine comes from the composite
        /// engine registered as IxsalioProductEngine.
        /// </summary>
        private void GetConstrolStructureFieldsAvailability(int domainElementTypeId, int scenarioId,
            out bool isStartControlStructureAvailable, out bool isStopControlStructureAvailable,
            out bool isFlapGateAvailable)
        {
            IDomainField startControlStructure = (IDomainField)CurrentProject.DomainDataSet.FieldManager.DomainElementField(
                StandardFieldName.PhysicalHasStartControlStructure, (int)AlternativeType.PhysicalAlternative, domainElementTypeId);
            IDomainField stopControlStructure = (IDomainField)CurrentProject.DomainDataSet.FieldManager.DomainElementField(
                StandardFieldName.PhysicalHasStopControlStructure, (int)AlternativeType.PhysicalAlternative, domainElementTypeId);
            IDomainField flapGate = (IDomainField)CurrentProject.DomainDataSet.FieldManager.DomainElementField(
                StandardFieldName.PhysicalLinkHasFlapGate, (int)AlternativeType.PhysicalAlternative, domainElementTypeId);

            // The product filter and engine type name together decide support, so the same field
            // can be available under one engine and not another.
            string activeProductFilter = CurrentProject.DomainDataSet.DomainDataSetType().ActiveProductFilter;
            // The registered engine is cast to CompositeNumericalEngineBase; another engine type
            // there would make this cast throw InvalidCastException.
            string activeEngineTypeName = ((CompositeNumericalEngineBase)CurrentProject.DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(scenarioId).NumericalEngineTypeName;
            isStartControlStructureAvailable = ActiveEngineLibrary.IsFieldSupported(activeProductFilter, activeEngineTypeName, startControlStructure);
            isStopControlStructureAvailable = ActiveEngineLibrary.IsFieldSupported(activeProductFilter, activeEngineTypeName, stopControlStructure);
            isFlapGateAvailable = ActiveEngineLibrary.IsFieldSupported(activeProductFilter, activeEngineTypeName, flapGate);
        }

        /// <summary>
        /// Refreshes controlled-element marks for pressure pipes, pumps and variable speed pump
        /// batteries, one type at a time.
        /// </summary>
        private void UpdateControlledElementDecorations(int[] scenarioIds)
        {
            UpdateControlledElementDecorations(scenarioIds, (int)DomainElementType.PressurePipeElementManager);
            UpdateControlledElementDecorations(scenarioIds, (int)DomainElementType.PumpElementManager);
            UpdateControlledElementDecorations(scenarioIds, (int)DomainElementType.VariableSpeedPumpBatteryElementManager);
        }

        /// <summary>
        /// Marks each element of the given type as controlled or not, per scenario. Every element
        /// starts false, elements of that type returned by the predefined query are set to true,
        /// and the result goes to BatchFeatureManager as two parallel arrays. The whole method is
        /// skipped while a test unit runs.
        /// </summary>
        private void UpdateControlledElementDecorations(int[] scenarioIds, int elementTypeId)
        {
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                IDomainElementManager linkManager = this.CurrentProject.DomainDataSet.DomainElementManager(elementTypeId);
                HmIDCollection elementIds = linkManager.ElementIDs();

                for (int i = 0; i < scenarioIds.Length; i++)
                {
                    int scenarioId = scenarioIds[i];

                    // Seeding every id with false makes elements that are no longer controlled
                    // report false instead of being left out.
                    IHmIDToObjectDictionary hasControlledElementHash = new HmIDToObjectHashtable(elementIds.Count);
                    for (int j = 0; j < elementIds.Count; j++)
                    {
                        hasControlledElementHash[elementIds[j]] = false;
                    }

                    // The predefined query object comes from the application model's factory model
                    // and is cast to the storm sewer query type.
                    StormSewer.Drawing.StormSewerPredefinedQueries stormSewerCalc =
                        (StormSewer.Drawing.StormSewerPredefinedQueries)((Mapping.Support.IMappingApplicationModel)
                        DomainApplicationModel).FactoryModel.PredefinedQueryWrapper;

                    HmIDCollection ControlledElementTypeIds = new HmIDCollection(1);
                    ControlledElementTypeIds.Add(elementTypeId);

                    string errorMessage;
                    // The query is limited to the one element type in ControlledElementTypeIds and
                    // to this scenario.
                    HmIDCollection controlledElements = stormSewerCalc.GetControlledElementsByDomainElementType(CurrentProject, scenarioId, out errorMessage, ControlledElementTypeIds);

                    if (controlledElements != null)
                    {
                        for (int j = 0; j < controlledElements.Count; j++)
                        {
                            // Ids the query returns that are not in this manager's id set are
                            // ignored. Example: elements {3, 5, 8} and a query result of {5, 42}
                            // make 5 true, skip 42, and leave 3 and 8 false.
                            if (hasControlledElementHash.Contains(controlledElements[j]))
                            {
                                hasControlledElementHash[controlledElements[j]] = true;
                            }
                        }
                    }

                    IHmIDToObjectDictionaryEnumerator iterLinks = hasControlledElementHash.GetEnumerator();
                    int[] linkIds = new int[hasControlledElementHash.Count];
                    bool[] hasControlledElements = new bool[hasControlledElementHash.Count];

                    // linkIds[k] and hasControlledElements[k] describe the same element, and both
                    // arrays are filled in the dictionary's enumeration order.
                    int k = 0;
                    while (iterLinks.MoveNext())
                    {
                        linkIds[k] = iterLinks.Int32Key;
                        hasControlledElements[k] = (bool)iterLinks.Value;
                        k++;
                    }

                    // The batch feature manager gets the whole type at once for this scenario,
                    // rather than one call per element.
                    this.BatchFeatureManager.UpdateFeatureIsControlledElements(CurrentProject, scenarioId, elementTypeId, linkIds, hasControlledElements);
                }
            }
        }

        /// <summary>
        /// Refreshes conduit diversion flags for every scenario in use whose IxsalioProductEngine
        /// calculation options id is among calcOptionsIds. With the SwmmCalcOptionsType engine
        /// type, the flags come from the scenario's physical alternative; with any other engine
        /// type every conduit is sent false. Results go to BatchFeatureManager as parallel id and
        /// flag arrays.
        /// </summary>
        private void UpdateAllDiversionDecorations(IDomainProject domainProject, HmIDCollection calcOptionsIds)
        {
            int[] allActiveScenarioIds;
            this.FeatureManager.GetScenariosInUse(domainProject, out allActiveScenarioIds);

            // The engine type lives on the calculation options, so one field read by options id
            // serves every scenario that shares those options.
            ICalculationOptionsManager calcOptions = domainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField engineTypeID = calcOptions.CalculationOptionsField("EngineType");

            for (int i = 0; i < allActiveScenarioIds.Length; i++)
            {
                int scenarioId = allActiveScenarioIds[i];

                IScenario scenario = (IScenario)domainProject.DomainDataSet.ScenarioManager.Element(scenarioId);
                int calcOptionID = scenario.CalculationOptionsID("IxsalioProductEngine");
                // Scenarios whose calculation options are not in the changed set are left alone.
                if (calcOptionsIds.Contains(calcOptionID))
                {
                    int[] linkIds = null;
                    bool[] diversionValues = null;
                    CivilStormDynamicEngine_EngineTypeEnum engineTypeEnum
                        = (CivilStormDynamicEngine_EngineTypeEnum)engineTypeID.GetValue(calcOptionID);

                    if (engineTypeEnum == CivilStormDynamicEngine_EngineTypeEnum.SwmmCalcOptionsType)
                    {
                        int physicalAlternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                        // The field is requested with the scenario's physical alternative id
                        // directly, instead of being fetched with 0 and re-pointed through
                        // ActiveAlternativeID.
                        IAlternativeField conduitIsDivertedLink = (IAlternativeField)domainProject.DomainDataSet.FieldManager.AlternativeField(
                            StandardFieldName.PhysicalLinkIsDiversionLink, (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, physicalAlternativeId);
                        IHmIDToObjectDictionary conduitIsDivertedLinkDict = (IHmIDToObjectDictionary)(conduitIsDivertedLink.GetValues());
                        linkIds = new int[conduitIsDivertedLinkDict.Count];
                        diversionValues = new bool[conduitIsDivertedLinkDict.Count];
                        IHmIDToObjectDictionaryEnumerator iter = conduitIsDivertedLinkDict.GetEnumerator();
                        int k = 0;
                        while (iter.MoveNext())
                        {
                            linkIds[k] = iter.Int32Key;
                            diversionValues[k] = (bool)iter.Value;
                            k++;
                        }
                    }
                    else
                    {
                        // For other engine types every conduit id is paired with false, so each
                        // conduit receives an explicit value.
                        IDomainElementManager conduitManager = domainProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                        HmIDCollection conduitIds = conduitManager.ElementIDs();

                        if(conduitIds != null)
                        {
                            linkIds = conduitIds.ToArray();
                            diversionValues = new bool[linkIds.Length];

                            for(int k = 0; k < diversionValues.Length; k++)
                            {
                                diversionValues[k] = false;
                            }
                        }
                    }
                    
                    // Both arrays stay null only when the conduit id collection is null, and then
                    // no update is sent for this scenario.
                    if (linkIds != null && diversionValues != null)
                    {
                        BatchFeatureManager.UpdateLinkFeatureIsDiversionLinks(domainProject, scenarioId,
                            (int)DomainElementType.ConduitElementManager, linkIds, diversionValues);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the connection of one newly added element in each given scenario. Catchments use
        /// the hydrologic outflow node, pond outlet structures and headwalls the physical upstream
        /// pond id, and outfalls the boundary element id, falling back to the route-to-catchment
        /// id. Fields are fetched lazily for the first scenario that needs them and reused, with
        /// their active alternative reset each time.
        /// </summary>
        private void UpdateConnectionDecorationOnAdd(IDomainProject domainProject, Mapping.Support.IFeatureManager featureManager, int[] scenarioIds, int elementTypeId, int id)
        {
            IDomainDataSet dataSet = domainProject.DomainDataSet;

            IAlternativeField outflowNodeIDfield = null;
            IAlternativeField upstreamPondField = null;
            IAlternativeField elementIdField = null;
            IAlternativeField boundaryConditionTypeField = null;
            IAlternativeField routeToCatchmentIDField = null;
            // referencedValue and boundaryConditionType are reset for every scenario, so a value
            // found in one scenario never leaks into the next.
            for (int i = 0; i < scenarioIds.Length; i++)
            {
                object referencedValue = null;
                object boundaryConditionType = null;
                int scenarioId = scenarioIds[i];
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
                if (elementTypeId == (int)DomainElementType.CatchmentElementManager)
                {
                    if (outflowNodeIDfield == null)
                    {
                        outflowNodeIDfield = (IAlternativeField)dataSet.FieldManager.AlternativeField(
                            StandardFieldName.CatchmentHydrologicOutflowNode,
                            (int)AlternativeType.HydrologicAlternative, elementTypeId, 0);
                    }
                    int alternativeID = scenario.AlternativeID((int)AlternativeType.HydrologicAlternative);
                    outflowNodeIDfield.ActiveAlternativeID = alternativeID;
                    referencedValue = outflowNodeIDfield.GetValue(id);
                }
                else if (elementTypeId == (int)DomainElementType.PondOutletStructureElementManager
                    || elementTypeId == (int)DomainElementType.Headwall)
                {
                    if (upstreamPondField == null)
                    {
                        upstreamPondField = (IAlternativeField)dataSet.FieldManager.AlternativeField(
                            StandardFieldName.OutletConnectionPhysicalUpstreamPondID,
                            (int)AlternativeType.PhysicalAlternative, elementTypeId, 0);
                    }

                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                    upstreamPondField.ActiveAlternativeID = alternativeID;
                    referencedValue = upstreamPondField.GetValue(id);
                }
                else if (elementTypeId == (int)DomainElementType.OutfallElementManager
                    || elementTypeId == (int)DomainElementType.Headwall)
                {
                    if (elementIdField == null)
                    {
                        elementIdField = (IAlternativeField)dataSet.FieldManager.AlternativeField(
                            StandardFieldName.OutfallBoundaryElementTypeElementID,
                            (int)AlternativeType.BoundaryConditionAlternative, elementTypeId, 0);
                        boundaryConditionTypeField = (IAlternativeField)dataSet.FieldManager.AlternativeField(
                            StandardFieldName.OutfallBoundaryConditionType,
                            (int)AlternativeType.BoundaryConditionAlternative, elementTypeId, 0);
                        routeToCatchmentIDField = (IAlternativeField)dataSet.FieldManager.AlternativeField(
                            StandardFieldName.OutfallBoundaryConditionRouteToCatchmentID,
                            (int)AlternativeType.BoundaryConditionAlternative, elementTypeId, 0);
                    }
                    int alternativeID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
                    elementIdField.ActiveAlternativeID = alternativeID;
                    boundaryConditionTypeField.ActiveAlternativeID = alternativeID;
                    routeToCatchmentIDField.ActiveAlternativeID = alternativeID;

                    referencedValue = elementIdField.GetValue(id);
                    boundaryConditionType = boundaryConditionTypeField.GetValue(id);
                    // With no boundary element id, the route-to-catchment id is used instead. The
                    // type is forced to BoundaryElementType so that the test below lets it
                    // through.
                    if (referencedValue == null)
                    {
                        referencedValue = routeToCatchmentIDField.GetValue(id);
                        boundaryConditionType = (int)BoundaryConditionTypeEnum.BoundaryElementType;
                    }
                }
                // For an element type that matches none of the branches, such as BmpCatchment,
                // referencedValue stays null and nothing is drawn.
                if (referencedValue != null)
                {
                    // The catchment and pond branches leave boundaryConditionType null, so they
                    // pass this test whenever a reference exists. An outfall whose element id is
                    // set but whose type is something else draws nothing.
                    if (boundaryConditionType == null || (BoundaryConditionTypeEnum)boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        int elementId = (int)referencedValue;
                        // The referenced element's type is looked up from its id in every case,
                        // including the route-to-catchment fallback.
                        int domainElementId = dataSet.DomainElementTypeID(elementId);
                        featureManager.UpdateFeatureConnection(domainProject, scenarioId, elementTypeId, id, domainElementId, elementId);
                    }
                }
            }
        }

        /// <summary>
        /// Updates features when a scenario changes. Making the active scenario current redraws
        /// topology, connections, control structures and flow arrows. Alternative changes redraw
        /// only what depends on that alternative type, and a computed scenario goes to
        /// HandleComputed. A time-step change refreshes time-variant symbology, flow arrows and 2D
        /// results. A feature update is opened only when none is active, so a nested call leaves
        /// the caller's update open.
        /// </summary>
        protected override void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            bool needsRefreshDrawing = false;
            // Recorded before BeginUpdateFeatures, so the finally block ends only an update that
            // this call began.
            bool needEndUpdateFeatures = !FeatureManager.IsUpdateFeaturesActive();

            if (needEndUpdateFeatures)
            {
                FeatureManager.BeginUpdateFeatures(CurrentProject);
            }

            // The helpers take scenario arrays, and this event concerns a single scenario.
            int[] scenarioIds = new int[] { e.ScenarioId };
            try
            {
                switch (e.ScenarioChangeType)
                {
                    case ScenarioChangeType.SetCurrent:
                        // Nothing is redrawn while the feature manager is switching views, or when
                        // the newly current scenario is not the active one.
                        if (!FeatureManager.IsSwitchingViews)
                        {
                            if (e.ScenarioId == CurrentProject.ScenarioManager.ActiveScenarioID)
                            {
                                int previousScenarioId = e.PreviousScenarioId;
                                // Topology is redrawn only when the active-topology alternative
                                // differs between the previous and the new scenario. Connection
                                // and control structure decorations are always redrawn.
                                if (this.AlternativeChanged(e.ScenarioId, previousScenarioId, AlternativeType.HMIActiveTopologyAlternative))
                                {
                                    this.UpdateAllActiveTopology(scenarioIds);
                                }

                                this.UpdateAllConnectionDecorations(scenarioIds);
                                this.UpdateAllControlStructureDecorations(scenarioIds);

                                IScenario scenario = (IScenario)this.CurrentProject.DomainDataSet.ScenarioManager.Element(e.ScenarioId);
                                // Flow arrows are set at the scenario's own active time step, not
                                // at step 0.
                                this.UpdateFlowArrows(e.ScenarioId, scenario.ActiveTimeStep);

                                // The drawing is refreshed right away, and since
                                // needsRefreshDrawing is set the feature manager is also notified
                                // after the switch.
                                RefreshDrawing();
                                needsRefreshDrawing = true;
                            }
                        }

                        break;
                    case ScenarioChangeType.AlternativesChanged:
                        if (e.ScenarioId == CurrentProject.ScenarioManager.ActiveScenarioID)
                        {
                            // Each changed alternative is matched by its type id, so several types
                            // in one event trigger several updates. Other alternative types are
                            // ignored.
                            IList alternativeIds = e.AlternativeIdentiers;
                            for (int i = 0; i < alternativeIds.Count; i++)
                            {
                                int alternativeTypeId = ((ElementIdentifier)alternativeIds[i]).ElementTypeID;
                                if (alternativeTypeId == (int)AlternativeType.HmiDataSetGeometryAlternative)
                                {
                                    this.UpdateAllActiveTopology(scenarioIds);
                                    needsRefreshDrawing = true;
                                }
                                else if (alternativeTypeId == (int)AlternativeType.HydrologicAlternative)
                                {
                                    this.UpdateAllCatchmentOutflowNodeConnectionDecorations(scenarioIds);
                                    needsRefreshDrawing = true;
                                }
                                else if (alternativeTypeId == (int)AlternativeType.PhysicalAlternative)
                                {
                                    // A physical alternative change affects both upstream pond
                                    // connections and control structures, because both read
                                    // physical-alternative fields.
                                    this.UpdateAllOutletStructureUpstreamPondConnectionDecorations(scenarioIds);
                                    this.UpdateAllControlStructureDecorations(scenarioIds);
                                    needsRefreshDrawing = true;
                                }
                                else if (alternativeTypeId == (int)AlternativeType.BoundaryConditionAlternative)
                                {
                                    this.UpdateAllOutfallBoundaryElementConnectionDecorations(scenarioIds);
                                    needsRefreshDrawing = true;
                                }
                            }
                        }
                        break;
                    // Computed results are handed to HandleComputed with the event's time step
                    // identifier; needsRefreshDrawing stays false here.
                    case ScenarioChangeType.Computed:
                        this.HandleComputed(e.ScenarioId, e.TimeStepIdentifier);
                        break;
                    case ScenarioChangeType.TimeStepChanged:
                        // Time-variant symbology is refreshed only when the AutoRefresh user
                        // option is on. Flow arrows and 2D results follow below either way.
                        if (((GraphicalDomainGlobalUserOptions)DomainApplicationModel.UserOptions).AutoRefresh)
                        {
                            this.UpdateTimeVariantSymbology();
                        }
                        if (e.TimeStepIdentifier != null)
                        {
                            if(!System.IO.File.Exists(@"c:\temp\hideflowarrow.txt"))
                            {
                                this.UpdateFlowArrows(e.ScenarioId, e.TimeStepIdentifier.Index);
                            }

                            // 2D results are read at the new step's index. The method itself
                            // returns early unless depth results are enabled and the active engine
                            // is SwmmEngine.
                            Update2DModelingResultsOnDrawing(e.ScenarioId, e.TimeStepIdentifier.Index);
                        }
                        else
                        {
                            // Without a time step identifier, arrows fall back to step 0 and 2D
                            // results are left unchanged.
                            this.UpdateFlowArrows(e.ScenarioId, 0);
                        }
                        break;
                }
                if (needsRefreshDrawing)
                {
                    // The product feature manager has an overload with a flag, and scenario
                    // changes pass true. Any other feature manager gets the plain call.
                    if(FeatureManager is StormSewerProductFeatureManager)
                    {
                        ((StormSewerProductFeatureManager)FeatureManager).NotifyFeaturesChanged(CurrentProject, true);
                    }
                    else
                    {
                        FeatureManager.NotifyFeaturesChanged(CurrentProject);
                    }
                }
            }
            finally
            {
                // Runs even if a handler above throws, and passes whether the drawing needs a
                // refresh.
                if(needEndUpdateFeatures)
                {
                    FeatureManager.EndUpdateFeatures(CurrentProject, needsRefreshDrawing);
                }
            }
        }

        /// <summary>
        /// Splits the range of manhole depth-out results into m_numOfColors equal bands and gives
        /// each band a color. The colors run from (250, 250, 250) at index 0 to about (26, 26, 107)
        /// at index 19, all with alpha 200. Both arrays are replaced on every call.
        /// </summary>
        private void SetDepthRangeColorRange(int scenarioId)
        {
            IDomainElementManager manholeManager = this.CurrentProject.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            // The field is read in meters, and minimum and maximum are taken over all manholes for
            // the scenario.
            IResultFieldStatistics depthOutMaxField = (IResultFieldStatistics)manholeManager.ResultField(StandardFieldName.BoundingDepthResultsDepthOut, StandardCalculationOptionFieldName.SwmmEngine, StandardDomainRecordName.BoundingDepthResults);
            ((IUnitizedField)depthOutMaxField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
            
            HmIDCollection manholeTypeIds = new HmIDCollection();
            manholeTypeIds.Add((int)DomainElementType.ManholeElementManager);
            double [] min_max = depthOutMaxField.GetStatistics(scenarioId, manholeTypeIds, new StatisticType[] { StatisticType.Minimum, StatisticType.Maximum }, new FilterContextCollection());

            // Start values and the end offsets used to compute per-band color steps for red, green
            // and blue.
            const double LEFT_DEPTH_COLOR_VALUE = 250;
            const double MIDDLE_DEPTH_COLOR_VALUE = 250;
            const double RIGHT_DEPTH_COLOR_VALUE = 250;
            const double deltaLeft = 15;
            const double deltaMiddle = 15;
            const double deltaRight = 100;

            // GetStatistics returns the requested statistics in order, so index 0 is the minimum
            // and index 1 the maximum.
            double minValue = min_max[0];
            double maxValue = min_max[1];

            m_depths = new double[m_numOfColors];
            m_colors = new System.Drawing.Color[m_numOfColors];

            // Band width is range / 20. Example: min 0.0 m and max 10.0 m give delta 0.5 and upper
            // bounds 0.5, 1.0, up to 10.0.
            double delta = (maxValue - minValue) / m_numOfColors;
            // Per-band color decrements. Red and green fall by (250 − 15) / 20 = 11.75 and blue by
            // (250 − 100) / 20 = 7.5. At i = 19 that gives red and green 26 and blue 107 after
            // truncation to int.
            double deltaLeftFinal = (LEFT_DEPTH_COLOR_VALUE - deltaLeft) / m_numOfColors;
            double deltaMiddleFinal = (MIDDLE_DEPTH_COLOR_VALUE - deltaMiddle) / m_numOfColors;
            double deltaRightFinal = (RIGHT_DEPTH_COLOR_VALUE - deltaRight) / m_numOfColors;
            const int alpha = 200;
            for (int i = 0; i < m_numOfColors; i++)
            {
                // Each bound is delta × (i + 1), so the last one equals max − min.
                m_depths[i] = delta * (i + 1);
                m_colors[i] = System.Drawing.Color.FromArgb(alpha, (int)(LEFT_DEPTH_COLOR_VALUE - deltaLeftFinal * i), (int)(MIDDLE_DEPTH_COLOR_VALUE - deltaMiddleFinal * i), (int)(RIGHT_DEPTH_COLOR_VALUE - deltaRightFinal * i));
            }

        }

        /// <summary>
        /// Returns the color of the first band whose upper bound is greater than the depth. Example
        /// with delta 0.5: depth 1.2 is first below a bound at i = 2 (1.5), giving m_colors[2].
        /// SetDepthRangeColorRange must have run first, since both arrays start out null.
        /// </summary>
        private System.Drawing.Color GetColorForDepth(double depth)
        {
            for (int i = 0; i < m_depths.Length; i++)
            {
                if (depth < m_depths[i])
                {
                    return m_colors[i];
                }
            }

            // Depths at or above every bound get the last color.
            return m_colors[m_colors.Length - 1];
        }

        /// <summary>
        /// Draws a rectangle around each manhole. Width and height are estimated from conduit
        /// geometry, then a closed five-point ring centred on each manhole's point is created as a
        /// polygon feature for the scenario.
        /// </summary>
        private void AddPolygonsFeatureFor2DResults(int scenarioId)
        {
            // Manhole coordinates are read in meters, so the sizes estimated below are in meters
            // as well.
            IField XYfield = this.CurrentProject.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry", StandardDomainElementTypeName.Manhole);
            ((IUnitizedField)XYfield).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters;
            IDictionary allXYValues = XYfield.GetValues();
            // The defaults of 10 by 12 are kept for any side that no conduit sets.
            double width = 10;
            double height = 12;
            bool widthChanged = false, heightChanged = false;


            IField startNodeField = this.CurrentProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
            IField stopNodeField = this.CurrentProject.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
            HmIDCollection allConduitIds = this.CurrentProject.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();

            // Scanning starts at one third of the conduit id list and stops as soon as both sizes
            // are set. Conduits with an end node missing from the manhole geometry are skipped.
            for (int i = allConduitIds.Count / 3; i < allConduitIds.Count; i++)
            {
                int id = allConduitIds[i];
                int startNodeId = (int)startNodeField.GetValue(id);
                int stopNodeId = (int)stopNodeField.GetValue(id);
                if (allXYValues.Contains(startNodeId) && allXYValues.Contains(stopNodeId))
                {
                    GeometryPoint startPoint = (GeometryPoint)allXYValues[startNodeId];
                    GeometryPoint endPoint = (GeometryPoint)allXYValues[stopNodeId];
                    double distance = Math.Sqrt((startPoint.X - endPoint.X) * (startPoint.X - endPoint.X) + (startPoint.Y - endPoint.Y) * (startPoint.Y - endPoint.Y));
                    // A conduit whose x span is more than a third of its length sets the width.
                    // Otherwise, one whose y span is sets the height, so a single conduit sets at
                    // most one size. Example: start (0,0), end (30,40), length 50, |dx| 30 > 16.7,
                    // so width becomes 30 if unset; with width already set, |dy| 40 sets height.
                    if ((!widthChanged) && Math.Abs(endPoint.X - startPoint.X) > (distance / 3))
                    {
                        width = Math.Abs(endPoint.X - startPoint.X);
                        widthChanged = true;
                    }
                    else if ((!heightChanged) && Math.Abs(endPoint.Y - startPoint.Y) > (distance / 3))
                    {
                        height = Math.Abs(endPoint.Y - startPoint.Y);
                        heightChanged = true;
                    }
                    if (widthChanged && heightChanged)
                    {
                        break;
                    }
                }

            }

            IDictionaryEnumerator XYValueEnum = allXYValues.GetEnumerator();
            while (XYValueEnum.MoveNext())
            {
                int id = (int)XYValueEnum.Key;
                GeometryPoint point = (GeometryPoint)XYValueEnum.Value;
                // Five points, the last equal to the first, close the ring. Corners run
                // lower-left, upper-left, upper-right, lower-right.
                GeometryPoint[] points = new GeometryPoint[5];
                points[0] = new GeometryPoint(point.X - width / 2, point.Y - height / 2);
                points[1] = new GeometryPoint(point.X - width / 2, point.Y + height / 2);
                points[2] = new GeometryPoint(point.X + width / 2, point.Y + height / 2);
                points[3] = new GeometryPoint(point.X + width / 2, point.Y - height / 2);
                points[4] = new GeometryPoint(point.X - width / 2, point.Y - height / 2);
                GeometryPoint[][] rings = new GeometryPoint[1][];
                rings[0] = points;
                FeatureManager.CreatePolygonFeature(CurrentProject, scenarioId, -5, 100000 + id, rings, true);
            }
        }
        /// <summary>
        /// Feeds 2D animation results for one scenario and time step to the project's
        /// TwoDResultAnimation. It does so only when the mesh options enable depth results and the
        /// active engine under IxsalioProductEngine is SwmmEngine. MeshResultsCurrentField picks
        /// the data: manhole depth-out values at the given step, or the velocity 2D magnitude
        /// maximum.
        /// </summary>
        public void Update2DModelingResultsOnDrawing(int scenarioId, int timeStep)
        {
            if(((StormSewerProductProject)CurrentProject).MeshGenerationOptions.ViewDepthResults)
            {
                IScenario scenario = (IScenario)this.CurrentProject.DomainDataSet.ScenarioManager.Element(scenarioId);
                ICompositeNumericalEngine compositeEngine = (ICompositeNumericalEngine)this.CurrentProject.DomainDataSet.NumericalEngine(StandardCalculationOptionFieldName.IxsalioProductEngine);
                INumericalEngine numericEngine = compositeEngine.GetActiveNumericalEngine(scenarioId);
                // Engine names are compared with string Equals, so the match is exact and
                // case-sensitive.
                if (numericEngine.NumericalEngineTypeName.Equals(StandardCalculationOptionFieldName.SwmmEngine))
                {
                    
                    HmIDCollection manholeTypeIds = new HmIDCollection(1);
                    manholeTypeIds.Add((int)DomainElementType.ManholeElementManager);
                    
                    // This is exact string equality on the stored field name. Any other value,
                    // including null, takes the velocity branch.
                    if (((StormSewerProductProject)CurrentProject).MeshGenerationOptions.MeshResultsCurrentField == "BasicDepthResults_Depth")
                    {
                        IResultTimeVariantField depthOutField = this.CurrentProject.DomainDataSet.FieldManager.ResultField(StandardFieldName.BoundingDepthResultsDepthOut,
                        scenario.GetActiveNumericalEngineTypeName(GarvivikResultFieldName.HMIStandardResultRecord), StandardDomainRecordName.BoundingDepthResults) as IResultTimeVariantField;

                        // Nothing is sent when the field has no results for this scenario.
                        if (depthOutField.HasResults(scenarioId))
                        {
                            IDictionary depthOutValues = depthOutField.GetValues(manholeTypeIds, scenarioId, timeStep);
                            ((StormSewerProductProject)CurrentProject).TwoDResultAnimation.Update2DDepthAnimationResults(scenarioId, depthOutValues);
                        }
                    }
                    else
                    {
                        // The velocity field is read as a plain result field, so the time step
                        // passed in plays no part in this branch.
                        IResultField velocity2DResultField = this.CurrentProject.DomainDataSet.FieldManager.ResultField(StandardFieldName.StorageNodeResultsVelocity2DMagnitudeMax,
                            scenario.GetActiveNumericalEngineTypeName(GarvivikResultFieldName.HMIStandardResultRecord), StandardDomainRecordName.StorageNodeResults) as IResultField;
                        if (velocity2DResultField.HasResults(scenarioId))
                        {
                            // GetValues() without arguments reads the field's values without the
                            // manhole type filter used in the depth branch.
                            IDictionary velocity2DResult = velocity2DResultField.GetValues();
                            ((StormSewerProductProject)CurrentProject).TwoDResultAnimation.Update2DDepthAnimationResults(scenarioId, velocity2DResult);
                        }
                    }
                    
                }
            }
        }

        #endregion

        /// <summary>
        /// Central handler for domain element changes. Added elements get features created from
        /// their stored geometry plus per-scenario decorations; removed and restored elements have
        /// their features removed or restored. Modified elements run the graphical change actions,
        /// then refresh connections, control structures, check valves, diversions, downstream links
        /// and labels for every scenario in use, attribute by attribute. doneSomething decides
        /// whether the drawing is damaged and notified at the end.
        /// </summary>
        protected override void HandleDomainElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e)
        {
            // Events without a project are ignored.
            if(e.Project == null)
            {
                return;
            }

            // Only the first id's modeling type is checked. An event whose first id is a support
            // element is ignored as a whole.
            if (e.ElementIds.Count > 0)
            {
                ModelingElementType elementModelingType = e.Project.DomainDataSet.ModelingElementType(e.ElementIds[0]);
                if (elementModelingType == ModelingElementType.SupportElement)
                {
                    return;
                }
            }
            
            IGeometryPointField elementXY = null;
            IGeometryPolylineField elementXYs = null;
            IGeometryPolygonField elementPolys = null;
            IField startNodeField = null;
            IField stopNodeField = null;
            IAlternativeField outflowNodeIDfield = null;
            IAlternativeField upstreamPondField = null;
            IAlternativeField elementIdField = null;
            IAlternativeField boundaryConditionTypeField = null;
            IAlternativeField routeToCatchmentIDField = null;
            IField xYField = null;
            IAlternativeField isDiversionLinkField = null;

            IAlternativeField hasControlStructure0 = null;
            IAlternativeField hasControlStructure1 = null;
            IAlternativeField hasControlStructure2 = null;
            IAlternativeField hasCheckValveField = null;
            IAlternativeField conduitShapeField = null;
            IField labelField = null;
            IField parentCatchmentIDField = null;

            IAlternativeField isVariableSpeedPumpField = null;
            IAlternativeField vspTypeField = null;
            IAlternativeField controlNodeField = null;

            // doneSomething triggers the final damage-and-notify step and is passed to
            // EndUpdateFeatures. doneConductor is set only when the is-active action changed
            // something and reaches the product manager's notify overload.
            bool doneSomething = false;
            bool doneConductor = false;

            IDomainElementManager domainElementManager = e.Project.DomainDataSet.DomainElementManager(e.ElementTypeID);
            // True only when this call starts the feature update, so nested events leave the outer
            // update open.
            bool needEndUpdateFeatures = !FeatureManager.IsUpdateFeaturesActive();

            if (needEndUpdateFeatures)
            {
                FeatureManager.BeginUpdateFeatures(CurrentProject);
            }

            int[] allScenarioIds;
            // The scenarios in use drive every per-scenario loop below, so decorations are
            // computed for each of them and not just the active one.
            FeatureManager.GetScenariosInUse(CurrentProject, out allScenarioIds);

            try
            {
                switch (e.ElementChangeType)
                {
                    case ElementChangeType.ElementsAdded:
                        // New features are created in the active scenario only; per-scenario
                        // decorations loop over all scenarios in use.
                        switch (e.ElementTypeID)
                        {
                            case (int)DomainElementType.ConduitElementManager:
                            case (int)DomainElementType.ChannelElementManager:
                            case (int)DomainElementType.GutterLinkElementManager:
                            case (int)DomainElementType.PressurePipeElementManager:
                            case (int)DomainElementType.LateralLinkElementManager:
                                {
                                    // Geometry is read in feet, as the domain manager writes the drawn points. The feature manager is given
                                    // coordinates in that unit.
                                    elementXYs = (IGeometryPolylineField)domainElementManager.DomainElementField(
                                    StandardFieldName.InternalGeometry, StandardDomainRecordName.InternalGeometry);
                                    // Each new element is marked as having active geometry before
                                    // its feature is drawn.
                                    IEditField activeFeatureEdit = (IEditField)domainElementManager.DomainElementField(StandardFieldName.GeometryHasActiveGeometry,
                                    StandardDomainRecordName.GeometryHasActive);
                                    elementXYs.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
                                    startNodeField = domainElementManager.DomainElementField(StandardFieldName.GeometryTopologyStartNodeID, StandardDomainRecordName.GeometryTopology);
                                    stopNodeField = domainElementManager.DomainElementField(StandardFieldName.GeometryTopologyStopNodeID, StandardDomainRecordName.GeometryTopology);
                                    // Only conduits and channels carry control structure fields.
                                    // For gutters and lateral links they stay null, so the loop
                                    // below sends a flag value of 0 for every scenario.
                                    if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager || e.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                                    {
                                        hasControlStructure0 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                        StandardFieldName.PhysicalHasStartControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                        hasControlStructure1 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                        StandardFieldName.PhysicalHasStopControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                        hasControlStructure2 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                        StandardFieldName.PhysicalLinkHasFlapGate, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                        if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                        {
                                            conduitShapeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                                StandardFieldName.ConduitPhysicalConduitShape, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                        }
                                    }

                                    // The diversion field is fetched only for conduits; other link
                                    // types never read it below.
                                    if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                    {
                                        isDiversionLinkField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                        StandardFieldName.PhysicalLinkIsDiversionLink, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                    }
                                    for (int i = 0; i < e.ElementIds.Count; i++)
                                    {
                                        int id = e.ElementIds[i];
                                        GeometryPoint[] points = elementXYs.GetPoints(id);
                                        activeFeatureEdit.SetValue(id, true);
                                        // Start and stop node ids are unboxed straight to int, so
                                        // a new link is expected to have both end nodes set.
                                        int startNodeId = (int)startNodeField.GetValue(id);
                                        int stopNodeId = (int)stopNodeField.GetValue(id);
                                        // The link feature is created once, in the active
                                        // scenario, with its points in feet and its end node ids.
                                        FeatureManager.CreateLinkFeature(e.Project, e.Project.ScenarioManager.ActiveScenarioID,
                                            e.ElementTypeID, id, points, true, startNodeId, stopNodeId);
                                        // Pressure pipes skip control structures and get check
                                        // valve marks instead, in the else branch.
                                        if (e.ElementTypeID != (int)DomainElementType.PressurePipeElementManager)
                                        {
                                            for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                            {
                                                int scenarioId = allScenarioIds[scenarioIndex];
                                                IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                                int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                                object structure0 = null;
                                                object structure1 = null;
                                                object structure2 = null;
                                                if (hasControlStructure0 != null)
                                                {
                                                    hasControlStructure0.ActiveAlternativeID = alternativeID;
                                                    structure0 = hasControlStructure0.GetValue(id);
                                                }
                                                if (hasControlStructure1 != null)
                                                {
                                                    hasControlStructure1.ActiveAlternativeID = alternativeID;
                                                    structure1 = hasControlStructure1.GetValue(id);
                                                }
                                                if (hasControlStructure2 != null)
                                                {
                                                    hasControlStructure2.ActiveAlternativeID = alternativeID;
                                                    structure2 = hasControlStructure2.GetValue(id);
                                                }
                                                LinkControlStructureType linkControlStructureType = 0;
                                                if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                                {
                                                    // Only a true diversion value is sent for a new
                                                    // conduit; false sends nothing.
                                                    isDiversionLinkField.ActiveAlternativeID = alternativeID;
                                                    object isDiversionObject = isDiversionLinkField.GetValue(id);
                                                    if (isDiversionObject != null && (bool)isDiversionObject)
                                                    {
                                                        FeatureManager.UpdateLinkFeatureIsDiversionLink(e.Project, scenarioId, e.ElementTypeID, id, true);
                                                    }

                                                    conduitShapeField.ActiveAlternativeID = alternativeID;
                                                    object conduitShape = conduitShapeField.GetValue(id);
                                                    // This applies the same Iris rule as
                                                    // UpdateControlStructureDecorations, but without the
                                                    // engine support check. Stored flags are used as
                                                    // they are, and null counts as false.
                                                    if (conduitShape != null && (ConduitShapeEnum)conduitShape == ConduitShapeEnum.Iris)
                                                    {
                                                        // "Iris" conduit
                                                        if (structure0 != null && (bool)structure0)
                                                        {
                                                            linkControlStructureType |= LinkControlStructureType.Center;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (structure0 != null && (bool)structure0)
                                                        {
                                                            linkControlStructureType |= LinkControlStructureType.Start;
                                                        }
                                                        if (structure1 != null && (bool)structure1)
                                                        {
                                                            linkControlStructureType |= LinkControlStructureType.Stop;
                                                        }
                                                        if (structure2 != null && (bool)structure2)
                                                        {
                                                            linkControlStructureType |= LinkControlStructureType.FlapGate;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Channels take the plain flag path, since they have
                                                    // no shape field.
                                                    if (structure0 != null && (bool)structure0)
                                                    {
                                                        linkControlStructureType |= LinkControlStructureType.Start;
                                                    }
                                                    if (structure1 != null && (bool)structure1)
                                                    {
                                                        linkControlStructureType |= LinkControlStructureType.Stop;
                                                    }
                                                    if (structure2 != null && (bool)structure2)
                                                    {
                                                        linkControlStructureType |= LinkControlStructureType.FlapGate;
                                                    }
                                                }
                                                FeatureManager.UpdateLinkFeatureControlStructure(e.Project, scenarioId, e.ElementTypeID, id, linkControlStructureType);
                                            }
                                        }
                                        else
                                        {
                                            if (e.ElementTypeID == (int)DomainElementType.PressurePipeElementManager)
                                            {
                                                // The check valve field is fetched again for each
                                                // new pipe. Only a true flag is sent, once per
                                                // scenario in use.
                                                hasCheckValveField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                                StandardFieldName.PhysicalLinkHasCheckValve, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);

                                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                                {
                                                    int scenarioId = allScenarioIds[scenarioIndex];
                                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                                                    hasCheckValveField.ActiveAlternativeID = alternativeID;
                                                    object checkValveValue = hasCheckValveField.GetValue(id);
                                                    if (checkValveValue != null && (bool)checkValveValue)
                                                    {
                                                        FeatureManager.UpdateLinkFeatureHasCheckValve(e.Project, scenarioId, e.ElementTypeID, id, true);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Labels are refreshed per type after the loop, and not at all
                                    // in domain manager batch mode. Conduits go through
                                    // HandleConduitShapeLabel without progress or refresh, and
                                    // gutters through the gutter description action.
                                    if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager && !IsDomainManagerBatchMode())
                                    {
                                        this.HandleConduitShapeLabel(domainElementManager, e.ElementIds, false, null, false);
                                    }
                                    else
                                    {
                                        if (e.ElementTypeID == (int)DomainElementType.GutterLinkElementManager && !IsDomainManagerBatchMode())
                                        {
                                            this.HandleGutterShapeLabel(e.ElementTypeID);
                                        }
                                    }

                                }
                                break;
                            // Catchments and ponds get polygon features from their rings in feet.
                            // Their connections are then drawn for the active scenario only.
                            case (int)DomainElementType.CatchmentElementManager:
                            case (int)DomainElementType.BmpCatchment:
                                {
                                    elementPolys = (IGeometryPolygonField)domainElementManager.DomainElementField(
                                                StandardFieldName.InternalGeometry, StandardDomainRecordName.InternalGeometry);

                                    IEditField activeFeatureEdit = (IEditField)domainElementManager.DomainElementField(StandardFieldName.GeometryHasActiveGeometry,
                                        StandardDomainRecordName.GeometryHasActive);
                                    elementPolys.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;

                                    for (int i = 0; i < e.ElementIds.Count; i++)
                                    {
                                        int id = e.ElementIds[i];

                                        GeometryPoint[][] rings = elementPolys.GetRings(id);
                                        activeFeatureEdit.SetValue(id, true);

                                        FeatureManager.CreatePolygonFeature(e.Project, e.Project.ScenarioManager.ActiveScenarioID,
                                            e.ElementTypeID, id, rings, true);

                                        // A one-element scenario array limits the connection to
                                        // the active scenario; other scenarios are not drawn here.
                                        this.UpdateConnectionDecorationOnAdd(e.Project, FeatureManager, new int[]{e.Project.ScenarioManager.ActiveScenarioID}, e.ElementTypeID, id);
                                    }
                                    doneSomething = true;
                                }
                                break;
                            case (int)DomainElementType.LIDElementManager:
                            case (int)DomainElementType.PumpStationElementManager:
                                {
                                    // LIDs and pump stations keep active geometry per active topology
                                    // alternative, so the flag is written through the active
                                    // scenario's alternative field.
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(e.Project.ScenarioManager.ActiveScenarioID);
                                    // The same topology alternative id is used both to fetch the
                                    // field and as its ActiveAlternativeID.
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
                                    elementPolys = (IGeometryPolygonField)domainElementManager.DomainElementField(
                                        StandardFieldName.InternalGeometry, StandardDomainRecordName.InternalGeometry);
                                    IAlternativeField activeEditField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                            StandardFieldName.GeometryHasActiveGeometry, (int)AlternativeType.HMIActiveTopologyAlternative, e.ElementTypeID, alternativeID);
                                    elementPolys.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
                                    for (int i = 0; i < e.ElementIds.Count; i++)
                                    {
                                        int id = e.ElementIds[i];
                                        GeometryPoint[][] rings = elementPolys.GetRings(id);
                                        activeEditField.ActiveAlternativeID = alternativeID;
                                        ((IEditField)activeEditField).SetValue(id, true);
                                        FeatureManager.CreatePolygonFeature(e.Project, e.Project.ScenarioManager.ActiveScenarioID,
                                            e.ElementTypeID, id, rings, true);
                                    }
                                }
                                doneSomething = true; break;
                            // Any other type is handled as a point element. Its single point is
                            // read in feet and a node feature is created in the active scenario.
                            default:
                                elementXY = (IGeometryPointField)domainElementManager.DomainElementField(StandardFieldName.InternalGeometry, StandardDomainRecordName.InternalGeometry);
                                IEditField activeEdit = (IEditField)domainElementManager.DomainElementField(StandardFieldName.GeometryHasActiveGeometry, StandardDomainRecordName.GeometryHasActive);
                                elementXY.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
                                for (int i = 0; i < e.ElementIds.Count; i++)
                                {
                                    int id = e.ElementIds[i];
                                    GeometryPoint point = elementXY.GetPoint(id);
                                    activeEdit.SetValue(id, true);
                                    FeatureManager.CreateNodeFeature(e.Project, e.Project.ScenarioManager.ActiveScenarioID,
                                        e.ElementTypeID, id, point, true);
                                }
                                break;
                        }
                        // Symbology is applied to new elements except while a test unit runs, and
                        // the feature manager is then notified for every added type.
                        if (!TestUnitPermission.IsTestUnitRunning())
                        {
                            this.UpdateSymbology(e, domainElementManager);
                        }
                        FeatureManager.NotifyFeaturesChanged(e.Project);
                        break;
                    case ElementChangeType.ElementsRemoved:
                        // Removal needs no field reads: features are removed by type and id. The
                        // product manager's notify overload is called with true.
                        FeatureManager.RemoveFeatures(e.Project, e.ElementTypeID, e.ElementIds);
                        if(FeatureManager is StormSewerProductFeatureManager)
                        {
                            ((StormSewerProductFeatureManager)FeatureManager).NotifyFeaturesChanged(e.Project, true);
                        }
                        else
                        {
                            FeatureManager.NotifyFeaturesChanged(e.Project);
                        }
                        break;
                    case ElementChangeType.ElementsModified:
                        // The four graphical actions run in order and each reports whether it
                        // changed features. All four run every time, because each result only sets
                        // flags.
                        IsActiveChangedAction isActiveChangedAction = e.Project.ProjectManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetIsActiveChangedAction(e);
                        if (isActiveChangedAction.Execute())
                        {
                            doneSomething = true;
                            // Only the is-active action sets doneConductor.
                            doneConductor = true;
                        }
                    
                        StartNodeChangedAction startNodeChangedAction = e.Project.ProjectManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetStartNodeChangedAction(e);
                        if (startNodeChangedAction.Execute())
                        {
                            doneSomething = true;
                        }
                    
                        StopNodeChangedAction stopNodeChangedAction = e.Project.ProjectManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetStopNodeChangedAction(e);
                        if (stopNodeChangedAction.Execute())
                        {
                            doneSomething = true;
                        }

                        GeometryChangedAction geometryChangedAction = e.Project.ProjectManager.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetGeometryChangedAction(e);
                        if (geometryChangedAction.Execute())
                        {
                            doneSomething = true;
                        }
                    
                        // The link pump station reference is wrapped in DomainReferenceField. When
                        // that attribute changed, each element's connection to its pump station is
                        // redrawn in the active scenario only, with the value unboxed straight to
                        // int.
                        IField pumpStationField = new Syrofen.Domain.ModelingObjects.DomainReferenceField(domainElementManager.DomainElementField(StandardFieldName.LinkPumpStation,
                            StandardDomainRecordName.LinkPhysical) as IEditField);
                        if (e.AttributeIds.Contains(pumpStationField.Id))
                        {
                            int scenarioId = CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
                            foreach (int id in e.ElementIds)
                            {
                                int pumpStationId = (int)pumpStationField.GetValue(id);
                                FeatureManager.UpdateFeatureConnection(CurrentProject, scenarioId, e.ElementTypeID, id, (int)DomainElementType.PumpStationElementManager, pumpStationId);
                            }
                        }
                        // Conduit labels are recomputed only outside batch mode, when the edit
                        // does not include the internal is-local field, and when no label refresh
                        // is already running. The flag is set first, so modification events raised
                        // by HandleConduitShapeLabel skip this block.
                        if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager && !IsDomainManagerBatchMode() && !this.IsEditingIsLocal(e.ElementTypeID, e.AttributeIds) && !this.m_boolUpdatingConduitDescription)
                        {
                            m_boolUpdatingConduitDescription = true;

                            try
                            {
                                // Attributes that affect the label: conduit type, shape, the
                                // catalog pipe size field, all enumerated sub-types of shape and
                                // type, the irregular channel collection, the label itself and the
                                // use-local-label flag. The last two are added only when those
                                // fields exist.
                                HmIDCollection type_ids = new HmIDCollection();
                                IField presentationTypeField = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitType,
                                    StandardDomainRecordName.ConduitPhysical);
                                IField conduitShape = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitShape,
                                    StandardDomainRecordName.ConduitPhysical);
                                IField catalogTypeField = domainElementManager.DomainElementField("CatalogPipeType_CatalogPipeSize",
                                    StandardDomainRecordName.ConduitPhysical);
                                type_ids.Add(presentationTypeField.Id);
                                type_ids.Add(conduitShape.Id);
                                type_ids.Add(catalogTypeField.Id);

                                // Add all sub-types of ConduitShape.
                                //
                                IEnumerable<IFieldType> conduitSubTypes = FieldLibrary.GetSubEnumeratedFieldTypes(((IDomainField)conduitShape).FieldType);
                                // The irregular channel collection field is looked up here and
                                // added to the list after both sub-type loops.
                                xYField = domainElementManager.DomainElementField("IrregularChannelCollection", StandardDomainRecordName.ConduitPhysical);
                                foreach (IFieldType subType in conduitSubTypes)
                                {
                                    type_ids.Add(subType.Id);
                                }
                                // Add all sub-types of ConduitType
                                conduitSubTypes = FieldLibrary.GetSubEnumeratedFieldTypes(((IDomainField)presentationTypeField).FieldType);
                                foreach (IFieldType subTypes in conduitSubTypes)
                                {
                                    type_ids.Add(subTypes.Id);
                                }
                                IField useLocalConduitShapeLabel = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalUseLocalConduitShapeLabel,
                                    StandardDomainRecordName.ConduitPhysical);

                                IEditField conduitDescriptionLabel = (IEditField)domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitShapeLabel,
                                    StandardDomainRecordName.ConduitPhysical);
                                
                                type_ids.Add(xYField.Id);

                                if (conduitDescriptionLabel != null)
                                {
                                    type_ids.Add(conduitDescriptionLabel.Id);
                                }
                                if (useLocalConduitShapeLabel != null)
                                {
                                    type_ids.Add(useLocalConduitShapeLabel.Id);
                                }

                                // OverrideFilter is reset to false before HandleConduitShapeLabel
                                // reads it when creating its action.
                                this.OverrideFilter = false;

                                // The first changed attribute found marks every element in the
                                // event as having a changed label and runs one refresh.
                                foreach (int attributeIds in type_ids)
                                {
                                    if (e.AttributeIds.Contains(attributeIds))
                                    {
                                        IEditField editField = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalHasConduitShapeLabelChanged,
                                            StandardDomainRecordName.ConduitPhysical) as IEditField;

                                        FilterContextCollection filterContextColl = new FilterContextCollection();
                                        for (int i = 0; i < e.ElementIds.Count; i++)
                                        {
                                            editField.SetValue(e.ElementIds[i], true);
                                        }

                                        this.HandleConduitShapeLabel(domainElementManager, e.ElementIds, false, null, false);

                                        // Break out as there could be multiple changes for a label and we don't want
                                        // to update the diagram multiple times.
                                        //
                                        break;
                                    }
                                }
                            }
                            finally
                            {

                                this.m_boolUpdatingConduitDescription = false;
                            }
                        }
                        // For pumps, a change to the variable-speed flag, VSP type or fixed-head
                        // control node redraws the pump's control-node connection in every
                        // scenario in use. Example: isVsp true, type FixedHeadType and control
                        // node 12 draw a connection to element 12. The same pump with isVsp false,
                        // or with no control node, has its connection removed.
                        if (e.ElementTypeID == (int)DomainElementType.PumpElementManager)
                        {
                            isVariableSpeedPumpField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField("Physical_IsVariableSpeedPump", (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            vspTypeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField("VSPType", (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            controlNodeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField("FixedHeadType_ControlNode", (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            // The three fields are fetched for every pump modification, but the
                            // scenario loop runs only when one of their ids is among the changed
                            // attributes.
                            if (e.AttributeIds.Contains(isVariableSpeedPumpField.Id) || e.AttributeIds.Contains(vspTypeField.Id) || e.AttributeIds.Contains(controlNodeField.Id))
                            {
                                for (int i = 0; i < allScenarioIds.Length; i++)
                                {
                                    int scenarioId = allScenarioIds[i];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    isVariableSpeedPumpField.ActiveAlternativeID = alternativeID;
                                    vspTypeField.ActiveAlternativeID = alternativeID;
                                    controlNodeField.ActiveAlternativeID = alternativeID;

                                    IHmIDToObjectDictionary isVSPValues = (IHmIDToObjectDictionary)isVariableSpeedPumpField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary vspTypeValues = (IHmIDToObjectDictionary)vspTypeField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary controlNodeIdValues = (IHmIDToObjectDictionary)controlNodeField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = isVSPValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        bool isVsp = (bool)iter.Value;
                                        // The VSP type is unboxed through int before it is
                                        // converted to the enum.
                                        VSPTypeEnum vspType = (VSPTypeEnum)(int)vspTypeValues[iter.Int32Key];
                                        object controlNodeId = controlNodeIdValues[iter.Int32Key];
                                        // All three conditions must hold; otherwise the connection
                                        // is removed.
                                        if (isVsp && vspType == VSPTypeEnum.FixedHeadType && controlNodeId != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)controlNodeId);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)controlNodeId);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        else if (e.ElementTypeID == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
                        {
                            // Battery elements connect to their physical control node when one is
                            // set and lose the connection when it is null, per scenario.
                            controlNodeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(StandardFieldName.VariableSpeedPumpBatteryPhysicalControlNode, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(controlNodeField.Id))
                            {
                                for (int i = 0; i < allScenarioIds.Length; i++)
                                {
                                    int scenarioId = allScenarioIds[i];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    controlNodeField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary controlNodeIdValues = (IHmIDToObjectDictionary)controlNodeField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = controlNodeIdValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)iter.Value);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        else if (e.ElementTypeID == (int)DomainElementType.PressurePipeElementManager)
                        {
                            // Check valve flags are sent for each changed pipe and scenario, true
                            // or false, so clearing a valve also updates the mark.
                            hasCheckValveField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                       StandardFieldName.PhysicalLinkHasCheckValve, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(hasCheckValveField.Id))
                            {
                                for (int i = 0; i < allScenarioIds.Length; i++)
                                {
                                    int scenarioId = allScenarioIds[i];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    hasCheckValveField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary openedValues = (IHmIDToObjectDictionary)hasCheckValveField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = openedValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        // Each value is unboxed straight to bool.
                                        FeatureManager.UpdateLinkFeatureHasCheckValve(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, (bool)iter.Value);
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Pumps and batteries keep their downstream link id on the feature, and a
                        // null id is sent as 0.
                        if (e.ElementTypeID == (int)DomainElementType.PumpElementManager || e.ElementTypeID == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
                        {
                            IField field = domainElementManager.DomainElementField(StandardFieldName.GeometryTopologyDownstreamLinkID, StandardDomainRecordName.GeometryTopology);
                            if (e.AttributeIds.Contains(field.Id))
                            {
                                for (int i = 0; i < e.ElementIds.Count; i++)
                                {
                                    int id = e.ElementIds[i];
                                    object value = field.GetValue(id);
                                    if (value == null)
                                    {
                                        this.FeatureManager.SetDirectedNodeDownstreamLinkId(e.Project, e.ElementTypeID, id, 0);
                                    }
                                    else
                                    {
                                        this.FeatureManager.SetDirectedNodeDownstreamLinkId(e.Project, e.ElementTypeID, id, (int)value);
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Headwalls use the referenced culvert topology field as their downstream
                        // link, with the same null-to-0 rule.
                        if (e.ElementTypeID == (int)DomainElementType.Headwall)
                        {
                            IField downstreamConduitField = domainElementManager.DomainElementField(
                                    "HMIDataSetTopology_ReferencedCulvert", StandardDomainRecordName.GeometryTopology);
                            if (e.AttributeIds.Contains(downstreamConduitField.Id))
                            {
                                for (int i = 0; i < e.ElementIds.Count; i++)
                                {
                                    int id = e.ElementIds[i];
                                    object value = downstreamConduitField.GetValue(id);
                                    if (value == null)
                                    {
                                        this.FeatureManager.SetDirectedNodeDownstreamLinkId(e.Project, e.ElementTypeID, id, 0);
                                    }
                                    else
                                    {
                                        this.FeatureManager.SetDirectedNodeDownstreamLinkId(e.Project, e.ElementTypeID, id, (int)value);
                                    }
                                }
                                doneSomething = true;
                            }
                        }

                        startNodeField = domainElementManager.DomainElementField(StandardFieldName.GeometryTopologyStartNodeID, StandardDomainRecordName.GeometryTopology);
                        stopNodeField = domainElementManager.DomainElementField(StandardFieldName.GeometryTopologyStopNodeID, StandardDomainRecordName.GeometryTopology);
                        // ReverseLandaVioion is called only when a single element's start and stop
                        // nodes both change in one event, and only on the product feature manager.
                        // A change to one end alone does not trigger it.
                        if (e.ElementIds.Count == 1 && e.AttributeIds.Contains(startNodeField.Id) && e.AttributeIds.Contains(stopNodeField.Id))
                        {
                            int id = e.ElementIds[0];
                            if (FeatureManager is StormSewerProductFeatureManager)
                            {
                                ((StormSewerProductFeatureManager)FeatureManager).ReverseLandaVioion(e.Project, e.ElementTypeID, id);
                            }
                            doneSomething = true;
                        }
                        // Catchment outflow node changes are redrawn per scenario from the
                        // hydrologic alternative: drawn to the referenced node's type and id, or
                        // removed when null.
                        if (e.ElementTypeID == (int)DomainElementType.CatchmentElementManager)
                        {
                            outflowNodeIDfield = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                    StandardFieldName.CatchmentHydrologicOutflowNode,
                                (int)AlternativeType.HydrologicAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(outflowNodeIDfield.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.HydrologicAlternative);
                                    outflowNodeIDfield.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary outflowNodeIDValues = (IHmIDToObjectDictionary)outflowNodeIDfield.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = outflowNodeIDValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)iter.Value);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // The LID parent catchment is a modeling element field with no
                        // alternative, so every scenario reads the same values. The loop repeats
                        // the same connection for each scenario in use.
                        if (e.ElementTypeID == (int)DomainElementType.LIDElementManager)
                        {
                            parentCatchmentIDField = domainElementManager.DomainDataSet.FieldManager.ModelingElementField(
                                "LID_ParentCatchment",
                                ModelingElementType.DomainElement, e.ElementTypeID);
                            if (e.AttributeIds.Contains(parentCatchmentIDField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    IHmIDToObjectDictionary outflowNodeIDValues = (IHmIDToObjectDictionary)parentCatchmentIDField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = outflowNodeIDValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)iter.Value);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Upstream pond connections always target the BmpCatchment type, without a
                        // type lookup on the referenced id.
                        if (e.ElementTypeID == (int)DomainElementType.PondOutletStructureElementManager
                            || e.ElementTypeID == (int)DomainElementType.Headwall)
                        {
                            upstreamPondField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.OutletConnectionPhysicalUpstreamPondID,
                                (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(upstreamPondField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    upstreamPondField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary upstreamPondIDValues = (IHmIDToObjectDictionary)upstreamPondField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = upstreamPondIDValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            // The referenced id is paired with BmpCatchment
                                            // directly, so an upstream pond id is expected to name
                                            // a pond element.
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, (int)DomainElementType.BmpCatchment, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Outfalls and headwalls share three boundary-related checks: element id,
                        // condition type and route to catchment. Each check runs independently.
                        if (e.ElementTypeID == (int)DomainElementType.OutfallElementManager
                            || e.ElementTypeID == (int)DomainElementType.Headwall)
                        {
                            elementIdField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.OutfallBoundaryElementTypeElementID,
                                (int)AlternativeType.BoundaryConditionAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(elementIdField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
                                    elementIdField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary elementIds = (IHmIDToObjectDictionary)elementIdField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = elementIds.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)iter.Value);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                            // A change of boundary condition type re-evaluates the elements that
                            // have an element id. BoundaryElementType draws the connection, and
                            // any other type removes it through the overload that also names the
                            // target. Elements with no id or no type are left alone.
                            boundaryConditionTypeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.OutfallBoundaryConditionType,
                                (int)AlternativeType.BoundaryConditionAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(boundaryConditionTypeField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
                                    elementIdField.ActiveAlternativeID = alternativeID;
                                    boundaryConditionTypeField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary elementIds = (IHmIDToObjectDictionary)elementIdField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary boundaryConditionTypes = (IHmIDToObjectDictionary)boundaryConditionTypeField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = elementIds.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            int domainTypeId = domainElementManager.DomainDataSet.DomainElementTypeID((int)iter.Value);
                                            // The condition type is read by the element's key from
                                            // its own dictionary for the same alternative.
                                            object boundaryConditionType = boundaryConditionTypes[iter.Int32Key];
                                            if (boundaryConditionType != null)
                                            {
                                                if ((BoundaryConditionTypeEnum)boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
                                                {
                                                    FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                                }
                                                else
                                                {
                                                    FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, (int)iter.Value);
                                                }
                                            }
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                            // Route-to-catchment changes draw to the catchment type, or remove the
                            // connection when the value is null.
                            routeToCatchmentIDField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.OutfallBoundaryConditionRouteToCatchmentID,
                                (int)AlternativeType.BoundaryConditionAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(routeToCatchmentIDField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.BoundaryConditionAlternative);
                                    routeToCatchmentIDField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary referencedCatchments = (IHmIDToObjectDictionary)routeToCatchmentIDField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = referencedCatchments.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        if (iter.Value != null)
                                        {
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID,
                                                iter.Int32Key, (int)DomainElementType.CatchmentElementManager, (int)iter.Value);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Conduit and channel control structures are rebuilt when any of the three
                        // flags changed, using the same flag rules as on add, for each scenario in
                        // use.
                        if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager || e.ElementTypeID == (int)DomainElementType.ChannelElementManager)
                        {
                            hasControlStructure0 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.PhysicalHasStartControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            hasControlStructure1 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.PhysicalHasStopControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            hasControlStructure2 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.PhysicalLinkHasFlapGate, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            // The shape field is fetched only when one of these flags changed and
                            // the link is a conduit.
                            bool attributeIdNeedChange = e.AttributeIds.Contains(hasControlStructure0.Id)
                                || e.AttributeIds.Contains(hasControlStructure1.Id)
                                || e.AttributeIds.Contains(hasControlStructure2.Id);
                            if (attributeIdNeedChange)
                            {
                                if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                {
                                    conduitShapeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                        StandardFieldName.ConduitPhysicalConduitShape, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                }
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    hasControlStructure0.ActiveAlternativeID = alternativeID;
                                    hasControlStructure1.ActiveAlternativeID = alternativeID;
                                    hasControlStructure2.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary structure0Values = (IHmIDToObjectDictionary)hasControlStructure0.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary structure1Values = (IHmIDToObjectDictionary)hasControlStructure1.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary structure2Values = (IHmIDToObjectDictionary)hasControlStructure2.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary conduitShapeValues = null;
                                    if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                    {
                                        conduitShapeField.ActiveAlternativeID = alternativeID;
                                        conduitShapeValues = (IHmIDToObjectDictionary)conduitShapeField.GetValues(e.ElementIds);
                                    }
                                    for (int i = 0; i < e.ElementIds.Count; i++)
                                    {
                                        int id = e.ElementIds[i];
                                        object structure0 = structure0Values[id];
                                        object structure1 = structure1Values[id];
                                        object structure2 = structure2Values[id];
                                        LinkControlStructureType linkControlStructureType = 0;
                                        if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                                        {
                                            object conduitShape = conduitShapeValues[id];
                                            if (conduitShape != null && (ConduitShapeEnum)conduitShape == ConduitShapeEnum.Iris)
                                            {
                                                // "Iris" conduit
                                                if (structure0 != null && (bool)structure0)
                                                {
                                                    linkControlStructureType |= LinkControlStructureType.Center;
                                                }
                                            }
                                            else
                                            {
                                                if (structure0 != null && (bool)structure0)
                                                {
                                                    linkControlStructureType |= LinkControlStructureType.Start;
                                                }
                                                if (structure1 != null && (bool)structure1)
                                                {
                                                    linkControlStructureType |= LinkControlStructureType.Stop;
                                                }
                                                if (structure2 != null && (bool)structure2)
                                                {
                                                    linkControlStructureType |= LinkControlStructureType.FlapGate;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (structure0 != null && (bool)structure0)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.Start;
                                            }
                                            if (structure1 != null && (bool)structure1)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.Stop;
                                            }
                                            if (structure2 != null && (bool)structure2)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.FlapGate;
                                            }
                                        }
                                        FeatureManager.UpdateLinkFeatureControlStructure(e.Project, scenarioId, e.ElementTypeID, id, linkControlStructureType);
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // A conduit shape change alone also rebuilds control structures, because a
                        // start structure is drawn as Center for Iris conduits and as Start
                        // otherwise.
                        if (e.ElementTypeID == (int)DomainElementType.ConduitElementManager)
                        {
                            conduitShapeField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.ConduitPhysicalConduitShape, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(conduitShapeField.Id))
                            {
                                hasControlStructure0 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                    StandardFieldName.PhysicalHasStartControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                hasControlStructure1 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                    StandardFieldName.PhysicalHasStopControlStructure, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                hasControlStructure2 = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                    StandardFieldName.PhysicalLinkHasFlapGate, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    hasControlStructure0.ActiveAlternativeID = alternativeID;
                                    hasControlStructure1.ActiveAlternativeID = alternativeID;
                                    hasControlStructure2.ActiveAlternativeID = alternativeID;
                                    conduitShapeField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary structure0Values = (IHmIDToObjectDictionary)hasControlStructure0.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary structure1Values = (IHmIDToObjectDictionary)hasControlStructure1.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary structure2Values = (IHmIDToObjectDictionary)hasControlStructure2.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionary conduitShapeValues = (IHmIDToObjectDictionary)conduitShapeField.GetValues(e.ElementIds);
                                    for (int i = 0; i < e.ElementIds.Count; i++)
                                    {
                                        int id = e.ElementIds[i];
                                        object conduitShape = conduitShapeValues[id];
                                        object structure0 = structure0Values[id];
                                        object structure1 = structure1Values[id];
                                        object structure2 = structure2Values[id];
                                        LinkControlStructureType linkControlStructureType = 0;
                                        if (conduitShape != null && (ConduitShapeEnum)conduitShape == ConduitShapeEnum.Iris)
                                        {
                                            // "Iris" conduit
                                            if (structure0 != null && (bool)structure0)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.Center;
                                            }
                                        }
                                        else
                                        {
                                            if (structure0 != null && (bool)structure0)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.Start;
                                            }
                                            if (structure1 != null && (bool)structure1)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.Stop;
                                            }
                                            if (structure2 != null && (bool)structure2)
                                            {
                                                linkControlStructureType |= LinkControlStructureType.FlapGate;
                                            }
                                        }
                                        FeatureManager.UpdateLinkFeatureControlStructure(e.Project, scenarioId, e.ElementTypeID, id, linkControlStructureType);
                                    }
                                }
                                doneSomething = true;
                            }
                            // Diversion flags are sent true or false for each changed conduit and
                            // scenario.
                            isDiversionLinkField = (IAlternativeField)domainElementManager.DomainDataSet.FieldManager.AlternativeField(
                                StandardFieldName.PhysicalLinkIsDiversionLink, (int)AlternativeType.PhysicalAlternative, e.ElementTypeID, 0);
                            if (e.AttributeIds.Contains(isDiversionLinkField.Id))
                            {
                                for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                {
                                    int scenarioId = allScenarioIds[scenarioIndex];
                                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                                    int alternativeID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                                    isDiversionLinkField.ActiveAlternativeID = alternativeID;
                                    IHmIDToObjectDictionary isDiversionLinkValues = (IHmIDToObjectDictionary)isDiversionLinkField.GetValues(e.ElementIds);
                                    IHmIDToObjectDictionaryEnumerator iter = isDiversionLinkValues.GetEnumerator();
                                    while (iter.MoveNext())
                                    {
                                        FeatureManager.UpdateLinkFeatureIsDiversionLink(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, (bool)iter.Value);
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Scada targets do not depend on an alternative, so the values are read
                        // once. The loops run per element and then per scenario, drawing to the
                        // target's looked-up type or removing the connection when the target is
                        // null.
                        if (e.ElementTypeID == (int)DomainElementType.ScadaElementManager)
                        {
                            IField targetField = domainElementManager.DomainElementField(StandardFieldName.ScadaTargetElement, "Scada");
                            if (e.AttributeIds.Contains(targetField.Id))
                            {
                                IHmIDToObjectDictionary elementIds = (IHmIDToObjectDictionary)targetField.GetValues(e.ElementIds);
                                IHmIDToObjectDictionaryEnumerator iter = elementIds.GetEnumerator();
                                while (iter.MoveNext())
                                {
                                    for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                    {
                                        int scenarioId = allScenarioIds[scenarioIndex];
                                        if (iter.Value != null)
                                        {
                                            int id = (int)iter.Value;
                                            int domainTypeId = e.Project.DomainDataSet.DomainElementTypeID(id);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, id);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // Tap nodes follow the same pattern with their reference node or link id
                        // from the topology record.
                        if (e.ElementTypeID == (int)DomainElementType.TapNodeElementManager)
                        {
                            IField ReferenceField = domainElementManager.DomainElementField(
                                StandardFieldName.GeometryTopologyReferenceNodeLinkID, StandardDomainRecordName.GeometryTopology);
                            if (e.AttributeIds.Contains(ReferenceField.Id))
                            {
                                IHmIDToObjectDictionary elementIds = (IHmIDToObjectDictionary)ReferenceField.GetValues(e.ElementIds);
                                IHmIDToObjectDictionaryEnumerator iter = elementIds.GetEnumerator();
                                while (iter.MoveNext())
                                {
                                    for (int scenarioIndex = 0; scenarioIndex < allScenarioIds.Length; scenarioIndex++)
                                    {
                                        int scenarioId = allScenarioIds[scenarioIndex];
                                        if (iter.Value != null)
                                        {
                                            int id = (int)iter.Value;
                                            int domainTypeId = e.Project.DomainDataSet.DomainElementTypeID(id);
                                            FeatureManager.UpdateFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key, domainTypeId, id);
                                        }
                                        else
                                        {
                                            FeatureManager.RemoveFeatureConnection(e.Project, scenarioId, e.ElementTypeID, iter.Int32Key);
                                        }
                                    }
                                }
                                doneSomething = true;
                            }
                        }
                        // A label change has no decoration of its own. It only sets doneSomething,
                        // so the drawing is damaged and notified.
                        labelField = domainElementManager.ModelingElementField("Label");
                        if (e.AttributeIds.Contains(labelField.Id))
                        {
                            doneSomething = true;
                        }

                        // Symbology is always updated for events with zero or several elements.
                        // For a single element it is updated only if the element still exists, no
                        // test unit runs and the domain manager is not in batch mode.
                        if (e.ElementIds.Count != 1
                            || (domainElementManager.Exists(e.ElementIds[0]) && !TestUnitPermission.IsTestUnitRunning() && !IsDomainManagerBatchMode()))
                        {
                            this.UpdateSymbology(e, domainElementManager);
                        } 
                        break;
                    case ElementChangeType.ElementsRestored:
                        // Restored elements get their features back by type and id, followed by a
                        // plain notification.
                        FeatureManager.RestoreFeatures(e.Project, e.ElementTypeID, e.ElementIds);
                        FeatureManager.NotifyFeaturesChanged(e.Project);
                        break;
                }
                // A fixed rectangle of the drawing is damaged before notifying. Without a drawing,
                // only the notification happens.
                if (doneSomething)
                {
                    if(((IGraphicalProject)e.Project).Drawing != null)
                    {
                        ((IGraphicalProject)e.Project).Drawing.DamageRegion(new GeometryRectangle(0,0,100,100));
                    }
                    // The product manager receives doneConductor; any other feature manager gets
                    // the plain call.
                    if(FeatureManager is StormSewerProductFeatureManager)
                    {
                        ((StormSewerProductFeatureManager)FeatureManager).NotifyFeaturesChanged(e.Project, doneConductor);
                    }
                    else
                    {
                        FeatureManager.NotifyFeaturesChanged(e.Project);
                    }
                }
            }
            finally
            {
                if(needEndUpdateFeatures)
                {
                    // doneSomething tells EndUpdateFeatures whether anything changed.
                    FeatureManager.EndUpdateFeatures(CurrentProject, doneSomething);
                }
            }
        }

        /// <summary>
        /// Runs the product action that updates gutter descriptions for the given element type,
        /// with its first argument set to true.
        /// </summary>
        private void HandleGutterShapeLabel(int elementTypeID)
        {
            DomainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateGutterDescriptionsAction(
                true, elementTypeID).Execute();
        }

        /// <summary>
        /// Returns true when the changed attributes include the internal is-local field of the
        /// element type's geometry record, fetched with alternative 0. The conduit label refresh is
        /// skipped for such edits.
        /// </summary>
        private bool IsEditingIsLocal(int elementTypeID, HmIDCollection attributeIds)
        {
            IField isLocalField = CurrentProject.DomainDataSet.FieldManager.AlternativeField(
                StandardFieldName.InternalIsLocal,
                StandardDomainRecordName.InternalGeometry,
                StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID),
                0);

            return attributeIds.Contains(isLocalField.Id);
        }

        // Works only when BatchDomainManager
        private bool IsDomainManagerBatchMode()
        {
            // Any domain manager that is not an IBatchDomainManager counts as not being in batch
            // mode.
            if(!(DomainManager is Mapping.Support.IBatchDomainManager))
            {
                return false;
            }

            return ((Mapping.Support.IBatchDomainManager)DomainManager).BatchMode;
        }

        /// <summary>
        /// Reacts to support element changes. Changes to control actions, controls and logical
        /// control sets recompute controlled-element marks for all scenarios in use. Catalog
        /// conduit and catalog gutter edits flag the conduits or gutters that use the edited
        /// catalog entry. Only the control cases set doneSomething, so only they notify the feature
        /// manager.
        /// </summary>
        protected override void HandleSupportElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e)
        {
            ISupportElementManager elementManager = e.Project.DomainDataSet.SupportElementManager(e.ElementTypeID);
            int[] allActiveScenarioIds;
            this.FeatureManager.GetScenariosInUse(e.Project, out allActiveScenarioIds);
            bool doneSomething = false;
            // The event's type id is read as a SupportElementType; types without a case here do
            // nothing.
            switch ((SupportElementType)e.ElementTypeID)
            {
                case SupportElementType.IdahoControlActionElementManager:
                    if (e.ElementChangeType == ElementChangeType.ElementsModified)
                    {
                        IField elementIdField = elementManager.SupportElementField(StandardFieldName.SimpleActionElement);
                        // A linear scan with break: one recompute is enough even if the field id
                        // appears more than once.
                        for (int i = 0; i < e.AttributeIds.Count; i++)
                        {
                            if (e.AttributeIds[i] == elementIdField.Id)
                            {
                                this.UpdateControlledElementDecorations(allActiveScenarioIds);
                                doneSomething = true;
                                break;
                            }
                        }
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRemoved)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRestored)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    break;
                case SupportElementType.IdahoControlElementManager:
                    if (e.ElementChangeType == ElementChangeType.ElementsModified)
                    {
                        IField controlActionField = elementManager.SupportElementField(StandardFieldName.ControlCategoryBasedControlAction);
                        IField elseActionField = elementManager.SupportElementField("LogicalType_ElseAction");
                        // For controls, only a change to the control action or the else action
                        // matters.
                        if (e.AttributeIds.Contains(controlActionField.Id) || e.AttributeIds.Contains(elseActionField.Id))
                        {
                            this.UpdateControlledElementDecorations(allActiveScenarioIds);
                            doneSomething = true;
                        }
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRemoved)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRestored)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    break;
                case SupportElementType.IdahoLogicalControlSetElementManager:
                    if (e.ElementChangeType == ElementChangeType.ElementsModified)
                    {
                        // The logical control set in use is read from the active scenario's
                        // operational alternative. An edit to any other set is ignored.
                        int scenarioId = e.Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                        IScenario scenario = (IScenario)e.Project.DomainDataSet.ScenarioManager.Element(scenarioId);
                        int alternativeID = scenario.AlternativeID((int)AlternativeType.OperationalAlternative);
                        ISystemRecordField field = e.Project.DomainDataSet.AlternativeManager((int)AlternativeType.OperationalAlternative).SystemRecordField(StandardFieldName.OperationalSetSelectionInformationIDCSetID);
                        object controlSetIdValue = field.GetValue(alternativeID);
                        // A null selection, or a set id not among the modified ids, leaves the
                        // marks untouched.
                        if (controlSetIdValue != null && e.ElementIds.Contains((int)controlSetIdValue))
                        {
                            this.UpdateControlledElementDecorations(allActiveScenarioIds);
                            doneSomething = true;
                        }
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRemoved)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    else if (e.ElementChangeType == ElementChangeType.ElementsRestored)
                    {
                        this.UpdateControlledElementDecorations(allActiveScenarioIds);
                        doneSomething = true;
                    }
                    break;
                case SupportElementType.CatalogConduitElementManager:
                    // Only single-element catalog edits are handled. The filter selects conduits
                    // of catalog type whose catalog id is the edited entry.
                    if (e.ElementChangeType == ElementChangeType.ElementsModified && e.ElementIds.Count == 1)
                    {
                        IDomainElementManager domainElementManager = e.Project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                        IField conduitType = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalConduitType,
                            StandardDomainRecordName.ConduitPhysical);
                        IField catalogId = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalCatalogID,
                            StandardDomainRecordName.ConduitPhysical);
                        FilterContextCollection context = new FilterContextCollection();
                        context.Add(conduitType, ComparisonOperator.EqualTo, (int)ConduitTypeEnum.CatalogConduit);
                        context.Add(catalogId, ComparisonOperator.EqualTo, e.ElementIds[0]);

                        // select all conduit ids that meet criteria
                        using (IHmIDDelayedCollection delayedCollection = domainElementManager.SelectElementIDs(new SortContextCollection(), context))
                        {
                            // The delayed collection is disposed at the end of the using block, so
                            // queriedIds is used only inside it.
                            HmIDCollection queriedIds = (HmIDCollection)delayedCollection;
                            if (queriedIds.Count > 0)
                            {
                                ISelectableField hasShapeLabelChanged = domainElementManager.DomainElementField(StandardFieldName.ConduitPhysicalHasConduitShapeLabelChanged,
                                        StandardDomainRecordName.ConduitPhysical) as ISelectableField;
                                // Reusing the filter with IdsToFilter set to the queried ids sets
                                // the label-changed flag to true on exactly those conduits in one
                                // call.
                                context.IdsToFilter = queriedIds;
                                hasShapeLabelChanged.SetValues(SetValuesOperation.Set, true, context);
                            }
                        }
                    }
                    break;
                case SupportElementType.CatalogGutter:
                    // Gutters follow the same single-edit rule, filtering catalog gutters by
                    // catalog id and setting their catalog-changed flag.
                    if (e.ElementChangeType == ElementChangeType.ElementsModified && e.ElementIds.Count == 1)
                    {
                        IDomainElementManager domainElementManager = e.Project.DomainDataSet.DomainElementManager(
                            (int)DomainElementType.GutterLinkElementManager);
                        IField gutterTypeField = domainElementManager.DomainElementField(StandardFieldName.GutterPhysicalGutterType,
                            StandardDomainRecordName.GutterPhysical);
                        IField catalogIdField = domainElementManager.DomainElementField(StandardFieldName.GutterPhysicalCatalogID,
                            StandardDomainRecordName.GutterPhysical);
                        FilterContextCollection context = new FilterContextCollection();
                        context.Add(gutterTypeField, ComparisonOperator.EqualTo, (int)GutterLinkGutterType.CatalogGutter);
                        context.Add(catalogIdField, ComparisonOperator.EqualTo, e.ElementIds[0]);

                        // select all gutter ids that meet criteria
                        using (IHmIDDelayedCollection delayedCollection = domainElementManager.SelectElementIDs(new SortContextCollection(), context))
                        {
                            HmIDCollection queriedIds = (HmIDCollection)delayedCollection;
                            if (queriedIds.Count > 0)
                            {
                                ISelectableField hasShapeLabelChanged = domainElementManager.DomainElementField(
                                    StandardFieldName.GutterPhysicalHasGutterCatalogChanged,
                                    StandardDomainRecordName.GutterPhysical) as ISelectableField;
                                context.IdsToFilter = queriedIds;
                                hasShapeLabelChanged.SetValues(SetValuesOperation.Set, true, context);
                            }
                        }
                    }
                    break;
            }
            if (doneSomething)
            {
                FeatureManager.NotifyFeaturesChanged(e.Project);
            }
        }

        /// <summary>
        /// Handles alternative and calculation options changes. A modified operational alternative
        /// recomputes controlled-element marks, and a modified physical alternative recomputes
        /// control structures. Each runs only for scenarios in use whose alternative of that type
        /// is among the modified ids. Separately, an engine type change refreshes diversion marks,
        /// and an active sub-engine change refreshes control structures for the active scenario.
        /// </summary>
        protected override void HandleModelingElementEventChannel_ElementsChanged(object aobject, DomainElementsChangedEventArgs e)
        {
            if (e.ElementTypeID == (int)AlternativeType.OperationalAlternative && e.ElementChangeType == ElementChangeType.ElementsModified)
            {
                int[] allActiveScenarioIds;
                this.FeatureManager.GetScenariosInUse(e.Project, out allActiveScenarioIds);
                // Example: scenarios 1, 2 and 3 use operational alternatives 10, 10 and 11.
                // Modifying alternative 10 recomputes marks for scenarios 1 and 2 only.
                List<int> pumpScenarioIds = new List<int>(allActiveScenarioIds.Length);
                for (int i = 0; i < allActiveScenarioIds.Length; i++)
                {
                    int scenarioId = allActiveScenarioIds[i];
                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                    int alternativeId = scenario.AlternativeID((int)AlternativeType.OperationalAlternative);
                    if (e.ElementIds.Contains(alternativeId))
                    {
                        pumpScenarioIds.Add(scenarioId);
                    }
                }
                // When no scenario in use refers to a modified alternative, nothing is recomputed.
                if (pumpScenarioIds.Count > 0)
                {
                    this.UpdateControlledElementDecorations(pumpScenarioIds.ToArray());
                }
            }
            else if (e.ElementTypeID == (int)AlternativeType.PhysicalAlternative && e.ElementChangeType == ElementChangeType.ElementsModified)
            {
                int[] allActiveScenarioIds;
                this.FeatureManager.GetScenariosInUse(e.Project, out allActiveScenarioIds);
                List<int> linkScenarioIds = new List<int>(allActiveScenarioIds.Length);
                for (int i = 0; i < allActiveScenarioIds.Length; i++)
                {
                    int scenarioId = allActiveScenarioIds[i];
                    IScenario scenario = (IScenario)e.Project.ScenarioManager.Element(scenarioId);
                    int alternativeId = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                    if (e.ElementIds.Contains(alternativeId))
                    {
                        linkScenarioIds.Add(scenarioId);
                    }
                }
                if (linkScenarioIds.Count > 0)
                {
                    this.UpdateAllControlStructureDecorations(linkScenarioIds.ToArray());
                }
            }
            // Checked for any element type, after the alternative cases above.
            if (e.ElementChangeType == ElementChangeType.ElementsModified)
            {
                ICalculationOptionsManager calcOptions = e.Project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                IField engineField = calcOptions.CalculationOptionsField("EngineType");
                int engineFieldId = engineField.Id;

                if(e.AttributeIds.Contains(engineFieldId))
                {
                    bool needEndUpdateFeatures = !FeatureManager.IsUpdateFeaturesActive();
                    if (needEndUpdateFeatures)
                    {
                        FeatureManager.BeginUpdateFeatures(CurrentProject);
                    }
                    try
                    {
                        // e.ElementIds is passed as the set of changed calculation options ids;
                        // scenarios using other options are skipped inside.
                        this.UpdateAllDiversionDecorations(e.Project, e.ElementIds);
                        FeatureManager.NotifyFeaturesChanged(e.Project);
                    }
                    finally
                    {
                        if (needEndUpdateFeatures)
                        {
                            FeatureManager.EndUpdateFeatures(e.Project, true);
                        }
                    }
                }

                // The sub-engine field is checked independently of the engine type, so one event
                // can trigger both refreshes.
                IField activeSubNumericalEngineField = calcOptions.CalculationOptionsField("HmiActiveSubNumericalEngine");
                if (e.AttributeIds.Contains(activeSubNumericalEngineField.Id))
                {
                    // Only the active scenario is refreshed here.
                    this.UpdateAllControlStructureDecorations(new int[]{e.Project.ScenarioManager.ActiveScenarioID});
                }
            }
        }
    }
}
