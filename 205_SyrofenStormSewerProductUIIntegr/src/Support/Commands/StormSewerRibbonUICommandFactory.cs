/*
 * Maps ribbon command names to finished ribbon UI commands for the storm sewer product, on top of
 * the framework's base factory. CreateCommand switches on the exact name and calls one creator for
 * it; any name it does not list goes to the base factory together with the context arguments. Each
 * creator wraps an inner command in a RibbonUICommand variant that carries label, tooltip and icon
 * keys. The inner command is either a RibbonCommand keyed by a CommandType, an action taken from
 * StormSewerProductActionFactory, a drop-down container or a dedicated command class. The class
 * keeps no state of its own: it reads the form model, form, ribbon services, drawing delegate and
 * layout command group that the base exposes, and it builds a new object on every call.
 */
using System;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands;
using Syrofen.Drawing.UI.Integration.Support.Commands.Backstage;
using Syrofen.Framework.Support;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Backstage;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Tools;
using Key = System.Windows.Input.Key;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands.Analysis;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Support.Actions;

namespace Syrofen.StormSewerProduct.UI.Integration.Support.Commands
{
    /// <summary>
    /// Adds no fields. Every member it reads (ParentFormUIModel, ParentForm, RibbonServices,
    /// DrawingControlDelegate, LayoutCommands) comes from RibbonUICommandFactoryBase. Most creators
    /// are private, so a derived factory can change entries only through the overridden hooks and
    /// the two non-private creators: CreateImportDatabaseCommand (protected virtual) and
    /// CreateView2DMeshDepthResultsCommand (public).
    /// </summary>
    public class StormSewerRibbonUICommandFactory : RibbonUICommandFactoryBase
    {
        /// <summary>
        /// Forwards all four arguments to the base constructor in the same order and does nothing
        /// else. Every later read of the form model, drawing delegate, parent form and ribbon
        /// services therefore goes through the base's members, and this constructor adds no checks
        /// of its own on those values.
        /// </summary>
        public StormSewerRibbonUICommandFactory(SyrofenParentFormUIModelBase parentFormUIModel,
                                                DrawingControlDelegate drawingControlDelegate,
                                                IParentFormEx parentForm,
                                                Framework.UI.Integration.IRibbonServices ribbonServices) : base(parentFormUIModel,
                                                                                                     drawingControlDelegate,
                                                                                                     parentForm,
                                                                                                     ribbonServices)
        {}

        #region Overriden Methods

        /// <summary>
        /// Dispatches on commandName with a C# string switch, which compares ordinally and is
        /// case-sensitive, so callers must pass names exactly as the labels are spelled. No product
        /// case reads context; only base.CreateCommand receives it. Product labels are tested
        /// first, so the base never sees a name listed here, and adding a label the base already
        /// knows replaces the base's command for this product. Each call builds a new command
        /// object and nothing is cached, so asking twice for one name gives two separate instances.
        /// </summary>
        protected override IRibbonUICommand CreateCommand(string commandName, params object[] context)
        {
            switch (commandName)
            {
                // Backstage file export names, up to the blank line. The overrides
                // CreateExportCommand, CreateImportCommand and CreateHelpCommand further down have
                // no label in this switch; these entries are separate commands, one per format.
                case "FileExportSwmm":
                    return CreateExportSWMM5Command();
                case "FileExportLandXML":
                    return CreateExportLandXMLCommand();
                case "FileExportInRoads":
                    return CreateExportInRoadsCommand();
                case "FileExportFenleLix":
                    return CreateExportFenleLixCommand();

                // File import names. All seven import creators pass ParentForm to their inner
                // command, which none of the four export creators do, and two of them (database
                // and SWMM5) hand their command a null action instead of one taken from the action
                // factory.
                case "FileImportBentleyWasteWater":
                    return CreateImportBentleyWasteWaterCommand();
                case "FileImportDatabase":
                    return CreateImportDatabaseCommand();
                case "FileImportInRoads":
                    return CreateImportInRoadsCommand();
                case "FileImportLandXML":
                    return CreateImportLandXMLCommand();
                case "FileImportFenleLix":
                    return CreateImportFenleLixCommand();
                case "FileImportMXDrainage":
                    return CreateImportMXDrainageCommand();
                case "FileImportSwmm5":
                    return CreateImportSWMM5Command();

                // Analysis, catalog, component and tool names follow, up to the next blank line.
                // Several labels differ from their creator's name: for example
                // "AnalysisHydrologySystemRainfall" leads to CreateGlobalStormDataCommand and
                // "Catalog_CulvertCatalog" to CreateCulvertInletCoefficientsCommand. To trace a
                // ribbon entry, search by label rather than by method name.
                case "DefaultDesignConstraints":
                    return CreateDefaultDesignConstraintsCommand();
                case "AnalysisCumulativeRainfallCurves":
                    return CreateStormDataCommand();
                case "AnalysisHydrologySystemRainfall":
                    return CreateGlobalStormDataCommand();
                case "Analysis_Catalogs":
                    return CreateCatalogsCommand();
                case "AnalysisPipeCatalog":
                    return CreatePipeCatalogCommand();
                case "ComponentsInlets":
                    return CreateInletsCatalogCommand();
                case "Catalog_CulvertCatalog":
                    return CreateCulvertInletCoefficientsCommand();
                case "ComponentsGutterCatalog":
                    return CreateGutterCatalogCommand();
                case "FlowHeadlossCurves":
                    return CreateFlowHeadlossCurveCommand();
                case "AnalysisEnergyCosts":
                    return CreateStormSewerEnergyCostCommand();
                case "AnalysisComputeHydrology":
                    return CreateComputeHydrologyCommand();
                case "AnalysisAlwaysComputeHydrology":
                    return CreateAlwaysComputeHydrologyCommand();
                case "AnalysisAlwaysValidateDesignStandards":
                    return CreateAlwaysValidateDesignStandardsCommand();
                case "Analysis_Runoff":
                    return CreateAnalysisRunoffCommand();
                case "LIDControls":
                    return CreateLIDControlsCommand();
                case "AnalysisRTKTables":
                    return CreateRTKTablesCommand();
                case "AnalysisSWMMRTKUnitHydrograph":
                    return CreateSWMMRTKUnitHydrographCommand();
                case "AnalysisUnitHydrograph":
                    return CreateUnitHydrographCommand();
                case "Analysis_Operational":
                    return CreateAnalysisOperationalCommand();
                case "ComponentsPumpDefinitions":
                    return CreatePumpDefinitionsCommand();
                case "AnalysisPatterns":
                    return CreatePatternsCommand();
                case "AnalysisControlSets":
                    return CreateSWMMControlSetsCommand();
                case "CompositeOutletStructureEditorFormModel":
                    return CreateCompositeOutletStructuresCommand();
                case "Analysis_StormwaterControls":
                    return CreateStormsewerControlsCommand();
                case "ComponentsConduitControlStructures":
                    return CreateConduitControlStructuresCommand();
                case "ComponentsStorageChambers":
                    return CreateStorageChambersCommand();
                case "ComponentsWeirDepthCoefficient":
                    return CreateWeirDepthCoefficientTablesCommand();
                case "ComponentsWeirSubmergence":
                    return CreateWeirSubmergenceCommand();
                case "ComponentsVortexValves":
                    return CreateVortexValvesCommand();
                case "Analysis_SWMMExtensions":
                    return CreateSWMMExtensionsCommand();
                case "Climatology":
                    return CreateClimatologyCommand();
                // This label keeps its "buttonText" prefix, unlike the Analysis, Components and
                // Tools names around it. The creator uses the same string as its command name, so
                // both places must change together.
                case "buttonTextSnowPack":
                    return CreateSnowPackCommand();
                case "AnalysisAquifers":
                    return CreateAquifersCommand();
                case "AnalysisPollutants":
                    return CreatePollutantsCommand();
                case "AnalysisPollutographs":
                    return CreatePollutographsCommand();
                case "AnalysisLandUse":
                    return CreateLandUsesCommand();
                case "AnalysisTools":
                    return CreateAnalysisToolsCommand();
                case "ToolsMore":
                    return CreateMoreToolsCommand();
                case "Analysis_Loading":
                    return CreateLoadingCommand();
                case "Analysis_ExtremeFlows":
                    return CreateExtremeFlowsMenuCommand();
                case "Analysis_StormData":
                    return CreateStormDataMenuCommand();
                case "Analysis_Losses":
                    return CreateLossMenuCommand();
                case "Analysis_LoadCenter":
                    return CreateLoadCenterCommand();
                // The only all-lowercase label in the switch. Because matching is case-sensitive,
                // a request for "AnalysisUnitSanitaryLoad" would skip this case and fall through
                // to the base factory.
                case "analysisunitsanitaryload":
                    return CreateSanitaryLoadCommand();
                case "ToolsSanitaryLoadControlCenter":
                    return CreateSanitaryLoadControlCenterCommand();
                case "ComponentsExtremeFlowFactor":
                    return CreateExtremeFlowFactorCommand();
                case "ExtremeFlowSetups":
                    return CreateExtremeFlowSetupsCommand();
                case "ComponentsPatternSetups":
                    return CreatePatternSetupsCommand();
                case "ComponentsLogicalControls":
                    return CreateLogicalControlsCommand();
                case "ComponentsMinorLoss":
                    return CreateMinorLossCommand();
                case "ComponentsSCADASignal":
                    return CreateSCADASignalCommand();
                case "Analysis_CriticalStorm":
                    return CreateCriticalStormAnalysisCommand();
                case "Layout_OtherStorm":
                    return CreateOtherStormCommand();
                case "Layout_OtherPressure":
                    return CreateOtherPressureCommand();
                // The label is "PaletteLayout", but the creator wraps a drawing tool command named
                // "PaletteConduit", so a search for either string finds only part of this entry.
                case "PaletteLayout":
                    return CreateLayoutCommand();
                case "ToolsSanitaryInflowControlCenter":
                    return CreateInflowControlCenterCommand();
                // The only caller of CreateUpdateConduitDescriptionsCommand. It passes true for
                // all four flags (show progress, show results, override filter, refresh), so the
                // ribbon entry always gets the action built with every option on.
                case "ComponentsLibraryUpdater":
                    return CreateUpdateConduitDescriptionsCommand(true, true, true, true);
                case "SCADAConnectSewer":
                    return CreateSCADAConnectSewerCommand();
                case "ToolsPondMaker":
                    return CreatePondMakerCommand();
                case "ToolsHydraulicReviewer":
                    return CreateHydraulicReviewerCommand();
                case "ToolsInterpolation":
                    return CreateElementInferencingCommand();
                case "ToolsAssignTapsToLinks":
                    return CreateAssignTapsToLinksCommand();
                // 2D modeling group, to the blank line: one drop-down container, four
                // RibbonCommand entries keyed by Mesh2D or Create1D2DLinks CommandType values, a
                // docking-view opener for breaklines and a checked menu item for depth results.
                case "Tools_2DModeling":
                    return Create2DModelingCommand();
                case "Tools_2DMeshOptions":
                    return Create2DMeshOptionsCommand();
                case "Tools_2DMeshRoughnessZones":
                    return Create2DMeshRoughnessZonesCommand();
                case "Tools_2DBreaklines":
                    return Create2DBreaklinesCommand();
                case "Tools_2DLink1D2DConnections":
                    return Create1D2DLinksCommand();
                case "Tools_View2DMeshDepthResults":
                    return CreateView2DMeshDepthResultsCommand();
                case "Tools_2DColorCodingOptions":
                    return Create2DColorCodingOptionsCommand();

                // Report entries: two drop-down containers (Report_Hec22 and Report_AASHTO), four
                // RibbonCommand reports keyed by CommandType, and six report actions fetched from
                // StormSewerProductActionFactory with a detailed or summary index.
                case "DOTReport":
                    return CreateDOTReportCommand();
                case "CombinedPipeNodeTable":
                    return CreateCombinedPipeNodeTableCommand();
                case "NetworkElementsTable":
                    return CreateNetworkElementsTableCommand();
                case "Report_Hec22":
                    return CreateHec22ReportCommand();
                case "Hec22TableAReport":
                    return CreateHec22TableAReportCommand();
                case "ReportHeadlossHec22Detailed":
                    return CreateHeadlossHec22DetailedCommand();
                case "ReportHeadlossHec22Summary":
                    return CreateHeadlossHec22SummaryCommand();
                case "ReportHeadlossHec22ThirdEditionDetailed":
                    return CreateHeadlossHec22ThirdEditionDetailedCommand();
                case "ReportHeadlossHec22ThirdEditionSummary":
                    return CreateHeadlossHec22ThirdEditionSummaryCommand();
                case "Report_AASHTO":
                    return CreateAASHTOReportCommand();
                case "ReportHeadlossAASHTODetailed":
                    return CreateHeadlossAASHTODetailedCommand();
                case "ReportHeadlossAASHTOSummary":
                    return CreateHeadlossAASHTOSummaryCommand();

                // Every unmatched name ends here, including a null commandName, since a C# string
                // switch sends null to default without throwing. The base then decides what to
                // build or return, and context reaches it unchanged.
                default:
                    return base.CreateCommand(commandName, context);
            }
        }

