/*
 * Collects the string IDs of ribbon buttons, quick access items, selection palette entries,
 * drawing palette tools and their menu items as public const fields on a struct that has no
 * instance state, so callers reach them through the type name and never need an instance. Each
 * value is a compile-time constant, so the C# compiler copies it into every assembly that reads
 * it, and a changed value reaches already-built callers only after they are rebuilt. Every value
 * but one spells its own field name exactly, so nameof(FileNew) equals FileNew. Section headings
 * group the IDs by tab or palette, but a prefix does not always match the heading it sits under.
 */
using System;

namespace Syrofen.Drawing.UI.Integration
{
	/// <summary>
	/// Contains command IDs for standard StormBase commands
	/// </summary>
	public struct RibbonButtonNames
	{
		// File 
		public const string FileNew = "FileNew";
		/// <summary>
		/// Each command that also sits on the quick access toolbar gets a second constant with the
		/// QuickAccess suffix; FileNew and FileNewQuickAccess are different strings, so a
		/// comparison against FileNew does not match FileNewQuickAccess.
		/// </summary>
		public const string FileNewQuickAccess = "FileNewQuickAccess";
		public const string FileOpen = "FileOpen";
		public const string FileOpenQuickAccess = "FileOpenQuickAccess";
		public const string FileClose = "FileClose";
		public const string FileCloseQuickAccess = "FileCloseQuickAccess";
		public const string FileCloseAll = "FileCloseAll";
		public const string FileCloseAllQuickAccess = "FileCloseAllQuickAccess";
		public const string FileSave = "FileSave";
		public const string FileSaveQuickAccess = "FileSaveQuickAccess";
		public const string FileSaveAs = "FileSaveAs";
		/// <summary>
		/// FileSaveAs and FileSaveAll have no QuickAccess twin, unlike the five commands above
		/// them.
		/// </summary>
		public const string FileSaveAll = "FileSaveAll";
		public const string FileUpdateServerCopy = "FileUpdateServerCopy";
		public const string FileSaveToPackageFile = "FileSaveToPackageFile";

		/// <summary>
		/// FileImport and FileExport each head their own sub-items, yet nothing in the values ties
		/// a child such as FileImportSubmodels to its parent; the relation lives only in the shared
		/// text prefix and in the layout.
		/// </summary>
		public const string FileImport = "FileImport";
		public const string FileImportSubmodels = "FileImportSubmodels";

		public const string FileExport = "FileExport";
		public const string FileExportDXF = "FileExportDXF";
		public const string FileExportSubmodels = "FileExportSubmodels";
		public const string FileExportPublishIModel = "FileExportPublishIModel";
		public const string FileExportPublishMapIModel = "FileExportPublishMapIModel";

		public const string FileExportTables = "FileExportTables";

		public const string FileMisc = "FileMisc";

		/// <summary>
		/// FileSeed is followed by its two entries in the same way FileRepositoryManagement is
		/// followed by its create and update entries; this parent-then-children order is kept only
		/// by placement.
		/// </summary>
		public const string FileSeed = "FileSeed";
		public const string FileNewFromSeed = "FileNewFromSeed";
		public const string FileSaveToSeed = "FileSaveToSeed";

		public const string FileRepositoryManagement = "FileRepositoryManagement";
		public const string FileCreateRepository = "FileCreateRepository";
		public const string FileUpdateRepository = "FileUpdateRepository";

		/// <summary>
		/// Printing uses seven IDs: setup, then preview and print, each of the last two with a
		/// FitToPage and a Scaled form, for example FilePrintPreviewScaled beside FilePrintScaled.
		/// </summary>
		public const string FilePrintSetup = "FilePrintSetup";
		public const string FilePrintPreview = "FilePrintPreview";
		public const string FilePrintPreviewFitToPage = "FilePrintPreviewFitToPage";
		public const string FilePrintPreviewScaled = "FilePrintPreviewScaled";
		public const string FilePrint = "FilePrint";
		public const string FilePrintFitToPage = "FilePrintFitToPage";
		public const string FilePrintScaled = "FilePrintScaled";

		public const string FileProperties = "FileProperties";

		/// <summary>
		/// These four values start with Open rather than File, so a test for the File prefix skips
		/// them even though they sit in this group.
		/// </summary>
		public const string OpenFileLocation = "OpenFileLocation";
		public const string OpenProgramDataLocation = "OpenProgramDataLocation";
		public const string OpenWorkingFolder = "OpenWorkingFolder";
		public const string OpenUserSettingsLocation = "OpenUserSettingsLocation";

		public const string FileExit = "FileExit";


		// Edit 
		public const string EditUndo = "EditUndo";
		public const string EditRedo = "EditRedo";
		public const string EditDelete = "EditDelete";

		/// <summary>
		/// The polygon, element and attribute selection commands have Short forms near the end of
		/// the struct; each pair is two separate IDs.
		/// </summary>
		public const string EditSelectByPolygon = "EditSelectByPolygon";
		public const string EditSelectAll = "EditSelectAll";
		public const string EditSelectionInvert = "EditSelectionInvert";
		public const string EditSelectByElement = "EditSelectByElement";
		public const string EditClearSelection = "EditClearSelection";
		public const string EditClearHighlight = "EditClearHighlight";
		public const string EditFindElement = "EditFindElement";

