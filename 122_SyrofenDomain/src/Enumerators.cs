namespace Syrofen.Domain
{

    #region Unsealed Enums

    //
    // All unsealed enums should go here.
    //
    // The namespace for these enums is Syrofen.Domain instead of Syrofen.Domain.Extensions so that they can be
    // referenced without any extra using statements. If that line of thinking is no longer valid, these can
    // be moved to Syrofen.Domain.Extensions.
    //

    /// <summary>
    /// This enumeration contains the values for representing the calculator element types.
    /// Used when setting the value of elemt.Data.ElementType.
    /// </summary>
    public enum SupportElementType
    {
        /// <summary>
        /// Every member carries an explicit number, and the numbers skip values such as 7, 57, 110
        /// and 122. Adding or moving a member therefore never shifts another member's value, and a
        /// new member needs a number not already used. Zero is not a member, so an unassigned field
        /// of this type names no element type.
        /// </summary>
        CatalogPipeElementManager = 1,
        CompositeOutletStructureElementManager = 2,
        ProfileElementManager = 3,
        PollutantElementManager = 4,
        AquifersElementManager = 5,
        ControlSetElementManager = 6,
        LandUseElementManager = 8,
        ControlStructureElementElementManager = 9,
        StormEventElementManager = 10,
        PatternElementManager = 11,
        ExtremeFlowFactorElementManager = 12,
        UnitSanitaryLoadElementManager = 13,
        ExtremeFlowSetupElementManager = 14,
        PatternSetupElementManager = 15,
        DimensionlessUnitHydrographElementManager = 16,
        RTKSetElementManager = 17,
        PrototypeManager = 18,
        PollutographElementManager = 19,
        CatalogGutter = 20,
        LIDControl = 21,
        TimeSeriesControlDataManager = 22,

        //Formerly In Idaho Storage
        IdahoPatternElementManager                          = 50,
        IdahoPumpDefinitionElementManager                   = 51,
        IdahoConstituentElementManager                      = 52,
        ZoneElementManager                                  = 53,
        IdahoControlElementManager                          = 54,
        IdahoControlActionElementManager                    = 55,
        IdahoControlConditionElementManager                 = 56,
        IdahoLogicalControlSetElementManager                = 59,
        PressureDependentDemandFunctionElementManager       = 60,
        EnergyPricingElementManager                         = 61,
        UnitDemandLoadElementManager                        = 62,
        GpvHeadlossCurveElementManager                      = 63,
        CriticalityStudyGroupElementManager                 = 64,
        CriticalityStudyElementManager                      = 65,
        ValveCharacteristicsElementManager                  = 66,
        FlushingEventElementManager                         = 67,
        AirFlowCurveManager                                 = 68,
        CheckValveDynamicCharacteristicsCurveManager        = 69,
        // Other names the water model (138) uses for the members above: its field manager calls the
        // three control types pump definition, tank and tank height data, and its isolation valve
        // distance names the isolation valve's domain element type through this enum.
        IsolationValveData = (int)DomainElementType.PressureIsolationValveElementManager,
        // Kinds the EPANET import (215) names that no water data set here has: curves and reaction options kept as support elements.
        CurveManager = -1443, ReactionOptionsManager = -1444,

        // From CalculatorElementManagers.cs
        MinorLossCoefficientElementManager = 101,
        TimeSeriesElementManager = 102,
        InletElementManager = 103,
        GenericHeadlossElementManager = 104,
        StormEventGroup = 105,
        CatalogConduitElementManager = 106,
        // The default family of a catalog inlet type, which the drainage import (163) names together with
        // the inlet type as a flag set (InletElementManager | DefaultInletTypeFamily): it is a part of
        // the catalog inlet, so the set stays the catalog inlet (103); 7 is unused.
        DefaultInletTypeFamily = 7,
        SCSCNVolumeElementManager = 107,
        TR55GraphicalPeakStorage = 108,
        FirstFlushCalculator = 109,
        WeirDepthCoefficientManager = 111,
        WeirSubmergenceManager = 112,
        HydrographManager = 113,
        TR55TabularHydrograph = 114,
        MinDrainTime = 115,
        PeakFlowEstimatedStorage = 116,
        EQTWTableElementManager = 117,
        QqpTemplateElementManager = 118,
        OverlayHydrograph = 119,
        RationalMethodQPeak = 120,
        PondMaker = 121,
        StorageChamber = 124,
        VortexValve = 125,
        GenericUnitHydrograph = 126,
        

        //This is the calc engine element that is the basis for a Main Score (aka a score aspect element)
        MainScoreAspect                             = 150,

        //This is the main score calc engine element. It is similar to an inlet in that it can be viewed as the outflow
        //of aspects, and the source of custom attributes that can be part of our Create Score Elements functionality.
        MainScore                                   = 151,

        //These two are container elements for the remaining managers.
        PipeBreakGroup                              = 152,
        PipeBreakAnalysis                           = 153,

        // Flushing studycode element optimization
        FlushingStudy   = 175,
        FlushingArea    = 176,
        FlushingReportView = 177,

        CulvertInletCoefficients = 180,
        
        // Professional Edition Support Types
        PressureZoneStudyGroupElementManager        = 200,
        PressureZoneStudyElementManager             = 201,
        UnitCarbonEmissions                         = 202,
        PowerMeter                                  = 203,
        EnergyAggregationStudy                      = 204,

        //MSX reactions chemistry
        MSXSetup                                    = 220,

        //Pollutant
        SnowPack = 250,
        SWMMRTKUnitHydrographSet = 251,
        PumpStation = 252,

        ScadaDataSource                             = 256,
        ScadaSignal                                 = 257,
        AlertMessage                                = 260,
        SCADAConnectSimulator                       = 261,
        OPCPublishingResult                         = 262,
        PerformanceStudy                            = 263,

        DistrictMeterArea                           = 265,


        GasPipeType                                 = 300,

        GasCustomer                                 = 301,

        TwoDDataSource                              = 350,
        DigitalTerrainModel                         = 351,
        DigitalTerrainModelGroup                    = 352,
        LandCover                                   = 353,
        ControlCurve                                = 354,

        AutoCalibrationOptions = 355,
        CctvOptions = 356,
        CrossRef = 357,
        CrossRef3D = 358,
        DXFExportOptions = 359,
        DesktopReport = 360,
        ExtendedPeriodAssistant = 361,
        FileAttachments = 362,
        GeneralOptions = 363,
        GlobalOptions = 364,
        ImageLayer = 365,
        LibraryCablePath = 366,
        LibraryCoatingSurface = 367,
        LibraryHydraulicCoatingType = 368,
        LibraryLineType = 369,
        LibraryLinkType = 370,
        LibraryStructuralCoatingType = 371,
        Oaneqn = 372,
        OpenChannelCalc = 373,
        OptionsForLines = 374,
        RelativeProject = 375,
        RoutingScenarios = 376,
        ScenarioBook = 377,
        StructuralCoatingOptions = 378,
        UserDefinedUnitCollection = 379,
        UserSettings = 380,
        ObservedData = 381, // the graphs' observed data sets
        // Control-related support types the model builder (177) names that no data set here has.
        FlowControlValve = 382, LiftStation = 383, PressureValve = 384,
        // Members that 076's input creators and validation name.
        PressureControl = 76000,
        // Kinds the SWMM input builder (107) names.
        GlobalInletLibrary = 10701,
        // The calculation options' base type whose ids 108's SWMM result connection adds to its result connection ids; no data set here has it as a support element type.
        CalcOpsBase = 108001
    }

    /// <summary>
    /// Numbering starts at 1, so default(StatisticType), which is 0, matches no statistic and can
    /// be told apart from one that was set.
    /// </summary>
    public enum StatisticType
    {
        Minimum = 1,
        Maximum = 2,
        Mean = 3,
        Sum = 4,
        Count = 5,
        StandardDeviation = 6,
        AreaUnderCurve = 7,
    }

    /// <summary>
    /// View is 0, so an unset field of this type reads as View.
    /// </summary>
    public enum StoredQueryType
    {
        View = 0,
        StoredProcedure = 1
    }

    #endregion

    #region Sealed Enums

    //
    // All sealed enums should go here.
    //
    // This namespace may change if that line of thinking is no longer valid.
    //

    public enum wkbGeometryType : uint
    {
        /// <summary>
        /// The uint base matches the four-byte geometry type field of well-known binary. The values
        /// 1 to 7 are the standard codes for two-dimensional geometries.
        /// </summary>
        wkbPoint = 1,
        wkbLineString = 2,
        wkbPolygon = 3,
        wkbMultiPoint = 4,
        wkbMultiLineString = 5,
        wkbMultiPolygon = 6,
        wkbGeometryCollection = 7
    }

    public enum wkbByteOrder : byte
    {
        /// <summary>
        /// The byte base matches the single byte that opens each well-known-binary geometry and
        /// decides how the integers and doubles after it are read.
        /// </summary>
        wkbXDR = 0,			// Data is big endian
        wkbNDR = 1			// Data is little endian
    }

    #endregion
    /// <summary>
    /// Members are plain values, not bit flags, so compare them with equality. A bit test on 3
    /// would match both 1 and 2, yet 3 means do not use. Zero, the default for an unset field, is
    /// PzTraceAlwaysUseType.
    /// </summary>
    public enum UseInPressureZoneTraceEnum
    {
        PzTraceAlwaysUseType = 0,
        PzTraceUseWhenClosedType = 1,
        PzTraceUseWhenClosedCheckValveType = 2,
        PzTraceDoNotUseType = 3,
        PzTraceUseWhenActiveType = 4,
        PzTraceUseWhenClosedOrActiveType = 5,
    }
}