        /// <summary>
        /// Overrides the base hook for the File Export backstage entry with
        /// StormSewerExportUICommand. Its inner command is a BackstageItemCommand, while the import
        /// and help hooks below wrap a NullCommand, so export is the only one of the three whose
        /// inner command is not a NullCommand. The last argument is this factory, so the composite
        /// command holds a reference back to it alongside the form model, form and ribbon services.
        /// The four label strings are all "FileExport" and the icon key is the lowercase "export".
        /// </summary>
        protected override IRibbonUICommand CreateExportCommand()
        {
            return new StormSewerExportUICommand(new BackstageItemCommand(ParentFormUIModel, "FileExport"),
                                                 "FileExport",
                                                 "FileExport",
                                                 "FileExport",
                                                 "FileExport",
                                                 "export",
                                                 ParentFormUIModel,
                                                 ParentForm,
                                                 RibbonServices,
                                                 this);
        }

        /// <summary>
        /// Same shape as CreateExportCommand, but with StormSewerImportUICommand, a NullCommand
        /// named "FileImport" and the icon key "import". The single-format import entries are
        /// separate commands reached through the FileImport labels in CreateCommand; this hook
        /// receives this factory as its last argument.
        /// </summary>
        protected override IRibbonUICommand CreateImportCommand()
        {
            return new StormSewerImportUICommand(new NullCommand(ParentFormUIModel, "FileImport"),
                                                 "FileImport",
                                                 "FileImport",
                                                 "FileImport",
                                                 "FileImport",
                                                 "import",
                                                 ParentFormUIModel,
                                                 ParentForm,
                                                 RibbonServices,
                                                 this);
        }
        /// <summary>
        /// Same shape as the import hook, with StormSewerHelpUICommand, a NullCommand named
        /// "FileHelp" and the icon key "help". No help label appears in the CreateCommand switch,
        /// so this override is the only place in the factory that builds the help entry.
        /// </summary>
        protected override IRibbonUICommand CreateHelpCommand()
        {
            return new StormSewerHelpUICommand(new NullCommand(ParentFormUIModel, "FileHelp"),
                                                 "FileHelp",
                                                 "FileHelp",
                                                 "FileHelp",
                                                 "FileHelp",
                                                 "help",
                                                 ParentFormUIModel,
                                                 ParentForm,
                                                 RibbonServices,
                                                 this);
        }