		// Palette - Select By Element - Main	
		public const string SBEPalettePressurePipe = "SBEPalettePressurePipe";
		/// <summary>
		/// One constant per element kind for the select-by-element palette; the SBA block further
		/// down covers the same element kinds plus one Short entry, and nothing derives one block
		/// from the other, so a new element kind needs a constant written into each.
		/// </summary>
		public const string SBEPaletteLateralLink = "SBEPaletteLateralLink";
		public const string SBEPalettePressureJunction = "SBEPalettePressureJunction";
		public const string SBEPaletteCustomerNode = "SBEPaletteCustomerNode";
		public const string SBEPaletteScadaElement = "SBEPaletteScadaElement";
		public const string SBEPaletteTapNode = "SBEPaletteTapNode";
		public const string SBEPalettePump = "SBEPalettePump";
		public const string SBEPaletteVariableSpeedPumpBattery = "SBEPaletteVariableSpeedPumpBattery";
		public const string SBEPalettePumpStation = "SBEPalettePumpStation";
		public const string SBEPaletteIsolationValve = "SBEPaletteIsolationValve";
		public const string SBEPaletteAirValve = "SBEPaletteAirValve";
		public const string SBEPaletteHydrant = "SBEPaletteHydrant";
		public const string SBEPaletteTank = "SBEPaletteTank";
		public const string SBEPaletteReservoir = "SBEPaletteReservoir";
		public const string SBEPalettePressureReducingValve = "SBEPalettePressureReducingValve";
		public const string SBEPalettePressureSustainingValve = "SBEPalettePressureSustainingValve";
		public const string SBEPalettePressureBreakerValve = "SBEPalettePressureBreakerValve";
		public const string SBEPaletteFlowControlValve = "SBEPaletteFlowControlValve";
		public const string SBEPaletteThrottleControlValve = "SBEPaletteThrottleControlValve";
		public const string SBEPaletteGeneralPurposeValve = "SBEPaletteGeneralPurposeValve";
		public const string SBEPaletteSpotElevation = "SBEPaletteSpotElevation";
		public const string SBEPaletteTurbine = "SBEPaletteTurbine";
		public const string SBEPalettePeriodic = "SBEPalettePeriodic";
		public const string SBEPaletteHydropneumaticTank = "SBEPaletteHydropneumaticTank";
		public const string SBEPaletteSavSrv = "SBEPaletteSavSrv";
		public const string SBEPaletteHammerCheckValve = "SBEPaletteHammerCheckValve";
		public const string SBEPaletteRuptureDisk = "SBEPaletteRuptureDisk";
		public const string SBEPaletteDischargeToAtmosphere = "SBEPaletteDischargeToAtmosphere";
		public const string SBEPaletteOrificeBetweenPipes = "SBEPaletteOrificeBetweenPipes";
		public const string SBEPaletteValveWithLinearAreaChange = "SBEPaletteValveWithLinearAreaChange";
		public const string SBEPaletteSurgeTank = "SBEPaletteSurgeTank";
		public const string SBEPaletteConduit = "SBEPaletteConduit";
		public const string SBEPaletteChannel = "SBEPaletteChannel";
		public const string SBEPaletteGutter = "SBEPaletteGutter";
		public const string SBEPaletteCatchBasin = "SBEPaletteCatchBasin";
		public const string SBEPaletteManhole = "SBEPaletteManhole";
		public const string SBEPaletteJunctionChamber = "SBEPaletteJunctionChamber";
		public const string SBEPalettePropertyConnection = "SBEPalettePropertyConnection";
		public const string SBEPaletteHeadwall = "SBEPaletteHeadwall";
		public const string SBEPaletteCrossSectionNode = "SBEPaletteCrossSectionNode";
		public const string SBEPalettePondOutletStructure = "SBEPalettePondOutletStructure";
		public const string SBEPaletteOutfall = "SBEPaletteOutfall";
		public const string SBEPaletteWetWell = "SBEPaletteWetWell";
		public const string SBEPaletteLID = "SBEPaletteLID";
		public const string SBEPaletteCatchment = "SBEPaletteCatchment";
		public const string SBEPalettePond = "SBEPalettePond";

		// Palette - Select By Element - Other	
		public const string EditSelectByElementOtherStorm = "EditSelectByElementOtherStorm";
		/// <summary>
		/// The two Other entries use the EditSelectByElement prefix rather than SBE, so they share
		/// text with EditSelectByElement but never equal it; the attribute section repeats the
		/// pair, listed in the opposite order.
		/// </summary>
		public const string EditSelectByElementOtherPressure = "EditSelectByElementOtherPressure";

        /// <summary>
        /// SBEPalettePondRoute has no SBA-prefixed partner; the matching place in the
        /// select-by-attribute section holds PalettePondRoute2 instead.
        /// </summary>
        public const string SBEPalettePondRoute = "SBEPalettePondRoute";

		/// <summary>
		/// GasRegulationValve appears only in the SBE and SBA lists; neither the Palette nor the
		/// MenuItemPalette block near the end has a constant for it.
		/// </summary>
		public const string SBEPaletteGasRegulationValve = "SBEPaletteGasRegulationValve";

		// Palette - Select By Attribute - Main
		public const string EditSelectByAttribute = "EditSelectByAttribute";

