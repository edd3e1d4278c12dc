namespace Syrofen.Domain.LibraryObjects
{
    public enum BarrelShape
    {
        CircularPipe = 0,
        PipeArch = 1,
        EllipticalPipe = 2,
        BoxPipe = 3
    }

    /// <summary>
    /// The values are not contiguous, because 1 is absent. Stored values are the integers shown, so
    /// existing members must not be renumbered.
    /// </summary>
    public enum CatalogConduit_ConduitRoughnessType
    {
        ConstantRoughness = 0,
        RoughnessFlow = 2,
        HorizontalSegment = 3,
        BankChannelRoughness = 4,
        RoughnessDepth = 5,
        // The dynamic roughness kinds that 202's catalog conduit editor form shows the friction method for.
        Dynamic,
        DynamicWithReset
    }

    /// <summary>
    /// The first four values match BarrelShape. The gaps at 5 and 12 to 21 must stay unused,
    /// because stored data holds these integers.
    /// </summary>
    public enum CatalogConduit_ConduitShapeType
    {
        CircularPipe = 0,
        PipeArch = 1,
        EllipticalPipe = 2,
        BoxPipe = 3,
        TrapezoidalChannel = 4,
        TriangularChannel = 6,
        BoxChannel = 7,
        BasketHandlePipe = 8,
        HorseshoePipe = 9,
        EggPipe = 10,
        SemiEllipticalPipe = 11,
        ParabolicChannel = 22,
        IrregularChannel = 23,
        SemiCircularPipe = 24,
        CatenaryPipe = 25,
        GothicPipe = 26,
        ModBasketHandlePipe = 27,
        RectRoundChannel = 28,
        RectTriangleChannel = 29,
        PowerChannel = 30,
        IrregularClosedSectionPipe = 31,
        // Shapes of older catalogs that the dynamic products' catalog translator (137) reads.
        Arch = 32,
        Closed = 33,
        Filled1Eighth = 34,
        Filled3Quarters = 35,
        Filled5Eights = 36,
        Filled7Eights = 37,
        SemiCircularChannel = 38,
        // The second box and basket handle variants that 202's catalog conduit list report names.
        Box2 = 20200,
        BasketHandle2 = 20201,
        // The circular arch of 202's conduit class report field list.
        CircularArch = 20202
    }

    public enum CatalogConduit_DummyShapeType
    {
        IrregularClosed = 0
    }

    /// <summary>
    /// The source side of the roughness mapping. Single, depth and flow map to ConstantRoughness,
    /// RoughnessDepth and RoughnessFlow; HorizontalSegmentType has no mapping.
    /// </summary>
    public enum CatalogPipe_RoughnessType
    {
        CatalogPipe_SingleNType = 0,
        CatalogPipe_NdepthType = 1,
        CatalogPipe_NflowType = 2,
        CatalogPipe_HorizontalSegmentType = 3
    }

    public enum CatchBasinGratingType
    {
        TypeP = 0,
        TypeQ = 1,
        TypeR = 2,
        TypeS = 3,
        TypeT = 4
    }

    public enum ChicagoStormDataFormat
    {
        Equation = 0,
        Table = 1
    }

    public enum ClassSize_DummyShapeTypeEnum
    {
        IrregularClosed = 0
    }

    public enum ConduitCatalog_RoughnessType
    {
        Manningsn = 0,
        Kuttersn = 1,
        DarcyWeisbache = 2,
        HazenWilliams = 3
    }

    /// <summary>
    /// The source side of the shape mapping. The first four values match the conduit shape values,
    /// but the translator maps by name through a switch, not by casting.
    /// </summary>
    public enum CrossSectionType
    {
        CircularCxType = 0,
        ArchCxType = 1,
        EllipseCxType = 2,
        BoxCxType = 3,
        BasketHandleCxType = 4,
        HorseshoeCxType = 5,
        EggCxType = 6,
        SemiEllipseCxType = 7,
        // The catalog pipe and no-section kinds that the InRoads drainage export (163) counts as culverts.
        Pipe = 16301, None = 16302
    }

    /// <summary>
    /// The member names are not in value order, for example Chart29 is 17. The stored value is the
    /// integer, not the chart number.
    /// </summary>
    public enum CulvertInletChart
    {
        Chart1 = 0,
        Chart2 = 1,
        Chart3 = 2,
        Chart8 = 3,
        Chart9 = 4,
        Chart10 = 5,
        Chart11 = 6,
        Chart12 = 7,
        Chart13 = 8,
        Chart16 = 9,
        Chart17 = 10,
        Chart18 = 11,
        Chart19 = 12,
        Chart55 = 13,
        Chart57 = 14,
        Chart58 = 15,
        Chart59 = 16,
        Chart29 = 17,
        Chart30 = 18,
        Chart34 = 19,
        Chart35 = 20,
        Chart36 = 21,
        Chart41 = 22,
        Chart42 = 23,
        Chart43 = 24,
        Chart56 = 25,
        // Other charts the SWMM culvert code table (139) names.
        Chart4 = 26, Chart5 = 27, Chart6 = 28, Chart7 = 29, Chart14 = 30, Chart15 = 31, Chart20 = 32, Chart21 = 33, Chart22 = 34, Chart25 = 35
    }

    public enum CulvertNomographType
    {
        Nomograph1 = 0,
        Nomograph2 = 1,
        Nomograph3 = 2,
        NomographA = 3,
        NomographB = 4,
        Nomograph4 = 5,
        Nomograph5 = 6,
        // The first scale of a chart in the SWMM culvert code table (139).
        Nomograph0 = 7
    }

    public enum CurbInletThroatType
    {
        Horizontal = 0,
        Inclined = 1,
        Vertical = 2,
        // Members the storm manhole and conduit readers (100) name.
        Miter = 100201, Square = 100202
    }

    public enum DesignGratingType
    {
        DesignP = 0,
        DesignQ = 1,
        DesignR = 2,
        DesignS = 3,
        DesignT = 4
    }

    public enum DimensionlessRainfallCurveType
    {
        Time = 0,
        DimensionlessTime = 1,
        // A curve symmetrical about its peak, which 202's generated depth storm event takes a duration for.
        Symmetrical = 42,
        // Curve kinds the scenario wizard (204) tells apart (time in minutes or hours, design storms, by storm profile, SCS type II).
        Minutes = 20401, Hours = 20402, DesignStorm = 20403, ByStormProfile = 20404, SCSType2 = 20405,
        Timeseries = 20406, SCSType1 = 20407, Voluem_percentage = 20408, Intensity_percentage = 20409
    }

    public enum ExtremeFlowFactorDataType
    {
        Table = 0,
        Equation = 1
    }

    public enum ExtremeFlowFactorSourceDataType
    {
        BaseLoad = 0,
        ContributingPopulation = 1
    }

    public enum GrateTypeType
    {
        P50mmType = 0,
        P30mmType = 1,
        CurvedVeinType = 2,
        Degree45TiltBarType = 3,
        Degree30TiltbarType = 4,
        P50mmBy100mmType = 5,
        ReticulineType = 6,
        // Kinds the SWMM input builder (107) names.
        Grated_Area = 10701,
        // Members the storm manhole and conduit readers (100) name.
        CVPermeable = 100201, Generic = 100202, Longitudinal = 100203, PavedImperforateType1 = 100204, PavedImperforateType2 = 100205, Transverse = 100206
    }

    public enum GutterShapeType
    {
        Conventional = 0,
        Trapezoidal = 1,
        Irregular = 2,
        Parabolic = 3,
        VShaped = 4
    }

    public enum IdfDataInputMethodType
    {
        IdfCurve = 0,
        IdfCurveEquation = 1,
        IdfPolynomialLog = 2
    }

    public enum InletEquationForm
    {
        Form1 = 0,
        Form2 = 1
    }

    /// <summary>
    /// The UK inlet kinds start at 100, apart from the base types 0 to 6.
    /// </summary>
    public enum InletType
    {
        Combination = 0,
        Curb = 1,
        Ditch = 2,
        Grate = 3,
        Slot = 4,
        Generic = 5,
        DepthCapturedFlow = 6,
        StormGrate = 7,
        Sump = 8,
        IrregularGrateAndGutter = 9,
        IrregularGutter = 10,
        KerbUK = 100,
        GratingUK = 101,
        // The median drop inlet that the InRoads drainage export (163) writes.
        MedianDrop = 16301,
        // The catalog inlet kinds 204's storm-sewer editor filters its inlet fields by.
        BarGrate = 20401, CurveGrate = 20402, Custom = 20403, GenericRating = 20404, MultipleSlottedCurb = 20405,
        SingleSlottedCurb = 20406, SquareBarGrate = 20407,
        // The catalog inlet kinds 204's element editor base names.
        InletStandard = 20600, InletLowHead = 20601, InletContinuousDepressedGrate = 20602, InletCombinationShortWidth = 20603,
        // Members the storm manhole and conduit readers (100) name.
        Sag = 100201, Special = 100202, DropCurb = 100203, Round = 100204
    }

    public enum LCRType
    {
        LeftType = 0,
        CenterType = 1,
        RightType = 2
    }

    public enum LIDControlType
    {
        BioRetentionCell = 0,
        InfiltrationTrench = 1,
        PorousPavement = 2,
        RainBarrel = 3,
        VegetativeSwale = 4,
        RainGarden = 5,
        GreenRoof = 6,
        RooftopDisconnection = 7,
        // The drain trench the storm-sewer LID editor (202) shows and the green roof with a drainage mat its
        // library editor shows.
        lidcDrainTrench = 20201,
        GreenRoofWithDrainMat = 20202,
        // Kinds the SWMM input builder (107) names.
        Undefined = 10701
    }

    public enum MinorLossType
    {
        Entrance = 0,
        Bend = 1,
        Contraction = 2,
        Cross = 3,
        Exit = 4,
        Expansion = 5,
        Tee = 6,
        Valve = 7,
        Wye = 8,
        Other = 9
    }

    public enum OpenChannelWeightingMethodEnum
    {
        PavlovskiiMethod = 0,
        HortonMethod = 1,
        ColebatchMethod = 2,
        CoxMethod = 3,
        LotterMethod = 4,
        ImprovedLotterMethod = 5
    }

    public enum PatternCategoryEnum
    {
        Hydraulic = 0,
        Constituent = 1,
        Reservoir = 2,
        Pump = 3,
        OperationalValve = 4,
        OperationalPump = 5,
        OperationalTurbine = 6,
        Valve = 7,
        ValveRelativeClosure = 8,
        EnergyUse = 9,
        PressureSetting = 10,
        // Named by the pattern library's property grid (217).
        ExtendedPeriodSimulation = 62,
        Operator = 64,
        // Named by the pattern tree's node models (217), which refuse drops of these categories.
        System = 21701,
        FireFlowType = 21702,
        EnergyCostType = 21703,
        ReliabilityType = 21704,
        CriticalityType = 21705,
        // Named by the water editor form model factory's pattern editor (217) (its demand patterns
        // are the Hydraulic ones).
        FlowGeneralPattern = 21706,
        PressureGeneralPattern = 21707,
        SpecificSourceEnergyUsagePattern = 21708,
        SpecificSourceCarbonEmissionPattern = 21709,
        SpecificSourceCostPattern = 21710,
        EnergyCostPressureEquationPattern = 21711,
        WaterConservationOrPlantMaintenancePattern = 21712,
        PatternConversion = 21713,
        WaterDemandVariationPattern = 21714,
        // The demand proportion patterns, which the water demand collection (217) leaves out of its pattern choices.
        DemandProportion = 21715,
        // The code's own default pattern, which the demand control center (217) leaves out of its pattern choices.
        CodeDefault = 21716,
        // The storm-sewer pattern categories that 202's sanitary load control center, sanitary load and
        // sanitary inflow editors offer in the pattern editor: fixed (hourly) patterns, sanitary (unit
        // load) patterns and inflow and base flow patterns. The
        // editors name the first two under several names.
        FIXED = 20210,
        SANITARY = 20211,
        Inflow = 20212,
        BaseFlow = 20213,
        Fixed = FIXED, FixedLoad = FIXED,
        UnitLoad = SANITARY, LoadingUnit = SANITARY
    }

    public enum PatternFormatEnum
    {
        Stepwise = 0,
        Continuous = 1
    }

    public enum PowerFunctionTypeEnum
    {
        TransitionalFunctionType = 0,
        PressureFlowCurveType = 1
    }

    /// <summary>
    /// The source side of the pump mapping: inline depth-flow and VSD both become DepthFlowType,
    /// head-flow becomes MultiplePointType, and offline becomes VolumeFlowType.
    /// </summary>
    public enum PumpCurveType
    {
        OfflineVolumeFlowType = 0,
        InlineDepthFlowType = 1,
        InlineHeadFlowType = 2,
        InlineVSDType = 3
    }

    /// <summary>
    /// The translator never produces DepthFlowVariableSpeed; it marks VSD pumps with a separate
    /// flag instead.
    /// </summary>
    public enum PumpDefinitionType
    {
        ConstantPowerType = 0,
        DesignPointType = 1,
        StandardType = 2,
        StandardExtendedType = 3,
        CustomExtendedType = 4,
        MultiplePointType = 5,
        VolumeFlowType = 6,
        DepthFlowType = 7,
        DepthFlowVariableSpeed = 8
    }

    public enum PumpEfficiencyType
    {
        ConstantEfficiencyType = 0,
        BestEfficiencyPointType = 1,
        MultipleEfficiencyPointsType = 2
    }

    public enum RainDataFileType
    {
        RainfileIncrementalDepth = 0,
        RainfileCumulativeDepth = 1,
        RainfileIntensityCurve = 2
    }

    public enum RainUnits
    {
        RainfileIn = 0,
        RainfallMm = 1
    }
}