        /// <summary>
        /// The backstage export commands fetch their action from the product action factory when
        /// this method runs, not when the user picks the entry. The bool type argument of
        /// RibbonBackstageActionCommand has to agree with the action that GetExportSwmm5Action
        /// returns. The tooltip key "File_ExportSWMM5ExtTooltip" is a string literal rather than a
        /// StormSewerRibbonCommandExtendedTooltipKeys constant, so the compiler cannot catch a misspelling. The command
        /// name is "FileExportSwmm", without the 5 that the import name "FileImportSwmm5" has; the
        /// switch labels use the same spellings.
        /// </summary>
        private IRibbonUICommand CreateExportSWMM5Command()
        {
            // RibbonBackstageActionCommand takes the name first, then the form model, the action
            // and the ribbon services. RibbonActionCommand, used further down, takes the form
            // model, the name and the action, with no ribbon services. The RibbonUICommand here
            // gets the name three times, the literal tooltip key and two empty icon keys, so this
            // backstage entry names no icon.
            var command = new RibbonUICommand(new RibbonBackstageActionCommand<bool>("FileExportSwmm",
                                                                                     ParentFormUIModel,
                                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetExportSwmm5Action(),
                                                                                     RibbonServices),
                                              "FileExportSwmm",
                                              "FileExportSwmm",
                                              "FileExportSwmm",
                                              "File_ExportSWMM5ExtTooltip",
                                              string.Empty,
                                              string.Empty);
            // Each of the eleven file import and export creators sets the ribbon services'
            // dispatcher element after building the command and before returning it; no other
            // creator in this factory calls SetDispatcherElement. Nothing else in this class sets
            // that element, so moving the return above this line would hand out the command
            // without it.
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateExportLandXMLCommand()
        {
            // The only export that does not take an action from the action factory.
            // RibbonBackstageCommand is keyed by CommandType.LandXmlExport with two true flags and
            // takes the ribbon services last. The tooltip key is still a string literal, and both
            // icon keys are empty, as with the other exports.
            var command = new RibbonUICommand(new RibbonBackstageCommand("FileExportLandXML",
                                                                         ParentFormUIModel,
                                                                         CommandType.LandXmlExport,
                                                                         true,
                                                                         true,
                                                                         RibbonServices),
                                              "FileExportLandXML",
                                              "FileExportLandXML",
                                              "FileExportLandXML",
                                              "File_ExportLandXMLExtTooltip",
                                              string.Empty,
                                              string.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateExportInRoadsCommand()
        {
            // Same shape as the SWMM5 export, with the action from its own getter on
            // StormSewerProductActionFactory. The tooltip literal ends in "ExtToolTip" with a
            // capital T, while the other export literals end in "ExtTooltip". Keep the casing as
            // written whenever this key is referenced.
            var command = new RibbonUICommand(new RibbonBackstageActionCommand<bool>("FileExportInRoads",
                                                                                     ParentFormUIModel,
                                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetExportInRoadsAction(),
                                                                                     RibbonServices),
                                              "FileExportInRoads",
                                              "FileExportInRoads",
                                              "FileExportInRoads",
                                              "File_ExportInRoadsExtToolTip",
                                              string.Empty,
                                              string.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// Export and import for this format come from two different getters,
        /// GetFenleLixExportAction and GetFenleLixImportAction, so changing one action
        /// leaves the other unaffected.
        /// </summary>
        private IRibbonUICommand CreateExportFenleLixCommand()
        {
            // Follows the export pattern: the tooltip literal is "File_" plus the name without its
            // "File" prefix plus "ExtTooltip". For "FileExportFenleLix" that gives
            // "File_ExportFenleLixExtTooltip". The name itself appears four times in this call and
            // once more as the switch label.
            var command = new RibbonUICommand(new RibbonBackstageActionCommand<bool>("FileExportFenleLix",
                                                                                     ParentFormUIModel,
                                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetFenleLixExportAction(),
                                                                                     RibbonServices),
                                              "FileExportFenleLix",
                                              "FileExportFenleLix",
                                              "FileExportFenleLix",
                                              "File_ExportFenleLixExtTooltip",
                                              string.Empty,
                                              string.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportBentleyWasteWaterCommand()
        {
            // The import commands are dedicated classes that take the form model, an action, the
            // ribbon services and the parent form, in that order. The command name goes only to
            // the RibbonUICommand, except for the database import, whose command takes the name
            // first. This entry's action comes from its own getter on the product action factory,
            // and its tooltip and both icon keys are empty.
            var command = new RibbonUICommand(new ImportBentleyWasteWaterCommand(ParentFormUIModel,
                                                                                 ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                  .GetImportBentleyWasteWaterAction(),
                                                                                 RibbonServices,
                                                                                 ParentForm),
                                              "FileImportBentleyWasteWater",
                                              "FileImportBentleyWasteWater",
                                              "FileImportBentleyWasteWater",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        /// <summary>
        /// The only protected virtual creator, so a derived factory can override it to build
        /// another database import. CreateCommand reaches it through the "FileImportDatabase" label
        /// by virtual dispatch, so an override takes effect without touching the switch.
        /// </summary>
        virtual protected IRibbonUICommand CreateImportDatabaseCommand()
        {
            // ImportDatabaseCommand takes the name first and receives null for its action, and no
            // action factory call is made. The second and third strings given to RibbonUICommand
            // are not the command name, unlike most creators in this factory, where all three
            // repeat it.
            var command = new RibbonUICommand(new ImportDatabaseCommand("FileImportDatabase",
                                                                        ParentFormUIModel,
                                                                        null,
                                                                        RibbonServices,
                                                                        ParentForm),
                                              "FileImportDatabase",
                                              "FileImportSewerGEMSDatabase",
                                              "FileImportSewerGEMSDatabase",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportInRoadsCommand()
        {
            // Action-backed import that fetches its action from its own getter on
            // StormSewerProductActionFactory. Export and import of this format come from two
            // different getters, so changing the export action leaves this entry as it is.
            var command = new RibbonUICommand(new ImportInRoadsCommand(ParentFormUIModel,
                                                                       ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                        .GetImportInRoadsAction(),
                                                                       RibbonServices,
                                                                       ParentForm),
                                              "FileImportInRoads",
                                              "FileImportInRoads",
                                              "FileImportInRoads",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportLandXMLCommand()
        {
            // Calls the generic GetImportLandXMLAction with StormSewerProductLandXMLImport as type
            // argument and false. The import creator two methods below calls the same getter with
            // the same type argument and true. The two ribbon entries therefore differ in that
            // flag and in their command class: "FileImportLandXML" gets false, and the other label
            // gets true.
            var command = new RibbonUICommand(new ImportLandXMLCommand(ParentFormUIModel,
                                                                       ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                        .GetImportLandXMLAction<Syrofen.StormSewerProduct.Support.File.Import.LandXML.StormSewerProductLandXMLImport>(false),
                                                                       RibbonServices,
                                                                       ParentForm),
                                              "FileImportLandXML",
                                              "FileImportLandXML",
                                              "FileImportLandXML",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportFenleLixCommand()
        {
            // Uses GetFenleLixImportAction, whose name puts Import after the format, while the
            // other action-backed import getters here begin with GetImport. Search for both
            // spellings when looking for import actions.
            var command = new RibbonUICommand(new ImportFenleLixCommand(ParentFormUIModel,
                                                                             ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                              .GetFenleLixImportAction(),
                                                                             RibbonServices,
                                                                             ParentForm),
                                              "FileImportFenleLix",
                                              "FileImportFenleLix",
                                              "FileImportFenleLix",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportMXDrainageCommand()
        {
            // Has its own command class and label, but its action is the LandXML import action
            // built with true. Any change to GetImportLandXMLAction or to
            // StormSewerProductLandXMLImport therefore affects both this entry and the LandXML
            // import above.
            var command = new RibbonUICommand(new ImportMXDrainageCommand(ParentFormUIModel,
                                                                          ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                           .GetImportLandXMLAction<Syrofen.StormSewerProduct.Support.File.Import.LandXML.StormSewerProductLandXMLImport>(true),
                                                                          RibbonServices,
                                                                          ParentForm),
                                              "FileImportMXDrainage",
                                              "FileImportMXDrainage",
                                              "FileImportMXDrainage",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateImportSWMM5Command()
        {
            // Passes null as the action, as the database import does, so no action factory lookup
            // runs for this entry; whatever the import does comes from ImportSWMM5Command and the
            // services it is given.
            var command = new RibbonUICommand(new ImportSWMM5Command(ParentFormUIModel,
                                                                     null,
                                                                     RibbonServices,
                                                                     ParentForm),
                                              "FileImportSwmm5",
                                              "FileImportSwmm5",
                                              "FileImportSwmm5",
                                              String.Empty,
                                              String.Empty,
                                              String.Empty);
            command.SetDispatcherElement(RibbonServices.DispatcherElement);
            return command;
        }

        private IRibbonUICommand CreateStormSewerEnergyCostCommand()
        {
            // RibbonActionCommand<bool> built from the form model, the name and the action from
            // GetOpenScenarioEnergyCostAction, fetched while this creator runs. Unlike the file
            // entries it gets no ribbon services and no dispatcher element. It names a small icon
            // ("energycosts") and a large one ("energycost32"), and the two stems differ, so
            // neither can be derived from the other.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                     "AnalysisEnergyCosts",
                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenScenarioEnergyCostAction()),
                                      "AnalysisEnergyCosts",
                                      "AnalysisEnergyCosts",
                                      "AnalysisEnergyCosts",
                                      "Analysis_EnergyCostExtTooltip",
                                      "energycosts",
                                      "energycost32");
        }

        /// <summary>
        /// F6 is the only hotkey bound in this factory; the breaklines command passes
        /// RibbonHotKey.None. Binding F6 to another command built here would give two commands the
        /// same key. The tooltip comes from the Compute_ group of StormSewerRibbonCommandExtendedTooltipKeys even
        /// though the name starts with Analysis.
        /// </summary>
        private IRibbonUICommand CreateComputeHydrologyCommand()
        {
            // RibbonCommand keyed by CommandType.ComputeHydrology with the flag true. It uses the
            // eight-argument RibbonUICommand overload: the name three times, the tooltip constant,
            // the small icon "computehydrology", an empty large icon and then the hotkey.
            return new RibbonUICommand(new RibbonCommand("AnalysisComputeHydrology",
                                                         ParentFormUIModel,
                                                         CommandType.ComputeHydrology,
                                                         true), "AnalysisComputeHydrology", "AnalysisComputeHydrology", "AnalysisComputeHydrology", StormSewerRibbonCommandExtendedTooltipKeys.Compute_ComputeHydrologyExtTooltip, "computehydrology", string.Empty, RibbonHotKey.F6);
        }

        private IRibbonUICommand CreateAlwaysComputeHydrologyCommand()
        {
            // CheckedMenuRibbonUICommand around AlwaysComputeHydrologyCommand, which is built from
            // the form model alone; the inner command gets no CommandType, action or name, which
            // go only to the wrapper. Both icon keys are empty.
            return new CheckedMenuRibbonUICommand(new AlwaysComputeHydrologyCommand(ParentFormUIModel),
                                             "AnalysisAlwaysComputeHydrology",
                                             "AnalysisAlwaysComputeHydrology",
                                             "AnalysisAlwaysComputeHydrology",
                                             StormSewerRibbonCommandExtendedTooltipKeys.Compute_AlwaysComputeHydrologyExtTooltip,
                                             string.Empty,
                                             string.Empty);
        }

        private IRibbonUICommand CreateAlwaysValidateDesignStandardsCommand()
        {
            // Same wrapper as the always-compute toggle, around AlwaysValidateDesignStandards, a
            // class name without the Command suffix. The tooltip constant is from the Tools_ group
            // although the label starts with Analysis.
            return new CheckedMenuRibbonUICommand(new AlwaysValidateDesignStandards(ParentFormUIModel),
                                             "AnalysisAlwaysValidateDesignStandards",
                                             "AnalysisAlwaysValidateDesignStandards",
                                             "AnalysisAlwaysValidateDesignStandards",
                                             StormSewerRibbonCommandExtendedTooltipKeys.Tools_AlwaysValidateDesignStandardsExtTooltip,
                                             string.Empty,
                                             string.Empty);
        }

        private IRibbonUICommand CreateAnalysisToolsCommand()
        {
            // RibbonDropDownOnlyCommand receives only the form model and the name, so this
            // container has no CommandType or action. This call uses the RibbonUICommand overload
            // with one icon key, "more", and no large icon. CreateMoreToolsCommand and
            // CreateDockingViewsCommand pass the same key.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "AnalysisTools"),
                                                                     "AnalysisTools",
                                                                     "AnalysisTools",
                                                                     "AnalysisTools",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.AnalysisToolsExtTooltip,
                                                                     "more");
        }

        private IRibbonUICommand CreateExtremeFlowsMenuCommand()
        {
            // Drop-down container whose small icon key "extremeflows" is also passed by the
            // ComponentsExtremeFlowFactor entry, so the menu and that entry reference one icon
            // key; its large icon is empty.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_ExtremeFlows"),
                                                                     "Analysis_ExtremeFlows",
                                                                     "Analysis_ExtremeFlows",
                                                                     "Analysis_ExtremeFlows",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_ExtremeFlowsExtTooltip,
                                                                     "extremeflows",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateStormDataMenuCommand()
        {
            // One of the few drop-down containers with a large icon ("stormdata32").
            // Analysis_ExtremeFlows, Analysis_Losses, Analysis_Runoff and most other containers
            // here pass string.Empty in that place.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_StormData"),
                                                                     "Analysis_StormData",
                                                                     "Analysis_StormData",
                                                                     "Analysis_StormData",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_StormDataExtTooltip,
                                                                     "stormdata",
                                                                     "stormdata32");
        }

        private IRibbonUICommand CreateLossMenuCommand()
        {
            // Drop-down container with the small icon "losses" and an empty large icon; its
            // tooltip constant is from the Analysis_ group like the other Analysis_ containers.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_Losses"),
                                                                     "Analysis_Losses",
                                                                     "Analysis_Losses",
                                                                     "Analysis_Losses",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_LossesExtTooltip,
                                                                     "losses",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateLoadCenterCommand()
        {
            // Drop-down container that shares the small icon key "loadcontrolcenter" with
            // ToolsSanitaryLoadControlCenter. The large keys differ: "loadcontrolcenter32" here
            // and "controlcenter32" on the control center entry.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_LoadCenter"),
                                                                     "Analysis_LoadCenter",
                                                                     "Analysis_LoadCenter",
                                                                     "Analysis_LoadCenter",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_LoadCenterExtTooltip,
                                                                     "loadcontrolcenter",
                                                                     "loadcontrolcenter32");
        }

        private IRibbonUICommand CreateSanitaryLoadCommand()
        {
            // Keyed by CommandType.UnitSanitaryLoadEditor under the lowercase name, which is the
            // same spelling as the switch label. Its tooltip constant is from the Components_
            // group, and its small icon "loading" is also the key of the Analysis_Loading
            // container.
            return new RibbonUICommand(new RibbonCommand("analysisunitsanitaryload",
                                                             ParentFormUIModel,
                                                             CommandType.UnitSanitaryLoadEditor,
                                                             true),
                                                                  "analysisunitsanitaryload",
                                                                  "analysisunitsanitaryload",
                                                                  "analysisunitsanitaryload",
                                                                  StormSewerRibbonCommandExtendedTooltipKeys.Components_UnitSanitaryLoadsExtTooltip,
                                                                  "loading",
                                                                  string.Empty);
        }

        private IRibbonUICommand CreateSanitaryLoadControlCenterCommand()
        {
            // RibbonActionCommand<bool> whose action comes from
            // GetOpenSanitaryLoadsControlCenterAction. The action is obtained while this creator
            // runs, so each call to CreateCommand for this name asks the action factory again.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                      "ToolsSanitaryLoadControlCenter",
                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSanitaryLoadsControlCenterAction()),
                                                                     "ToolsSanitaryLoadControlCenter",
                                                                     "ToolsSanitaryLoadControlCenter",
                                                                     "ToolsSanitaryLoadControlCenter",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Tools_SanitaryLoadControlCenterExtTooltip,
                                                                     "loadcontrolcenter",
                                                                     "controlcenter32");
        }

        private IRibbonUICommand CreateExtremeFlowFactorCommand()
        {
            // Keyed by CommandType.ExtremeFlowFactorEditor. The setup editor is a separate entry,
            // "ExtremeFlowSetups", keyed by ExtremeFlowFactorSetupEditor, so the two open through
            // different CommandType values.
            return new RibbonUICommand(new RibbonCommand("ComponentsExtremeFlowFactor",
                                                         ParentFormUIModel,
                                                         CommandType.ExtremeFlowFactorEditor,
                                                         true),
                                                                     "ComponentsExtremeFlowFactor",
                                                                     "ComponentsExtremeFlowFactor",
                                                                     "ComponentsExtremeFlowFactor",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_ExtremeFlowsExtTooltip,
                                                                     "extremeflows",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateExtremeFlowSetupsCommand()
        {
            // The label has no Components prefix, unlike the neighbouring component entries, but
            // the switch label and the three name strings here use the same spelling,
            // "ExtremeFlowSetups".
            return new RibbonUICommand(new RibbonCommand("ExtremeFlowSetups",
                                                             ParentFormUIModel,
                                                             CommandType.ExtremeFlowFactorSetupEditor,
                                                             true),
                                                                     "ExtremeFlowSetups",
                                                                     "ExtremeFlowSetups",
                                                                     "ExtremeFlowSetups",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_ExtremeFlowSetupExtTooltip,
                                                                     "extremeflowsetup",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreatePatternSetupsCommand()
        {
            // Keyed by CommandType.PatternSetupEditor. This is separate from the pattern editor
            // that CreatePatternsCommand builds with CommandType.EditPattern.
            return new RibbonUICommand(new RibbonCommand("ComponentsPatternSetups",
                                                             ParentFormUIModel,
                                                             CommandType.PatternSetupEditor,
                                                             true),
                                                                     "ComponentsPatternSetups",
                                                                     "ComponentsPatternSetups",
                                                                     "ComponentsPatternSetups",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_PatternSetupExtTooltip,
                                                                     "patternsetup",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateLogicalControlsCommand()
        {
            // Shares the Components_ControlsExtTooltip constant with AnalysisControlSets, so a
            // change to that tooltip text affects both entries. Its small icon "logicalcontrol" is
            // also the key of the Analysis_Operational container.
            return new RibbonUICommand(new RibbonCommand("ComponentsLogicalControls",
                                                             ParentFormUIModel,
                                                             CommandType.LogicalControls,
                                                             true),
                                                                     "ComponentsLogicalControls",
                                                                     "ComponentsLogicalControls",
                                                                     "ComponentsLogicalControls",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_ControlsExtTooltip,
                                                                     "logicalcontrol",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateMinorLossCommand()
        {
            // Keyed by CommandType.MinorLossCoefficients. The label and icon say minor loss, while
            // the enum value names the coefficients, so searching for one spelling does not find
            // the other.
            return new RibbonUICommand(new RibbonCommand("ComponentsMinorLoss",
                                                             ParentFormUIModel,
                                                             CommandType.MinorLossCoefficients,
                                                             true),
                                                                     "ComponentsMinorLoss",
                                                                     "ComponentsMinorLoss",
                                                                     "ComponentsMinorLoss",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_MinorLossExtTooltip,
                                                                     "minorloss",
                                                                     string.Empty);
        }

        /// <summary>
        /// Most catalog, component and tool entries follow this shape. A RibbonCommand keyed by a
        /// CommandType value with the flag set to true is wrapped in a RibbonUICommand. The name is
        /// repeated three times and followed by a StormSewerRibbonCommandExtendedTooltipKeys tooltip constant and a
        /// small icon key. In every method of this shape the name string appears four times, and
        /// the case label in CreateCommand is a fifth copy; all five stay equal. This entry also
        /// names a large icon, "designconstraints32".
        /// </summary>
        private IRibbonUICommand CreateDefaultDesignConstraintsCommand()
        {
            return new RibbonUICommand(new RibbonCommand("DefaultDesignConstraints",
                                                         ParentFormUIModel,
                                                         CommandType.DefaultDesignConstraints,
                                                         true),
                                                                     "DefaultDesignConstraints",
                                                                     "DefaultDesignConstraints",
                                                                     "DefaultDesignConstraints",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_DesignConstraintsExtTooltip,
                                                                     "designconstraints",
                                                                     "designconstraints32");
        }

        /// <summary>
        /// Built for the "AnalysisCumulativeRainfallCurves" label, with CommandType.CumulativeRainfallCurves. The
        /// "Analysis_StormData" drop-down is a separate command made by CreateStormDataMenuCommand.
        /// </summary>
        private IRibbonUICommand CreateStormDataCommand()
        {
            // The tooltip is Components_StormDataExtTooltip, from the Components_ group, while the
            // Analysis_StormData container uses Analysis_StormDataExtTooltip. The small icon is
            // "rainfallcurve" and there is no large icon.
            return new RibbonUICommand(new RibbonCommand("AnalysisCumulativeRainfallCurves",
                                                             ParentFormUIModel,
                                                             CommandType.CumulativeRainfallCurves,
                                                             true),
                                                                     "AnalysisCumulativeRainfallCurves",
                                                                     "AnalysisCumulativeRainfallCurves",
                                                                     "AnalysisCumulativeRainfallCurves",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_StormDataExtTooltip,
                                                                     "rainfallcurve",
                                                                     string.Empty);
        }

        /// <summary>
        /// Same shape as the storm data command, but with CommandType.GlobalRainfall and its own
        /// tooltip and icon. The two are separate commands and do not share state here.
        /// </summary>
        private IRibbonUICommand CreateGlobalStormDataCommand()
        {
            return new RibbonUICommand(new RibbonCommand("AnalysisHydrologySystemRainfall",
                                                             ParentFormUIModel,
                                                             CommandType.GlobalRainfall,
                                                             true),
                                                                     "AnalysisHydrologySystemRainfall",
                                                                     "AnalysisHydrologySystemRainfall",
                                                                     "AnalysisHydrologySystemRainfall",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_GlobalStormDataExtTooltip,
                                                                     "globalrainfallcurve",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateCatalogsCommand()
        {
            // Drop-down container that passes an empty small icon and "catalogs32" as the large
            // one. It is the only drop-down container in this factory that names a large icon but
            // no small one.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_Catalogs"),
                                                                     "Analysis_Catalogs",
                                                                     "Analysis_Catalogs",
                                                                     "Analysis_Catalogs",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_CatalogsExtTooltip,
                                                                     "",
                                                                     "catalogs32");
        }

        private IRibbonUICommand CreatePipeCatalogCommand()
        {
            // Keyed by CommandType.PipeCatalog, with the tooltip constant
            // Components_ConduitCatalogExtTooltip. The label says pipe while the tooltip key says
            // conduit, so both words are needed to trace this entry.
            return new RibbonUICommand(new RibbonCommand("AnalysisPipeCatalog",
                                                         ParentFormUIModel,
                                                         CommandType.PipeCatalog,
                                                         true),
                                                                     "AnalysisPipeCatalog",
                                                                     "AnalysisPipeCatalog",
                                                                     "AnalysisPipeCatalog",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_ConduitCatalogExtTooltip,
                                                                     "pipecatalog",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateInletsCatalogCommand()
        {
            // Keyed by CommandType.InletEditor. The switch label "ComponentsInlets" leads here,
            // and the word Catalog appears only in the method name and tooltip constant, not in
            // the label or enum value.
            return new RibbonUICommand(new RibbonCommand("ComponentsInlets",
                                                         ParentFormUIModel,
                                                         CommandType.InletEditor,
                                                         true),
                                                                     "ComponentsInlets",
                                                                     "ComponentsInlets",
                                                                     "ComponentsInlets",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_InletCatalogExtTooltip,
                                                                     "inlet",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateGutterCatalogCommand()
        {
            // Keyed by CommandType.GutterCatalog, in the same RibbonCommand shape as the pipe and
            // inlet catalogs, with the small icon "guttercatalog" and no large icon.
            return new RibbonUICommand(new RibbonCommand("ComponentsGutterCatalog",
                                                         ParentFormUIModel,
                                                         CommandType.GutterCatalog,
                                                         true),
                                                                     "ComponentsGutterCatalog",
                                                                     "ComponentsGutterCatalog",
                                                                     "ComponentsGutterCatalog",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_GutterCatalogExtTooltip,
                                                                     "guttercatalog",
                                                                     string.Empty);
        }


        private IRibbonUICommand CreateCulvertInletCoefficientsCommand()
        {
            // The only action command in this factory built with int as its type argument; every
            // other RibbonActionCommand and RibbonBackstageActionCommand here uses bool. The
            // action comes from GetOpenCulvertInletCoefficientEditor. The label starts with
            // "Catalog_", while the tooltip constant is from the Components_ group.
            return new RibbonUICommand(new RibbonActionCommand<int>(ParentFormUIModel,
                                                                    "Catalog_CulvertCatalog",
                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenCulvertInletCoefficientEditor()),
                                                                     "Catalog_CulvertCatalog",
                                                                     "Catalog_CulvertCatalog",
                                                                     "Catalog_CulvertCatalog",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_CulvertCatalogExtTooltip,
                                                                     "culvertcatalog",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateFlowHeadlossCurveCommand()
        {
            // The label has no group prefix. The icon keys "gpvcurve" and "gpvcurve32" do not
            // follow the label, so renaming the label leaves the icons unchanged.
            return new RibbonUICommand(new RibbonCommand("FlowHeadlossCurves",
                                                         ParentFormUIModel,
                                                         CommandType.FlowHeadlossCurves,
                                                         true),
                                                                     "FlowHeadlossCurves",
                                                                     "FlowHeadlossCurves",
                                                                     "FlowHeadlossCurves",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_FlowHeadlosCurvesExtTooltip,
                                                                     "gpvcurve",
                                                                     "gpvcurve32");
        }

        private IRibbonUICommand CreateAnalysisRunoffCommand()
        {
            // Drop-down container with the small icon "runoff" and an empty large icon; like the
            // other containers it carries no CommandType.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_Runoff"),
                                                                     "Analysis_Runoff",
                                                                     "Analysis_Runoff",
                                                                     "Analysis_Runoff",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_RunoffExtTooltip,
                                                                     "runoff",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateLIDControlsCommand()
        {
            // Keyed by CommandType.LIDControls. The label has no group prefix, and the switch
            // label uses the same spelling.
            return new RibbonUICommand(new RibbonCommand("LIDControls",
                                                                ParentFormUIModel,
                                                                CommandType.LIDControls,
                                                                true),
                                                                     "LIDControls",
                                                                     "LIDControls",
                                                                     "LIDControls",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Components_LIDControlsExtTooltip,
                                                                     "lid",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateRTKTablesCommand()
        {
            // Keyed by CommandType.RTKTables. The RTK unit hydrograph entry below is a different
            // CommandType, SWMMRTKUnitHydrograph, with its own label and icon.
            return new RibbonUICommand(new RibbonCommand("AnalysisRTKTables",
                                                             ParentFormUIModel,
                                                             CommandType.RTKTables,
                                                             true),
                                                                    "AnalysisRTKTables",
                                                                    "AnalysisRTKTables",
                                                                    "AnalysisRTKTables",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_RTKTablesExtTooltip,
                                                                    "rtktable",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateSWMMRTKUnitHydrographCommand()
        {
            // Its tooltip constant, Components_SWMMRTKUnitHydrographsExtTooltip, is also passed by
            // CreateUnitHydrographCommand, so both entries look up the same tooltip key.
            return new RibbonUICommand(new RibbonCommand("AnalysisSWMMRTKUnitHydrograph",
                                                             ParentFormUIModel,
                                                             CommandType.SWMMRTKUnitHydrograph,
                                                             true),
                                                                    "AnalysisSWMMRTKUnitHydrograph",
                                                                    "AnalysisSWMMRTKUnitHydrograph",
                                                                    "AnalysisSWMMRTKUnitHydrograph",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_SWMMRTKUnitHydrographsExtTooltip,
                                                                    "rtk_swmm",
                                                                    string.Empty);
        }
        private IRibbonUICommand CreateUnitHydrographCommand()
        {
            // The label "AnalysisUnitHydrograph" maps to CommandType.DimensionlessUnitHydrograph,
            // and the icon key "dimensionlessunithydrograph" follows the enum value rather than
            // the label. The tooltip constant is the one the RTK unit hydrograph entry uses.
            return new RibbonUICommand(new RibbonCommand("AnalysisUnitHydrograph",
                                                             ParentFormUIModel,
                                                             CommandType.DimensionlessUnitHydrograph,
                                                             true),
                                                                    "AnalysisUnitHydrograph",
                                                                    "AnalysisUnitHydrograph",
                                                                    "AnalysisUnitHydrograph",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_SWMMRTKUnitHydrographsExtTooltip,
                                                                    "dimensionlessunithydrograph",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateAnalysisOperationalCommand()
        {
            // Drop-down container whose small icon "logicalcontrol" is shared with the
            // ComponentsLogicalControls entry; the large icon is empty.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_Operational"),
                                                                    "Analysis_Operational",
                                                                    "Analysis_Operational",
                                                                    "Analysis_Operational",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Analysis_OperationalExtTooltip,
                                                                    "logicalcontrol",
                                                                    string.Empty);
        }


        private IRibbonUICommand CreatePumpDefinitionsCommand()
        {
            // The label says definitions while the enum value is CommandType.PumpCurves and the
            // icon key is "pumpcurve". These are independent values, so changing one does not
            // change the others.
            return new RibbonUICommand(new RibbonCommand("ComponentsPumpDefinitions",
                                                          ParentFormUIModel,
                                                          CommandType.PumpCurves,
                                                          true),
                                                                    "ComponentsPumpDefinitions",
                                                                    "ComponentsPumpDefinitions",
                                                                    "ComponentsPumpDefinitions",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_PumpDefinitionsExtTooltip,
                                                                    "pumpcurve",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreatePatternsCommand()
        {
            // Keyed by CommandType.EditPattern, with the small icon "pattern"; the pattern setup
            // editor is a separate entry with PatternSetupEditor.
            return new RibbonUICommand(new RibbonCommand("AnalysisPatterns",
                                                          ParentFormUIModel,
                                                          CommandType.EditPattern,
                                                          true),
                                                                    "AnalysisPatterns",
                                                                    "AnalysisPatterns",
                                                                    "AnalysisPatterns",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_PatternsExtTooltip,
                                                                    "pattern",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateSWMMControlSetsCommand()
        {
            // Keyed by CommandType.ControlSet and shares Components_ControlsExtTooltip with the
            // logical controls entry; its small icon is "controlset".
            return new RibbonUICommand(new RibbonCommand("AnalysisControlSets",
                                                          ParentFormUIModel,
                                                          CommandType.ControlSet,
                                                          true),
                                                                    "AnalysisControlSets",
                                                                    "AnalysisControlSets",
                                                                    "AnalysisControlSets",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_ControlsExtTooltip,
                                                                    "controlset",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateCompositeOutletStructuresCommand()
        {
            // Both the switch key and the command name are
            // "CompositeOutletStructureEditorFormModel", a string shaped like a class name. Here
            // it is only a string, so callers must pass it exactly. The entry names a small and a
            // large icon.
            return new RibbonUICommand(new RibbonCommand("CompositeOutletStructureEditorFormModel",
                                                          ParentFormUIModel,
                                                          CommandType.CompositeOutletStructures,
                                                          true),
                                                                    "CompositeOutletStructureEditorFormModel",
                                                                    "CompositeOutletStructureEditorFormModel",
                                                                    "CompositeOutletStructureEditorFormModel",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_OutletStructuresExtTooltip,
                                                                    "compositeoutletstructure",
                                                                    "compositeoutletstructure32");
        }

        private IRibbonUICommand CreateStormsewerControlsCommand()
        {
            // Drop-down container labelled "Analysis_StormwaterControls". The method name says
            // Stormsewer, so search by the label to find it.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_StormwaterControls"),
                                       "Analysis_StormwaterControls",
                                       "Analysis_StormwaterControls",
                                       "Analysis_StormwaterControls",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Analysis_StormwaterControlsExtTooltip,
                                       "stormwatercontrols",
                                       string.Empty);
        }

        private IRibbonUICommand CreateConduitControlStructuresCommand()
        {
            // Keyed by CommandType.ConduitControlStructures, with the small icon
            // "conduitcontrolstructure" and no large icon.
            return new RibbonUICommand(new RibbonCommand("ComponentsConduitControlStructures",
                                                         ParentFormUIModel,
                                                         CommandType.ConduitControlStructures,
                                                         true),
                                                                    "ComponentsConduitControlStructures",
                                                                    "ComponentsConduitControlStructures",
                                                                    "ComponentsConduitControlStructures",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_ConduitControlStructuresExtTooltip,
                                                                    "conduitcontrolstructure",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateStorageChambersCommand()
        {
            // The tooltip constant ComponentsStorageChambersExtTooltip has no underscore after
            // Components, unlike most Components_ constants used here; use it as spelled.
            return new RibbonUICommand(new RibbonCommand("ComponentsStorageChambers",
                                                         ParentFormUIModel,
                                                         CommandType.StorageChambers,
                                                         true),
                                                                    "ComponentsStorageChambers",
                                                                    "ComponentsStorageChambers",
                                                                    "ComponentsStorageChambers",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.ComponentsStorageChambersExtTooltip,
                                                                    "storagechamber",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateWeirDepthCoefficientTablesCommand()
        {
            // The label "ComponentsWeirDepthCoefficient" maps to CommandType.WeirDepthCoefficient.
            // The method name speaks of tables, which neither the label nor the enum value does.
            return new RibbonUICommand(new RibbonCommand("ComponentsWeirDepthCoefficient",
                                                          ParentFormUIModel,
                                                          CommandType.WeirDepthCoefficient,
                                                          true),
                                                                    "ComponentsWeirDepthCoefficient",
                                                                    "ComponentsWeirDepthCoefficient",
                                                                    "ComponentsWeirDepthCoefficient",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_WeirDepthExtTooltip,
                                                                    "weirdepthcoeff",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateWeirSubmergenceCommand()
        {
            // Keyed by CommandType.WeirSubmergence, with the tooltip from the Components_ group
            // and the small icon "weirsubmergence".
            return new RibbonUICommand(new RibbonCommand("ComponentsWeirSubmergence",
                                                          ParentFormUIModel,
                                                          CommandType.WeirSubmergence,
                                                          true),
                                                                    "ComponentsWeirSubmergence",
                                                                    "ComponentsWeirSubmergence",
                                                                    "ComponentsWeirSubmergence",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_WeirSubmergenceExtTooltip,
                                                                    "weirsubmergence",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateVortexValvesCommand()
        {
            // Keyed by CommandType.VortexValves. The tooltip constant is
            // Components_VortextValvesExtTooltip, and it has to be referenced with that exact
            // spelling.
            return new RibbonUICommand(new RibbonCommand("ComponentsVortexValves",
                                                          ParentFormUIModel,
                                                          CommandType.VortexValves,
                                                          true),
                                                                    "ComponentsVortexValves",
                                                                    "ComponentsVortexValves",
                                                                    "ComponentsVortexValves",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Components_VortextValvesExtTooltip,
                                                                    "vortexvalve",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateSWMMExtensionsCommand()
        {
            // Drop-down container with the small icon "swmmextensions" and an empty large icon.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_SWMMExtensions"),
                                       "Analysis_SWMMExtensions",
                                       "Analysis_SWMMExtensions",
                                       "Analysis_SWMMExtensions",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Analysis_SWMMExtensionsExtTooltip,
                                       "swmmextensions",
                                       string.Empty);
        }

        private IRibbonUICommand CreateClimatologyCommand()
        {
            // Tooltip from the SWMM_ group. The snow pack, aquifer, pollutant, pollutograph and
            // land use entries that follow also use SWMM_ constants, while their labels mix no
            // prefix, buttonText and Analysis.
            return new RibbonUICommand(new RibbonCommand("Climatology",
                                                          ParentFormUIModel,
                                                          CommandType.Climatology,
                                                          true),
                                                                    "Climatology",
                                                                    "Climatology",
                                                                    "Climatology",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_ClimatologyExtTooltip,
                                                                    "climatology",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateSnowPackCommand()
        {
            // The command name, all three label strings and the switch label are
            // "buttonTextSnowPack", keyed by CommandType.SnowPack; the small icon is "snow".
            return new RibbonUICommand(new RibbonCommand("buttonTextSnowPack",
                                                          ParentFormUIModel,
                                                          CommandType.SnowPack,
                                                          true),
                                                                    "buttonTextSnowPack",
                                                                    "buttonTextSnowPack",
                                                                    "buttonTextSnowPack",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_SnowpackExtTooltip,
                                                                    "snow",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateAquifersCommand()
        {
            // Keyed by CommandType.Aquifers under the label "AnalysisAquifers", with a SWMM_
            // tooltip constant and the small icon "aquifer".
            return new RibbonUICommand(new RibbonCommand("AnalysisAquifers",
                                                          ParentFormUIModel,
                                                          CommandType.Aquifers,
                                                          true),
                                                                    "AnalysisAquifers",
                                                                    "AnalysisAquifers",
                                                                    "AnalysisAquifers",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_AquifersExtTooltip,
                                                                    "aquifer",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreatePollutantsCommand()
        {
            // Keyed by CommandType.Pollutants. The pollutograph entry below is a separate
            // CommandType, Pollutograph, so the two open different editors through the base
            // command machinery.
            return new RibbonUICommand(new RibbonCommand("AnalysisPollutants",
                                                          ParentFormUIModel,
                                                          CommandType.Pollutants,
                                                          true),
                                                                    "AnalysisPollutants",
                                                                    "AnalysisPollutants",
                                                                    "AnalysisPollutants",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_PollutantsExtTooltip,
                                                                    "pollutant",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreatePollutographsCommand()
        {
            // Keyed by CommandType.Pollutograph (singular), while the label is plural,
            // "AnalysisPollutographs".
            return new RibbonUICommand(new RibbonCommand("AnalysisPollutographs",
                                                          ParentFormUIModel,
                                                          CommandType.Pollutograph,
                                                          true),
                                                                    "AnalysisPollutographs",
                                                                    "AnalysisPollutographs",
                                                                    "AnalysisPollutographs",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_PollutographsExtTooltip,
                                                                    "pollutograph",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateLandUsesCommand()
        {
            // Keyed by CommandType.LandUse. The label "AnalysisLandUse" is singular, and the
            // method name and tooltip constant say LandUses.
            return new RibbonUICommand(new RibbonCommand("AnalysisLandUse",
                                                          ParentFormUIModel,
                                                          CommandType.LandUse,
                                                          true),
                                                                    "AnalysisLandUse",
                                                                    "AnalysisLandUse",
                                                                    "AnalysisLandUse",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.SWMM_LandUsesExtTooltip,
                                                                    "landuse",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateSCADASignalCommand()
        {
            // Keyed by CommandType.ScadaSignal, written in mixed case, while the SCADA connect
            // entry uses CommandType.SCADAConnect. The enum members are spelled differently, so
            // copy them exactly.
            return new RibbonUICommand(new RibbonCommand("ComponentsSCADASignal",
                                                          ParentFormUIModel,
                                                          CommandType.ScadaSignal,
                                                          true),
                                       "ComponentsSCADASignal",
                                       "ComponentsSCADASignal",
                                       "ComponentsSCADASignal",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Components_SCADASignalsExtTooltip,
                                       "scadasignal",
                                       string.Empty);
        }

        private IRibbonUICommand CreateCriticalStormAnalysisCommand()
        {
            // RibbonActionCommand<bool> whose action comes from
            // GetOpenCriticalStormSummaryTableAction. The small icon key has an explicit 16
            // suffix, "criticalstormanalysis16", unlike most small keys here, and the tooltip
            // constant puts the underscore before ExtTooltip.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                     "Analysis_CriticalStorm",
                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                      .GetOpenCriticalStormSummaryTableAction()),
                                       "Analysis_CriticalStorm",
                                       "Analysis_CriticalStorm",
                                       "Analysis_CriticalStorm",
                                       StormSewerRibbonCommandExtendedTooltipKeys.AnalysisCriticalStorm_ExtTooltip,
                                       "criticalstormanalysis16",
                                       string.Empty);
        }

        private IRibbonUICommand CreateOtherStormCommand()
        {
            // ToggleButtonRibbonUICommand takes the inherited LayoutCommands collection first,
            // then a drop-down-only command. CreateOtherPressureCommand and CreateLayoutCommand
            // pass the same collection, so all three toggles are handed one shared group. Both
            // other-storm and other-pressure use the icon keys "otherstormpressure" and
            // "otherstormpressure32".
            return new ToggleButtonRibbonUICommand(LayoutCommands, new RibbonDropDownOnlyCommand(ParentFormUIModel, "Layout_OtherStorm"),
                                                               "Layout_OtherStorm",
                                                               "Layout_OtherStorm",
                                                               "Layout_OtherStorm",
                                                               StormSewerRibbonCommandExtendedTooltipKeys.Layout_OtherStormExtTooltip,
                                                               "otherstormpressure",
                                                               "otherstormpressure32");
        }

        private IRibbonUICommand CreateOtherPressureCommand()
        {
            // Same construction as the other-storm toggle, differing only in the drop-down name
            // "Layout_OtherPressure" and its tooltip constant. It shares both icon keys and the
            // LayoutCommands collection with that toggle.
            return new ToggleButtonRibbonUICommand(LayoutCommands, new RibbonDropDownOnlyCommand(ParentFormUIModel, "Layout_OtherPressure"),
                                                               "Layout_OtherPressure",
                                                               "Layout_OtherPressure",
                                                               "Layout_OtherPressure",
                                                               StormSewerRibbonCommandExtendedTooltipKeys.Layout_OtherPressureExtTooltip,
                                                               "otherstormpressure",
                                                               "otherstormpressure32");
        }

        private IRibbonUICommand CreateLayoutCommand()
        {
            // Casts ParentFormUIModel to GraphicalParentFormUIModelBase to reach
            // LayoutController.DrawingToolManager. The cast is explicit, so a form model of
            // another type throws InvalidCastException when this entry is built. The inner
            // DrawingToolCommand is named "PaletteConduit" and carries
            // FeatureTrackingGUIDs.ToolsLayoutConduit and the inherited DrawingControlDelegate. It
            // joins the same LayoutCommands collection as the other-storm and other-pressure
            // toggles.
            return new Syrofen.Drawing.UI.Integration.Support.Commands.Drawing.DrawingToolToggleButtonRibbonUICommand(((Syrofen.Drawing.Control.Application.GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController
                                                                                          .DrawingToolManager,
                                                                                      LayoutCommands,
                                                                                      new Syrofen.Drawing.UI.Integration.Support.Commands.Drawing.DrawingToolCommand(ParentFormUIModel,
                                                                                                             "PaletteConduit",
                                                                                                             FeatureTrackingGUIDs.ToolsLayoutConduit,
                                                                                                             DrawingControlDelegate),
                                                                                      "PaletteLayout",
                                                                                      "PaletteLayout",
                                                                                      "PaletteLayout",
                                                                                      StormSewerRibbonCommandExtendedTooltipKeys.PaletteLayout_ExtTooltip,
                                                                                      "layout",
                                                                                      "layout32");
        }

        /// <summary>
        /// The four flags go straight to GetUpdateConduitDescriptionsAction. The action is built
        /// with them while this method runs, so they cannot change for a command that already
        /// exists. The only caller here, the "ComponentsLibraryUpdater" case, passes true for each
        /// one.
        /// </summary>
        private IRibbonUICommand CreateUpdateConduitDescriptionsCommand(
            bool showProgress,
            bool showResults,
            bool overrideFilter,
            bool refresh)
        {
            // Builds the action with the flags as given, wraps it in RibbonActionCommand<bool>
            // under "ComponentsLibraryUpdater" and adds the Manage_ tooltip constant plus the
            // small and large icons "updateconduitdescriptions" and "updateconduitdescriptions32".
            // The explicit this qualifiers read the same inherited ParentFormUIModel as elsewhere.
            return new RibbonUICommand(
               new RibbonActionCommand<bool>(
                  this.ParentFormUIModel,
                  "ComponentsLibraryUpdater",
                  this
                     .ParentFormUIModel
                     .ApplicationModel
                     .GetActionFactory<StormSewerProductActionFactory>()
                  .GetUpdateConduitDescriptionsAction(showProgress,
                     showResults,
                     overrideFilter,
                     refresh)),
               "ComponentsLibraryUpdater",
               "ComponentsLibraryUpdater",
               "ComponentsLibraryUpdater",
               StormSewerRibbonCommandExtendedTooltipKeys
               .Manage_UpdateConduitDescriptionsExtTooltip,
               "updateconduitdescriptions",
               "updateconduitdescriptions32");
        }

        private IRibbonUICommand CreateMoreToolsCommand()
        {
            // Drop-down container using the one-icon overload with "more", the same key as the
            // AnalysisTools container; the tooltip constant is from the Tools_ group.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "ToolsMore"),
                                       "ToolsMore",
                                       "ToolsMore",
                                       "ToolsMore",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Tools_MoreExtTooltip,
                                       "more");
        }

        private IRibbonUICommand CreateLoadingCommand()
        {
            // Drop-down container with both icon keys, "loading" and "loading32". The small key is
            // also passed by the unit sanitary load entry.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Analysis_Loading"),
                                                                     "Analysis_Loading",
                                                                     "Analysis_Loading",
                                                                     "Analysis_Loading",
                                                                     StormSewerRibbonCommandExtendedTooltipKeys.Analysis_LoadingExtTooltip,
                                                                     "loading",
                                                                     "loading32");
        }

        /// <summary>
        /// Cast to StormSewerActionFactory, with the same build-time InvalidCastException rule as
        /// the load control center. The tooltip key is a literal,
        /// "Tools_InflowControlCenterExtTooltip", not a StormSewerRibbonCommandExtendedTooltipKeys constant.
        /// </summary>
        private IRibbonUICommand CreateInflowControlCenterCommand()
        {
            // RibbonActionCommand<bool> whose action comes from
            // GetOpenSanitaryInflowControlCenterAction on StormSewerProductActionFactory, obtained
            // through GetActionFactory in the same way as the sanitary load control center. Only a
            // small icon, "inflowcontrolcenter", is given.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                      "ToolsSanitaryInflowControlCenter",
                                                                     ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenSanitaryInflowControlCenterAction()),
                                                                     "ToolsSanitaryInflowControlCenter",
                                                                     "ToolsSanitaryInflowControlCenter",
                                                                     "ToolsSanitaryInflowControlCenter",
                                                                     "Tools_InflowControlCenterExtTooltip",
                                                                     "inflowcontrolcenter",
                                                                     string.Empty);
        }

        /// <summary>
        /// SCADAConnectSewer, ToolsPondMaker and ToolsHydraulicReviewer give their tooltip keys as
        /// literals rather than StormSewerRibbonCommandExtendedTooltipKeys constants, so a misspelling in any of them
        /// compiles.
        /// </summary>
        private IRibbonUICommand CreateSCADAConnectSewerCommand()
        {
            // Keyed by CommandType.SCADAConnect, with the literal tooltip key
            // "SCADAConnectSewerExtTooltip" and both icons, "controlroom" and "controlroom32". The
            // icon stem does not follow the label.
            return new RibbonUICommand(new RibbonCommand("SCADAConnectSewer",
                                                          ParentFormUIModel,
                                                          CommandType.SCADAConnect,
                                                          true),
                                                                    "SCADAConnectSewer",
                                                                    "SCADAConnectSewer",
                                                                    "SCADAConnectSewer",
                                                                    "SCADAConnectSewerExtTooltip",
                                                                    "controlroom",
                                                                    "controlroom32");
        }

        private IRibbonUICommand CreatePondMakerCommand()
        {
            // Keyed by CommandType.PondMaker with the literal tooltip key
            // "ToolsPondMakerExtTooltip", formed by adding ExtTooltip to the label, and the small
            // icon "pondmaker".
            return new RibbonUICommand(new RibbonCommand("ToolsPondMaker",
                                                          ParentFormUIModel,
                                                          CommandType.PondMaker,
                                                          true),
                                                                    "ToolsPondMaker",
                                                                    "ToolsPondMaker",
                                                                    "ToolsPondMaker",
                                                                    "ToolsPondMakerExtTooltip",
                                                                    "pondmaker",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateHydraulicReviewerCommand()
        {
            // Keyed by CommandType.HydraulicReviewer with the literal tooltip key
            // "ToolsHydraulicReviewerExtTooltip". The small icon is "hydraulicreview", which drops
            // the final "er" of the label.
            return new RibbonUICommand(new RibbonCommand("ToolsHydraulicReviewer",
                                                          ParentFormUIModel,
                                                          CommandType.HydraulicReviewer,
                                                          true),
                                                                    "ToolsHydraulicReviewer",
                                                                    "ToolsHydraulicReviewer",
                                                                    "ToolsHydraulicReviewer",
                                                                    "ToolsHydraulicReviewerExtTooltip",
                                                                    "hydraulicreview",
                                                                    string.Empty);
        }

        /// <summary>
        /// Built under the name "ToolsInterpolation" with CommandType.InterpolationTool. The
        /// name and the CommandType are independent, so renaming one does not rename the other.
        /// </summary>
        private IRibbonUICommand CreateElementInferencingCommand()
        {
            // The tooltip constant is Tools_ElementPropertyInferencingExtTooltip and the icon key
            // is "interpolate". The entry is thus known by three different words (interpolation,
            // inferencing, interpolate) in one call.
            return new RibbonUICommand(new RibbonCommand("ToolsInterpolation",
                                                          ParentFormUIModel,
                                                          CommandType.InterpolationTool,
                                                          true),
                                                                    "ToolsInterpolation",
                                                                    "ToolsInterpolation",
                                                                    "ToolsInterpolation",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Tools_ElementPropertyInferencingExtTooltip,
                                                                    "interpolate",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateAssignTapsToLinksCommand()
        {
            // Keyed by CommandType.AssignTapsToLinksTool, with the label "ToolsAssignTapsToLinks",
            // a Tools_ tooltip constant and the small icon "assigntapstolinks".
            return new RibbonUICommand(new RibbonCommand("ToolsAssignTapsToLinks",
                                                         ParentFormUIModel,
                                                         CommandType.AssignTapsToLinksTool,
                                                         true),
                                                             "ToolsAssignTapsToLinks",
                                                             "ToolsAssignTapsToLinks",
                                                             "ToolsAssignTapsToLinks",
                                                             StormSewerRibbonCommandExtendedTooltipKeys.Tools_AssignTapsToLinksExtTooltip,
                                                             "assigntapstolinks",
                                                             string.Empty);
        }

        private IRibbonUICommand Create2DModelingCommand()
        {
            // Drop-down container for the 2D group with both icon keys, "mesh2d16" and "mesh2d32".
            // The small key carries the 16 suffix, and CreateMeshOptions reuses it. Its tooltip
            // constant ends in Tooltip rather than ExtTooltip, as do the other 2D constants.
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(this.ParentFormUIModel, "Tools_2DModeling"),
                                       "Tools_2DModeling",
                                       "Tools_2DModeling",
                                       "Tools_2DModeling",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DModelingTooltip,
                                       "mesh2d16",
                                       "mesh2d32");
        }

        private IRibbonUICommand Create2DMeshOptionsCommand()
        {
            // Keyed by CommandType.Mesh2DGenerationOptions. It uses the one-icon overload with
            // "mesh2d16", the same key as the 2D modeling container.
            return new RibbonUICommand(new RibbonCommand("Tools_2DMeshOptions",
                                                         ParentFormUIModel,
                                                         CommandType.Mesh2DGenerationOptions,
                                                         true),
                                                            "Tools_2DMeshOptions",
                                                            "Tools_2DMeshOptions",
                                                            "Tools_2DMeshOptions",
                                                            StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DMeshOptionsTooltip,
                                                            "mesh2d16");
        }

        private IRibbonUICommand Create2DMeshRoughnessZonesCommand()
        {
            // Keyed by CommandType.Mesh2DRoughnessZones. Its one icon key, "selectbypolygon",
            // names a selection action rather than the entry.
            return new RibbonUICommand(new RibbonCommand("Tools_2DMeshRoughnessZones",
                                                         ParentFormUIModel,
                                                         CommandType.Mesh2DRoughnessZones,
                                                         true),
                                                            "Tools_2DMeshRoughnessZones",
                                                            "Tools_2DMeshRoughnessZones",
                                                            "Tools_2DMeshRoughnessZones",
                                                            StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DMeshRoughnessZonesTooltip,
                                                            "selectbypolygon");
        }

        private IRibbonUICommand Create2DColorCodingOptionsCommand()
        {
            // Keyed by CommandType.Mesh2DColorCodingOptions, with the one-icon overload and the
            // key "colorcodingramp".
            return new RibbonUICommand(new RibbonCommand("Tools_2DColorCodingOptions",
                                                         ParentFormUIModel,
                                                         CommandType.Mesh2DColorCodingOptions,
                                                         true),
                                                            "Tools_2DColorCodingOptions",
                                                            "Tools_2DColorCodingOptions",
                                                            "Tools_2DColorCodingOptions",
                                                            StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DColorCodingOptionsTooltip,
                                                            "colorcodingramp");
        }

        private IRibbonUICommand Create2DBreaklinesCommand()
        {
            // The only entry here built on OpenDockingViewCommand, given
            // DockingManagerType.Breaklines and FeatureTrackingGUIDs.ToolsBreaklines instead of a
            // CommandType. RibbonHotKey is written with its full namespace, and None is passed
            // explicitly after the empty large icon.
            return new RibbonUICommand(new Syrofen.Drawing.UI.Integration.Support.Commands.View.OpenDockingViewCommand(ParentFormUIModel, DockingManagerType.Breaklines, FeatureTrackingGUIDs.ToolsBreaklines),
                                       "Tools_2DBreaklines",
                                       "Tools_2DBreaklines",
                                       "Tools_2DBreaklines",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DBreaklinesTooltip,
                                       "line",
                                       string.Empty,
                                       Syrofen.Framework.UI.Integration.RibbonHotKey.None);
        }

        /// <summary>
        /// Public, unlike the other creators, so code outside the switch can build the depth
        /// results toggle directly; each call still returns a new CheckedMenuRibbonUICommand around
        /// a new View2DMeshDepthResultsCommand. It passes one empty icon key.
        /// </summary>
        public IRibbonUICommand CreateView2DMeshDepthResultsCommand()
        {
            return new CheckedMenuRibbonUICommand(new View2DMeshDepthResultsCommand(ParentFormUIModel),
                                             "Tools_View2DMeshDepthResults",
                                             "Tools_View2DMeshDepthResults",
                                             "Tools_View2DMeshDepthResults",
                                             StormSewerRibbonCommandExtendedTooltipKeys.Tools_View2DMeshDepthResultsTooltip,
                                             string.Empty);
        }

        private IRibbonUICommand Create1D2DLinksCommand()
        {
            // Keyed by CommandType.Create1D2DLinks, whose label is "Tools_2DLink1D2DConnections".
            // The single icon key is "externaltool".
            return new RibbonUICommand(new RibbonCommand("Tools_2DLink1D2DConnections",
                                                         ParentFormUIModel,
                                                         CommandType.Create1D2DLinks,
                                                         true),
                                                            "Tools_2DLink1D2DConnections",
                                                            "Tools_2DLink1D2DConnections",
                                                            "Tools_2DLink1D2DConnections",
                                                            StormSewerRibbonCommandExtendedTooltipKeys.Tools_2DLink1D2DConnectionsTooltip,
                                                            "externaltool");
        }

        /// <summary>
        /// Wraps a NullCommand under the caller's name. The name is also the first label string,
        /// while the next two are fixed to "Layout_OtherStorm", so different names share those two
        /// labels and both icon keys.
        /// </summary>
        private IRibbonUICommand CreateFlexTablesOtherStormCommand(string name)
        {
            return new RibbonUICommand(new NullCommand(ParentFormUIModel, name),
                                                               name,
                                                               "Layout_OtherStorm",
                                                               "Layout_OtherStorm",
                                                               StormSewerRibbonCommandExtendedTooltipKeys.Layout_OtherPressureExtTooltip,
                                                               "otherstormpressure",
                                                               "otherstormpressure32");
        }

        /// <summary>
        /// Same as the other-storm variant above, with the two fixed label strings set to
        /// "Layout_OtherPressure". The name parameter is again both the NullCommand's name and the
        /// first label.
        /// </summary>
        private IRibbonUICommand CreateFlexTablesOtherPressureCommand(string name)
        {
            return new RibbonUICommand(new NullCommand(ParentFormUIModel, name),
                                                               name,
                                                               "Layout_OtherPressure",
                                                               "Layout_OtherPressure",
                                                               StormSewerRibbonCommandExtendedTooltipKeys.Layout_OtherPressureExtTooltip,
                                                               "otherstormpressure",
                                                               "otherstormpressure32");
        }

        private IRibbonUICommand CreateDOTReportCommand()
        {
            // Keyed by CommandType.DOTReport, with a Report_ tooltip constant and the small icon
            // "dotreport".
            return new RibbonUICommand(new RibbonCommand("DOTReport",
                                                          ParentFormUIModel,
                                                          CommandType.DOTReport,
                                                          true),
                                                                    "DOTReport",
                                                                    "DOTReport",
                                                                    "DOTReport",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Report_DOTReportExtTooltip,
                                                                    "dotreport",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateCombinedPipeNodeTableCommand()
        {
            // The label "CombinedPipeNodeTable" maps to CommandType.ConduitCombinedPipeNodeTable,
            // whose enum name adds a Conduit prefix. It shares the icon "flextable" with most
            // report entries.
            return new RibbonUICommand(new RibbonCommand("CombinedPipeNodeTable",
                                                          ParentFormUIModel,
                                                          CommandType.ConduitCombinedPipeNodeTable,
                                                          true),
                                                                    "CombinedPipeNodeTable",
                                                                    "CombinedPipeNodeTable",
                                                                    "CombinedPipeNodeTable",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Report_CombinedPipeNodeTableExtTooltip,
                                                                    "flextable",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateNetworkElementsTableCommand()
        {
            // The label "NetworkElementsTable" maps to CommandType.ConduitNetworkElementsTable,
            // again with the Conduit prefix only on the enum value.
            return new RibbonUICommand(new RibbonCommand("NetworkElementsTable",
                                                          ParentFormUIModel,
                                                          CommandType.ConduitNetworkElementsTable,
                                                          true),
                                                                    "NetworkElementsTable",
                                                                    "NetworkElementsTable",
                                                                    "NetworkElementsTable",
                                                                    StormSewerRibbonCommandExtendedTooltipKeys.Report_NetworkElementsTableExtTooltip,
                                                                    "flextable",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateHec22ReportCommand()
        {
            // Drop-down container whose tooltip key is the literal "Report_Hec22ExtTooltip". The
            // Hec22TableAReport entry passes the same literal, so both look up one key. Its icon
            // is "report", while the AASHTO container uses "flextable".
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Report_Hec22"),
                                                                     "Report_Hec22",
                                                                     "Report_Hec22",
                                                                     "Report_Hec22",
                                                                     "Report_Hec22ExtTooltip",
                                                                     "report",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateHec22TableAReportCommand()
        {
            // Keyed by CommandType.ConduitHec22TableA, sharing the literal tooltip key
            // "Report_Hec22ExtTooltip" with the Report_Hec22 container and the icon "flextable"
            // with the table reports.
            return new RibbonUICommand(new RibbonCommand("Hec22TableAReport",
                                                             ParentFormUIModel,
                                                             CommandType.ConduitHec22TableA,
                                                             true),
                                                                    "Hec22TableAReport",
                                                                    "Hec22TableAReport",
                                                                    "Hec22TableAReport",
                                                                    "Report_Hec22ExtTooltip",
                                                                    "flextable",
                                                                    string.Empty);
        }

        private IRibbonUICommand CreateHeadlossHec22DetailedCommand()
        {
            // Calls GetOpenHeadlossHec22ReportAction with HecReportIndex.Detailed; the summary
            // entry below calls the same getter with HecReportIndex.Summary. For example,
            // "ReportHeadlossHec22Summary" resolves to
            // GetOpenHeadlossHec22ReportAction(HecReportIndex.Summary). The index is fixed when
            // the action is built.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                        "ReportHeadlossHec22Detailed",
                                                                        ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossHec22ReportAction(
                                                                        StormSewerProductActionFactory.HecReportIndex.Detailed)),
                                       "ReportHeadlossHec22Detailed",
                                       "ReportHeadlossHec22Detailed",
                                       "ReportHeadlossHec22Detailed",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossHec22DetailedExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        private IRibbonUICommand CreateHeadlossHec22SummaryCommand()
        {
            // Same getter as the detailed entry with HecReportIndex.Summary. The two entries
            // differ only in that index, their name strings and their tooltip constants.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                        "ReportHeadlossHec22Summary",
                                                                        ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossHec22ReportAction(
                                                                        StormSewerProductActionFactory.HecReportIndex.Summary)),
                                       "ReportHeadlossHec22Summary",
                                       "ReportHeadlossHec22Summary",
                                       "ReportHeadlossHec22Summary",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossHec22SummaryExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        private IRibbonUICommand CreateHeadlossHec22ThirdEditionDetailedCommand()
        {
            // The third-edition reports use their own getter,
            // GetOpenHeadlossHec22ThirdEditionReportAction, but the same HecReportIndex enum.
            // Detailed here, Summary in the next entry.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                        "ReportHeadlossHec22ThirdEditionDetailed",
                                                                        ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossHec22ThirdEditionReportAction(
                                                                        StormSewerProductActionFactory.HecReportIndex.Detailed)),
                                       "ReportHeadlossHec22ThirdEditionDetailed",
                                       "ReportHeadlossHec22ThirdEditionDetailed",
                                       "ReportHeadlossHec22ThirdEditionDetailed",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossHec22ThirdEditionDetailedExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        private IRibbonUICommand CreateHeadlossHec22ThirdEditionSummaryCommand()
        {
            // Third-edition getter with HecReportIndex.Summary. The tooltip constant is specific
            // to the third-edition summary and shared with no other entry.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                        "ReportHeadlossHec22ThirdEditionSummary",
                                                                        ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossHec22ThirdEditionReportAction(
                                                                        StormSewerProductActionFactory.HecReportIndex.Summary)),
                                       "ReportHeadlossHec22ThirdEditionSummary",
                                       "ReportHeadlossHec22ThirdEditionSummary",
                                       "ReportHeadlossHec22ThirdEditionSummary",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossHec22ThirdEditionSummaryExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        private IRibbonUICommand CreateAASHTOReportCommand()
        {
            // Drop-down container whose tooltip key is the literal "Report_AASHTOExtTooltip" and
            // whose small icon is "flextable", unlike the Report_Hec22 container's "report".
            return new RibbonUICommand(new RibbonDropDownOnlyCommand(ParentFormUIModel, "Report_AASHTO"),
                                                                     "Report_AASHTO",
                                                                     "Report_AASHTO",
                                                                     "Report_AASHTO",
                                                                     "Report_AASHTOExtTooltip",
                                                                     "flextable",
                                                                     string.Empty);
        }

        private IRibbonUICommand CreateHeadlossAASHTODetailedCommand()
        {
            // Calls GetOpenHeadlossAASHTOReportAction with AASHTOReportIndex.Detailed. This index
            // enum is separate from HecReportIndex, so the Hec22 index values cannot be passed
            // here.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                         "ReportHeadlossAASHTODetailed",
                                                                         ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossAASHTOReportAction(
                                                                        StormSewerProductActionFactory.AASHTOReportIndex.Detailed)),
                                       "ReportHeadlossAASHTODetailed",
                                       "ReportHeadlossAASHTODetailed",
                                       "ReportHeadlossAASHTODetailed",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossAASHTODetailedExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        private IRibbonUICommand CreateHeadlossAASHTOSummaryCommand()
        {
            // Same getter as the AASHTO detailed entry with AASHTOReportIndex.Summary, its own
            // name and its own tooltip constant.
            return new RibbonUICommand(new RibbonActionCommand<bool>(ParentFormUIModel,
                                                                         "ReportHeadlossAASHTOSummary",
                                                                         ParentFormUIModel.ApplicationModel.GetActionFactory<StormSewerProductActionFactory>()
                                                                                                      .GetOpenHeadlossAASHTOReportAction(
                                                                        StormSewerProductActionFactory.AASHTOReportIndex.Summary)),
                                       "ReportHeadlossAASHTOSummary",
                                       "ReportHeadlossAASHTOSummary",
                                       "ReportHeadlossAASHTOSummary",
                                       StormSewerRibbonCommandExtendedTooltipKeys.Report_ReportHeadlossAASHTOSummaryExtTooltip,
                                       "flextable",
                                       string.Empty);
        }

        /// <summary>
        /// Overrides the base hook for the docking views entry with a MoreViewsCommand named
        /// "ViewMoreViews". Unlike every other entry here, its tooltip constant comes from the
        /// drawing library's RibbonCommandExtendedTooltipKeys, not from
        /// StormSewerRibbonCommandExtendedTooltipKeys. It uses the one-icon overload with "more".
        /// </summary>
        protected override IRibbonUICommand CreateDockingViewsCommand()
        {
            return new RibbonUICommand(new Syrofen.Drawing.UI.Integration.Support.Commands.View.MoreViewsCommand(ParentFormUIModel),
                       "ViewMoreViews",
                       "ViewMoreViews",
                       "ViewMoreViews",
                       Syrofen.Drawing.UI.Integration.RibbonCommandExtendedTooltipKeys.View_DockingWindowsExtTooltip,
                       "more");
        }

        #endregion
    }
}