		public const string SBAPalettePressurePipe = "SBAPalettePressurePipe";
		public const string SBAPaletteLateralLink = "SBAPaletteLateralLink";
		public const string SBAPalettePressureJunction = "SBAPalettePressureJunction";
		public const string SBAPaletteScadaElement = "SBAPaletteScadaElement";
		public const string SBAPaletteTapNode = "SBAPaletteTapNode";
		public const string SBAPaletteIsolationValve = "SBAPaletteIsolationValve";
		public const string SBAPaletteAirValve = "SBAPaletteAirValve";
		public const string SBAPaletteHydrant = "SBAPaletteHydrant";
		public const string SBAPaletteTank = "SBAPaletteTank";
		public const string SBAPaletteReservoir = "SBAPaletteReservoir";
		/// <summary>
		/// CustomerNode comes after Reservoir here but right after PressureJunction in the SBE
		/// block, so the two lists do not line up by position.
		/// </summary>
		public const string SBAPaletteCustomerNode = "SBAPaletteCustomerNode";
		public const string SBAPalettePressureReducingValve = "SBAPalettePressureReducingValve";
		public const string SBAPalettePressureSustainingValve = "SBAPalettePressureSustainingValve";
		public const string SBAPalettePressureBreakerValve = "SBAPalettePressureBreakerValve";
		public const string SBAPaletteFlowControlValve = "SBAPaletteFlowControlValve";
		public const string SBAPaletteThrottleControlValve = "SBAPaletteThrottleControlValve";
		public const string SBAPaletteGeneralPurposeValve = "SBAPaletteGeneralPurposeValve";
		public const string SBAPaletteSpotElevation = "SBAPaletteSpotElevation";
		public const string SBAPaletteTurbine = "SBAPaletteTurbine";
		public const string SBAPalettePeriodic = "SBAPalettePeriodic";
		public const string SBAPaletteHydropneumaticTank = "SBAPaletteHydropneumaticTank";
		public const string SBAPaletteSavSrv = "SBAPaletteSavSrv";
		public const string SBAPaletteHammerCheckValve = "SBAPaletteHammerCheckValve";
		public const string SBAPaletteRuptureDisk = "SBAPaletteRuptureDisk";
		public const string SBAPaletteDischargeToAtmosphere = "SBAPaletteDischargeToAtmosphere";
		public const string SBAPaletteOrificeBetweenPipes = "SBAPaletteOrificeBetweenPipes";
		public const string SBAPaletteValveWithLinearAreaChange = "SBAPaletteValveWithLinearAreaChange";
		public const string SBAPaletteSurgeTank = "SBAPaletteSurgeTank";
		public const string SBAPaletteConduit = "SBAPaletteConduit";
		public const string SBAPaletteChannel = "SBAPaletteChannel";
		public const string SBAPaletteGutter = "SBAPaletteGutter";
		public const string SBAPaletteCatchBasin = "SBAPaletteCatchBasin";
		public const string SBAPaletteManhole = "SBAPaletteManhole";
		public const string SBAPaletteJunctionChamber = "SBAPaletteJunctionChamber";
		public const string SBAPalettePropertyConnection = "SBAPalettePropertyConnection";
		public const string SBAPaletteHeadwall = "SBAPaletteHeadwall";
		public const string SBAPaletteCrossSectionNode = "SBAPaletteCrossSectionNode";
		public const string SBAPalettePondOutletStructure = "SBAPalettePondOutletStructure";
		/// <summary>
		/// The Short form of the pond outlet structure exists only in this block; the SBE block has
		/// just SBEPalettePondOutletStructure.
		/// </summary>
		public const string SBAPalettePondOutletStructureShort = "SBAPalettePondOutletStructureShort";
		public const string SBAPaletteOutfall = "SBAPaletteOutfall";
		public const string SBAPaletteWetWell = "SBAPaletteWetWell";
		/// <summary>
		/// These three pump entries sit after WetWell here, while the SBE block places them right
		/// after TapNode.
		/// </summary>
		public const string SBAPalettePump = "SBAPalettePump";
		public const string SBAPaletteVariableSpeedPumpBattery = "SBAPaletteVariableSpeedPumpBattery";
		public const string SBAPalettePumpStation = "SBAPalettePumpStation";

		public const string SBAPaletteLID = "SBAPaletteLID";
		public const string SBAPaletteCatchment = "SBAPaletteCatchment";
		public const string SBAPalettePond = "SBAPalettePond";

		// Palette - Select By Attribute - Other	
		public const string EditSelectByAttributeOtherPressure = "EditSelectByAttributeOtherPressure";
		public const string EditSelectByAttributeOtherStorm = "EditSelectByAttributeOtherStorm";

        /// <summary>
        /// The value spells the field name in full, so the trailing 2 is part of the ID and a
        /// lookup must include it.
        /// </summary>
        public const string PalettePondRoute2 = "PalettePondRoute2";

		public const string SBAPaletteGasRegulationValve = "SBAPaletteGasRegulationValve";

