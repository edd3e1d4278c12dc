/*
 * Gives each command an integer. Most members take the number after the member before them, and
 * explicit values restart that count, so some numbers go unused, such as 15, 46 and 231 to 254.
 * Only four members carry a Description attribute with menu text. Past 289 the values fall into
 * separate explicit ranges: 290 to 319, 21700 and 21710 to 21712, 21900 and 21901, and 20220 to
 * 20253. After those come 219001, 219101, and -200001 down to -200012, with Export alone at 20590.
 * Implicit values depend on position, so inserting or moving a member renumbers every implicit
 * member after it, up to the next explicit value.
 */
using System.ComponentModel;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents the types of commands.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Represents the portal to the Import Engineering Data from SWMM4 command.
        /// </summary>
        [Description("Import SWMM 4 Files...")]
        ImportSwmm4,

        /// <summary>
        /// Represents the portal to the Import Engineering Data from SWMM5 command.
        /// </summary>
        [Description("Import SWMM 5 Files...")]
        ImportSwmm5,

        /// <summary>
        /// Implicitly 2, after ImportSwmm4 at 0 and ImportSwmm5 at 1; the implicit run from here
        /// ends at CompactDatabase with 14.
        /// </summary>
        [Description("Import StormCAD Files...")]
        ImportStormCAD,

        CumulativeRainfallCurves,

        GlobalRainfall,

        CompositeOutletStructures,

        PipeCatalog,

        PumpCurves,

        ComputeCurrentScenario,

        ComputeHydrology,

        ElementTable,

        AboutBox,

        ImportDatabase,

        Options,

        CompactDatabase,

        /// <summary>
        /// Explicit 16 leaves 15 unused, because CompactDatabase just above is 14.
        /// </summary>
        ProfileLink = 16,

        ProfileNodeToOutfall,

        Report,

        ReportOptions,

        ScenarioSummary,

        ProjectInventory,

        Validate,

        Aquifers,

        Pollutants,

        LandUse,

        ControlSet,

        EnergyCost,

        EngineeringLibrary,

        Evaporation,

        ExternalReferences,

        Graph,

        GraphNoArgs,

        DataTableNoArgs,

        DataTable,

        AddToGraph,

        ContinuitySummary,

        PrintPreview,

        CalculationSummary,

        Help,

        Print,

        ExportSwmm5,

        ProjectProperties,

        RTKTables,

        /// <summary>
        /// Implicitly 44 and the last member with a Description; DimensionlessUnitHydrograph after
        /// it is 45.
        /// </summary>
        [Description("Active Topology Selection...")]
        ActiveTopologySelection,

        DimensionlessUnitHydrograph,

        /// <summary>
        /// Explicit 47 leaves 46 unused, and the members below count on to SewerCADImport at 54.
        /// </summary>
        SelectByAttribute = 47,

        ScenarioComparison,

        PatternLoad,

        ExtremeFlowFactor,

        UnitSanitaryLoad,

        ExtremeFlowFactorSetup,

        PatternSetup,

        SewerCADImport,

        /// <summary>
        /// Explicit 56 leaves 55 unused; UserDataExtensions through WaterGEMSImport take 57 to 60.
        /// </summary>
        LoadBuilder = 56,

        UserDataExtensions,

        Pollutograph,

        LogicalControls,

        WaterGEMSImport,

        /// <summary>
        /// Explicit 62 leaves 61 unused, and the long implicit run from here reaches
        /// InterpolationTool at 155.
        /// </summary>
        EpanetImport = 62,

        EpanetExport,

        SubmodelsImport,

        SubmodelsExport,

        PumpCurvePlot,

        UnitDemandLoad,

        GlobalPDD,

        GpvHeadlossCurve,

        GpvHeadlossCurvePlot,

        SystemHeadCurvePlot,

        HydrantFlowCurvePlot,

        TotalizingFlowMeter,

        Criticality,

        ThiessenPolygon,

        BentleyWastewaterImport,

        Zones,

        Constituents,

        HammerRun,

        ExternalTools,

        PressureDependantDemandCurves,

        DemandControlCenter,

        UnitDemandControlCenter,

        HammerImportResults,

        HammerAddInputUDXFields,

        BentleyWaterImport,

        DarwinCalibrator,

        ChangeDownstreamLink,

        Skelebrator,

        SCADAConnect,

        TRex,

        ObservedDataGraph,

        EPSTable,

        IsolationValvesAssignNearestPipeTool,

        DarwinDesigner,

        PressurePipeInventory,

        UpdateDatabaseCaches,

        MinorLossCoefficients,

        BatchSplitPipeTool,

        InvertSelection,

        ClearHighlight,

        PageSetup,

        EditGroupSelection,

        ACADAttachProject,

        RefreshDecorations,

        InflowControlCollection,

        InflowListCollection,

        SanitaryInflowListCollection,

        SanitaryLoadControlCollection,

        SanitaryLoadsCollection,

        TimeSeriesFieldData,

        IrregularSectionEditor,

        ModelessCollectionEditor,

        PostCalculationProcessor,

        CulvertEQT,

        OvertoppingWeirEQT,

        OutletStructureEQT,

        InletsEditor,

        PipeInventory,

        InletInventory,

        DOTReport,

        HeadlossHec22,

        HeadlossAASHTO,

        HydraulicReviewer,

        FlowHeadlossCurves,

        DefaultDesignConstraints,

        ImportLandXML,

        ExportLandXML,

        ImportInRoads,

        ExportInRoads,

        Hammer7Import,

        ComputeHammer,

        WaveSpeedCalculator,

        TransientReports,

        TransientThematicViewer,

        TransientResultViewer,

        TransientTimeStepOptionsViewer,

        HammerCopyInitialConditions,

        CopyCalculationFilesToProjectDirectory,

        CopyCalculationFilesFromProjectDirectory,

        ElementResults,

        ValveCharacteristics,

        ProfileShortestPath,

        PressureHeadVolumeCurve,

        ReportBySelection,

        Hydrograph,

        UpdateTimeStepFlags,

        SelectElementsUpstreamFromNode,

        SelectElementsDownstreamFromNode,

        ImportStormCADToCivilStorm,

        ImportStormCADToSewerGEMS,

        ImportCivilStormDatabaseToSewerGEMS,

        ImportStormCADToSewerCAD,

        ImportSewerGEMSToSewerCAD,

        InterpolationTool,
        /// <summary>
        /// Explicit 157 leaves 156 unused; counting on reaches ImportSewerCADToSewerGEMS at 173.
        /// </summary>
        CreatePrototypeFromElement = 157,

        SCSCNVolume,

        TR55GraphicalPeakStorage,

        FirstFlushCalculator,

        ChannelCatalog,

        WeirDepthCoefficientTable,

        WeirSubmergenceTable,

        CanComputeElement,

        CanComputeElements,

        ComputeElements,

        TR55TabularHydrograph,

        MinDrainTime,

        PeakFlowEstimatedStorage,

        EQTWManager,

        QqpTemplate,

        MergeNodesInCloseProximityTool,

        ImportSewerCADToSewerGEMS,

        /// <summary>
        /// Explicit 175 leaves 174 unused, and counting on, PipeBreakAnalysis lands on 207.
        /// </summary>
        ImportPondPack = 175,

        OverlayHydrograph,

        RationalQPeak,

        RatingTable,

        ReportBuilder,

        PressureZoneManager,

        StorageChambers,

        VortexValves,

        ScenarioCreator,

        PondMaker,

        ImportDMC,

        GenericUnitHydrograph,

        ImportV8Libraries,

        ImportV10Libraries,

        Climatology,

        SnowPack,

        DarwinScheduler,

        NewFromSeedFile,

        SaveToSeedFile,

        GasCustomer,

        ImportFenleLix,

        ExportFenleLix,

        ProjectWiseSeedOpen,

        ProjectWiseSeedSave,

        ConduitControlStructures,

        TooltipCustomization,

        SWMMRTKUnitHydrograph,

        PumpStation,

        AirFlowCurve,

        MainScore,

        CombinationPumpCurvePlot,

        PipeBreakGroup,

        PipeBreakAnalysis,

        /// <summary>
        /// Explicit 208 equals the count after PipeBreakAnalysis (207). A member inserted above
        /// would therefore share 208 with this one rather than shift it.
        /// </summary>
        PublishIModel = 208,

        SaveAndUpdateProjectWiseServerCopy,

        Compute2,

        Validate2,

        /// <summary>
        /// Explicit 212 again matches the count, since Validate2 is 211.
        /// </summary>
        WaterQualityBatchRun = 212,

        SelectAdjacentLinks,

        GutterCatalog,

        LIDControls,

        BatchMorphNodes,

        /// <summary>
        /// Explicit 217 matches the count after BatchMorphNodes (216), which puts FlushingManager
        /// at 221.
        /// </summary>
        ConduitCombinedPipeNodeTable = 217, 
        ConduitNetworkElementsTable,   // 218
        ConduitHec22TableA,            // 219
        HeadlossHec22ThirdEdition,     // 220

        FlushingManager,

        /// <summary>
        /// Explicit 223 leaves 222 unused, because FlushingManager just above is 221.
        /// </summary>
        EnergyAggregation = 223,

        AutoCreateProfile,

        /// <summary>
        /// From here to SelectAssociatedScadaElements, each explicit value, 225 to 230, equals its
        /// position count.
        /// </summary>
        ResultsImport = 225,

        ImportMXDrainage = 226,

        ExportMXDrainage = 227,

        SelectAssociatedCustomers = 228,

        MSXSetup = 229,

        SelectAssociatedScadaElements = 230,

        /// <summary>
        /// Explicit 255 leaves 231 to 254 unused; ScadaDataSource through SCADASimulator follow as
        /// 256 to 259.
        /// </summary>
        ScadaConnection = 255,

        ScadaDataSource,

        ScadaSignal,

        UserDefinedAlerts,

        SCADASimulator,

        /// <summary>
        /// Explicit 261 leaves 260 unused.
        /// </summary>
        PublishMapMobileIModel = 261,

        CreateRepository = 262,

        UpdateRepository = 263,

        SCADAInitialSettingsImport = 264,

        AssignTapsToLinksTool = 265,

        FlexTableExport = 266,

        SCADAHistoricalOverridesImport = 267,

        /// <summary>
        /// Explicit 270 leaves 268 and 269 unused.
        /// </summary>
        QuickGraph = 270,

        UpdateCatchmentsForInlets = 271,

        DesignStandards = 272,

        BranchLabeling = 273,

        Mesh2DGenerationOptions,    // 274

        Breaklines2D,               // 275

        GISIDTable,                 // 276

        DeletedGISIDTable,          // 277

        Mesh2DRoughnessZones,       // 278

        Create1D2DLinks,            // 279

        Mesh2DColorCodingOptions,    // 280

        SavePackageFile,             // 281

        CrossSectionPlot,            // 282

        UpdateGutterCrossSections,   // 283

        SubnetworkViewer,            // 284

        DistrictMeteredAreas,        // 285

        ExportHDF,                   // 286

        Compute2D,                   // 287

        Create2DGridLayer,           // 288

        AlertEmailsSetup,            // 289

        // Other names the mapping part (173) uses.
        DomainElementTypeFlexTable = 290, QueryTool = 291,
        /// <summary>
        /// DisplayHelpItem and Import carry on the 290 range with 292 and 293.
        /// </summary>
        DisplayHelpItem = 292,
        Import = 293,
        // The general export that the storm-sewer backstage's LandXML button runs (205).
        Export = 20590,
        /// <summary>
        /// Explicit 294 is needed because Export above is 20590; left implicit, this member would
        /// become 20591.
        /// </summary>
        NoArgsReportElementTable = 294,
        AddFiles = 295,
        BackgroundImageLayersDock = 296,
        EditDefaultExisting = 297,
        EditDesktopReport = 298,
        EditElement = 299,
        EditModelingOptionsBasic = 300,
        EditRelativeProjects = 301,
        EditRoutingScenarios = 302,
        EditUnitsCollection = 303,
        ExportDxf = 304,
        ExtendedPeriod = 305,
        LibraryCablePathEditor = 306,
        LibraryConveyanceSystemsEditor = 307,
        LibraryHydraulicCoatingEditor = 308,
        LibraryPipeSize = 309,
        LibraryStructuralCoatingEditor = 310,
        ModelCalibration = 311,
        NetworkTraversal = 312,
        OpenChannelCalc = 313,
        PSXCalc = 314,
        ScenarioBook = 315,
        SetAlternativeOptions = 316,
        // The ribbon's Excel export (143, 205), sticky objects and link morph (143).
        ExportToExcel = 317,
        /// <summary>
        /// StickyObjects and BatchLinkMorph close the range at 318 and 319, and no member takes a
        /// value from 320 to 20219.
        /// </summary>
        StickyObjects = 318,
        BatchLinkMorph = 319,

        // Part 219's analysis menu: the pipe asset planner.
        PipeAssetPlanner = 21900,
        // Part 219's analysis menu: the fire flow results table.
        FireFlowResultsTable = 21901,
        // 217's SCADA auto compute: compute the current scenario with the water distribution engine (EPANET).
        CalculationWaterDistEnginesEPANET = 21700,
        // Part 217's demand editors: open the pattern editor, the demand pattern manager on a pattern, the unit demand load manager.
        EditPattern = 21710,
        /// <summary>
        /// These continue from EditPattern at 21710, while CalculationWaterDistEnginesEPANET stands
        /// alone at 21700.
        /// </summary>
        DemandPatternManager = 21711,
        UnitDemandLoadManager = 21712,
        // 202's storm-sewer shell (parent form model, action factory, editor actions) names these commands.
        ComponentEditorGutter = 20220,
        /// <summary>
        /// Implicitly 20221, after ComponentEditorGutter at 20220; each member below adds one.
        /// </summary>
        CompositeOutletStructureEditor,
        EditEfferctiveFlowFactor,
        EditInflow,
        EditSWMMRTKUnitHydrographs,
        EditSanitaryInflow,
        EditSanitaryLoads,
        EditStormEvents,
        EditSupportElementCollection,
        ExtremeFlowFactorEditor,
        ExtremeFlowFactorSetupEditor,
        FlowHeadlossCurveEditor,
        InflowControlCenter,
        InletEditor,
        /// <summary>
        /// LandXmlExport is 20234, separate from ExportLandXML at 128 and Export at 20590.
        /// </summary>
        LandXmlExport,
        LoadControlCenter,
        /// <summary>
        /// MXDrainageExport is 20236, separate from ExportMXDrainage at 227.
        /// </summary>
        MXDrainageExport,
        MenuAnalyzeCrossSections,
        MenuComponentsEngineeringLibraries,
        MenuComponentsInletInventory,
        MenuComponentsPipeInventory,
        MenuImportComponents,
        MenuImportIdfStormEvents,
        OpenDesignStandards,
        OpenProject,
        OpenTRex,
        PatternSetupEditor,
        PondMakerForm,
        ProfileLinksAndNodes,
        ProfileNode,
        UnitSanitaryLoadEditor,
        VortexValve,
        WeirDepthCoefficient,
        /// <summary>
        /// Ends the run at 20253, so a member added after it would take 20254, below Export at
        /// 20590.
        /// </summary>
        WeirSubmergence,

        // The export to a HAMMER V7 model that 219's file menu command asks of the core.
        ExportHammer7 = 219001,
        // A new project, which 219's import commands tell apart from the imports (their new project's file is asked
        // for before an import); no core command starts it.
        ProjectNew = 219101,
        // The CAD host facade's commands (200's ApplicationManager) that no command of the product
        // handles.
        CreateDrawingEditXYManipulator = -200001, ShowCurrentCustomPropertyQueryPage = -200002, UpdateElementScreenSequence = -200003,
        /// <summary>
        /// The int base allows negative values, and this line holds -200004 to -200006.
        /// </summary>
        CreateDrawingEditProfileGadgetManipulator = -200004, CreateCalculationProfile = -200005, UpdateElementFromPrototype = -200006,
        EditElementXY = -200007, CreateProfileDrawingReport = -200008, CreateProfileReport = -200009, CreateDrawingReport = -200010,
        /// <summary>
        /// SelectAlternative, at -200012, is the lowest value in the enum.
        /// </summary>
        GraphElementType = -200011, SelectAlternative = -200012

    };

}
