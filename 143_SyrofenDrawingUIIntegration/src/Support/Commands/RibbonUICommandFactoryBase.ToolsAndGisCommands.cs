/*
 * Builds the ribbon command objects for the Tools, GIS, change-tracking and select-by-element
 * parts of the ribbon. Each private creator pairs an inner command with a UI wrapper. The inner
 * command is a RibbonCommand keyed by a CommandType, an action command, an element-table command
 * or a specialised command class. The wrapper carries the name, the text keys, a tooltip key and
 * one or two image names. Every creator builds new objects from the shared ParentFormUIModel, and
 * some also take ParentForm, RibbonServices or DrawingControlDelegate. Creators whose inner
 * command takes RibbonServices or a database-related action bind the wrapper to
 * RibbonServices.DispatcherElement before returning it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.Reports;
using Syrofen.Drawing.UI.Integration.Support.Commands.Tools;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
    public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
    {
        #region Helper methods

        /// <summary>
        /// Builds the pressure pipe element-table command, whose element type depends on the
        /// running product. The product is read from
        /// ParentFormUIModel.ApplicationModel.Description.HmiProduct through an explicit cast to
        /// HmiProductBeta before the switch chooses a type.
        /// </summary>
        private IRibbonUICommand CreatePressurePipeElementTableCommand()
        {
            var product = (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;
            var elementType = DomainElementType.AirValveElementManager;
            var domainName = string.Empty;
            // Vegas, HestiaAir and HestiaWater share one case and map to RoadCulvert. Every other
            // HmiProductBeta value falls to default and maps to IdahoPipeElementManager. For
            // example, HestiaWater yields a RoadCulvert table, and any product not listed yields
            // the IdahoPipeElementManager table.
            switch (product)
            {
                case HmiProductBeta.Vegas:
                case HmiProductBeta.HestiaAir:
                case HmiProductBeta.HestiaWater:
                    elementType = DomainElementType.RoadCulvert;
                    // The display name is looked up from the integer value of the chosen element
                    // type. The caption therefore follows the same element type that the
                    // ElementTableCommand is given.
                    domainName = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int) elementType);
                    break;
                default:
                    elementType = DomainElementType.IdahoPipeElementManager;
                    domainName = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int) elementType);
                    break;
            }

            // domainName fills all three text slots, so the caption changes with the product. The
            // "MenuItemPalettePressurePipe" key and both image names stay the same for every
            // product.
            return new ElementTableRibbonUICommand(
                new ElementTableCommand(ParentFormUIModel, elementType),
                "MenuItemPalettePressurePipe",
                domainName,
                domainName,
                domainName,
                "pressurepipe",
                "pressurepipetable32");
        }

        /// <summary>
        /// Opens the pump station element table. "IdahoPumpStation" fills all three text slots. The
        /// second image name is empty, so only "idahopumpstation" is supplied.
        /// </summary>
        private IRibbonUICommand CreatePumpStationElementTableCommand()
        {
            return new ElementTableRibbonUICommand(
                new ElementTableCommand(ParentFormUIModel, DomainElementType.PumpStationElementManager),
                "MenuItemPalettePumpStation",
                "IdahoPumpStation",
                "IdahoPumpStation",
                "IdahoPumpStation",
                "idahopumpstation",
                string.Empty);
        }

        /// <summary>
        /// Opens the SCADA element table. "ScadaElement" fills the three text slots, and both image
        /// names are given, unlike the pump station and tap node tables.
        /// </summary>
        private IRibbonUICommand CreateScadaElementElementTableCommand()
        {
            return new ElementTableRibbonUICommand(
                new ElementTableCommand(ParentFormUIModel, DomainElementType.ScadaElementManager),
                "MenuItemPaletteScadaElement",
                "ScadaElement",
                "ScadaElement",
                "ScadaElement",
                "scadaelementtable",
                "scadaelementtable32");
        }

        /// <summary>
        /// Opens the tap node element table with the fixed text "TapNode" and an empty second image
        /// name.
        /// </summary>
        private IRibbonUICommand CreateTapElementTableCommand()
        {
            return new ElementTableRibbonUICommand(
                new ElementTableCommand(ParentFormUIModel, DomainElementType.TapNodeElementManager),
                "MenuItemPaletteTapNode",
                "TapNode",
                "TapNode",
                "TapNode",
                "tapnode",
                string.Empty);
        }

        /// <summary>
        /// Opens the variable speed pump battery table. The menu key fills the first two text
        /// slots, and "VariableSpeedPumpBattery" fills the next two.
        /// </summary>
        private IRibbonUICommand CreateVSPBElementTableCommand()
        {
            return new ElementTableRibbonUICommand(
                new ElementTableCommand(ParentFormUIModel, DomainElementType.VariableSpeedPumpBatteryElementManager),
                "MenuItemPaletteVariableSpeedPumpBattery",
                "MenuItemPaletteVariableSpeedPumpBattery",
                "VariableSpeedPumpBattery",
                "VariableSpeedPumpBattery",
                "variablespeedpumpbattery",
                string.Empty);
        }

        /// <summary>
        /// Most Tools creators from here on share one shape. A RibbonCommand is named by the same
        /// key that fills the wrapper's three text slots, takes a CommandType and the flag true,
        /// and is followed by a tooltip key and one or two image names. Scenario comparison
        /// supplies both image names.
        /// </summary>
        private IRibbonUICommand CreateScenarioComparisonCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsScenarioComparison",
                    ParentFormUIModel,
                    CommandType.ScenarioComparison,
                    true),
                "ToolsScenarioComparison",
                "ToolsScenarioComparison",
                "ToolsScenarioComparison",
                "Tools_ScenarioComparisonExtTooltip",
                "scenariocomparison",
                "scenariocomparison32");
        }

        /// <summary>
        /// Maps to CommandType.TimeSeriesFieldData. Its keys use the "Components" prefix, while its
        /// tooltip key uses the "Results_" prefix.
        /// </summary>
        private IRibbonUICommand CreateTimeSeriesFieldDataCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ComponentsTimeSeriesFieldData",
                    ParentFormUIModel,
                    CommandType.TimeSeriesFieldData,
                    true),
                "ComponentsTimeSeriesFieldData",
                "ComponentsTimeSeriesFieldData",
                "ComponentsTimeSeriesFieldData",
                "Results_TimeSeriesFieldDataExtTooltip",
                "timeseriesdata",
                "timeseriesdata32");
        }

        /// <summary>
        /// Maps to CommandType.ActiveTopologySelection and supplies both image names.
        /// </summary>
        private IRibbonUICommand CreateActiveTopologySelectionCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsActiveTopologySelection",
                    ParentFormUIModel,
                    CommandType.ActiveTopologySelection,
                    true),
                "ToolsActiveTopologySelection",
                "ToolsActiveTopologySelection",
                "ToolsActiveTopologySelection",
                "Tools_ActiveTopologySelectionExtTooltip",
                "activetopologyselection",
                "activetopologyselection32");
        }

        /// <summary>
        /// Model builder does not use a CommandType. It wraps an action taken from the
        /// GraphicalActionFactory, which ApplicationModel.GetActionFactory returns. The factory
        /// lookup and GetModelBuilderAction both run when this creator is called, not when the
        /// command is used, and the command is typed on bool.
        /// </summary>
        private IRibbonUICommand CreateModelBuilderCommand()
        {
            return new RibbonUICommand(
                new RibbonActionCommand<bool>(
                    ParentFormUIModel,
                    "ToolsModelBuilder",
                    ParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetModelBuilderAction()),
                "ToolsModelBuilder",
                "ToolsModelBuilder",
                "ToolsModelBuilder",
                "Tools_ModelBuilderExtTooltip",
                "modelbuilder",
                "modelbuilder32");
        }

        /// <summary>
        /// Maps to CommandType.LoadBuilder and gives only the "loadbuilder" image, leaving the
        /// second image name empty.
        /// </summary>
        private IRibbonUICommand CreateLoadBuilderCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsLoadBuilder",
                    ParentFormUIModel,
                    CommandType.LoadBuilder,
                    true),
                "ToolsLoadBuilder",
                "ToolsLoadBuilder",
                "ToolsLoadBuilder",
                "Tools_LoadBuilderExtTooltip",
                "loadbuilder",
                string.Empty);
        }

        /// <summary>
        /// Maps to CommandType.TRex. Its image names do not follow the key: the first is "trex" and
        /// the second is "terrainextractor32".
        /// </summary>
        private IRibbonUICommand CreateTRexCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsTRex",
                    ParentFormUIModel,
                    CommandType.TRex,
                    true),
                "ToolsTRex",
                "ToolsTRex",
                "ToolsTRex",
                "Tools_TRexExtTooltip",
                "trex",
                "terrainextractor32");
        }

        /// <summary>
        /// Maps to CommandType.ThiessenPolygon and has a single image name.
        /// </summary>
        private IRibbonUICommand CreateThiessenPolygonCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(        
                    "ToolsThiessenPolygon",
                    ParentFormUIModel,
                    CommandType.ThiessenPolygon,
                    true),
                "ToolsThiessenPolygon",
                "ToolsThiessenPolygon",
                "ToolsThiessenPolygon",
                "Tools_ThiessenPolygonExtTooltip",
                "thiessenpolygon",
                string.Empty);
        }

        /// <summary>
        /// Maps to CommandType.DesignStandards and has a single image name.
        /// </summary>
        private IRibbonUICommand CreateDesignStandardsCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsDesignStandards",
                    ParentFormUIModel,
                    CommandType.DesignStandards,
                    true),
                "ToolsDesignStandards",
                "ToolsDesignStandards",
                "ToolsDesignStandards",
                "Tools_DesignStandardsExtTooltip",
                "designstandards",
                string.Empty);
        }

        /// <summary>
        /// Maps to CommandType.StickyObjects and shows the "hyperlink" image rather than one named
        /// after its key.
        /// </summary>
        private IRibbonUICommand CreateStickyObjectsCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsStickyObjects",
                    ParentFormUIModel,
                    CommandType.StickyObjects,
                    true),
                "ToolsStickyObjects",
                "ToolsStickyObjects",
                "ToolsStickyObjects",
                "Tools_StickyObjectsExtTooltip",
                "hyperlink",
                string.Empty);
        }

        /// <summary>
        /// The "ToolsUDX" key maps to CommandType.UserDataExtensions, and the tooltip key spells
        /// out the full name.
        /// </summary>
        private IRibbonUICommand CreateUDXCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsUDX",
                    ParentFormUIModel,
                    CommandType.UserDataExtensions,
                    true),
                "ToolsUDX",
                "ToolsUDX",
                "ToolsUDX",
                "Tools_UserDataExtensionsExtTooltip",
                "udx",
                "udx32");
        }

        /// <summary>
        /// Maps to CommandType.BatchSplitPipeTool and shows the "pipesplit" image. Its tooltip key
        /// orders the words differently from its command key, so the two must be matched separately
        /// when either is renamed.
        /// </summary>
        private IRibbonUICommand CreateBatchSplitPipeCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsBatchSplitPipeTool",
                    ParentFormUIModel,
                    CommandType.BatchSplitPipeTool,
                    true),
                "ToolsBatchSplitPipeTool",
                "ToolsBatchSplitPipeTool",
                "ToolsBatchSplitPipeTool",
                "Tools_BatchPipeSplitExtTooltip",
                "pipesplit",
                string.Empty);
        }

        /// <summary>
        /// Maps to CommandType.SubnetworkViewer with the "networkreviewer" image. Its tooltip key
        /// has no "Ext" part.
        /// </summary>
        private IRibbonUICommand CreateSubnetworkViewerCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsSubnetworkViewer",
                    ParentFormUIModel,
                    CommandType.SubnetworkViewer,
                    true),
                "ToolsSubnetworkViewer",
                "ToolsSubnetworkViewer",
                "ToolsSubnetworkViewer",
                "Tools_SubnetworkViewerTooltip",
                "networkreviewer",
                string.Empty);
        }

        /// <summary>
        /// Maps to CommandType.BranchLabeling and has a single image name.
        /// </summary>
        private IRibbonUICommand CreateBranchLabelingCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsBranchLabeling",
                    ParentFormUIModel,
                    CommandType.BranchLabeling,
                    true),
                "ToolsBranchLabeling",
                "ToolsBranchLabeling",
                "ToolsBranchLabeling",
                "Tools_BranchLabelingExtTooltip",
                "branchlabeling",
                string.Empty);
        }

        /// <summary>
        /// Batch morph maps to CommandType.BatchLinkMorph and uses the "batchmorph" image.
        /// </summary>
        private IRibbonUICommand CreateBatchMorphCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsBatchMorph",
                    ParentFormUIModel,
                    CommandType.BatchLinkMorph,
                    true),
                "ToolsBatchMorph",
                "ToolsBatchMorph",
                "ToolsBatchMorph",
                "Tools_BatchMorphExtTooltip",
                "batchmorph",
                string.Empty);
        }

        /// <summary>
        /// The nodes variant shares CommandType.BatchLinkMorph, the tooltip key and the
        /// "batchmorph" image with CreateBatchMorphCommand. Only its command and text keys differ.
        /// </summary>
        private IRibbonUICommand CreateBatchMorphNodesCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsBatchMorphNodes",
                    ParentFormUIModel,
                    CommandType.BatchLinkMorph,
                    true),
                "ToolsBatchMorphNodes",
                "ToolsBatchMorphNodes",
                "ToolsBatchMorphNodes",
                "Tools_BatchMorphExtTooltip",
                "batchmorph",
                string.Empty);
        }

        /// <summary>
        /// The parent External Tools entry wraps ExternalToolsRibbonCommand, which takes only the
        /// form model and the name and no CommandType. Its tooltip key is empty.
        /// </summary>
        private IRibbonUICommand CreateExternalToolsCommand()
        {
            return new RibbonUICommand(
                new ExternalToolsRibbonCommand(ParentFormUIModel, "ToolsExternalTools"),
                "ToolsExternalTools",
                "ToolsExternalTools",
                "ToolsExternalTools",
                string.Empty,
                "externaltool",
                "externaltool32");
        }

        /// <summary>
        /// Builds one entry for a single external tool. The caller's name becomes both the inner
        /// command's name and the wrapper's first text slot. The caption is
        /// externalToolElement.Label, which is read here, so a null element throws
        /// NullReferenceException when the entry is created. For example, name "Tool1" with label
        /// "Report" gives a command named "Tool1" that is shown as "Report". The same element is
        /// passed to both the inner command and the wrapper.
        /// </summary>
        private IRibbonUICommand CreateExternalToolCommand(string name, ExternalToolElement externalToolElement)
        {
            return new ExternalToolRibbonUICommand(new ExternalToolCommand(name, ParentFormUIModel, externalToolElement), name, externalToolElement.Label,
                "ToolsExternalTool", "ToolsExternalTool", "externaltool", externalToolElement);
        }

        /// <summary>
        /// The customize entry is the CommandType.ExternalTools RibbonCommand and reuses both
        /// external tool images of the parent entry.
        /// </summary>
        private IRibbonUICommand CreateExternalToolsCustomizeCommand()
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsExternalToolsCustomize",
                    ParentFormUIModel,
                    CommandType.ExternalTools,
                    true),
                "ToolsExternalToolsCustomize",
                "ToolsExternalToolsCustomize",
                "ToolsExternalToolsCustomize",
                "Tools_CustomizeExternalToolsExtTooltip",
                "externaltool",
                "externaltool32");
        }

        /// <summary>
        /// This is the only creator that forwards an event handler. The handler goes to
        /// RibbonCommand together with CommandType.Options, and a null
        /// handler is passed on as it is.
        /// </summary>
        private IRibbonUICommand CreateOptionsCommand(EventHandler eventHandler)
        {
            return new RibbonUICommand(
                new RibbonCommand(
                    "ToolsOptions",
                    ParentFormUIModel,
                    CommandType.Options,
                    true,
                    eventHandler),
                "ToolsOptions",
                "ToolsOptions",
                "ToolsOptions",
                "Tools_OptionsExtTooltip",
                "options",
                string.Empty);
        }

        #endregion

        /// <summary>
        /// The compact database command takes ParentForm and RibbonServices besides the form model,
        /// unlike the plain RibbonCommand creators above.
        /// </summary>
        private IRibbonUICommand CreateCompactDatabaseCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new CompactDatabaseCommand(ParentFormUIModel, ParentForm, RibbonServices),
                "ToolsCompactDatabase",
                "ToolsCompactDatabase",
                "ToolsCompactDatabase",
                "Tools_CompactDatabaseExtTooltip",
                "compactdatabase",
                string.Empty);
                
            // The dispatcher element is attached after construction and before the return, so the
            // caller gets a wrapper that is already bound to it. The local is typed as
            // RibbonUICommand so that SetDispatcherElement can be called here.
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// Same shape as compact database: SynchronizeDrawingCommand gets the form model,
        /// ParentForm and RibbonServices, and the wrapper is then bound to the dispatcher element.
        /// </summary>
        private IRibbonUICommand CreateSynchronizeDrawingCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new SynchronizeDrawingCommand(ParentFormUIModel, ParentForm, RibbonServices),
                "ToolsSynchronizeDrawing",
                "ToolsSynchronizeDrawing",
                "ToolsSynchronizeDrawing",
                "Tools_SynchronizeDrawingExtTool",
                "syncdrawing",
                string.Empty);
                
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// RibbonBackstageCommand takes a CommandType, two flags and RibbonServices. For the cache
        /// update both flags are true, and the wrapper is bound to the dispatcher element
        /// afterwards.
        /// </summary>
        private IRibbonUICommand CreateUpdateDatabaseCacheCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new RibbonBackstageCommand(
                    "ToolsUpdateDatabaseCaches",
                    ParentFormUIModel,
                    CommandType.UpdateDatabaseCaches, 
                    true,
                    true,
                    RibbonServices),
                "ToolsUpdateDatabaseCaches",
                "ToolsUpdateDatabaseCaches",
                "ToolsUpdateDatabaseCaches",
                "Tools_UpdateDatabaseCachesExtTooltip",
                "updatedatabasecache",
                string.Empty);

            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// Copying calculation files in from the project directory differs from the cache update
        /// only in its CommandType, its second flag (false), its keys and its "resultfilein" image.
        /// </summary>
        private IRibbonUICommand CreateCopyCalculationFilesFromDirectoryCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new RibbonBackstageCommand(
                    "ToolsCopyCalculationFilesFromProjectDirectory",
                    ParentFormUIModel,
                    CommandType.CopyCalculationFilesFromProjectDirectory,
                    true,
                    false,
                    RibbonServices),
                "ToolsCopyCalculationFilesFromProjectDirectory",
                "ToolsCopyCalculationFilesFromProjectDirectory",
                "ToolsCopyCalculationFilesFromProjectDirectory",
                "Tools_CopyCalculationFilesFromDirectoryExtTooltip",
                "resultfilein",
                string.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// Mirrors the copy-from creator with CommandType.CopyCalculationFilesToProjectDirectory
        /// and the "resultfileout" image. It keeps the same flags, true then false, and the same
        /// dispatcher binding.
        /// </summary>
        private IRibbonUICommand CreateCopyCalculationFilesToDirectoryCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new RibbonBackstageCommand(
                    "ToolsCopyCalculationFilesToProjectDirectory",
                    ParentFormUIModel,
                    CommandType.CopyCalculationFilesToProjectDirectory,
                    true,
                    false,
                    RibbonServices),
                "ToolsCopyCalculationFilesToProjectDirectory",
                "ToolsCopyCalculationFilesToProjectDirectory",
                "ToolsCopyCalculationFilesToProjectDirectory",
                "Tools_CopyCalculationFilesToDirectoryExtTooltip",
                "resultfileout",
                string.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        #region Gis command creators

        /// <summary>
        /// Wraps the action returned by GetOpenGISIDFlexTableForm from the GraphicalActionFactory.
        /// The action is taken when the creator runs, as for model builder.
        /// </summary>
        private IRibbonUICommand CreateGISIDsTableCommand()
        {
            return new RibbonUICommand(
                new RibbonActionCommand<bool>(
                    ParentFormUIModel,
                    "ToolsGISIDsTable",
                    ParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenGISIDFlexTableForm()),
                "ToolsGISIDsTable",
                "ToolsGISIDsTable",
                "ToolsGISIDsTable",
                "Tools_GISIDsTableExtTooltip",
                "gisidtable",
                "gisidtable32");
        }

        /// <summary>
        /// Wraps the GetOpenDeletedGISIDFlexTableForm action. It passes one string fewer than the
        /// other creators, using the RibbonUICommand constructor that takes a single image name,
        /// "dgisidtable". It sets no dispatcher element.
        /// </summary>
        private IRibbonUICommand CreateDeletedGISIDsTable()
        {
            return new RibbonUICommand(
                new RibbonActionCommand<bool>(
                    ParentFormUIModel,
                    "ToolsDeletedGISIDsTable",
                    ParentFormUIModel.ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenDeletedGISIDFlexTableForm()),
                "ToolsDeletedGISIDsTable",
                "ToolsDeletedGISIDsTable",
                "ToolsDeletedGISIDsTable",
                "Tools_DeletedGISIDsTableExtTooltip",
                "dgisidtable");
        }

        #endregion

        /// <summary>
        /// ChangeLogCommand takes only the form model, yet the wrapper is still bound to
        /// RibbonServices.DispatcherElement before it is returned.
        /// </summary>
        private IRibbonUICommand CreateChangeLogCommand()
        {
            RibbonUICommand command = new RibbonUICommand(
                new ChangeLogCommand(
                    ParentFormUIModel),
                "ToolsChangeLog",
                "ToolsChangeLog",
                "ToolsChangeLog",
                "ToolsChangeLogExtTooltip",
                "trackchanges",
                "trackchanges32");
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// Track changes uses its own wrapper type, TrackChangesRibbonUICommand. It passes an empty
        /// image name and then ApplicationModel as the last argument, and it sets no dispatcher
        /// element.
        /// </summary>
        private IRibbonUICommand CreateTrackChangesCommand()
        {
            return new TrackChangesRibbonUICommand(
                new TrackChangesCommand(
                    ParentFormUIModel),
                "ToolsTrackChanges",
                "ToolsTrackChanges",
                "ToolsTrackChanges",
                "ToolsTrackChangesExtTooltip",
                string.Empty,
                ParentFormUIModel.ApplicationModel);
        }

        /// <summary>
        /// Uses the single-image RibbonUICommand constructor with an empty image name, and it sets
        /// no dispatcher element.
        /// </summary>
        private IRibbonUICommand CreateDefaultChangeTrackingCommand()
        {
            return new RibbonUICommand(
                new DefaultChangeTrackingCommand(
                    ParentFormUIModel),
                "ToolsDefaultChangeTracking",
                "ToolsDefaultChangeTracking",
                "ToolsDefaultChangeTracking",
                "ToolsDefaultChangeTrackingExtTooltip",
                string.Empty);
        }

        /// <summary>
        /// Same shape as default change tracking: the inner command takes only the form model, and
        /// the single image name is empty.
        /// </summary>
        private IRibbonUICommand CreateTrackChangesLockCommand()
        {
            return new RibbonUICommand(
                new TrackChangesLockCommand(
                    ParentFormUIModel),
                "ToolsTrackChangesLock",
                "ToolsTrackChangesLock",
                "ToolsTrackChangesLock",
                "ToolsTrackChangesLockExtTooltip",
                string.Empty);
        }


        /// <summary>
        /// The select-by-element parent wraps a RibbonDropDownOnlyCommand that holds just the form
        /// model and the "EditSelectByElement" key.
        /// </summary>
        private IRibbonUICommand CreateSelectByElementCommand()
        {
            return new RibbonUICommand(
                new RibbonDropDownOnlyCommand(
                    ParentFormUIModel,
                    "EditSelectByElement"),
                "EditSelectByElement",
                "EditSelectByElement",
                "EditSelectByElement",
                "Edit_SelectByElementExtTooltip",
                "selectbyelement",
                string.Empty);
        }

        /// <summary>
        /// Every SBE creator below builds a SelectByElementTypeCommand from five things: the form
        /// model, DrawingControlDelegate, the command that GetUICommand("PaletteSelect") returns,
        /// an element type and a FeatureTrackingGUIDs value. The lookup runs on each call, so the
        /// inner command holds whatever GetUICommand returns at that moment. The air valve entry
        /// passes "SBAPaletteAirValve" in its third text slot.
        /// </summary>
        private IRibbonUICommand CreateSBEAirValveCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.AirValveElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElAirValve),
                                       "SBEPaletteAirValve",
                                       "SBEPaletteAirValve",
                                       "SBAPaletteAirValve",
                                       "SBEPaletteAirValveExtTooltip", 
                                       "airvalve",
                                       "airvalve32");
        }

        /// <summary>
        /// Selects catch basins, tracked with EditSelectElCB, and supplies both catch basin images.
        /// </summary>
        private IRibbonUICommand CreateSBECatchbasinCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.CatchBasinElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElCB),
                                       "SBEPaletteCatchBasin",
                                       "SBEPaletteCatchBasin",
                                       "SBEPaletteCatchBasin", 
                                       "SBEPaletteCatchBasinExtTooltip", 
                                       "catchbasin",
                                       "catchbasin32");
        }

        /// <summary>
        /// Selects catchments, tracked with EditSelectElCatchment, and supplies both images.
        /// </summary>
        private IRibbonUICommand CreateSBECatchmentCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.CatchmentElementManager,
                                                  FeatureTrackingGUIDs.EditSelectElCatchment),
                                       "SBEPaletteCatchment",
                                       "SBEPaletteCatchment",
                                       "SBEPaletteCatchment",
                                       "SBEPaletteCatchmentExtTooltip",
                                       "catchment",
                                       "catchment32");
        }

        /// <summary>
        /// Selects channels, tracked with EditSelectElChannel, and supplies both images.
        /// </summary>
        private IRibbonUICommand CreateSBEChannelCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.ChannelElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElChannel),
                                       "SBEPaletteChannel", 
                                       "SBEPaletteChannel", 
                                       "SBEPaletteChannel",
                                       "SBEPaletteChannelExtTooltip",
                                       "channel",
                                       "channel32");
        }

        /// <summary>
        /// Selects conduits, tracked with EditSelectElConduit, and supplies both images.
        /// </summary>
        private IRibbonUICommand CreateSBEConduitCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.ConduitElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElConduit),
                                       "SBEPaletteConduit",
                                       "SBEPaletteConduit",
                                       "SBEPaletteConduit",
                                       "SBEPaletteConduitExtTooltip",
                                       "conduit",
                                       "conduit32");
        }

        /// <summary>
        /// Selects cross section nodes with the "crosssection" image and an empty second image
        /// name.
        /// </summary>
        private IRibbonUICommand CreateSBECrossSectionCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"),
                                                                      DomainElementType.CrossSectionNodeElementManager, FeatureTrackingGUIDs.EditSelectElCrossSection),
                                       "SBEPaletteCrossSectionNode",
                                       "SBEPaletteCrossSectionNode",
                                       "SBEPaletteCrossSectionNode", 
                                       "SBEPaletteCrossSectionNodeExtTooltip", 
                                       "crosssection", 
                                       string.Empty);
        }

        /// <summary>
        /// Selects customer nodes with the "customer" image only.
        /// </summary>
        private IRibbonUICommand CreateSBECustomerCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.CustomerNodeElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElCustomer),
                                       "SBEPaletteCustomerNode",
                                       "SBEPaletteCustomerNode",
                                       "SBEPaletteCustomerNode",
                                       "SBEPaletteCustomerNodeExtTooltip", 
                                       "customer", 
                                       string.Empty);
        }

        /// <summary>
        /// Uses DomainElementType.DischargeToAtmosphere, which, unlike most types here, is not an
        /// ...ElementManager value. It is tracked with EditSelectElD2A and has a single image.
        /// </summary>
        private IRibbonUICommand CreateSBEDischargeToAtmosphereCommand()
        {
            return new RibbonUICommand(
                new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate,
                    GetUICommand("PaletteSelect"),
                    DomainElementType.DischargeToAtmosphere, FeatureTrackingGUIDs.EditSelectElD2A),
                "SBEPaletteDischargeToAtmosphere",
                "SBEPaletteDischargeToAtmosphere",
                "SBEPaletteDischargeToAtmosphere",
                "SBEPaletteDischargeToAtmosphereExtTooltip",
                "dischargetoatomsphere",
                string.Empty);
        }

        /// <summary>
        /// Selects flow control valves through FCVElementManager, tracked with EditSelectElFCV and
        /// shown with the "fcv" image.
        /// </summary>
        private IRibbonUICommand CreateSBEFCVCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.FCVElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElFCV),
                                       "SBEPaletteFlowControlValve",
                                       "SBEPaletteFlowControlValve",
                                       "SBEPaletteFlowControlValve",
                                       "SBEPaletteFlowControlValveExtTooltip", 
                                       "fcv", 
                                       string.Empty);
        }

        /// <summary>
        /// Selects general purpose valves through GPVElementManager, tracked with EditSelectElGPV
        /// and shown with the "gpv" image.
        /// </summary>
        private IRibbonUICommand CreateSBEGPVCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.GPVElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElGPV),
                                       "SBEPaletteGeneralPurposeValve", 
                                       "SBEPaletteGeneralPurposeValve", 
                                       "SBEPaletteGeneralPurposeValve",
                                       "SBEPaletteGeneralPurposeValveExtTooltip", 
                                       "gpv", 
                                       string.Empty);
        }

        /// <summary>
        /// Selects gutters through GutterLinkElementManager, tracked with EditSelectElGutter, and
        /// supplies both gutter images.
        /// </summary>
        private IRibbonUICommand CreateSBEGutterCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.GutterLinkElementManager,
                                                      FeatureTrackingGUIDs.EditSelectElGutter),
                                       "SBEPaletteGutter",
                                       "SBEPaletteGutter",
                                       "SBEPaletteGutter",
                                       "SBEPaletteGutterExtTooltip",
                                       "gutter",
                                       "gutter32");
        }

        /// <summary>
        /// Selects check valves through DomainElementType.CheckValvePipe, tracked with
        /// EditSelectElCV. Its text keys carry "Hammer" in the name, and the second image name is
        /// empty.
        /// </summary>
        private IRibbonUICommand CreateSBECheckValveCommand()
        {
            return new RibbonUICommand(new SelectByElementTypeCommand(ParentFormUIModel, DrawingControlDelegate, GetUICommand("PaletteSelect"), DomainElementType.CheckValvePipe, FeatureTrackingGUIDs.EditSelectElCV),
                                       "SBEPaletteHammerCheckValve", 
                                       "SBEPaletteHammerCheckValve", 
                                       "SBEPaletteHammerCheckValve",
                                       "SBEPaletteHammerCheckValveExtTooltip", 
                                       "checkvalve", 
                                       string.Empty);
        }
    }
}