		// Analysis Tab
		public const string AnalysisPostCalculationProcessor = "AnalysisPostCalculationProcessor";
		/// <summary>
		/// Several Analysis commands come in families whose members differ only by a Split, Menu,
		/// ComboBox or Short suffix or a Home_ or Analysis_ prefix; every member is its own ID, and
		/// a check against one never matches the others.
		/// </summary>
		public const string AnalysisComputeCenter = "AnalysisComputeCenter";
		public const string AnalysisScenarios = "AnalysisScenarios";
		/// <summary>
		/// Home_AnalysisScenariosSplit and AnalysisScenariosSplit differ only in the Home_ prefix;
		/// with Home_ScenariosSplit and Analysis_ScenariosSplit further down there are four
		/// distinct scenario split IDs.
		/// </summary>
		public const string Home_AnalysisScenariosSplit = "Home_AnalysisScenariosSplit";
		public const string AnalysisScenariosSplit = "AnalysisScenariosSplit";
		public const string Home_AnalysisScenariosComboBox = "Home_AnalysisScenariosComboBox";
		public const string AnalysisScenariosComboBox = "AnalysisScenariosComboBox";
		public const string AnalysisAlternatives = "AnalysisAlternatives";
		public const string AnalysisCalculationOptions = "AnalysisCalculationOptions";
		public const string AnalysisStatistics = "AnalysisStatistics";
		public const string AnalysisBatchCompute = "AnalysisBatchCompute";
		public const string AnalysisTotalizingFlowMeters = "AnalysisTotalizingFlowMeters";
		public const string AnalysisSystemHeadCurve = "AnalysisSystemHeadCurve";
		public const string AnalysisCalculationSummary = "AnalysisCalculationSummary";
		/// <summary>
		/// CalculationSummary, EPSResultsBrowser and UserNotifications each carry a Short twin on
		/// the next line; the Short form of AnalysisCalculationOptions sits apart, near the end of
		/// the struct.
		/// </summary>
		public const string AnalysisCalculationSummaryShort = "AnalysisCalculationSummaryShort";
		public const string AnalysisEPSResultsBrowser = "AnalysisEPSResultsBrowser";
		public const string AnalysisEPSResultsBrowserShort = "AnalysisEPSResultsBrowserShort";
		public const string AnalysisUserNotifications = "AnalysisUserNotifications";
		public const string AnalysisUserNotificationsShort = "AnalysisUserNotificationsShort";
		public const string AnalysisValidate = "AnalysisValidate";
		public const string AnalysisValidateSplit = "AnalysisValidateSplit";
		/// <summary>
		/// AnalysisValidateSplit and Analysis_ValidateSplit differ by one underscore, and ordinal
		/// string equality makes "AnalysisValidateSplit" == "Analysis_ValidateSplit" false, so a
		/// dropped underscore names the other ID.
		/// </summary>
		public const string Analysis_ValidateSplit = "Analysis_ValidateSplit";
		public const string AnalysisValidateDesignStandards = "AnalysisValidateDesignStandards";
		public const string AnalysisValidateMenu = "AnalysisValidateMenu";
		public const string AnalysisCompute = "AnalysisCompute";
		public const string AnalysisComputeSplit = "AnalysisComputeSplit";
		public const string AnalysisComputeMenu = "AnalysisComputeMenu";
		public const string AnalysisComputeHydrology = "AnalysisComputeHydrology";
		/// <summary>
		/// The Analysis_ prefix is followed by the word Analysis again, and that doubled word is
		/// part of the value, unlike Analysis_ValidateSplit above.
		/// </summary>
		public const string Analysis_AnalysisComputeSplit = "Analysis_AnalysisComputeSplit";

		// View Tab
		public const string ComponentsEngineeringLibrary = "ComponentsEngineeringLibrary";
		/// <summary>
		/// This field's value is ComponentsTimeSeriesFieldData rather than its own name, and the
		/// field of that name near the end holds the same text; both fields are one ID, so using
		/// both as case labels in one switch fails to compile as a duplicate label, and the two
		/// cannot be told apart at run time.
		/// </summary>
		public const string TimeSeriesFieldData = "ComponentsTimeSeriesFieldData";
		public const string ViewElementSymbology = "ViewElementSymbology";
		public const string ViewBackgroundLayers = "ViewBackgroundLayers";
		public const string ViewNetworkNavigator = "ViewNetworkNavigator";
		public const string ViewNetworkNavigatorShort = "ViewNetworkNavigatorShort";
		public const string ViewSelectionSets = "ViewSelectionSets";
		public const string ViewQueries = "ViewQueries";
		public const string ViewPrototypes = "ViewPrototypes";
		public const string ViewFlexTables = "ViewFlexTables";
		/// <summary>
		/// ViewFlexTables has a Split form and an Analysis_ form; View_Results_FlexTables near the
		/// end is a fourth, separate flex table ID.
		/// </summary>
		public const string ViewFlexTablesSplit = "ViewFlexTablesSplit";
		public const string Analysis_ViewFlexTables = "Analysis_ViewFlexTables";
		/// <summary>
		/// ElementTable is the one value in this group without a View prefix.
		/// </summary>
		public const string ElementTable = "ElementTable";
		public const string ViewGraphs = "ViewGraphs";
		public const string ViewQuickGraph = "ViewQuickGraph";
		public const string ViewProfiles = "ViewProfiles";
		public const string ViewContours = "ViewContours";
		public const string ViewDTM = "ViewDTM";
		public const string ViewNamedViews = "ViewNamedViews";
		public const string ViewAerialView = "ViewAerialView";
		public const string ViewProperties = "ViewProperties";
		public const string ViewCustomizations = "ViewCustomizations";
		public const string ViewAutoRefresh = "ViewAutoRefresh";
		/// <summary>
		/// Refresh drawing has five IDs in all: this one, its Split form,
		/// Analysis_ViewRefreshDrawing, ViewRefreshDrawingShort under the Tools heading and
		/// View_DrawingViews_Refresh near the end.
		/// </summary>
		public const string ViewRefreshDrawing = "ViewRefreshDrawing";
		public const string ViewRefreshDrawingSplit = "ViewRefreshDrawingSplit";
		public const string Analysis_ViewRefreshDrawing = "Analysis_ViewRefreshDrawing";
		public const string ViewDockingWindows = "ViewDockingWindows";
		public const string ViewMoreViews = "ViewMoreViews";
		public const string ViewZoom = "ViewZoom";
		/// <summary>
		/// ViewZoomExtentsSplit, ViewZoomExtents and ViewExtents are three distinct values;
		/// ViewExtents lacks the Zoom word, so a prefix test on ViewZoom misses it.
		/// </summary>
		public const string ViewZoomExtentsSplit = "ViewZoomExtentsSplit";
		public const string ViewZoomExtents = "ViewZoomExtents";
		public const string ViewExtents = "ViewExtents";
		public const string ViewZoomWindow = "ViewZoomWindow";
		/// <summary>
		/// ViewZoomInOut precedes its two members, ViewZoomIn and ViewZoomOut, just as
		/// ViewZoomNextPrevious precedes ViewZoomPrevious and ViewZoomNext further down.
		/// </summary>
		public const string ViewZoomInOut = "ViewZoomInOut";
		public const string ViewZoomIn = "ViewZoomIn";
		public const string ViewZoomOut = "ViewZoomOut";
		public const string ViewZoomRealtime = "ViewZoomRealtime";
		public const string ViewZoomCenter = "ViewZoomCenter";
		public const string ViewZoomSelection = "ViewZoomSelection";
		public const string ViewZoomSettings = "ViewZoomSettings";
		public const string ViewShowZoomToolbar = "ViewShowZoomToolbar";	
		public const string ViewZoomNextPrevious = "ViewZoomNextPrevious";
		public const string ViewZoomPrevious = "ViewZoomPrevious";
		public const string ViewZoomNext = "ViewZoomNext";
		public const string ViewPan = "ViewPan";

		// Tools Tab
		public const string ToolsResetDocking = "ToolsResetDocking";	
		/// <summary>
		/// These three Short IDs pair with ViewElementSymbology, ViewBackgroundLayers and
		/// ViewRefreshDrawing in the View group, although they are placed under the Tools heading.
		/// </summary>
		public const string ViewElementSymbologyShort = "ViewElementSymbologyShort";
		public const string ViewBackgroundLayersShort = "ViewBackgroundLayersShort";
		public const string ViewRefreshDrawingShort = "ViewRefreshDrawingShort";
		/// <summary>
		/// Analysis_SelectTool and Analysis_ZoomTools carry the Analysis_ prefix yet sit among
		/// Tools entries; their grouping here is positional only.
		/// </summary>
		public const string Analysis_SelectTool = "Analysis_SelectTool";
		public const string Analysis_ZoomTools = "Analysis_ZoomTools";
		/// <summary>
		/// ActiveTopologySelection and ThiessenPolygon each have a Short twin directly after them,
		/// following the same pattern as the Analysis group.
		/// </summary>
		public const string ToolsActiveTopologySelection = "ToolsActiveTopologySelection";
		public const string ToolsActiveTopologySelectionShort = "ToolsActiveTopologySelectionShort";
		public const string ToolsModelBuilder = "ToolsModelBuilder";
		public const string ToolsLoadBuilder = "ToolsLoadBuilder";
		public const string ToolsThiessenPolygon = "ToolsThiessenPolygon";
		public const string ToolsThiessenPolygonShort = "ToolsThiessenPolygonShort";
		public const string ToolsDesignStandards = "ToolsDesignStandards";
		/// <summary>
		/// ToolsDesignStandardsValidate and AnalysisValidateDesignStandards use the same words in a
		/// different order under different prefixes, so the two values never compare equal.
		/// </summary>
		public const string ToolsDesignStandardsValidate = "ToolsDesignStandardsValidate";
		public const string ToolsStickyObjects = "ToolsStickyObjects";
		public const string ToolsUDX = "ToolsUDX";	
		public const string ToolsTRex = "ToolsTRex";	

		public const string ToolsBatchSplitPipeTool = "ToolsBatchSplitPipeTool";
		public const string ToolsBatchMorphNodes = "ToolsBatchMorphNodes";
		/// <summary>
		/// ToolsBatchMorph and ToolsBatchMorphNodes are separate IDs, but a StartsWith test on
		/// "ToolsBatchMorph" matches both.
		/// </summary>
		public const string ToolsBatchMorph = "ToolsBatchMorph";

		/// <summary>
		/// ToolsDatabaseUtilities is followed by its three entries; as elsewhere, the parent-child
		/// link exists only in layout.
		/// </summary>
		public const string ToolsDatabaseUtilities = "ToolsDatabaseUtilities";
		public const string ToolsCompactDatabase = "ToolsCompactDatabase";
		public const string ToolsSynchronizeDrawing = "ToolsSynchronizeDrawing";
		public const string ToolsUpdateDatabaseCaches = "ToolsUpdateDatabaseCaches";

		/// <summary>
		/// These two values differ only in From versus To, so the single word decides which of the
		/// two IDs is meant.
		/// </summary>
		public const string ToolsCopyCalculationFilesFromProjectDirectory = "ToolsCopyCalculationFilesFromProjectDirectory";
		public const string ToolsCopyCalculationFilesToProjectDirectory = "ToolsCopyCalculationFilesToProjectDirectory";

		public const string ToolsLayout = "ToolsLayout";

		public const string ToolsExternalTools = "ToolsExternalTools";
		/// <summary>
		/// ToolsExternalTools and ToolsExternalTool differ by a final s, so each must be spelled
		/// exactly to match.
		/// </summary>
		public const string ToolsExternalTool = "ToolsExternalTool";
		public const string ToolsExternalToolsCustomize = "ToolsExternalToolsCustomize";

		public const string ToolsOptions = "ToolsOptions";
		public const string ToolsHydraulicReviewer = "ToolsHydraulicReviewer";
		public const string ToolsScenarioComparison = "ToolsScenarioComparison";
		public const string ToolsBranchLabeling = "ToolsBranchLabeling";
		/// <summary>
		/// PaletteSelectSplit sits in the Tools group, while its plain form, PaletteSelect, is in
		/// the Palette block near the end.
		/// </summary>
		public const string PaletteSelectSplit = "PaletteSelectSplit";

		// Tools - GIS ID Management
		public const string ToolsGISIDCenter = "ToolsGISIDCenter";
		/// <summary>
		/// The GIS ID center is followed by three related entries: the IDs table, the deleted IDs
		/// table and a drop-down.
		/// </summary>
		public const string ToolsGISIDsTable = "ToolsGISIDsTable";
		public const string ToolsDeletedGISIDsTable = "ToolsDeletedGISIDsTable";
		public const string ToolsGISIDDropDown = "ToolsGISIDDropDown";

		// Tools - Change Log
		public const string ToolsChangeLog = "ToolsChangeLog";
		/// <summary>
		/// The change log has a plain and a Split ID; the three track-changes entries after them
		/// are separate IDs with no shared parent value.
		/// </summary>
		public const string ToolsChangeLogSplit = "ToolsChangeLogSplit";
		public const string ToolsTrackChanges = "ToolsTrackChanges";
		public const string ToolsDefaultChangeTracking = "ToolsDefaultChangeTracking";
		public const string ToolsTrackChangesLock = "ToolsTrackChangesLock";

		// Tools - Subnetwork Viewer
		public const string ToolsSubnetworkViewer = "ToolsSubnetworkViewer";

		// Reports Tab
		public const string ReportTables = "ReportTables";
		public const string ReportBySelection = "ReportBySelection";
		public const string ReportScenarioSummary = "ReportScenarioSummary";
		public const string ReportProjectInventory = "ReportProjectInventory";
		public const string ReportXMLGenerated = "ReportXMLGenerated";
		public const string ReportOptions = "ReportOptions";

		public const string ReportPressurePipeInventory = "ReportPressurePipeInventory";
		/// <summary>
		/// The Conduit form differs from ReportPressurePipeInventory only by the inserted word, and
		/// the two exist side by side as separate IDs.
		/// </summary>
		public const string ReportConduitPressurePipeInventory = "ReportConduitPressurePipeInventory";

		// Project Wise Tab
		public const string CONNECTAssociateProjectMenu = "CONNECTAssociateProjectMenu";
		/// <summary>
		/// All five IDs in this group begin with CONNECT and end with Menu; CONNECTAdvisor further
		/// down shares the prefix but not the suffix.
		/// </summary>
		public const string CONNECTDisassociateProjectMenu = "CONNECTDisassociateProjectMenu";
		public const string CONNECTPersonalPortalMenu = "CONNECTPersonalPortalMenu";
		public const string CONNECTProjectPortalMenu = "CONNECTProjectPortalMenu";
		public const string CONNECTProjectOptionsMenu = "CONNECTProjectOptionsMenu";

		// Help Tab
		public const string HelpProductHelp = "HelpProductHelp";
		public const string HelpQuickStartLessons = "HelpQuickStartLessons";
		public const string HelpWelcomeDialog = "HelpWelcomeDialog";
		public const string HelpCheckForUpdates = "HelpCheckForUpdates";
		public const string HelpTraining = "HelpTraining";
		public const string HelpProfessionalServices = "HelpProfessionalServices";
		public const string HelpOnlineSupport = "HelpOnlineSupport";
		public const string HelpDiscussionGroups = "HelpDiscussionGroups";
		/// <summary>
		/// ViewRSSFeeds carries a View prefix but is listed under the Help heading, so here
		/// placement and prefix do not agree.
		/// </summary>
		public const string ViewRSSFeeds = "ViewRSSFeeds";
		public const string HelpBentleyCom = "HelpBentleyCom";
		public const string HelpLicenseManagement = "HelpLicenseManagement";
		public const string HelpAboutProduct = "HelpAboutProduct";

		/// <summary>
		/// From here to CONNECTAdvisor the entries have no group heading; most are Short or
		/// alternate forms of IDs declared earlier, and the rest stand on their own.
		/// </summary>
		public const string EditSelectByAttributeShort = "EditSelectByAttributeShort";
		public const string EditSelectByElementShort = "EditSelectByElementShort";
		public const string EditSelectByPolygonShort = "EditSelectByPolygonShort";
		public const string View_Results_FlexTables = "View_Results_FlexTables";
		public const string View_DrawingViews_Refresh = "View_DrawingViews_Refresh";
		/// <summary>
		/// None of the six Long entries has a counterpart without the Long suffix in this struct,
		/// so the suffix is part of the only ID for each.
		/// </summary>
		public const string PRVLong = "PRVLong";
		public const string PSVLong = "PSVLong";
		public const string PBVLong = "PBVLong";
		public const string FCVLong = "FCVLong";
		public const string GPVLong = "GPVLong";
		public const string TCVLong = "TCVLong";

		public const string Home_ScenariosSplit = "Home_ScenariosSplit";
		/// <summary>
		/// AnalysisCalculationOptionsShort is the Short twin of AnalysisCalculationOptions in the
		/// Analysis group, placed here instead of beside it.
		/// </summary>
		public const string AnalysisCalculationOptionsShort = "AnalysisCalculationOptionsShort";
		public const string Analysis_ScenariosSplit = "Analysis_ScenariosSplit";

		// Added to Overrrides pallete to support CONNECT Advisor integration
		public const string CONNECTAdvisor = "CONNECTAdvisor";

		// Palette - the drawing tools, and their element-table menu items (as the window names them)
		public const string PaletteAirValve = "PaletteAirValve";
		/// <summary>
		/// The Palette block is kept in ordinal order, where uppercase letters sort before
		/// lowercase, which is why PaletteLID comes before PaletteLateralLink; the MenuItemPalette
		/// block below follows the same order.
		/// </summary>
		public const string PaletteCatchBasin = "PaletteCatchBasin";
		public const string PaletteCatchment = "PaletteCatchment";
		public const string PaletteChannel = "PaletteChannel";
		public const string PaletteConduit = "PaletteConduit";
		public const string PaletteCrossSectionNode = "PaletteCrossSectionNode";
		public const string PaletteCustomerNode = "PaletteCustomerNode";
		public const string PaletteDischargeToAtmosphere = "PaletteDischargeToAtmosphere";
		public const string PaletteFlowControlValve = "PaletteFlowControlValve";
		public const string PaletteGeneralPurposeValve = "PaletteGeneralPurposeValve";
		public const string PaletteGutter = "PaletteGutter";
		public const string PaletteHammerCheckValve = "PaletteHammerCheckValve";
		public const string PaletteHeadwall = "PaletteHeadwall";
		public const string PaletteHydrant = "PaletteHydrant";
		public const string PaletteHydropneumaticTank = "PaletteHydropneumaticTank";
		public const string PaletteIsolationValve = "PaletteIsolationValve";
		public const string PaletteJunctionChamber = "PaletteJunctionChamber";
		public const string PaletteLID = "PaletteLID";
		public const string PaletteLateralLink = "PaletteLateralLink";
		/// <summary>
		/// The three Layout entries, the three NonDomainElements entries and PaletteSelect have no
		/// MenuItemPalette counterpart; every other Palette entry has one with the same suffix.
		/// </summary>
		public const string PaletteLayoutLinks = "PaletteLayoutLinks";
		public const string PaletteLayoutNodes = "PaletteLayoutNodes";
		public const string PaletteLayoutPolygons = "PaletteLayoutPolygons";
		public const string PaletteManhole = "PaletteManhole";
		public const string PaletteNonDomainElementsBorder = "PaletteNonDomainElementsBorder";
		public const string PaletteNonDomainElementsLine = "PaletteNonDomainElementsLine";
		public const string PaletteNonDomainElementsText = "PaletteNonDomainElementsText";
		public const string PaletteOrificeBetweenPipes = "PaletteOrificeBetweenPipes";
		public const string PaletteOutfall = "PaletteOutfall";
		public const string PalettePeriodic = "PalettePeriodic";
		public const string PalettePond = "PalettePond";
		public const string PalettePondOutletStructure = "PalettePondOutletStructure";
		public const string PalettePressureBreakerValve = "PalettePressureBreakerValve";
		public const string PalettePressureJunction = "PalettePressureJunction";
		public const string PalettePressurePipe = "PalettePressurePipe";
		public const string PalettePressureReducingValve = "PalettePressureReducingValve";
		public const string PalettePressureSustainingValve = "PalettePressureSustainingValve";
		public const string PalettePropertyConnection = "PalettePropertyConnection";
		public const string PalettePump = "PalettePump";
		public const string PalettePumpStation = "PalettePumpStation";
		public const string PaletteReservoir = "PaletteReservoir";
		public const string PaletteRuptureDisk = "PaletteRuptureDisk";
		public const string PaletteSavSrv = "PaletteSavSrv";
		public const string PaletteScadaElement = "PaletteScadaElement";
		public const string PaletteSelect = "PaletteSelect";
		public const string PaletteSpotElevation = "PaletteSpotElevation";
		public const string PaletteSurgeTank = "PaletteSurgeTank";
		public const string PaletteTank = "PaletteTank";
		public const string PaletteTapNode = "PaletteTapNode";
		public const string PaletteThrottleControlValve = "PaletteThrottleControlValve";
		public const string PaletteTurbine = "PaletteTurbine";
		public const string PaletteValveWithLinearAreaChange = "PaletteValveWithLinearAreaChange";
		public const string PaletteVariableSpeedPumpBattery = "PaletteVariableSpeedPumpBattery";
		public const string PaletteWetWell = "PaletteWetWell";
		/// <summary>
		/// Each MenuItemPalette value is the matching Palette value with MenuItem in front, so
		/// PaletteTank pairs with MenuItemPaletteTank; the pairing exists only because both are
		/// written out, and adding a palette tool above does not create its menu item constant.
		/// </summary>
		public const string MenuItemPaletteAirValve = "MenuItemPaletteAirValve";
		public const string MenuItemPaletteCatchBasin = "MenuItemPaletteCatchBasin";
		public const string MenuItemPaletteCatchment = "MenuItemPaletteCatchment";
		public const string MenuItemPaletteChannel = "MenuItemPaletteChannel";
		public const string MenuItemPaletteConduit = "MenuItemPaletteConduit";
		public const string MenuItemPaletteCrossSectionNode = "MenuItemPaletteCrossSectionNode";
		public const string MenuItemPaletteCustomerNode = "MenuItemPaletteCustomerNode";
		public const string MenuItemPaletteDischargeToAtmosphere = "MenuItemPaletteDischargeToAtmosphere";
		public const string MenuItemPaletteFlowControlValve = "MenuItemPaletteFlowControlValve";
		public const string MenuItemPaletteGeneralPurposeValve = "MenuItemPaletteGeneralPurposeValve";
		public const string MenuItemPaletteGutter = "MenuItemPaletteGutter";
		public const string MenuItemPaletteHammerCheckValve = "MenuItemPaletteHammerCheckValve";
		public const string MenuItemPaletteHeadwall = "MenuItemPaletteHeadwall";
		public const string MenuItemPaletteHydrant = "MenuItemPaletteHydrant";
		public const string MenuItemPaletteHydropneumaticTank = "MenuItemPaletteHydropneumaticTank";
		public const string MenuItemPaletteIsolationValve = "MenuItemPaletteIsolationValve";
		public const string MenuItemPaletteJunctionChamber = "MenuItemPaletteJunctionChamber";
		public const string MenuItemPaletteLID = "MenuItemPaletteLID";
		public const string MenuItemPaletteLateralLink = "MenuItemPaletteLateralLink";
		public const string MenuItemPaletteManhole = "MenuItemPaletteManhole";
		public const string MenuItemPaletteOrificeBetweenPipes = "MenuItemPaletteOrificeBetweenPipes";
		public const string MenuItemPaletteOutfall = "MenuItemPaletteOutfall";
		public const string MenuItemPalettePeriodic = "MenuItemPalettePeriodic";
		public const string MenuItemPalettePond = "MenuItemPalettePond";
		public const string MenuItemPalettePondOutletStructure = "MenuItemPalettePondOutletStructure";
		public const string MenuItemPalettePressureBreakerValve = "MenuItemPalettePressureBreakerValve";
		public const string MenuItemPalettePressureJunction = "MenuItemPalettePressureJunction";
		public const string MenuItemPalettePressurePipe = "MenuItemPalettePressurePipe";
		public const string MenuItemPalettePressureReducingValve = "MenuItemPalettePressureReducingValve";
		public const string MenuItemPalettePressureSustainingValve = "MenuItemPalettePressureSustainingValve";
		public const string MenuItemPalettePropertyConnection = "MenuItemPalettePropertyConnection";
		public const string MenuItemPalettePump = "MenuItemPalettePump";
		public const string MenuItemPalettePumpStation = "MenuItemPalettePumpStation";
		public const string MenuItemPaletteReservoir = "MenuItemPaletteReservoir";
		public const string MenuItemPaletteRuptureDisk = "MenuItemPaletteRuptureDisk";
		public const string MenuItemPaletteSavSrv = "MenuItemPaletteSavSrv";
		public const string MenuItemPaletteScadaElement = "MenuItemPaletteScadaElement";
		public const string MenuItemPaletteSpotElevation = "MenuItemPaletteSpotElevation";
		public const string MenuItemPaletteSurgeTank = "MenuItemPaletteSurgeTank";
		public const string MenuItemPaletteTank = "MenuItemPaletteTank";
		public const string MenuItemPaletteTapNode = "MenuItemPaletteTapNode";
		public const string MenuItemPaletteThrottleControlValve = "MenuItemPaletteThrottleControlValve";
		public const string MenuItemPaletteTurbine = "MenuItemPaletteTurbine";
		public const string MenuItemPaletteValveWithLinearAreaChange = "MenuItemPaletteValveWithLinearAreaChange";
		public const string MenuItemPaletteVariableSpeedPumpBattery = "MenuItemPaletteVariableSpeedPumpBattery";
		public const string MenuItemPaletteWetWell = "MenuItemPaletteWetWell";
		/// <summary>
		/// Holds the same text as TimeSeriesFieldData in the View group, so once read, the two
		/// fields give one indistinguishable ID.
		/// </summary>
		public const string ComponentsTimeSeriesFieldData = "ComponentsTimeSeriesFieldData";
		/// <summary>
		/// FileHelp and FileInfo sit after every other group rather than in the File group at the
		/// top, though their values still use the File prefix.
		/// </summary>
		public const string FileHelp = "FileHelp";
		public const string FileInfo = "FileInfo";
	}
}
